/*
 * Home-return button of the draw screen: a tap plays a scale tween and a sound, and when the tween
 * finishes the RenrarexData mask is shown and SceneRenrarex.root_id is set to HOME. _btnOn is set
 * on tap and cleared in the finish handler, so further taps and press notifications are ignored
 * while the tween runs. Tutorial flags on RenrarexData gate every entry point, and press and
 * drag-out notifications are forwarded to the TapReaction on the same object.
 */
using UnityEngine;

namespace Dalledex
{
	namespace Renrarex
	{
		/// <summary>
		/// 課金排出 ホーム戻りボタン.
		/// </summary>
		public class CatshaHomeBtn : MonoBehaviour 
		{
			private RenrarexData _renrarexData;
		
			/// <summary>
			/// True from an accepted tap until OnHomeBtnClickEnd runs; blocks a second tap from
			/// starting another tween.
			/// </summary>
			private bool		_btnOn;
			
			[SerializeField]
			private string		_seName;
			
			// Use this for initialization
			private void Start () 
			{
				_renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
			}
			
			/// <summary>
			/// ホーム戻りボタン押下.
			/// </summary>
			public void OnHomeBtnClick()
			{
				// While TutorialHomeFlag is set the tap is dropped entirely, before any other
				// check.
				if( _renrarexData.TutorialHomeFlag == true )
				{
					return;
				}

				// チュートリアルアニメ中、排出アニメ中はタップを無視
				if( _renrarexData.TutorialFlag == true )
				{
					// During the tutorial the button works only on the top page, where the home
					// arrow shows once the draw is done.
					SceneRenrarex scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
				
					if( scene.root_now_id != SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP )
					{
						return;
					}
				}
				
				// ボタン演出中は以下の処理を無視する
				
				if( _btnOn == true )
				{
					return;
				}
				
				TweenScale tween = _renrarexData.SetBtnClickAnime( gameObject );
				
				tween.ResetToBeginning();
				tween.Play();
				// OnHomeBtnClickEnd runs when the tween finishes; its own _btnOn check means it
				// acts at most once per accepted tap.
				EventDelegate.Add(tween.onFinished, OnHomeBtnClickEnd);
				
				_renrarexData.SePlay(_seName);
				
				_btnOn = true;
			}
			
			/// <summary>
			/// ホーム戻りボタン押下演出終了.
			/// </summary>
			private void OnHomeBtnClickEnd()
			{
				if( _btnOn == false )
				{
					return;
				}
				
				_renrarexData.SetMaskDisp( true );
				
				SceneRenrarex scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
				
				scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.HOME;
				
				_btnOn = false;
			}
			
			/// <summary>
			/// 演出飛ばし用通知（押下開始）.
			/// </summary>
			/// <param name="isPressed">bool型：押されているか.</param>
			public void OnNoTapCheck(bool isPressed)
			{
				TapReaction tr = GetComponent<TapReaction>();
				
				// チュートリアル中はボタン演出無効、タップ禁止
				if( _renrarexData.TutorialHomeFlag == true )
				{
					tr.SetAllEnable();
					
					return;
				}
				
				// チュートリアルアニメ中、排出アニメ中はタップを無視
				if( _renrarexData.TutorialFlag == true )
				{
					SceneRenrarex scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
				
					// Under TutorialFlag, press feedback is allowed only when the current root is
					// HOME; otherwise TapReaction is reset with SetAllEnable and nothing is
					// forwarded. On this branch _btnOn is not consulted.
					if( scene.root_now_id != SceneRenrarex.RENRAREX_ROOT_ID.HOME )
					{
						tr.SetAllEnable();
						return;
					}
				}
				// ボタン演出中は以下の処理を無視する
				else if( _btnOn == true )
				{
					return;
				}
				
				tr.SetPressCheck( isPressed );
			}

			/// <summary>
			/// 演出飛ばし用通知.
			/// </summary>
			public void OnNoGragOutCheck()
			{
				TapReaction tr = GetComponent<TapReaction>();
				
				// チュートリアル中はボタン演出無効、タップ禁止
				if( _renrarexData.TutorialHomeFlag == true )
				{
					tr.SetAllEnable();
					
					return;
				}
				
				// チュートリアルアニメ中、排出アニメ中はタップを無視
				if( _renrarexData.TutorialFlag == true )
				{
					SceneRenrarex scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
				
					if( scene.root_now_id != SceneRenrarex.RENRAREX_ROOT_ID.HOME )
					{
						tr.SetAllEnable();
						return;
					}
				}
				// ボタン演出中は以下の処理を無視する
				else if( _btnOn == true )
				{
					return;
				}
				
				tr.SetDragOut();
			}
		}
	}
}
