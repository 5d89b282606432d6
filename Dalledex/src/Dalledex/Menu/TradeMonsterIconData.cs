/*
 * Plain data on one list icon: the monster it shows, the index that monster had in the source
 * list, and two party ids. It has no logic of its own.
 */
using UnityEngine;

namespace Dalledex.Menu
{
  public class TradeMonsterIconData : MonoBehaviour
  {
    Model.Monster _baseMonster = null;// モンスターデータ
    /// <summary>
    /// Set to the loop index into SortMonsterList. Skipped entries still advance that index, so it
    /// can differ from the icon's grid position.
    /// </summary>
    int _baseMonsterId = 0;           // モンスターデータ配列番号
    int _partyId = 0;                 // カインド値の取得のために
    int _partySlotId = 0;             // カインド値の取得のために



    // モンスターデータ取得用
    public int BaseMonsterId
    {
      get { return _baseMonsterId; }
      set { _baseMonsterId = value; }
    }
    public Model.Monster BaseMonster
    {
      get { return _baseMonster; }
      set { _baseMonster = value; }
    }

    // バトル開始時に使用できるように
    public int PartyId
    {
      get { return _partyId; }
      set { _partyId = value; }
    }
    public int PartySlotId
    {
      get { return _partySlotId; }
      set { _partySlotId = value; }
    }




  }
}
