/*
 * Builds a scrolling grid of monster icons for picking a power-up target from
 * MonsterBoxData.SortMonsterList. IconCreate makes two passes over the sorted list, first monsters
 * outside the main party and then those in it, placing one icon clone per kept monster, six to a
 * row. It then pads with hit-area clones to fill the last row and reach at least four rows, and
 * stacks lower hit objects beneath them. Update acts on flags in MonsterBoxData: when both flags
 * are set it deletes and rebuilds everything, and PartyMemberUpdateFlag alone only refreshes lock
 * icons. Every created object is tracked in _monsterIconList for those refreshes and deletions.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class PowerUpSelIconCreate : MonoBehaviour
	{
		private MonsterBoxData _monsterData = null;
		/// <summary>
		/// Local position of the first icon, top-left of the grid.
		/// </summary>
		private Vector3 _monsterIconPos = new Vector3(-300f, 194f, 0f);
		/// <summary>
		/// Icons per row; padding and row wrapping depend on it.
		/// </summary>
		private int _monsterIconLineNum = 6;
		/// <summary>
		/// Horizontal step between icons in a row.
		/// </summary>
		private float _monsterIconXOfs = 120f;
		/// <summary>
		/// Vertical step between rows.
		/// </summary>
		private float _monsterIconYOfs = 128f;
		/// <summary>
		/// Vertical step between the stacked lower hit objects.
		/// </summary>
		private float _monsterIconYSoOfs = 16f;
		private List<GameObject> _monsterIconList = new List<GameObject>();

		public GameObject _iconObject;

		/// ヒット領域用オブジェクト
		public GameObject _hitObject;

		/// ヒット領域用オブジェクトの下側
		public GameObject _hitSoObject;

		void Start()
		{ 
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}

		/// <summary>
		/// IconCreate needs Start to have set _monsterData, and it needs a scene object named
		/// "PowerUpSelIconCreate" to act as the parent of all clones.
		/// </summary>
		private void IconCreate()
		{
			///モンスターアイコンを作る
			
			MonsterBoxCommon mBoxCmn = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			
			GameObject parentObj = GameObject.Find("PowerUpSelIconCreate");
			long num = _monsterData.SortMonsterList.Count;
			int wNum = 0;
			
			long sNum;
			
			float x = _monsterIconPos.x;
			float y = _monsterIconPos.y;

			GameObject cObj;
			GameObject cAssetIcon;
			GameObject monsterLvObj;
			GameObject monsterLvNumObj;
			GameObject cRightIcon;
			GameObject cLockedIcon;
			GameObject cObjClone;
			Vector3 pos;

			/// 表示開始基準位置を移動する
			parentObj.transform.parent.localPosition = new Vector3(-80f, -92f, 0);

			/// 移動にともなってクリッピング調整
			UIPanel panel = ((GameObject)parentObj.transform.parent.gameObject).GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0f, -34f);
			
			///複製元
			GameObject orgObj;
			orgObj = _iconObject;
			// MonsterListNum counts the real icons created, one per kept monster across both
			// passes, and the padding below starts from it.
			_monsterData.MonsterListNum = 0;

			///編成済みでないもの
			for (sNum=0;sNum<num;sNum++)
			{
				// An entry is skipped if its party membership does not match this pass, if its
				// Type is above 4, or if it is fully maxed. Fully maxed means the level is at
				// MaxLevel and both additions are at or above their maximums. A monster maxed in
				// only one or two of these still gets an icon.
				Monster monster = _monsterData.SortMonsterList[(int)sNum];

				///編成済みのものは除外
				if (_monsterData.UseMonsterMainParty(monster.Id) == true) {continue;}

				/// ユーザー所持以外は除外
				if ((int)monster.Type > 4) {continue;}
				
				/// かつランクMAX、会心値MAXのものは除外
				if (monster.Level >= monster.MaxLevel &&
					monster.AttackAddition >= _monsterData.GetMonsterAtkAddMax(monster) &&
					monster.HpAddition >= _monsterData.GetMonsterHpAddMax(monster)) { continue; }

				///アイコンを追加
				cObjClone = NGUITools.AddChild(parentObj, orgObj);
				
				cObj = cObjClone.transform.FindChild("Icon").gameObject;
				mBoxCmn.MonsterIconSetSprite(cObj, monster, x, y, 400);
				cObjClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;
				// BaseMonsterId stores the index in SortMonsterList, not monster.Id.
				cObjClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)sNum;

				///モンスターアイコン
				cObj = cObjClone.transform.FindChild("Icon").gameObject;
				monsterLvObj = cObj.transform.FindChild("LevelFont").gameObject;
				monsterLvNumObj = cObj.transform.FindChild("LevelNumFont").gameObject;
				mBoxCmn.MonsterIconLevelSet(_monsterData, monsterLvObj, monsterLvNumObj, monster, 0, 0, 403);

				///左側
				cAssetIcon = cObj.transform.FindChild("LeftIcon").gameObject;
				mBoxCmn.MonsterIconLeftSetSprite(_monsterData, cAssetIcon, monster, 0, 0, 401);
				
				///右側
				cRightIcon = cObj.transform.FindChild("RightIcon").gameObject;
				mBoxCmn.MonsterIconRightSetSprite(cRightIcon, monster);
				
				///ロックアイコン
				cLockedIcon = cObj.transform.FindChild("LockedIcon").gameObject;
				mBoxCmn.MonsterIconLockedSetSprite(cLockedIcon, monster);

				///アイコンの格納
				_monsterIconList.Add(cObjClone);

				///次の表示
				x+=_monsterIconXOfs;

				// Example: after the sixth icon in a row, x goes back to -300 and y drops by 128,
				// from 194 to 66.
				wNum++;
				if (wNum >= _monsterIconLineNum)
				{
					wNum = 0;
					x = _monsterIconPos.x;
					y -= _monsterIconYOfs;
				}

				_monsterData.MonsterListNum++;
			}

			///編成済みのみ
			for (sNum=0;sNum<num;sNum++)
			{
				// This pass uses the same filters but keeps only party members, so they appear
				// after all other monsters. It carries on x, y and wNum from the first pass, so
				// the grid has no gap.
				Monster monster = _monsterData.SortMonsterList[(int)sNum];

				///編成済みのもののみ対象
				if (_monsterData.UseMonsterMainParty(monster.Id) == false) {continue;}

				/// ユーザー所持以外は除外
				if ((int)monster.Type > 4) {continue;}

				/// かつランクMAX、会心値MAXのものは除外
				if (monster.Level >= monster.MaxLevel &&
					monster.AttackAddition >= _monsterData.GetMonsterAtkAddMax(monster) &&
					monster.HpAddition >= _monsterData.GetMonsterHpAddMax(monster)) { continue; }

				///アイコンを追加
				cObjClone = NGUITools.AddChild(parentObj, orgObj);
				
				cObj = cObjClone.transform.FindChild("Icon").gameObject;
				mBoxCmn.MonsterIconSetSprite(cObj, monster, x, y, 400);
				cObjClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;
				cObjClone.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)sNum;

				///モンスターアイコン
				cObj = cObjClone.transform.FindChild("Icon").gameObject;
				monsterLvObj = cObj.transform.FindChild("LevelFont").gameObject;
				monsterLvNumObj = cObj.transform.FindChild("LevelNumFont").gameObject;
				mBoxCmn.MonsterIconLevelSet(_monsterData, monsterLvObj, monsterLvNumObj, monster, 0, 0, 403);

				///左側
				cAssetIcon = cObj.transform.FindChild("LeftIcon").gameObject;
				mBoxCmn.MonsterIconLeftSetSprite(_monsterData, cAssetIcon, monster, 0, 0, 401);
				
				///右側
				cRightIcon = cObj.transform.FindChild("RightIcon").gameObject;
				mBoxCmn.MonsterIconRightSetSprite(cRightIcon, monster);
				
				///ロックアイコン
				cLockedIcon = cObj.transform.FindChild("LockedIcon").gameObject;
				mBoxCmn.MonsterIconLockedSetSprite(cLockedIcon, monster);

				///アイコンの格納
				_monsterIconList.Add(cObjClone);

				///次の表示
				x+=_monsterIconXOfs;

				wNum++;
				if (wNum >= _monsterIconLineNum)
				{
					wNum = 0;
					x = _monsterIconPos.x;
					y -= _monsterIconYOfs;
				}

				_monsterData.MonsterListNum++;
			}

			//
			// 最低表示数を満たさない場合は、ダミーで4列分まで増やす
			//
			num = _monsterData.MonsterListNum;
			// Padding slots are filled with clones of the hit-area object, not with monster icons.
			orgObj = _hitObject;
			
			// Rounds up to a full row. Example: 14 icons gives 14 % 6 = 2, so 4 slots are added,
			// making 18.
			if ((num%_monsterIconLineNum) != 0)
			{
				num += _monsterIconLineNum-(num%_monsterIconLineNum);
			}

			bool flg = false;
			// At least 24 slots, four rows, are always laid out; flg records that this minimum was
			// applied. Example: 14 icons become 18 and then 24, so 10 hit-area clones are added.
			if (num < _monsterIconLineNum * 4)
			{
				num = _monsterIconLineNum * 4;
				flg = true;
			}
			
			// Hit areas continue the same grid positions, from the first free slot up to num.
			for (sNum = _monsterData.MonsterListNum;sNum<num;sNum++)
			{
				cObjClone = NGUITools.AddChild(parentObj, orgObj);

				_monsterIconList.Add(cObjClone);

				///ヒット領域
				pos = cObjClone.transform.localPosition;
				pos.x = x;
				pos.y = y;
				cObjClone.transform.localPosition = pos;

				///次の表示
				x+=_monsterIconXOfs;

				wNum++;
				if (wNum >= _monsterIconLineNum)
				{
					wNum = 0;
					x = _monsterIconPos.x;
					y -= _monsterIconYOfs;
				}
			}

			///ヒットスクロール用の下半分
			orgObj = _hitSoObject;
			// y points at the next unused row; it is raised half a row and lowered half a lower
			// step. Example: after exactly four rows y is 194 - 512 = -318, then -318 + 64 - 8 =
			// -262.
			y += (_monsterIconYOfs/2f);
			y -= (_monsterIconYSoOfs/2f);

			// Four lower objects are added when the minimum grid was used, otherwise six; sNum
			// carries on from num so the loop adds exactly that many.
			if (flg == true)
			{
				num += 4;
			}
			else
			{
				num += _monsterIconLineNum;
			}

			for (;sNum<num;sNum++)
			{
				cObjClone = NGUITools.AddChild(parentObj, orgObj);

				_monsterIconList.Add(cObjClone);

				///ヒット領域下部
				pos = cObjClone.transform.localPosition;
				// Lower objects sit at x = 0, each 16 below the previous one.
				pos.x = 0f;
				pos.y = y;
				cObjClone.transform.localPosition = pos;

				///次の表示
				y-=_monsterIconYSoOfs;
			}
		}

		/// <summary>
		/// Refreshes only the lock sprite of each tracked entry that has an Icon/LockedIcon child,
		/// using the BaseMonster stored at creation. Entries without that child are skipped.
		/// </summary>
		private void MakeMonsterIconUpdate()
		{
			GameObject cObj;
			GameObject cAssetIcon;
			MonsterBoxCommon mBoxCmn = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			foreach (GameObject obj in _monsterIconList)
			{
				///モンスターアイコン
				if (obj.transform.FindChild("Icon/LockedIcon") != null)
				{
					cObj = obj.transform.FindChild("Icon").gameObject;
					cAssetIcon = cObj.transform.FindChild("LockedIcon").gameObject;
					mBoxCmn.MonsterIconLockedSetSprite(cAssetIcon, cObj.GetComponent<MonsterIconData>().BaseMonster);
				}
			}
		}

		///生成したアイコンを削除
		private void DelMonsterIcon()
		{
			foreach (GameObject obj in _monsterIconList)
			{
				// DestroyImmediate removes each object at once, and the true argument allows
				// destroying assets.
				UnityEngine.Object.DestroyImmediate(obj, true);
			}
			// Clearing the list keeps later refreshes from touching destroyed objects.
			_monsterIconList.Clear();
		}

		void Update()
		{
			// A full rebuild needs both flags. Both flags are cleared before the delete and the
			// rebuild.
			if (_monsterData != null && _monsterData.PartyMemberUpdateFlag == true && _monsterData.MonsterBaseIconResetFlag == true)
			{
				///リセットフラグが立っている場合はクリアして再生成
				_monsterData.MonsterBaseIconResetFlag = _monsterData.PartyMemberUpdateFlag = false;

				///生成済みのアイコンを削除
				DelMonsterIcon();

				///アイコンを生成
				IconCreate();
			}
			else if (_monsterData != null && _monsterData.PartyMemberUpdateFlag)
			{
				///モンスター編成状態の変更の場合は、ロックアイコンの表示のみ変更
				_monsterData.PartyMemberUpdateFlag = false;

				///状態の更新
				MakeMonsterIconUpdate();
			}
		}

	}
}
