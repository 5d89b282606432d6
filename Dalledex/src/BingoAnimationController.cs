using UnityEngine;

/// <summary>
/// Plays a start or end clip, then waits a set delay; after a start, the loop clip follows once the
/// delay runs out.
/// </summary>
public class BingoAnimationController : MonoBehaviour
{
	public string _startAnimation;
	public string _loopAnimation;
	public string _endAnimation;

	public float _startDelayTime;
	public float _endDelayTime;

	private enum MODE
	{
		None,
		Start,
		End,
	};
	private MODE _mode;

	private bool _iteenMoveFlag;
	public bool IteenMoveFlag
	{
		get { return _iteenMoveFlag; }
	}
	
	private Animator _animator;
	private float _delayTime;
	// Use this for initialization
	void Awake()
	{
		_iteenMoveFlag = false;
		_animator = this.gameObject.GetComponent<Animator>();
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// ディレイ中
		if(_mode != MODE.None)
		{
			// Counts down in Director time, not Unity time.
			_delayTime -= Director.DeltaTime;
			if(_delayTime <= 0.0f)
			{
				// Only a start moves on to the loop; an end clip is left as it is.
				if(_mode == MODE.Start)
				{
					// ループに移行
					_animator.Play(_loopAnimation);
				}
				_delayTime = 0.0f;
				_iteenMoveFlag = false;
				_mode = MODE.None;
			}
		}
	}
	
	/// <summary>
	/// With a delay of zero or less, Update ends the move on the next frame and starts the loop.
	/// </summary>
	public void StartMainContent()
	{
		if(_animator)
		{
			_iteenMoveFlag = true;
			_animator.Play(_startAnimation);
			_delayTime = _startDelayTime;
			_mode = MODE.Start;
		}
	}
	
	public void EndMainContent()
	{
		if(_animator)
		{
			_iteenMoveFlag = true;
			_animator.Play(_endAnimation);
			_delayTime = _endDelayTime;
			_mode = MODE.End;
		}
	}
}
