/*
 * Hold-to-act button on a trade monster icon. OnPress records the press and, when the icon sits in
 * a scroll view, the scroll position at that moment. Update fires ReturnMonsterDetailsBtnClickHp
 * once the press has lasted _IntervalAction seconds and the view has not moved more than 0.5 units
 * on either axis. That action plays a press tween, and when the tween ends it publishes the icon's
 * monster as the details target. SetTradeMyCharactor asks the scene to load the monster, and
 * Update waits for LoadMonsterFlg before handing it to ShakeTrade.
 */
using UnityEngine;

//trade30モンスター表示切替
using Dalledex.Model;

namespace Dalledex.Menu
{
  [RequireComponent(typeof(UIButton))]
  public class TradeMonsterWhHoldPressBtn : MonoBehaviour
  {


    [SerializeField]
    bool _CallActionFirstPress = false;
    /// <summary>
    /// Measured in real seconds through Time.realtimeSinceStartup, so time scaling does not affect
    /// it.
    /// </summary>
    [SerializeField]
    float _IntervalAction = 0.5f;//デフォルトでの指有りのアクションの間隔
    [SerializeField]
    string _seName;		// ボタン用SEの名前

    public

    bool Pressed
    {
      get { return _Pressed; }
    }

    private

    float _NextTime = 0.0f;
    /// <summary>
    /// Becomes false when the press ends or the scroll view moves, which cancels the hold action.
    /// </summary>
    private bool _pressNotScroll = true;
    private ShakeMenuData _monsterData;
    private SceneShakeMenu _shakeMenu;
    private ShakeTrade shakeTrade;
    private bool _Pressed;
    private Vector3 _scrollPos = new Vector3();
    /// <summary>
    /// Set while a monster load is pending. Update polls it.
    /// </summary>
    private bool _loadMonsterFlg = false;


    void Start()
    {
      _shakeMenu = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
      _monsterData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
      shakeTrade = GameObject.Find("ShakeTrade").GetComponent<ShakeTrade>();
    }

    void Update()
    {
      if (this._Pressed && _pressNotScroll)//長押しのチェックを行い、押しっぱなしの場合アクションを起こす
      {
        if (this._NextTime < Time.realtimeSinceStartup)
        {
          this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;
          // Clearing _Pressed makes the action fire once per press. Example: a press at t=10.0
          // fires on the first frame after t=10.5.
          _Pressed = false;
          ReturnMonsterDetailsBtnClickHp();
        }
      }

      if (_Pressed && _pressNotScroll)
      {
        UIDragScrollView dragScroll = this.GetComponent<UIDragScrollView>();
        if (dragScroll != null && dragScroll.scrollView != null)
        {
          // A drift of more than 0.5 on either axis from the position recorded at press counts as
          // scrolling.
          if (_scrollPos.x > dragScroll.scrollView.transform.localPosition.x + 0.5f 
            || (_scrollPos.x < dragScroll.scrollView.transform.localPosition.x - 0.5f
            || (_scrollPos.y > dragScroll.scrollView.transform.localPosition.y + 0.5f 
            || _scrollPos.y < dragScroll.scrollView.transform.localPosition.y - 0.5f)))
          {
            _pressNotScroll = false;
          }
        }
      }


      if (_loadMonsterFlg)
      {
        // Waits until the scene reports that the load is complete, then passes the icon's monster
        // to ShakeTrade.
        if (_shakeMenu.LoadMonsterFlg)
        {
          _loadMonsterFlg = false;
          shakeTrade.SetTradeMyCharactor(base.GetComponent<TradeMonsterIconData>().BaseMonster);
          _monsterData.SetMaskDisp(false);
        }
      }


    }



    void OnPress(bool pressed)
    {
      UIDragScrollView dragScroll = this.GetComponent<UIDragScrollView>();
      if (pressed)
      {
        if (dragScroll != null && dragScroll.scrollView != null)
        {
          _pressNotScroll = true;
          _scrollPos.x = dragScroll.scrollView.transform.localPosition.x;
          _scrollPos.y = dragScroll.scrollView.transform.localPosition.y;
        }
        else
        {
          _pressNotScroll = true;
        }
      }
      else
      {
        _pressNotScroll = false;
      }


      this._Pressed = pressed;
      // The deadline is reset on both press and release.
      this._NextTime = Time.realtimeSinceStartup + this._IntervalAction;

    }







    //##################################################################
    // =================================================力作成を終了して戻る
    public void ReturnMonsterDetailsBtnClickHp()
    {

      //	シェイクが残ることがあるので、タップ消去
      TapReaction temp = GetComponent<TapReaction>();
      if (temp != null)
      {
        temp.SetRelease();
      }

      TweenScale iTween = _monsterData.SetBtnClickAnime(gameObject);

      iTween.ResetToBeginning();	// 初期化をしつつ再生開始
      iTween.Play();

      EventDelegate.Add(iTween.onFinished, ReturnMonsterDetailsBtnClickHpEnd);

      // The sound effect plays only when the icon has a monster.
      if (GetComponent<TradeMonsterIconData>().BaseMonster != null)
      {
        _monsterData.SePlay(_seName);
      }



    }

    void ReturnMonsterDetailsBtnClickHpEnd()
    {


      _monsterData.SetMaskDisp(false);


      // Icons without a monster only hide the mask.
      if (GetComponent<TradeMonsterIconData>().BaseMonster != null)
      {
        SceneShakeMenu iSceneShake = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();

        _monsterData.DetaileMonsterIconObj = gameObject;
        _monsterData.DetailsMonster = GetComponent<TradeMonsterIconData>().BaseMonster;
        _monsterData.PowerUpResultFlag = true;

        iSceneShake.root_id = 6;  //力作成詳細へ
        _monsterData.DetailsUpdateFlag = true;
      }





    }



    //################################
    // trade30 　キャラ切り替え 
    public void SetTradeMyCharactor()
    {
      //	シェイクが残ることがあるので、タップ消去
      TapReaction temp = GetComponent<TapReaction>();
      if (temp != null)
      {
        temp.SetRelease();
      }

      _shakeMenu.LoadMonster(gameObject.GetComponent<TradeMonsterIconData>().BaseMonster);
      // The load finishes later and is completed in Update.
      _loadMonsterFlg = true;

      if (GetComponent<TradeMonsterIconData>().BaseMonster != null)
      {
        _monsterData.SePlay(_seName);
      }
    }


  }
}
