/*
 * Plays a start or end state on the Animator, then after a delay set per call switches to the loop
 * state or to "AnimationHide". IteenMoveFlag reports whether such a switch is still pending.
 * Update counts the delay down with Director.DeltaTime.
 */
using UnityEngine;

public class QuestAnimationController : MonoBehaviour 
{
	private enum MODE
	{
		None,
		Start,
		End,
	}

	private MODE _mode;

	public string _startAnimation;
	public string _loopAnimation;
	public string _endAnimation;

	private bool _iteenMoveFlag;
	private Animator _animator;
	public float _startDelayTime;
	public float _endDelayTime;
	private float _delayTime;

	public bool IteenMoveFlag
	{
		get
		{
			return _iteenMoveFlag;
		}
	}

	void Awake()
	{
		_iteenMoveFlag = false;
		_animator = gameObject.GetComponent<Animator>();
	}

	void Start()
	{
	}

	void Update()
	{
		if (_mode != MODE.None)
		{
			_delayTime -= Director.DeltaTime;

			if (_delayTime <= 0f)
			{
				if (_mode == MODE.Start)
				{
					_animator.Play(_loopAnimation);
				}
				else
				{
					_animator.Play("AnimationHide");
				}
				// Setting the mode to None stops the countdown until the next call; a new call
				// made while one is pending restarts the delay.
				_delayTime = 0f;
				_iteenMoveFlag = false;
				_mode = MODE.None;
			}
		}
	}

	public void StartMainContent()
	{
		// Without an Animator the call does nothing and the flag keeps its value.
		if (_animator)
		{
			// IteenMoveFlag stays true from this call until the delay ends; a zero or negative
			// delay clears it on the next frame.
			_iteenMoveFlag = true;
			_animator.Play(_startAnimation);
			_delayTime = _startDelayTime;
			_mode = MODE.Start;
		}
	}

	public void EndMainContent()
	{
		if (_animator)
		{
			_iteenMoveFlag = true;
			_animator.Play(_endAnimation);
			_delayTime = _endDelayTime;
			_mode = MODE.End;
		}
	}
}
