// ソートボタン
namespace Dalledex.Menu
{
  using UnityEngine;

  public class MonsterSortBtn : MonoBehaviour
  {
    // private
    private MonsterBoxData _monsterData;
    /// <summary>
    /// Sort label keys indexed by MonsterBoxData.GetSortFlagId. The entries MO_23 and MO_24 are
    /// shown in the separate SortUpFontAdlib label.
    /// </summary>
    private string[] _sortUpFont = { "MO_62", "MO_63", "MO_24", "MO_23", "MO_64", "MO_65", "MO_25", "MO_26" };

    // Illustrated
    private string[] _IllSortUpFont = { "MO_66", "MO_67", "MO_64", "MO_65", "MO_25", "MO_26" };

    //public
    [SerializeField]
    private string _seName;

    public GameObject _sortBaseObj;


    /// <summary>
    /// Set while the click animation plays. It blocks further clicks and tap feedback until
    /// OnBtnClickEnd clears it.
    /// </summary>
    private bool _btnOn = false;


    private void Start()
    {
      this._monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
    }
    
    private void Update()
    { 
      // The label refresh runs once per raised SortUpdateFlag, which is cleared first. The
      // illustrated view reads IllSortFlagId and IllSortOrderFlag, and the normal view reads
      // GetSortFlagId and GetSortOrderFlag. In both views the order label is FR_28 when the order
      // flag is true, otherwise FR_29.
      if(this._monsterData.SortUpdateFlag == true)
      {
        this._monsterData.SortUpdateFlag = false;

        UILocalize localize = this.transform.FindChild("SortUpFont").gameObject.GetComponent<UILocalize>();
        if ( this._monsterData.SortIllustratedFlag == true )
        {
          localize.key = _IllSortUpFont[this._monsterData.IllSortFlagId];
          localize.value = GameData.GetLocalizedText(localize.key);

          localize = this.transform.FindChild("SortDownFont").gameObject.GetComponent<UILocalize>();
          localize.key = this._monsterData.IllSortOrderFlag == true ?  "FR_28" : "FR_29" ;
          localize.value = GameData.GetLocalizedText(localize.key);

          this.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(false);
          this.transform.FindChild("SortUpFont").gameObject.SetActive(true);
        }
        else
        {
          // For these two keys the Adlib label is shown and localize is repointed to it, so the
          // key set below lands on whichever label is visible.
          if (_sortUpFont[this._monsterData.GetSortFlagId()] == "MO_23" || _sortUpFont[this._monsterData.GetSortFlagId()] == "MO_24")
          {
            this.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(true);
            this.transform.FindChild("SortUpFont").gameObject.SetActive(false);
            localize = this.transform.FindChild("SortUpFontAdlib").gameObject.GetComponent<UILocalize>();
          }
          else
          {
            this.transform.FindChild("SortUpFontAdlib").gameObject.SetActive(false);
            this.transform.FindChild("SortUpFont").gameObject.SetActive(true);
          }

          localize.key = _sortUpFont[this._monsterData.GetSortFlagId()];
          localize.value = GameData.GetLocalizedText(localize.key);

          localize = this.transform.FindChild("SortDownFont").gameObject.GetComponent<UILocalize>();
          localize.key = this._monsterData.GetSortOrderFlag() == true ? "FR_28" : "FR_29";
          localize.value = GameData.GetLocalizedText(localize.key);
        }
      }

    }

    /// <summary>
    /// Ignored during the tutorial or while a click is already in progress. Otherwise it plays the
    /// button tween and sound and leaves the real work to OnBtnClickEnd when the tween finishes.
    /// </summary>
    public void OnBtnClick()
    {

      if (this._monsterData.TutorialFlag == true)
      {
        return;
      }

      if (this._btnOn == true)
      {
        return;
      }


      TweenScale tween = this._monsterData.SetBtnClickAnime(this.gameObject);
      tween.ResetToBeginning();
      tween.Play();
      EventDelegate.Add(tween.onFinished, this.OnBtnClickEnd);

      this._monsterData.SePlay(this._seName);
      this._btnOn = true;
    }

    /// <summary>
    /// Opens the sort window that matches the current view and copies the current sort settings
    /// into MonsterBoxData's Dummy fields. The illustrated view copies field by field here; the
    /// normal view calls SetSortDummyToData instead.
    /// </summary>
    private void OnBtnClickEnd()
    {
      if (this._btnOn == false)
      {
        return;
      }

      this._monsterData.SetMaskDisp(false);

      SceneMonsterBox box = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
      this._monsterData.SortInfoUpdateFlag = true;

      if (this._monsterData.SortIllustratedFlag == true)
      {
        box.SortDisp(true, "IllustratedIconSortWindow");

        this._monsterData.SortSelectAllFlagDummy = this._monsterData.IllSortSelectAllFlag;
        this._monsterData.SortOrderFlagDummy = this._monsterData.IllSortOrderFlag;
        this._monsterData.SortFlagIdDummy = this._monsterData.IllSortFlagId;

        int tapid = 0;
        // The copy goes element by element, so SortElementFlagDummy must be at least as long as
        // IllSortElementFlag, and SortTapFlagDummy as long as IllSortTapFlag.
        foreach (bool id in this._monsterData.IllSortElementFlag)
        {
          this._monsterData.SortElementFlagDummy[tapid] = id;
          tapid++;
        }
        tapid = 0;
        foreach (bool id in this._monsterData.IllSortTapFlag)
        {
          this._monsterData.SortTapFlagDummy[tapid] = id;
          tapid++;
        }
      }
      else
      {
        box.SortDisp(true, "IconSortWindow");
        this._monsterData.SetSortDummyToData();
      }

      if (this._sortBaseObj != null)
      {
        this._sortBaseObj.GetComponent<MonsterSortInfo>().SortStartFlag = true;
      }

      this._btnOn = false;
    }

    /// <summary>
    /// During the tutorial the TapReaction is fully re-enabled and nothing else happens. While a
    /// click is in progress the press is ignored.
    /// </summary>
    public void OnNoTapCheck(bool isPressed)
    {
      TapReaction com = this.GetComponent<TapReaction>();

      if (this._monsterData.TutorialFlag == true)
      {
        com.SetAllEnable();
        return;
      }

      if (this._btnOn == true)
      {
        return;
      }

      com.SetPressCheck(isPressed);
    }

    /// <summary>
    /// Same guards as OnNoTapCheck, but it forwards a drag-out instead of a press state.
    /// </summary>
    public void OnNoGragOutCheck()
    {
      TapReaction com = this.GetComponent<TapReaction>();

      if (this._monsterData.TutorialFlag == true)
      {
        com.SetAllEnable();
        return;
      }

      if (this._btnOn == true)
      {
        return;
      }

      com.SetDragOut();
    }

  }

}
