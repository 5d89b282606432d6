using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidAnimationController : MonoBehaviour
	{
		private enum MODE
		{
			None,
			Start,
			End,
		}
		
		private	MODE		_mode;

		public string _startAnimation;
		public string _loopAnimation;
		public string _endAnimation;

		/// <summary>
		/// True from a start or end request until its delay runs out.
		/// </summary>
		private bool _iteenMoveFlag;

		public bool IteenMoveFlag {
			get {
				return _iteenMoveFlag;
			}
		}

		Animator _animator;

		public float _startDelayTime;
		public float _endDelayTime;

		float _delayTime;

		// Use this for initialization
		void Awake ()
		{
			_iteenMoveFlag = false;
			_animator = gameObject.GetComponent<Animator> ();
		}

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
			// A delay of zero or less ends on the next frame, and the loop animation is played.
			if (_mode != MODE.None) {
				_delayTime -= Director.DeltaTime;
				
				if (_delayTime <= 0.0f) {
					// Only the start sequence moves on to the loop animation; the end sequence
					// just clears the state.
					if (_mode == MODE.Start) {
						_animator.Play (_loopAnimation);
					}
					_delayTime = 0.0f;
					_iteenMoveFlag = false;
					_mode = MODE.None;
				}
			}
		}

		public void StartMainContent ()
		{
			if (_animator) {
				_iteenMoveFlag = true;
				_animator.Play (_startAnimation);
				_delayTime = _startDelayTime;
				_mode = MODE.Start;
			}
		}


		public void EndMainContent ()
		{
			if (_animator) {
				_iteenMoveFlag = true;
				_animator.Play (_endAnimation);
				_delayTime = _endDelayTime;
				_mode = MODE.End;
			}
		}
	}
}
