/*
 * Builds the monster menu's party pages. Each prefab in _partyObjList is cloned under this object
 * and filled with five monster icons from the game data, plus a total-cost label that is compared
 * with the player's cost limit. Start does the first build. Update rebuilds everything when the
 * shared MonsterBoxData raises its menu or party update flag. Update also watches the scroll
 * object's drag offset and steps SelectPartyId forward or back across three pages. SetPartyObjXpos
 * then places the three clones so the selected party sits at x 0, with its neighbours one page
 * width to either side.
 */
namespace Dalledex.Menu
{
  using System.Collections.Generic;
  using UnityEngine;

  public class MonsterMenuIconCreate : MonoBehaviour
  {
    // public
    public GameObject _iconObject1;
    public GameObject _iconObject2;
    public GameObject _iconObject3;
    public GameObject _iconObject4;
    public GameObject _iconObject5;
    public GameObject _scrollObj;

    // private
    private long _hpAll = 0;
    private long _atkAll = 0;
    private long _hitAll = 0;
    private long _costAll = 0;
    private MonsterBoxData  _monsterData;
    /// <summary>
    /// Page x positions indexed by slot offset from the selected party: the selected one at 0, the
    /// next at +1136 and the one after at -1136.
    /// </summary>
    private float[] _partyObjOfsX = { 0.0f, 1136.0f, -1136.0f };
    private Vector3 _scrollPos;
    /// <summary>
    /// One entry is appended to this list and the next on each CreateIcon call: whether that
    /// party's total cost exceeds the limit, and that party's total-cost label.
    /// </summary>
    private List<bool> _costOverList = new List<bool>();
    private List<GameObject> _costOverObjList = new List<GameObject>();
    /// <summary>
    /// Layout constants for widening the cost display. For each digit of the cost limit beyond two,
    /// the cost group shifts by -12, the background shifts left by 8 and grows 16 wider.
    /// </summary>
    private float _partyCostOfsX = -12.0f;
    private float _costBgPosX = 170.5f;
    private int _costBgW = 300;
    private float _costBgAddPosX = 8.0f;
    private int _costBgAddW = 16;

    private List<GameObject> _partyObjCloneList = new List<GameObject>();
    public List<GameObject> _partyObjList = new List<GameObject>();

    void Start()
    {

      this._monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

      this._partyObjCloneList.Clear();
      foreach (GameObject loadparyobj in this._partyObjList)
      {
        GameObject cloneobj = NGUITools.AddChild(this.gameObject, loadparyobj);
        cloneobj.name = loadparyobj.name;
        this._partyObjCloneList.Add( cloneobj );
      }

      int partyid = 0;
      foreach ( GameObject obj in this._partyObjCloneList )
      {
        this.CreateIcon( partyid, obj );
        partyid++;
      }

      this._scrollPos = this._scrollObj.transform.localPosition;

      this.SetPartyObjXpos( this._monsterData.SelectPartyId );

    }

