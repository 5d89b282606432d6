/*
 * Fires a start or end Animator trigger on request and keeps IteenMoveFlag true until the matching
 * delay runs out, counted down in Update with Director.DeltaTime; after a start it then fires
 * monsterboxLoop.
 */
using UnityEngine;


namespace Dalledex.PVPRanking
{
	public class RankingAnimationController : MonoBehaviour {
		private enum MODE
		{
			None,
			Start,
			End,
		}
		
		private MODE _mode;
		public string _startTrigger;
		public string _endTrigger;
		private bool _iteenMoveFlag;
		private Animator _animator;
		
		public bool IteenMoveFlag
		{
				get { return _iteenMoveFlag;}
		}
		
		public float _startDelayTime;
		public float _endDelayTime;
		private float _delayTime;
		
		private void Awake()
		{
			_iteenMoveFlag = false;
			_animator = gameObject.GetComponent<Animator>();
		}
		
		private void Start ()
		{
				
		}
		
		private void Update ()
		{
			if (_mode != MODE.None)
			{
				_delayTime -= Director.DeltaTime;
				
				if (_delayTime <= 0f)
				{
					if (_mode == MODE.Start)
					{
						_animator.SetTrigger ("monsterboxLoop");
					}
					
					_delayTime = 0f;
					_iteenMoveFlag = false;
					_mode = MODE.None;
				}
			}
		}
		
		public void StartMainContent()
		{
			// Without an Animator the call does nothing and the flag stays false, so callers
			// waiting on it go on at once.
			if (_animator)
			{
				_iteenMoveFlag = true;
				
				_animator.SetTrigger (_startTrigger);
				
				// A call made while a delay is running restarts the countdown.
				_delayTime = _startDelayTime;
				
				_mode = MODE.Start;
			}
		}
		
		public void EndMainContent()
		{
			if (_animator)
			{
				_iteenMoveFlag = true;
				
				_animator.SetTrigger (_endTrigger);
				
				_delayTime = _endDelayTime;
				
				_mode = MODE.End;
			}
		}
	}
}
