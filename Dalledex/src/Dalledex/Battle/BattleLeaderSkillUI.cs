/*
 * Runs the banner on its state stack. Start parks it in an idle wait. ApplyEnterText sets the
 * label and restarts the stack in the enter state. After ShowTime seconds of Director.DeltaTime,
 * the enter state swaps to the leave state, which then swaps back to waiting.
 */
using UnityEngine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のリーダースキル名表示
	 * A banner with the skill's text; it enters, stays a moment and leaves by itself.
	 */
	public class BattleLeaderSkillUI : BattleUIBase
	{
		[SerializeField] UILabel _textLabel = null;
		const float ShowTime = 1.0f;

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
		 * The value goes into the text's {0}, e.g. "Fire attack +{0}%" with 50.
		 */
		public void ApplyEnterText( string text, int value )
		{
			if( _textLabel != null )
			{
				_textLabel.text = ( text ?? string.Empty ).Replace( "{0}", value.ToString() );
			}
			// Clearing first means a new call while a banner is showing restarts it from the enter
			// tween instead of stacking a second state.
			State.Clear();
			State.Push( StateEnter_ );
		}

		#region state

		private StateStack.Result StateWait_()
		{
			return StateStack.Result.Yield;
		}

		private StateStack.Result StateEnter_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if( State.Begin )
			{
				PlayTweenWithTagId( "LeaderSkillEnter", true );
				State.Timer = 0.0f;
			}
			State.Timer += Director.DeltaTime;
			if( State.Timer >= ShowTime )
			{
				State.Swap( StateLeave_ );
			}
			return result;
		}

		private StateStack.Result StateLeave_()
		{
			StateStack.Result result = StateStack.Result.Yield;
			if( State.Begin )
			{
				PlayTweenWithTagId( "LeaderSkillLeave", true );
			}
			// The leave state lasts only one frame: it starts its tween and goes straight back to
			// waiting without waiting for the tween to end.
			State.Swap( StateWait_ );
			return result;
		}

		#endregion
	}
}
