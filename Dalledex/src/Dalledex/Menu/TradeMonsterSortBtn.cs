/*
 * Sort button for the trade list: it shows the current sort key and order, and opens the sort
 * settings when clicked. Update rewrites its labels only when ShakeMenuData.SortUpdateFlag is set.
 * OnBtnClick plays the press tween and sound effect. When the tween finishes, OnBtnClickEnd copies
 * the live sort settings into the Dummy fields and signals the sort panel.
 */
using UnityEngine;

namespace Dalledex.Menu
{
  public class TradeMonsterSortBtn : MonoBehaviour
  {

    ShakeMenuData _monsterData;
    public GameObject _sortBaseObj;

    /// <summary>
    /// Indexed by SortFlagId, so it needs an entry for every id that can be set.
    /// </summary>
    string[] _sortUpFont = new string[] {
      "入手順"
			,"レベル"
			,"ATK"
			,"HP"
			,"属性"
			,"レア"
			,"タイプ"
			,"コスト"
		};
    string[] _IllSortUpFont = new string[]{
      "番号"
			,"種族"
      ,"属性"
			,"レア"
			,"タイプ"
			,"コスト"
		};

    [SerializeField]
    string _seName;		// ボタン用SEの名前


    // Use this for initialization
    void Start()
    {

      _monsterData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();


    }

    void Update()
    {

      if (_monsterData.SortUpdateFlag)
      {
        _monsterData.SortUpdateFlag = false;

        UILabel iSortUpFont = this.transform.FindChild("SortUpFont").gameObject.GetComponent<UILabel>();
        // ATK and HP are shown on the separate SortUpFontAdlib label and every other key on
        // SortUpFont. Only one of the two labels is active at a time.
        if ((_sortUpFont[_monsterData.SortFlagId] == "ATK") || (_sortUpFont[_monsterData.SortFlagId] == "HP"))
        {
          // ATK・HPを切り替える

          this.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(true);
          this.transform.FindChild("SortUpFont").gameObject.SetActive(false);

          iSortUpFont = this.transform.FindChild("SortUpFontAdlib").gameObject.GetComponent<UILabel>();
        }
        else
        {
          this.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(false);
          this.transform.FindChild("SortUpFont").gameObject.SetActive(true);
        }

        iSortUpFont.text = _sortUpFont[_monsterData.SortFlagId];

        UILabel iSortDownFont = this.transform.FindChild("SortDownFont").gameObject.GetComponent<UILabel>();
        // True shows ascending (昇順) and false shows descending (降順).
        iSortDownFont.text = (_monsterData.SortOrderFlag == true) ? "昇順" : "降順";

      }

    }


    public void OnBtnClick()
    {

      TweenScale iTween = _monsterData.SetBtnClickAnime(gameObject);

      iTween.ResetToBeginning();	// 初期化をしつつ再生開始
      iTween.Play();

      EventDelegate.Add(iTween.onFinished, OnBtnClickEnd);
      _monsterData.SePlay(_seName);

    }

    // Tween終了後に呼ばれる関数
    void OnBtnClickEnd()
    {


      _monsterData.SetMaskDisp(false);


      SceneShakeMenu iSceneShake = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();

      _monsterData.SortInfoUpdateFlag = true;


      // ソート領域のダミー
      _monsterData.SortSelectAllFlagDummy = _monsterData.SortSelectAllFlag;   // 全表示フラグ
      _monsterData.SortOrderFlagDummy = _monsterData.SortOrderFlag;   // 上下フラグ
      _monsterData.SortFlagIdDummy = _monsterData.SortFlagId;     // 並び順フラグ


      int id = 0;
      foreach (bool flag in _monsterData.SortElementFlag)
      {
        _monsterData.SortElementFlagDummy[id] = flag;
        id++;
      }

      id = 0;
      foreach (bool flag in _monsterData.SortTapFlag)
      {
        _monsterData.SortTapFlagDummy[id] = flag;
        id++;
      }


      // The sort panel is optional; without it, only the copies are made.
      if (_sortBaseObj != null)
        _sortBaseObj.GetComponent<MonsterSortInfo>().SortStartFlag = true;


    }

    /// <summary>
    /// Passes press state and drag-out on to TapReaction, which must be on the same object.
    /// </summary>
    public void OnNoTapCheck(bool isPressed)
    {
      TapReaction temp = GetComponent<TapReaction>();
      temp.SetPressCheck(isPressed);
    }

    public void OnNoGragOutCheck()
    {
      TapReaction temp = GetComponent<TapReaction>();
      temp.SetDragOut();
    }


  }
}
