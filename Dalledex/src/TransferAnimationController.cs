/*
 * Plays a start or end Animator state on request and keeps IteenMoveFlag true for a set delay;
 * SceneTransferMenu polls that flag to know when a panel has finished moving. When a start delay
 * runs out the loop animation plays, while an end delay only clears the flag.
 */
using UnityEngine;

public class TransferAnimationController : MonoBehaviour
{
  private enum MODE : int
  {
    None = 0,
    Start,
    End,
  }

  private MODE _mode;

  // インスペクタから指定しておく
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
    get { return _iteenMoveFlag; }
  }

  void Awake()
  {
    _iteenMoveFlag = false;
    _animator = gameObject.GetComponent<Animator>();
  }

	void Start ()
  {
    
	}
	
	void Update ()
  {
    if (_mode != MODE.None)
    {
      // Counts down by Director.DeltaTime. Example: with 0.25 per frame, a _startDelayTime of 0.5
      // reaches 0 on the second Update, which plays _loopAnimation and clears the flag.
      _delayTime = _delayTime - Director.DeltaTime;
      if (_delayTime <= 0.0f)
      {
        if (_mode==MODE.Start)
        {
          _animator.Play(_loopAnimation);
        }
        _delayTime = 0.0f;
        _iteenMoveFlag = false;
        _mode = MODE.None;
      }
    }
  }

  public void StartMainContent()
  {

    // With no Animator the call changes nothing, so the flag is not raised and anything waiting on
    // it moves on at once.
    if (_animator)
    {
      _iteenMoveFlag = true;
      _animator.Play(_startAnimation);
      // A delay of zero or less ends on the next frame.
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
