/*
 * Plays an enter or exit animation on this object's Animator, and IteenMoveFlag reports whether
 * the delay window is still running. StartMainContent and EndMainContent fire their configured
 * trigger, load their delay and set the mode. Update counts the delay down by Director.DeltaTime;
 * when it runs out, it fires "monsterboxLoop" after a start only, then clears the flag and mode.
 * Neither call does anything when there is no Animator, and a new call replaces any countdown in
 * progress.
 */
using UnityEngine;

namespace Dalledex.BattleRanking{
	public class RankingAnimationController : MonoBehaviour {
		
		private enum MODE
		{
			None,
			Start,
			End,
		}
		private MODE _mode = MODE.None;
		
		public string _startTrigger;
		public string _endTrigger;
		
		private bool _iteenMoveFlag = false;
		public  bool IteenMoveFlag
		{
			get { return _iteenMoveFlag; }
		}
		
		private Animator _animator;
		
		public float _startDelayTime;
		public float _endDelayTime;
		
		private float _delayTime = 0.0f;
		
		void Awake() {
			_iteenMoveFlag = false;
			_animator = this.gameObject.GetComponent<Animator>();
		}
		
		void Start () {
	}

		void Update () {
			if(_mode != MODE.None)
			{
				_delayTime -= Director.DeltaTime;
				if(_delayTime <= 0.0f)
				{
					if(_mode == MODE.Start)
					{
						_animator.SetTrigger("monsterboxLoop");
					}
					
					_delayTime = 0.0f;
					_iteenMoveFlag = false;
					_mode = MODE.None;
				}
			}
		}
		
		
		public void StartMainContent()
		{
			if(_animator)
			{
				_iteenMoveFlag = true;
				_animator.SetTrigger(_startTrigger);
				_delayTime = _startDelayTime;
				_mode = MODE.Start;
			}
		}
		
		public void EndMainContent()
		{
			if(_animator)
			{
				_iteenMoveFlag = true;
				_animator.SetTrigger(_endTrigger);
				_delayTime = _endDelayTime;
				_mode = MODE.End;
			}
		}
	}
}
