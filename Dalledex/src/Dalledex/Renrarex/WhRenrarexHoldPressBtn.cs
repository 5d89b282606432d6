/*
 * Turns a held press on a monster icon into a details request. OnPress records the time and the
 * scroll view position. Update fires once the press outlasts _IntervalAction, provided the scroll
 * view has not moved more than 0.5 units. Firing plays the click scale tween and sound. When the
 * tween ends, the icon, its monster and DetailsUpdateFlag are stored in RenrarexData for the
 * details screen.
 */
using UnityEngine;

namespace Dalledex.Renrarex
{
	[RequireComponent( typeof(UIButton) )]
	public class WhRenrarexHoldPressBtn : MonoBehaviour
	{
		[SerializeField]
		private float				_IntervalAction = 0.5f;
		[SerializeField]
		private bool				_CallActionFirstPress = false;

		[SerializeField]
		private string				_seName;

		/// <summary>
		/// Cleared on release, or as soon as the scroll view drifts from _scrollPos, which cancels
		/// the pending fire.
		/// </summary>
		private bool				_pressNotScroll = true;
		private Vector3				_scrollPos = new Vector3();
		/// <summary>
		/// Press time plus _IntervalAction; Update fires after this point in real time.
		/// </summary>
		private float				_NextTime;
		private RenrarexData			_renrarexData;
		
		private bool				_Pressed;
		public bool Pressed { get { return this._Pressed; } }
	
		private void Start()
		{
			this._renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			
		}
		
		private void Update()
		{
			// With an interval of 0.5 and a press at 10.0, this fires on the first frame after
			// 10.5 if still held. _Pressed is reset, so one press fires once.
			if (this._Pressed && this._pressNotScroll && this._NextTime < Time.realtimeSinceStartup)
			{
				this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
				this._Pressed = false;
				this.ReturnMonsterDetailsBtnClick();
			}

			if( this._Pressed && this._pressNotScroll==true )
			{
				UIDragScrollView scroll = this.GetComponent<UIDragScrollView>();
				if( scroll!=null )
				{
					if( scroll.scrollView!=null )
					{
						// A move of more than 0.5 on either axis counts as scrolling.
						if( this._scrollPos.x > scroll.scrollView.transform.localPosition.x + 0.5f ||
							this._scrollPos.x < scroll.scrollView.transform.localPosition.x - 0.5f ||
							this._scrollPos.y > scroll.scrollView.transform.localPosition.y + 0.5f ||
							this._scrollPos.y < scroll.scrollView.transform.localPosition.y - 0.5f )
						{
							this._pressNotScroll = false;
						}
					}
				}
			}
		}
		
		private void OnPress(bool pressed)
		{
			UIDragScrollView scroll = this.GetComponent<UIDragScrollView>();
			if( pressed==true )
			{
				// Without a UIDragScrollView or its scrollView, the press always counts as not
				// scrolling, and the movement check in Update is skipped.
				if( scroll!=null )
				{
					if( scroll.scrollView!=null )
					{
						this._pressNotScroll = true;
						this._scrollPos.x = scroll.scrollView.transform.localPosition.x;
						this._scrollPos.y = scroll.scrollView.transform.localPosition.y;
					}
					else
					{
						this._pressNotScroll = true;
					}
				}
				else
				{
					this._pressNotScroll = true;
				}
			}
			else
			{
				// A release before the interval ends clears both flags, so nothing fires.
				this._pressNotScroll = false;
			}
			this._Pressed = pressed;
			this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
			
		}
		
		public void ReturnMonsterDetailsBtnClick()
		{
			TapReaction cmpReaction;
			cmpReaction = this.GetComponent<TapReaction>();
			if( cmpReaction!=null )
			{
				cmpReaction.SetRelease();
			}
			
			TweenScale scale;
			// The returned tween is reset and replayed, and ReturnMonsterDetailsBtnClickEnd runs
			// when it finishes.
			scale = this._renrarexData.SetBtnClickAnime( this.gameObject );
			scale.ResetToBeginning();
			scale.Play();
			EventDelegate.Add( scale.onFinished, this.ReturnMonsterDetailsBtnClickEnd );

			// Requires a MonsterIconData on the same object, and the sound plays only when it
			// holds a monster.
			if( this.GetComponent<Dalledex.Menu.MonsterIconData>().BaseMonster!=null )
			{
				this._renrarexData.SePlay( this._seName );
			}
		}
		
		//スケールのアニメ終了時
		private void ReturnMonsterDetailsBtnClickEnd()
		{
			// The mask is hidden even when there is no monster to show.
			this._renrarexData.SetMaskDisp( false );
			//詳細のコール

			if( this.GetComponent<Dalledex.Menu.MonsterIconData>().BaseMonster!=null )
			{
				SceneRenrarex sceneRenrarex = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
				
				// DetailsUpdateFlag is raised only after the icon, root id and monster have been
				// stored.
				this._renrarexData.DetaileMonsterIconObj = this.gameObject;
				sceneRenrarex.root_id = SceneRenrarex.RENRAREX_ROOT_ID.DETAILS;
				this._renrarexData.DetailsMonster = this.GetComponent<Dalledex.Menu.MonsterIconData>().BaseMonster;
				this._renrarexData.DetailsUpdateFlag = true;
			}
		}
	}
}
