/*
 * Starts an action from a held press on a monster icon. The action runs once, after the button has
 * been held for _IntervalAction seconds of real time; releasing sooner does nothing. A scroll of
 * the parent view by more than 0.5 on x or y cancels it. The action plays the click tween from
 * ShakeMenuData. When the tween finishes, it hides the finger mask; if the icon holds a monster,
 * it also hands that monster to ShakeMenuData for the details view and sets SceneShakeMenu.root_id
 * to 6.
 */
using UnityEngine;

namespace Dalledex.Menu {
	/// <summary>
	/// ガシャ・ボタン長押し.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public class ShakeWhRenrarexHoldPressBtn : MonoBehaviour {
		[SerializeField]
		private bool	_CallActionFirstPress = false; //!< 押した瞬間に処理を呼ぶかのフラグ
		[SerializeField]
		private float	_IntervalAction = 0.5f; //!< 繰り返し処理を呼ぶ間隔
		[SerializeField]
		private string	_seName;				//!< SE名
		
		private float				_NextTime; //!< 次に処理を呼ぶ時刻
		private bool				_pressNotScroll = true;
		private Vector3				_scrollPos = new Vector3();

		private ShakeMenuData		_renrarexData;
		
		private bool				_Pressed;
		public  bool				Pressed { get { return this._Pressed; } }

/// <summary>
/// Start this instance.
/// </summary>
		void Start () {
			// Needs a scene object named "ShakeMenuData" carrying that component; every click path
			// goes through it.
			this._renrarexData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
		}

/// <summary>
/// Update this instance.
/// </summary>
		void Update () {
			// Clearing _Pressed right after firing means a long hold runs the action once, not
			// repeatedly.
			if (this._Pressed && this._pressNotScroll && this._NextTime < Time.realtimeSinceStartup) {
				this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
				this._Pressed = false;
				this.ReturnMonsterDetailsBtnClick();
			}
			
			if (this._Pressed && this._pressNotScroll) {
				UIDragScrollView ds = this.GetComponent<UIDragScrollView>();
				if (null != ds) {
					if (null != ds.scrollView) {
						// Compares the scroll view's current position with the one saved on press;
						// moving more than 0.5 on either axis marks the press as a scroll.
						if (	this._scrollPos.x > ds.scrollView.transform.localPosition.x + 0.5f ||
								this._scrollPos.x < ds.scrollView.transform.localPosition.x - 0.5f ||
								this._scrollPos.y > ds.scrollView.transform.localPosition.y + 0.5f ||
								this._scrollPos.y < ds.scrollView.transform.localPosition.y - 0.5f) {
							this._pressNotScroll = false;
						}
					}
				}
			}
		}

/// <summary>
/// Raises the press event.
/// </summary>
/// <param name="pressed">If set to <c>true</c> pressed.</param>
		private void OnPress(bool pressed) {
			UIDragScrollView ds = this.GetComponent<UIDragScrollView>();
			// With or without a scroll view, a new press starts as not scrolling; the start
			// position is saved only when there is a view to compare against later.
			if (pressed) {
				if (null != ds) {
					if (null != ds.scrollView) {
						this._pressNotScroll = true;
						this._scrollPos.x = ds.scrollView.transform.localPosition.x;
						this._scrollPos.y = ds.scrollView.transform.localPosition.y;
					} else {
						this._pressNotScroll = true;
					}
				} else {
					this._pressNotScroll = true;
				}
			} else {
				this._pressNotScroll = false;
			}
			this._Pressed = pressed;
			// The wait is counted from this moment, both on press and on release.
			this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
		}

		/// <summary>
		/// [Detail]ボタンボタンクリック.
		/// </summary>
		public void ReturnMonsterDetailsBtnClick() {
			// タップリアクション.
			TapReaction tr = this.GetComponent<TapReaction>();
			if(null != tr) { tr.SetRelease(); }
			
			// The monster's sound plays only when the icon holds a BaseMonster; the tween plays
			// regardless.
			TweenScale scale = this._renrarexData.SetBtnClickAnime(this.gameObject);
			scale.ResetToBeginning();
			scale.Play();
			// ReturnMonsterDetailsBtnClickEnd runs when the scale tween finishes, not immediately.
			EventDelegate.Add(scale.onFinished, this.ReturnMonsterDetailsBtnClickEnd);
			if (null != this.GetComponent<MonsterIconData>().BaseMonster) {
				this._renrarexData.SePlay(this._seName);
			}
		}
		/// <summary>
		/// フェード終了時からの処理.
		/// </summary>
		private void ReturnMonsterDetailsBtnClickEnd() {
			// 指カーソル非表示
			this._renrarexData.SetMaskDisp(false);
			
			// ディテール
			if (null != this.GetComponent<MonsterIconData>().BaseMonster) {
				// Looks up an object named "UI Root" with SceneShakeMenu. Setting root_id to 6 and
				// DetailsUpdateFlag, after the details monster is stored, passes the selection on
				// for display.
				SceneShakeMenu base_scene = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
				this._renrarexData.DetaileMonsterIconObj = this.gameObject;
				base_scene.root_id = 6;
				this._renrarexData.DetailsMonster = this.GetComponent<MonsterIconData>().BaseMonster;
				this._renrarexData.DetailsUpdateFlag = true;
			}
		}

	}
}
