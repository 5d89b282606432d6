/*
 * Base for battle UI. Subclasses push states onto the StateStack that Update advances each frame,
 * play child tweens by group or tag id, and poll TweenEndFlg.
 */
using UnityEngine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘時に使われるUI要素の管理基本クラス
	 */
	public class BattleUIBase : MonoBehaviour
	{
		[SerializeField] protected BattleController _controller = null;
		protected StateStack _stateStack = new StateStack();
		// Tweenの再生待ちに使います
		UITweener[] _tweeners;
		private bool _isTweenEnd = true;
		// ステートスタック
		protected StateStack State { get { return _stateStack; } }
		// Tweenの終了フラグ(外部からは参照しない)
		protected bool TweenEndFlg { get{ return _isTweenEnd; } }

		#region main update

		protected virtual void Start()
		{
			// Gathered once, so tweeners added later are never played, and the play methods need
			// Start to have run.
			_tweeners = gameObject.GetComponentsInChildren<UITweener>();
		}

		protected virtual void Update()
		{
			this.State.Update();
		}

		#endregion

		#region abstract

		/** 再生中のTweenを止める場合はTweenEnd()を呼び出すように
		 */
		protected void PlayTween( int group, bool reset = true )
		{
			foreach (UITweener tweener in _tweeners)
			{
				if (tweener.tweenGroup == group)
				{
					if (reset == true)
					{
						tweener.ResetToBeginning();
					}
					// Cleared only if some tweener matches; it returns to true only through
					// TweenEnd, and one flag covers every tween of this object.
					_isTweenEnd = false;
					tweener.enabled = true;
					tweener.PlayForward();
				}
			}
		}

		/// <summary>
		/// Unlike PlayTween, this does not rewind by default.
		/// </summary>
		protected void PlayTweenWithTagId( string tagId, bool reset = false )
		{
			foreach (UITweener tweener in _tweeners)
			{
				if (tweener.tweenTagId == tagId)
				{
					if (reset == true)
					{
						tweener.ResetToBeginning();
					}
					_isTweenEnd = false;
					tweener.enabled = true;
					tweener.PlayForward();
				}
			}
		}
		#endregion

		#region State

		protected StateStack.Result StateAbort()
		{
			StateStack.Result result = StateStack.Result.Yield;
			// Logs once on entry, then yields forever.
			if (State.Begin)
			{
				GameHelper.Error( "Aborted" );
			}
			return result;
		}
		
		public void TweenEnd()
		{
			_isTweenEnd = true;
		}
		#endregion
	}
}