    /// <summary>
    /// Fills one party clone: the five slots, the total-cost label, the cost limit and the organize
    /// button's party id. The totals are reset first because they are instance fields that
    /// CreateMonsterIcon adds to across calls.
    /// </summary>
    private void CreateIcon(int id, GameObject obj)
    {

      GameObject data = obj;
      this._costAll = 0;
      this._hpAll = this._atkAll = this._hitAll = 0;

      this.CreateMonsterIcon(id, 0, "1", data);
      this.CreateMonsterIcon(id, 1, "2", data);
      this.CreateMonsterIcon(id, 2, "3", data);
      this.CreateMonsterIcon(id, 3, "4", data);
      this.CreateMonsterIcon(id, 4, "5", data);


      UILabel costAllFont = data.transform.FindChild("AllCost/CostAllNumFont").GetComponent<UILabel>();
      costAllFont.text = this._costAll.ToString();

      long cost = 0;
      // The limit comes from the player's data when it is present, otherwise from
      // MonsterBoxData.PartyMaxCost.
      if (UniqueComponent<gv>.Instance.My != null)
      {
        cost = UniqueComponent<gv>.Instance.My.Cost;
      }
      else
      {
        cost = this._monsterData.PartyMaxCost;
      }


      // When the total is over the limit, the label keeps whatever colour and tweens the prefab
      // gives it. Only the within-limit branch changes it.
      bool costOverFlg = false;
      if (this._costAll > cost)
      {
        costOverFlg = true;
      }
      else
      {
        costAllFont.color = new Color(1.0f, 1.0f, 1.0f);

        // 白文字にして点滅のTween外す
        if ( data.transform.FindChild("AllCost/CostAllNumFont").gameObject.GetComponents<TweenColor>() != null) 
        { 
          TweenColor[] tween = data.transform.FindChild("AllCost/CostAllNumFont").gameObject.GetComponents<TweenColor>();
          foreach (TweenColor com in tween)
          {
            Object.DestroyImmediate(com, true);
          }
        }        
      }
      this._costOverList.Add(costOverFlg);
      this._costOverObjList.Add(data.transform.FindChild("AllCost/CostAllNumFont").gameObject);

      // costBGの幅や位置変更
      GameObject costPosObj = data.transform.FindChild("AllCost").gameObject;
      Vector3 costPos = costPosObj.transform.localPosition;
      // Example: a limit of 1500 has four digits, so the group moves to x = -12 * 2 = -24. Limits
      // of one or two digits keep x at 0.
      if (cost.ToString().Length > 2)
      {
        costPos.x = this._partyCostOfsX * (cost.ToString().Length - 2);
      }
      else
      {
        costPos.x = 0;
      }
      costPosObj.transform.localPosition = costPos;

      costPosObj = data.transform.FindChild("BgCost").gameObject;
      UISprite costBgSprite = costPosObj.GetComponent<UISprite>();
      costPos = costPosObj.transform.localPosition;
      if (cost.ToString().Length > 2)
      {
        // With a four-digit limit the background moves to x = 170.5 - 8 * 2 = 154.5 and widens to
        // 300 + 16 * 2 = 332.
        costPos.x = this._costBgPosX - (this._costBgAddPosX * (cost.ToString().Length - 2));
        costBgSprite.width = this._costBgW + (this._costBgAddW * (cost.ToString().Length - 2));
      }
      else
      {
        costPos.x = this._costBgPosX;
        costBgSprite.width = this._costBgW;
      }
      costPosObj.transform.localPosition = costPos;

      costAllFont = data.transform.FindChild("CostLimitFont").GetComponent<UILabel>();
      costAllFont.text = "/" + cost.ToString();

      data.transform.FindChild("PartyOrganizeButton").GetComponent<MonsterIconData>().PartyId = id;

    }

    /// <summary>
    /// party selects the team and id the slot 0 to 4. id also picks the prefab: id 0 and any
    /// unmatched value fall back to _iconObject1. id_str is the suffix in child names such as
    /// PartyIcon1.
    /// </summary>
    private void CreateMonsterIcon(int party, int id, string id_str, GameObject parent_obj)
    {
      GameObject loadobj = this._iconObject1;

      switch ( id )
      {
        case 1: loadobj = this._iconObject2; break;
        case 2: loadobj = this._iconObject3; break;
        case 3: loadobj = this._iconObject4; break;
        case 4: loadobj = this._iconObject5; break;
      }

      loadobj = NGUITools.AddChild(parent_obj, loadobj);
      loadobj.name = "MonsterMenuIcon" + id_str;

      Dalledex.Model.Monster monster = Director.GameData.GetTeamMonsterAt(party, id);
      GameObject parmObj = loadobj.transform.FindChild("PartyIcon" + id_str).gameObject;

      parmObj.GetComponent<MonsterIconData>().BaseMonster = monster;
      parmObj.GetComponent<MonsterIconData>().PartyId = party;
      parmObj.GetComponent<MonsterIconData>().PartySlotId = id;

      // An empty slot hides the monster icon and shows PartyNoIcon, tagged with the same party and
      // slot ids. Only filled slots add to the cost and stat totals.
      if (monster == null)
      {
        parmObj.SetActive(false);
        loadobj.transform.FindChild("PartyNoIcon").gameObject.SetActive(true);
        loadobj.transform.FindChild("PartyNoIcon").gameObject.GetComponent<MonsterIconData>().PartyId = party;
        loadobj.transform.FindChild("PartyNoIcon").gameObject.GetComponent<MonsterIconData>().PartySlotId = id;
      }
      else
      {
        parmObj.SetActive(true);
        loadobj.transform.FindChild("PartyNoIcon").gameObject.SetActive(false);

        this._costAll += monster.Cost;
        MonsterBoxCommon Common = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
        Common.MonsterIconSetSprite(parmObj, monster);
        Common.MonsterIconLevelSet(parmObj.transform.FindChild("PartyLevelFont" + id_str).gameObject, parmObj.transform.FindChild("PartyLevelNumFont" + id_str).gameObject, monster);

        GameObject loadSubObj = parmObj.transform.FindChild("RightIcon").gameObject;
        Common.MonsterIconRightSetSprite(loadSubObj, monster);

        loadSubObj = parmObj.transform.FindChild("LockedIcon").gameObject;
        Common.MonsterIconLockedSetSprite(loadSubObj, monster);

        this._hpAll += monster.Hp;
        this._hpAll += monster.HpAddition;

        this._atkAll += monster.Attack;
        this._atkAll += monster.AttackAddition;

        this._hitAll += monster.SkillUpCount;
      }



    }

