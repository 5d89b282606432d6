/*
 * Keeps the monster menu button area in step with the shared MonsterBoxData. Whenever
 * PromotionUpdateFlag is raised, it refreshes the new-monster badge and shows a banner with
 * localized text for each open promotion event. It then moves the cloned button base and the badge
 * depending on whether any banner is visible. Start clones the button base prefab under this
 * object, and Update works on that clone afterwards. Separately, on every frame, a player below
 * level 5 gets the skill-up button's close sprite turned on.
 */
namespace Dalledex.Menu
{
  using System.Collections.Generic;
  using UnityEngine;

  public class MonsterPromotionInfo : MonoBehaviour
  {
    // private
    private MonsterBoxData _monsterData;

    private GameObject _monsterMenuBtnBaseCloneObj;
    private List<TweenPosition> _tweens = new List<TweenPosition>();
    /// <summary>
    /// Offsets for the button base clone and the NewNum badge: _btnPosOfs when no banner is active,
    /// _btnPoPPosOfs when a banner is shown.
    /// </summary>
    private Vector3 _btnPosOfs = new Vector3(0, 5, 0);
    private Vector3 _btnPoPPosOfs = new Vector3(0, -15, 0);

    [SerializeField]
    private GameObject _goBase;

    [SerializeField]
    private GameObject _monsterMenuBtnBaseObj;


    /// <summary>
    /// Lazily collects the TweenPosition components on _goBase on first access. If none exist, it
    /// looks again on every access.
    /// </summary>
    private List<TweenPosition> Tweens { get { if (this._tweens.Count <= 0) { TweenPosition[] tween = this._goBase.GetComponents<TweenPosition>(); this._tweens.AddRange(tween); } return this._tweens; } }

    private void Start()
    {
      this._monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

      this._monsterMenuBtnBaseCloneObj = NGUITools.AddChild(this.gameObject, this._monsterMenuBtnBaseObj);
      this._monsterMenuBtnBaseCloneObj.name = this._monsterMenuBtnBaseObj.name;

    }

