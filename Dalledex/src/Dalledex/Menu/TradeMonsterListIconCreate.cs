/*
 * Builds the trade list's grid of monster icons under this object and then pads the grid with
 * empty hit-area objects. Update waits for ShakeMenuData.PartyMemberUpdateFlag. When the flag is
 * set, it clears it, destroys every object it created earlier and rebuilds the list. Icons are
 * laid out six per row from a fixed origin. ShakeMenuData.MonsterListNum ends up holding the
 * number of real icons, and TradeMonsterBoxHaveNumChange reads that value.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
  public class TradeMonsterListIconCreate : MonoBehaviour
  {

    ShakeMenuData _monsterData;
    ShakeMenuCommon common;

    // 配置用の変数
    Vector3 _monsterIconPos = new Vector3(-300, 206, 0f);
    int _monsterIconLineNum = 6;
    float _monsterIconXOfs = 120;
    float _monsterIconYOfs = 128;

    public GameObject _iconObject;	// prefab

    public GameObject _hitObject;	// prefab

    /// <summary>
    /// Holds both monster icons and hit objects, so DelMonsterIcon removes both kinds.
    /// </summary>
    List<GameObject> _monsterIconList = new List<GameObject>();//  画面に生成されているモンスターリストのGameObjectリスト


    // Use this for initialization
    void Start()
    {
      _monsterData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();
      common = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuCommon>();


    }

    void IconCreate()
    {

      GameObject ParentNode;
      UIPanel scrollViewCs;
      ParentNode = gameObject;
      long member_mun = _monsterData.SortMonsterList.Count;
      // Puts the scroll panel back at a fixed position and clip offset before the layout starts.
      ParentNode.transform.parent.localPosition = new Vector3(-74f, -100f, 0f);
      GameObject Panel = ParentNode.transform.parent.gameObject;
      scrollViewCs = Panel.GetComponent<UIPanel>();
      scrollViewCs.clipOffset = new Vector2(0, -26f);
      int xCount = 0;
      float nextX = _monsterIconPos.x;
      float nextY = _monsterIconPos.y;
      GameObject MonsterIconData;		// アイコンデータ配置用




      GameObject monsterListIcon = _iconObject;


      // Reset here and incremented once per shown icon, so after the loop it counts only real
      // icons.
      _monsterData.MonsterListNum = 0;

      GameHelper.Log("member_mun:" + member_mun);

      long icon_count = 0;

      for (; icon_count < member_mun; ++icon_count)
      {
        Model.Monster entry = _monsterData.SortMonsterList[(int)icon_count];
        // Skipped entries take no grid slot and are not counted.
        if (_monsterData.PowerUpUseMonster(entry.Id) == false)
        {
          continue;
        }

        // ボスは表示しない
        if ((int)entry.Rarity >= 4)
        {
          continue;
        }


        GameObject target = NGUITools.AddChild(ParentNode, monsterListIcon);
        target.name = "MonsterListIcon" + entry.Id;

        // 最終ステータス・合体元ができるかどうか
        target.transform.FindChild("Icon").gameObject.GetComponent<TradeMonsterIconData>().BaseMonster = entry;
        target.transform.FindChild("Icon").gameObject.GetComponent<TradeMonsterIconData>().BaseMonsterId = (int)icon_count;




        MonsterIconData = target.transform.FindChild("Icon/LevelFont").gameObject;
        GameObject MonsterIconNumData = target.transform.FindChild("Icon/LevelNumFont").gameObject;
        common.MonsterIconLevelSet(_monsterData, MonsterIconData, MonsterIconNumData, entry, 0.0f, 0.0f, 403);
        MonsterIconData = target.transform.FindChild("Icon").gameObject;
        common.MonsterIconSetSprite(MonsterIconData, entry, nextX, nextY, 400);
        MonsterIconData = target.transform.FindChild("Icon/LeftIcon").gameObject;
        common.MonsterIconLeftSetSprite(_monsterData, MonsterIconData, entry, 0.0f, 0.0f, 401);
        MonsterIconData = target.transform.FindChild("Icon/RightIcon").gameObject;
        common.MonsterIconRightSetSprite(MonsterIconData, entry);
        MonsterIconData = target.transform.FindChild("Icon/LockedIcon").gameObject;
        common.MonsterIconLockedSetSprite(MonsterIconData, entry);


        _monsterIconList.Add(target);
        // 座標を決めて

        nextX += _monsterIconXOfs;
        xCount++;


        // Example: after the sixth icon, xCount returns to 0, x goes back to -300 and y drops from
        // 206 to 78.
        if (xCount >= _monsterIconLineNum)
        {
          xCount = 0;
          nextX = _monsterIconPos.x;
          nextY -= _monsterIconYOfs;
        }

        _monsterData.MonsterListNum++;
      }


      // The hit objects continue from the last icon, because nextX, nextY and xCount carry over
      // from the loop above.
      member_mun = _monsterData.MonsterListNum;
      icon_count = _monsterData.MonsterListNum;
      // The grid gets at least twelve slots.
      if (member_mun < 12)
      {
        member_mun = 12;
      }



      monsterListIcon = _hitObject;


      //とりあえず18+
      member_mun += 6 - (member_mun % 6);
      member_mun += 18;

      // ボタンやシェイクメニューへの配置処理のため当たり判定用オブジェクトも生成
      for (; icon_count < member_mun; ++icon_count)
      {

        // Hit objects get only a position and carry no monster data.
        GameObject target = NGUITools.AddChild(ParentNode, monsterListIcon);
        _monsterIconList.Add(target);

        Vector3 vec = target.transform.localPosition;
        vec.x = nextX;
        vec.y = nextY;
        target.transform.localPosition = vec;

        nextX += _monsterIconXOfs;
        xCount++;

        if (xCount >= _monsterIconLineNum)
        {
          xCount = 0;
          nextX = _monsterIconPos.x;
          nextY -= _monsterIconYOfs;
        }

      }







    }

    void DelMonsterIcon()
    {

      foreach (GameObject del in _monsterIconList)
      {
        // Immediate destruction means the old children are gone before IconCreate adds new ones in
        // the same frame.
        GameObject.DestroyImmediate(del, true);
      }

      _monsterIconList.Clear();
    }



    void Update()
    {

      // _monsterData is null until Start has run.
      if (_monsterData != null)
      {
        if (_monsterData.PartyMemberUpdateFlag == true)
        {
          // The flag is cleared first, so each request causes exactly one rebuild.
          _monsterData.PartyMemberUpdateFlag = false;
          // モンスターアイコンを一度すべて削除する
          DelMonsterIcon();
          // 削除後再度作り直しする
          IconCreate();
        }
      }

    }

  }
}
