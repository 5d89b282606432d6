using UnityEngine;

/// <summary>
/// メインコンテンツのアニメーションコントローラ
/// </summary>
public class OptionAnimationController : MonoBehaviour
{
    /// <summary>
    /// Start switches to the loop clip when its delay ends; End just stops.
    /// </summary>
    private enum MODE
    {
        None,
        Start,
        End,
    };
    private MODE _mode = MODE.None;
	// 開始のアニメーション名
	public string _startAnimation;
	// ループのアニメーション名
	public string _loopAnimation;
	// 終了のアニメーション名
	public string _endAnimation;
	/// <summary>
	/// True from a Start or End call until that call's delay elapses. Callers poll it to wait for
	/// the animation.
	/// </summary>
	private bool _iteenMoveFlag;
	
	private Animator _animator;
	// 開始時待ち時間
	public float _startDelayTime;
	// 終了時待ち時間
	public float _endDelayTime;
    // 待ち時間
    private float _delayTime;

    public bool IteenMoveFlag
    {
        get { return _iteenMoveFlag; }
    }

    void Awake()
	{
		//アニメーションコンポーネントを取得
		_iteenMoveFlag = false;
		_animator = gameObject.GetComponent<Animator>();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
        // A delay of zero or less completes on the next frame.
        if (_mode != MODE.None)
        {
            // Uses Director.DeltaTime, not Unity's Time.deltaTime, so the countdown follows the
            // game's own clock.
            _delayTime -= Director.DeltaTime;
            if (_delayTime <= 0.0f)
            {
                if ( _mode == MODE.Start ) _animator.Play(_loopAnimation);
                _delayTime = 0.0f;
                _iteenMoveFlag = false;
                _mode = MODE.None;
            }
        }
    }
	
	/// <summary>
	/// 開始アニメーション再生
	/// </summary>
	public void StartMainContent()
	{
		//アニメーションが設定されているか
		if (_animator)
		{
            // Without an Animator nothing plays and the flag is not set, so a caller waiting on
            // IteenMoveFlag proceeds at once.
            _iteenMoveFlag = true;
			//アニメーションクリップ名で再生開始
			_animator.Play(_startAnimation);
            _delayTime = _startDelayTime;
            _mode = MODE.Start;
		}
	}
	/// <summary>
	/// 終了アニメーション再生
	/// </summary>
	public void EndMainContent()
	{
		//アニメーションが設定されているか
		if (_animator)
		{
            _iteenMoveFlag = true;
            //アニメーションクリップ名で再生開始
			_animator.Play(_endAnimation);
            _delayTime = _endDelayTime;
            _mode = MODE.End;
		}
	}
}