    private void Update()
    {
      if (this._monsterData != null)
      {
        if (this._monsterData.PromotionUpdateFlag)
        {

          // During the tutorial the arrow is also stored in MonsterBoxData.ArrowTuObj. In both
          // branches it starts hidden.
          if (this._monsterData.TutorialFlag == true)
          {
            this._monsterData.ArrowTuObj = this._monsterMenuBtnBaseCloneObj.transform.FindChild("TutorialArrow").gameObject;
            this._monsterData.ArrowTuObj.SetActive(false);
          }
          else
          {
            this._monsterMenuBtnBaseCloneObj.transform.FindChild("TutorialArrow").gameObject.SetActive(false);
          }

          // The flag is cleared before the work below, so the refresh runs once per request.
          this._monsterData.PromotionUpdateFlag = false;

          GameObject loadobj = this.transform.FindChild("NewNum/NewNumFont").gameObject;
          if (loadobj != null)
          {
            UILabel label = loadobj.GetComponent<UILabel>();
            label.text = this.GetNewMonsterCnt();
            // The count is compared as text because GetNewMonsterCnt returns a string.
            if (label.text == "0")
            {
              loadobj.SetActive(false);
              this.transform.FindChild("NewNum/BadgeBg").gameObject.SetActive(false);
            }
            else
            {
              loadobj.SetActive(true);
              this.transform.FindChild("NewNum/BadgeBg").gameObject.SetActive(true);
            }

            loadobj = this.transform.FindChild("NewNum").gameObject;
            loadobj.transform.localPosition = this._btnPosOfs;
          }

          // Banners are considered only when the event list is non-empty. Otherwise the Base group
          // and every banner are hidden, and the button returns to its normal offset.
          if (this._monsterData.EventInfoMonster.Count > 0)
          {
            bool eventFlg = false;

            // 進化
            loadobj = this.transform.FindChild("Base/EvolvePromotion").gameObject;
            // A banner needs its event to pass MonsterEventOpenCheck and to be non-null. Its label
            // is then filled from the event's Object1 text key.
            if (loadobj != null && this._monsterData.MonsterEventOpenCheck(this._monsterData.EventInfoMixCostEvolve))
            {
              if (this._monsterData.EventInfoMixCostEvolve != null)
              {
                // 進行中
                eventFlg = true;
                UILabel label = loadobj.transform.FindChild("EvolveFont").gameObject.GetComponent<UILabel>();
                label.text = GameData.GetLocalizedText(this._monsterData.EventInfoMixCostEvolve.Object1);
                loadobj.SetActive(true);
              }
              else
              {
                loadobj.SetActive(false);
              }
            }
            else
            {
              loadobj.SetActive(false);
            }

            // パワーアップ
            loadobj = this.transform.FindChild("Base/PowerUpPromotion").gameObject;
            // The power-up banner shows only one event, checked in the order SUSuccess,
            // UltraSuccess, SuperSuccess. The first one that is open and non-null supplies the
            // text.
            if (loadobj != null && this._monsterData.MonsterEventOpenCheck(this._monsterData.EventInfoMixSUSuccess) && this._monsterData.EventInfoMixSUSuccess != null)
            {
              // 進行中
              eventFlg = true;
              UILabel label = loadobj.transform.FindChild("EvolveFont").gameObject.GetComponent<UILabel>();
              label.text = GameData.GetLocalizedText(this._monsterData.EventInfoMixSUSuccess.Object1);
              loadobj.SetActive(true);
            }
            else if (loadobj != null && this._monsterData.MonsterEventOpenCheck(this._monsterData.EventInfoMixUltraSuccess) && this._monsterData.EventInfoMixUltraSuccess != null)
            {
              // 進行中
              eventFlg = true;
              UILabel label = loadobj.transform.FindChild("EvolveFont").gameObject.GetComponent<UILabel>();
              label.text = GameData.GetLocalizedText(this._monsterData.EventInfoMixUltraSuccess.Object1);
              loadobj.SetActive(true);
            }
            else if (loadobj != null && this._monsterData.MonsterEventOpenCheck(this._monsterData.EventInfoMixSuperSuccess) && this._monsterData.EventInfoMixSuperSuccess != null)
            {
              // 進行中
              eventFlg = true;
              UILabel label = loadobj.transform.FindChild("EvolveFont").gameObject.GetComponent<UILabel>();
              label.text = GameData.GetLocalizedText(this._monsterData.EventInfoMixSuperSuccess.Object1);
              loadobj.SetActive(true);
            }
            else
            {
              loadobj.SetActive(false);
            }

            // スキルアップ強化素材
            loadobj = this.transform.FindChild("Base/SkillUpPromotion").gameObject;
            if (loadobj != null && this._monsterData.MonsterEventOpenCheck(this._monsterData.EventInfoMixCostSkillUp))
            {
              if (this._monsterData.EventInfoMixCostSkillUp != null)
              {
                // 進行中
                eventFlg = true;
                UILabel label = loadobj.transform.FindChild("EvolveFont").gameObject.GetComponent<UILabel>();
                label.text = GameData.GetLocalizedText(this._monsterData.EventInfoMixCostSkillUp.Object1);
                loadobj.SetActive(true);
              }
              else
              {
                loadobj.SetActive(false);
              }
            }
            else
            {
              loadobj.SetActive(false);
            }

            // If any banner is visible, the button moves to the lower offset, and so does the
            // badge when there are new monsters. In this branch the Base group is shown either
            // way.
            if (eventFlg)
            {
              this._monsterMenuBtnBaseCloneObj.transform.localPosition = this._btnPoPPosOfs;
              loadobj = this.transform.FindChild("Base").gameObject;
              loadobj.SetActive(true);

              if (this.GetNewMonsterCnt() != "0")
              {
                loadobj = this.transform.FindChild("NewNum").gameObject;
                loadobj.transform.localPosition = this._btnPoPPosOfs;
              }
            }
            else
            {
              this._monsterMenuBtnBaseCloneObj.transform.localPosition = this._btnPosOfs;
              loadobj = this.transform.FindChild("Base").gameObject;
              loadobj.SetActive(true);
            }

          }
          else
          {
            this._monsterMenuBtnBaseCloneObj.transform.localPosition = this._btnPosOfs;
            loadobj = this.transform.FindChild("Base").gameObject;
            loadobj.SetActive(false);
            loadobj = this.transform.FindChild("Base/EvolvePromotion").gameObject;
            if (loadobj != null)
            {
              loadobj.SetActive(false);
            }
            loadobj = this.transform.FindChild("Base/PowerUpPromotion").gameObject;
            if (loadobj != null)
            {
              loadobj.SetActive(false);
            }
            loadobj = this.transform.FindChild("Base/SkillUpPromotion").gameObject;
            if (loadobj != null)
            {
              loadobj.SetActive(false);
            }
          }
        }
      }

      // This check runs every frame, outside the update flag, and reads the player's level from
      // the shared gv instance.
      if (UniqueComponent<gv>.Instance.My.Level < 5)
      {
        this.SkillPowerUpClose();
      }
    }

    /// <summary>
    /// Turns on the CloseSprite under the clone's SkillUpButton. It returns early before Start has
    /// created the clone.
    /// </summary>
    public void SkillPowerUpClose()
    {
      if (this._monsterMenuBtnBaseCloneObj == null) { return; }
      Transform closeParent = this._monsterMenuBtnBaseCloneObj.transform.FindChild("SkillUpButton");

      GameObject closeObj = closeParent.transform.FindChild("CloseSprite").gameObject;

      if (closeObj.activeSelf == false)
      {
        closeObj.SetActive(true);
      } 
    }


    /// <summary>
    /// Counts the monsters in the game data marked IsNew and returns the count as text.
    /// </summary>
    private string GetNewMonsterCnt()
    {
      int cnt = 0;
      foreach (Dalledex.Model.Monster monster in Director.GameData.Monsters)
      {
        if (monster.IsNew)
        {
          cnt++;
        }
      }
      return cnt.ToString();
    }

  }

}
