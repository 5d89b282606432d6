/*
 * Shows the turn banner. ApplyAction stores a callback and runs StateStartTween_, which plays the
 * enter tween unless the banner is already shown, then the number-change tween. It swaps the
 * digits once the state timer passes 0.5 and calls the start callback when the tween ends.
 * ApplyLeaveAction plays the leave tween, calls its callback when done and returns to StateWait_.
 */
using UnityEngine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のターン数表示
	 */
	public class BattleTurnUI : BattleUIBase
	{
		[SerializeField] private SimpleNumber _number = null;
		private System.Action _actionStartCallback = null;		// ターンバナー表示終了時に実行するコールバック
		private System.Action _actionEndCallback = null;		// ターンバナー退場終了時に実行するコールバック
		private bool _viewFlg = false;		// 表示フラグ
		// 現在のターン数
		public int Value { get{ return _number.Value; }	set{ _number.Value = value; } }

		protected override void Start()
		{
			base.Start();
			State.Push( StateWait_ );
		}

		protected override void Update()
		{
			base.Update();
		}

		/**
		 * ターンバナー表示開始呼び出し
		 */
		public void ApplyAction( System.Action callback )
		{
			_actionStartCallback	= callback;

			// 先にシェーダーのパラメーターを変更しておく
			SpriteRenderer[] renderers = _number.GetComponentsInChildren< SpriteRenderer >();
			foreach( SpriteRenderer renderer in renderers )
			{
				renderer.material.color = new Color(1,1,0,1); // GUIのエフェクト用シェーダーが来たときのデフォルトカラー
			}

			State.Swap( StateStartTween_ );
		}
		/**
		 * ターンバナー退場
		 */
		public void ApplyLeaveAction( System.Action callback )
		{
			_viewFlg = false;
			_actionEndCallback	= callback;
			State.Swap( StateEndTween_ );
		}

		#region state

		private StateStack.Result StateWait_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			return result;
		}
		private StateStack.Result StateStartTween_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if( this.State.Phase == 0 )
			{
				// _viewFlg stops TurnEnter replaying while the banner is already up; in that case
				// phase 1 only waits on the existing tween flag.
				if( _viewFlg == false )
				{
					PlayTweenWithTagId( "TurnEnter", true ); 
				}
				_viewFlg = true;
				this.State.Phase += 1;
			}
			else if( this.State.Phase == 1 )
			{
				// 演出終了
				if( TweenEndFlg == true )
				{
					this.State.Phase += 1;
				}
			}
			else if( this.State.Phase == 2 )
			{
				// 数値切り替え演出
				PlayTweenWithTagId( "TurnUpEnter", true );

				this.State.Phase++;
				this.State.Timer = 0.0f;
			}
			else if( this.State.Phase == 3 )
			{
				// テクスチャ差し替えタイミング合わせはこれで．
				this.State.Timer += Director.DeltaTime;
				if( this.State.Timer > 0.5f )
				{
					// Shows the turn before the controller's current one, never below 0, e.g. Turn
					// 1 shows 0; it is rewritten each frame until the tween ends.
					int value = _controller.Turn - 1;
					if( value < 0 )
						value = 0;
					_number.Value = value;
					
					// 先にシェーダーのパラメーターを変更しておく
					SpriteRenderer[] renderers = _number.GetComponentsInChildren< SpriteRenderer >();
					foreach( SpriteRenderer renderer in renderers )
					{
						renderer.material.color = new Color(1,1,0,1); // GUIのエフェクト用シェーダーが来たときのデフォルトカラー
					}
				}

				// Tween 終了待ち
				if(  TweenEndFlg== true )
				{
					this.State.Phase++;
					this.State.Timer = 0.0f;
					// Invoked without a null check; phase 4 has no branch, so the state then idles
					// until swapped.
					_actionStartCallback();
				}
			}

			return result;
		}
		private StateStack.Result StateEndTween_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if( this.State.Phase == 0 )
			{
				PlayTweenWithTagId( "TurnLeave", true ); 
				this.State.Phase++;
			}
			else if( this.State.Phase == 1 )
			{
				// 演出終了待ち
				if (TweenEndFlg == true)
				{
					// Also invoked unchecked, so ApplyLeaveAction needs a non-null callback.
					_actionEndCallback();
					State.Swap( StateWait_ );
				}
			}
			return result;
		}
		#endregion
	}
}
