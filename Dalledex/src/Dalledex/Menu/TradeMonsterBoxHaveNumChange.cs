/*
 * Shows how many monsters are held against the box limit, and makes the held-count label blink
 * between white and pale red while the count is over the limit. Start fills both labels once,
 * taking the count from SortMonsterList.Count. Update then compares the cached count and limit
 * with MonsterListNum and MaxMonsterBoxCount each frame, and rewrites the labels when either
 * changes. A countdown timer that restarts itself starts a color tween every _switchTime seconds,
 * and each tween runs the opposite way to the one before.
 */
using UnityEngine;

namespace Dalledex.Menu
{
  // モンスターカウント用
  public class TradeMonsterBoxHaveNumChange : MonoBehaviour
  {

    int _monsterNum = 0;        // リスト内のモンスター
    int _monsterMaxNum = 0;     // リスト内の最大モンスター数

    ShakeMenuData _monsterData;

    bool	  _costOverFlag; // コストがオーバーしているかどうか
    /// <summary>
    /// Label that receives the blink tweens. Update sets it on every change, so the else branch
    /// below can strip tweens from it.
    /// </summary>
    GameObject	_costOverObj;	// 現コストフォント名
    /// <summary>
    /// Counts down from _switchTime. A value of zero or below means no blinking is scheduled.
    /// </summary>
    float _delayTime = 0;		// タイマー
    float _switchTime = 0.4f; 	// 点滅間隔
    /// <summary>
    /// Chooses the direction of the next tween and is toggled after each tick.
    /// </summary>
    bool	  _delayFlag;	// フラグ


    // Use this for initialization
    void Start()
    {

      _monsterData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();

      _monsterMaxNum = (int)gv.Instance.My.MaxMonsterBoxCount;

      _monsterNum = _monsterData.SortMonsterList.Count;

      GameObject MonsterNumFont = transform.FindChild("MonsterHaveNumFont").gameObject;
      UILabel iMonsterNumFont = MonsterNumFont.GetComponent<UILabel>();

      // 初期化
      _costOverFlag = false;
      _delayTime = 0;

      // フォント用
      iMonsterNumFont.text = _monsterNum.ToString();
      // Over the limit: the first blink starts only after one interval of 0.4 seconds.
      if (_monsterNum > _monsterMaxNum)
      {
        _costOverFlag = true;
        _costOverObj = MonsterNumFont;

        _delayTime = _switchTime;

      }

      MonsterNumFont = transform.FindChild("MonsterHaveMaxFont").gameObject;
      iMonsterNumFont = MonsterNumFont.GetComponent<UILabel>();
      iMonsterNumFont.text = "/" + _monsterMaxNum.ToString();
    }

    void Update()
    {

      // Compares against cached values so the labels and tweens are rebuilt only when the count or
      // the limit actually changes.
      if ((_monsterMaxNum != (int)gv.Instance.My.MaxMonsterBoxCount) || (_monsterNum != _monsterData.MonsterListNum))
      {
        _monsterMaxNum = (int)gv.Instance.My.MaxMonsterBoxCount;
        _monsterNum = (int)_monsterData.MonsterListNum;


        GameObject MonsterNumFont = transform.FindChild("MonsterHaveNumFont").gameObject;
        UILabel iMonsterNumFont = MonsterNumFont.GetComponent<UILabel>();

        // 表示関連をリセット
        iMonsterNumFont.text = _monsterNum.ToString();
        _costOverFlag = false;
        _delayTime = 0;
        _costOverObj = MonsterNumFont;



        if (_monsterNum > _monsterMaxNum)
        {

          _costOverFlag = true;
          _delayTime = _switchTime;

        }
        else
        {

          // Forces white, because a tween that is cut off can leave the label tinted red.
          iMonsterNumFont.color = new Color(1.0f, 1.0f, 1.0f);

          // GetComponents returns an array that may be empty, so the loop also covers the case of
          // no tweens.
          if (_costOverObj.GetComponents<TweenColor>() != null)
          {
            TweenColor[] iTweenColorList = _costOverObj.GetComponents<TweenColor>();

            foreach (TweenColor iTweenColor in iTweenColorList)
            {
              // Removes the tweens in this frame so no further color change lands on the reset
              // label.
              GameObject.DestroyImmediate(iTweenColor, true);
            }
          }
        }

        MonsterNumFont = transform.FindChild("MonsterHaveMaxFont").gameObject;
        iMonsterNumFont = MonsterNumFont.GetComponent<UILabel>();
        iMonsterNumFont.text = "/" + _monsterMaxNum.ToString();

      }


      // タイマー起動
      if (_delayTime > 0)
      {
        _delayTime -= Director.DeltaTime;
        if (_delayTime <= 0)
        {

          // コストオーバーしている場合のみ、点滅させる
          if (_costOverFlag)
          {

            // Example: with _delayFlag false the label fades from white to pale red over 0.39 s;
            // on the next tick it fades back. Each tween is 0.01 s shorter than the interval, so
            // it ends before the next one begins.
            if (_delayFlag)
            {
              TweenColor iTweenColor = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color(1.0f, 1.0f, 1.0f));
              iTweenColor.from = new Color(1.0f, 0.6f, 0.6f);
              iTweenColor.method = UITweener.Method.BounceIn;
            }
            else
            {
              TweenColor iTweenColor = TweenColor.Begin(_costOverObj, _switchTime - 0.01f, new Color(1.0f, 0.6f, 0.6f));
              iTweenColor.from = new Color(1.0f, 1.0f, 1.0f);
              iTweenColor.method = UITweener.Method.BounceIn;
            }


          }

          // The timer re-arms itself, so blinking continues until a change in Update sets
          // _delayTime to 0.
          _delayFlag = !_delayFlag;
          _delayTime = _switchTime;

        }

      }



    }
  }
}