    private void Update()
    {
      if (this._monsterData != null)
      {
        if (this._monsterData.MonsterMenuUpdateFlag || this._monsterData.PartyUpdateFlag)
        {
          // The flags are cleared first so the rebuild runs once for each request.
          this._monsterData.MonsterMenuUpdateFlag = this._monsterData.PartyUpdateFlag = false;

          int partyid = 0;
          foreach (GameObject destroyobj in this._partyObjCloneList)
          {
            // The clones are destroyed and recreated from the prefabs rather than updated in
            // place, so CreateIcon always starts from the prefab's state.
            Object.DestroyImmediate(destroyobj, true);
          }
          this._partyObjCloneList.Clear();
          foreach (GameObject loadpartyobj in this._partyObjList)
          {
            GameObject clonepatyobj = NGUITools.AddChild(this.gameObject, loadpartyobj);
            clonepatyobj.name = loadpartyobj.name;
            this._partyObjCloneList.Add(clonepatyobj);
          }

          foreach (GameObject obj in this._partyObjCloneList)
          {
            this.CreateIcon(partyid, obj);
            partyid++;
          }

          this._scrollPos = this._scrollObj.transform.localPosition;


          this.SetPartyObjXpos(this._monsterData.SelectPartyId);
        }
      }


      // ドラッグでページが切り替わる処理
      if (1135.0f >= this._scrollObj.transform.localPosition.x || -1135.0f <= this._scrollObj.transform.localPosition.x)
      {
        this._scrollPos = this._scrollObj.transform.localPosition;

        // Integer division turns the drag offset into a page step. x = -1200 gives -1, which is
        // negated to +1, so the next party is selected. Any x whose whole part is within 1134 of
        // zero gives 0, and nothing changes.
        int addid = (int)this._scrollPos.x / 1135;
        addid *= -1;
        if (addid != 0)
        {

          // The scroll panel is snapped back to 0, its clip offset is reset and its SpringPanel is
          // disabled. The change of page is then shown by re-laying out the clones around the new
          // selection.
          Vector3 clonePos = this._scrollObj.transform.localPosition;
          clonePos.x = 0;
          this._scrollObj.transform.localPosition = clonePos;
          UIPanel scrollPanel = this._scrollObj.GetComponent<UIPanel>();
          scrollPanel.clipOffset = new Vector2(0, 0);
          SpringPanel sprPanel = this._scrollObj.GetComponent<SpringPanel>();
          sprPanel.enabled = false;


          this._monsterData.SelectPartyId += addid;
          // SelectPartyId wraps around the three parties: stepping past 2 returns to 0, and
          // stepping below 0 goes to 2.
          if (this._monsterData.SelectPartyId > 2)
          {
            this._monsterData.SelectPartyId = 0;
          }
          else if (this._monsterData.SelectPartyId < 0)
          {
            this._monsterData.SelectPartyId = 2;
          }

          int id = this._monsterData.SelectPartyId;
          this.SetPartyObjXpos(id);
        }
      }
    }
    /// <summary>
    /// Walks three slots starting at the selected party and wraps the index. For id 2, clones 2, 0
    /// and 1 are placed at x 0, 1136 and -1136. It indexes clones 0 to 2, so at least three must
    /// exist.
    /// </summary>
    private void SetPartyObjXpos(int id)
    {
      for (int i = 0; i < 3; i++)
      {
        Vector3 clonePos = this._partyObjCloneList[id].transform.localPosition;
        clonePos.x = this._partyObjOfsX[i];
        this._partyObjCloneList[id].transform.localPosition = clonePos;
        id++;
        if (id >= 3)
        {
          id = 0;
        }
      }
    }

  }

}
