using UnityEngine;

/// <summary>
/// Plays a start clip, then after _startDelayTime switches to the loop clip; an end clip just runs
/// for _endDelayTime. IteenMoveFlag stays true while either delay is running.
/// </summary>
public class ShakeAnimationController : MonoBehaviour
{
	MODE _mode;
	public string _startAnimation = null;
	public string _loopAnimation = null;
	public string _endAnimation = null;
	bool _iteenMoveFlag;
	public bool IteenMoveFlag {
		get {
			return _iteenMoveFlag;
		}
	}

	Animator _animator;

	public float _startDelayTime = 0f;
	public float _endDelayTime = 0f;
	float _delayTime = 0f;

	enum MODE
	{
		None,
		Start,
		End,
	};

	void Awake(){
		_iteenMoveFlag = false;
		_animator = GetComponent<Animator> ();

	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Runs while a clip is active; a delay of zero or less completes on the next frame,
		// so with _startDelayTime at 0 the loop clip is played and IteenMoveFlag is cleared.
		if (_mode != MODE.None) {
			_delayTime -= Director.DeltaTime;
			if (_delayTime <= 0f) {
				if(_mode == MODE.Start){
					_animator.Play (_loopAnimation);
				}
				_delayTime = 0f;
				_iteenMoveFlag = false;
				_mode = MODE.None;
			}
		}
	}

	/// <summary>
	/// Does nothing when no Animator was found in Awake, so IteenMoveFlag is left unchanged.
	/// </summary>
	public void StartMainContent(){
		if (_animator) {
			_iteenMoveFlag = true;
			_animator.Play (_startAnimation);
			_delayTime = _startDelayTime;
			_mode = MODE.Start;
		}
	}
	
	public void EndMainContent(){
		if (_animator) {
			_iteenMoveFlag = true;
			_animator.Play(_endAnimation);
			_delayTime = _endDelayTime;
			_mode = MODE.End;
		}
	}
}
