/*
 * Plays a start or end animator state on request and times a delay afterwards. While the delay
 * runs, IteenMoveFlag is true. When a start delay ends, the loop animation is played. When an end
 * delay ends, only the flag and mode are cleared.
 */
using UnityEngine;

/// <summary>
/// フレンドメニューのアニメーション関数群
/// </summary>
public class FriendAnimationController : MonoBehaviour
{
    /// <summary>
    /// None means no delay is being timed; Start and End mark which delay is running.
    /// </summary>
    private MODE _mode;

    enum MODE
    {
        None,
        Start,
        End,
    }

    //アニメーションキー
    public string _startAnimation;
    public string _loopAnimation;
    public string _endAnimation;

    //アイテムが動作中か
    private bool _iteenMoveFlag;
    /// <summary>
    /// True from a start or end call until its delay runs out.
    /// </summary>
    public bool IteenMoveFlag
    {
        get { return _iteenMoveFlag; }
    }

    //アニメーション取得
    Animator _animator;

    public float _startDelayTime;
    public float _endDelayTime;
    /// <summary>
    /// Remaining delay, counted down by Director.DeltaTime in Update.
    /// </summary>
    float _delayTime;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        //フラグ初期化
        _iteenMoveFlag = false;

        //アニメーション取得
        _animator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// 開始
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        if (_mode != MODE.None)
        {
            // With a 0.5 delay and a DeltaTime of 0.25, the delay reaches 0 on the second Update
            // and the mode ends.
            _delayTime -= Director.DeltaTime;

            if (_delayTime <= 0 )
            {
                // Only the start sequence moves on to the loop animation; the end animation is
                // left on its last state.
                if (_mode == MODE.Start)
                {
                    _animator.Play(_loopAnimation);
                }

                _delayTime = 0;
                _iteenMoveFlag = false;
                _mode = MODE.None;
            }
        }
    }

    /// <summary>
    /// 開始アニメーション
    /// </summary>
    public void StartMainContent()
    {
        // Without an Animator nothing plays, and the flag and mode stay unchanged.
        if (_animator)
        {
            _iteenMoveFlag = true;
            _animator.Play(_startAnimation);

            _delayTime = _startDelayTime;
            _mode = MODE.Start;
        }
    }

    /// <summary>
    /// 終了アニメーション
    /// </summary>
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
