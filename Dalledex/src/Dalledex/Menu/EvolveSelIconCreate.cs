/*
 * Lays out the evolve base selection grid in the scroll panel from MonsterBoxData's sorted list.
 * IconCreate places eligible monsters six per row, those outside the main party first and party
 * members after, then pads the grid with empty hit cells and a few thin strip cells below. Update
 * rebuilds only when both PartyMemberUpdateFlag and MonsterBaseIconResetFlag are set; on other
 * frames it only refreshes the lock sprite of each built icon. IconCreate is private and called
 * only from Update, so the grid first appears when that flag pair is raised.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class EvolveSelIconCreate : MonoBehaviour
	{
		MonsterBoxData _monsterData;

		int _monsterIconNum;

		public GameObject _iconObject;
		public GameObject _hitObject;
		public GameObject _hitSoObject;

		/// <summary>
		/// Grid start, column count and spacing: with these, the seventh icon lands at (-300, 66),
		/// one row of 128 below the first.
		/// </summary>
		private Vector3 _monsterIconPos = new Vector3(-300.0f, 194.0f, 0.0f);
		private int _monsterIconLineNum = 6;
		private float _monsterIconXOfs = 120.0f;
		private float _monsterIconYOfs = 128.0f;
		private float _monsterIconYSoOfs = 16.0f;

		List<GameObject> _monsterIconList = new List<GameObject>();

		// Use this for initialization
		void Start()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
		}

		void IconCreate()
		{
			MonsterBoxCommon monsterDatacommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			GameObject scrollPanel = GameObject.Find("EvolveSelIconCreate");

			float icon_x = _monsterIconPos.x;
			float icon_y = _monsterIconPos.y;
			int line_num = 0;

			_monsterIconNum = 0;

			long monster_Count = _monsterData.SortMonsterList.Count;

			// The scroll panel's parent and clip offset are reset to fixed values on each rebuild,
			// so every rebuild starts from the same scroll position.
			scrollPanel.transform.parent.localPosition = new Vector3(-80.0f, -92.0f, 0.0f);
			UIPanel panel = ((GameObject)scrollPanel.transform.parent.gameObject).GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0, -34);

			GameObject monster_icon_prefab = _iconObject;

			_monsterData.MonsterListNum = 0;
			for(long i = 0;i < monster_Count;i++)
			{
				Dalledex.Model.Monster monster = _monsterData.SortMonsterList[(int)i];
				// A monster is shown only if its Type is 4 or lower and its EvolutionCoin is not
				// 0; this pass skips main party members, which the second loop adds afterwards.
				if(_monsterData.UseMonsterMainParty(monster.Id)) continue;
				if((long)monster.Type > 4) continue;
				if (monster.EvolutionCoin == 0) continue;

				// モンスターアイコンを作る
				GameObject monsterIcon = NGUITools.AddChild(scrollPanel, monster_icon_prefab);
				
				GameObject curPartyIcon = monsterIcon.transform.FindChild("Icon").gameObject;
				curPartyIcon.GetComponent<MonsterIconData>().BaseMonster = monster;
				// BaseMonsterId holds the index into SortMonsterList, so filtered-out monsters
				// make it differ from the icon's grid position.
				curPartyIcon.GetComponent<MonsterIconData>().BaseMonsterId = (int)i;

				curPartyIcon = monsterIcon.transform.FindChild("Icon").gameObject;
				monsterDatacommon.MonsterIconSetSprite(curPartyIcon, monster, icon_x, icon_y, 400);

				GameObject lv_font_obj = monsterIcon.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject lv_num_font_obj = monsterIcon.transform.FindChild("Icon/LevelNumFont").gameObject;
				monsterDatacommon.MonsterIconLevelSet(_monsterData, lv_font_obj, lv_num_font_obj, monster, 0.0f, 0.0f, 403);
				
				GameObject iconLeft = monsterIcon.transform.FindChild("Icon/LeftIcon").gameObject;
				monsterDatacommon.MonsterIconLeftSetSprite(_monsterData, iconLeft, monster, 0.0f, 0.0f, 401);
				
				GameObject iconRight = monsterIcon.transform.FindChild("Icon/RightIcon").gameObject;
				monsterDatacommon.MonsterIconRightSetSprite(iconRight, monster);

				GameObject iconLock = monsterIcon.transform.FindChild("Icon/LockedIcon").gameObject;
				monsterDatacommon.MonsterIconLockedSetSprite(iconLock, monster);
				
				_monsterIconList.Add(monsterIcon);
				
				icon_x += _monsterIconXOfs;
				line_num++;
				// After six icons the cursor returns to the left edge and moves one row down;
				// line_num and the cursor carry over into the second loop and both filler loops.
				if(line_num >= _monsterIconLineNum)
				{
					line_num = 0;
					icon_x = _monsterIconPos.x;
					icon_y -= _monsterIconYOfs;
				}
				
				_monsterIconNum++;
				// MonsterListNum ends equal to _monsterIconNum and is the index where the hit-cell
				// loop starts.
				_monsterData.MonsterListNum++;
			}

			// パーティーで使っているモンスターは後で表示する
			for(long i = 0;i < monster_Count;i++)
			{
				Dalledex.Model.Monster monster = _monsterData.SortMonsterList[(int)i];
				if(!_monsterData.UseMonsterMainParty(monster.Id)) continue;
				if((long)monster.Type > 4) continue;
				if (monster.EvolutionCoin == 0) continue;

				// モンスターアイコンを作る
				GameObject monsterIcon = NGUITools.AddChild(scrollPanel, monster_icon_prefab);
				
				GameObject curPartyIcon = monsterIcon.transform.FindChild("Icon").gameObject;
				curPartyIcon.GetComponent<MonsterIconData>().BaseMonster = monster;
				curPartyIcon.GetComponent<MonsterIconData>().BaseMonsterId = (int)i;

				curPartyIcon = monsterIcon.transform.FindChild("Icon").gameObject;
				monsterDatacommon.MonsterIconSetSprite(curPartyIcon, monster, icon_x, icon_y, 400);

				GameObject lv_font_obj = monsterIcon.transform.FindChild("Icon/LevelFont").gameObject;
				GameObject lv_num_font_obj = monsterIcon.transform.FindChild("Icon/LevelNumFont").gameObject;
				monsterDatacommon.MonsterIconLevelSet(_monsterData, lv_font_obj, lv_num_font_obj, monster, 0.0f, 0.0f, 403);
				
				GameObject iconLeft = monsterIcon.transform.FindChild("Icon/LeftIcon").gameObject;
				monsterDatacommon.MonsterIconLeftSetSprite(_monsterData, iconLeft, monster, 0.0f, 0.0f, 401);
				
				GameObject iconRight = monsterIcon.transform.FindChild("Icon/RightIcon").gameObject;
				monsterDatacommon.MonsterIconRightSetSprite(iconRight, monster);
				
				GameObject iconLock = monsterIcon.transform.FindChild("Icon/LockedIcon").gameObject;
				monsterDatacommon.MonsterIconLockedSetSprite(iconLock, monster);

				_monsterIconList.Add(monsterIcon);
				
				icon_x += _monsterIconXOfs;
				line_num++;
				if(line_num >= _monsterIconLineNum)
				{
					line_num = 0;
					icon_x = _monsterIconPos.x;
					icon_y -= _monsterIconYOfs;
				}
				
				_monsterIconNum++;
				_monsterData.MonsterListNum++;
			}
			
			// 6で割れない場合は6で割って余りが出ないように大きい数を出す
			monster_Count = _monsterIconNum;
			GameObject icon_prefab = _hitObject;
			if((monster_Count % 6) != 0)
			{
				monster_Count = monster_Count + 6 - (monster_Count % 6);
			}
			
			bool revmain5 = false;
			// 24に満たないときは24まで作る
			if(monster_Count < 24)
			{
				monster_Count = 24;
				revmain5 = true;
			}

			for(long i = _monsterData.MonsterListNum;i < monster_Count;i++)
			{
				// アイコンを作る
				GameObject iconobj = NGUITools.AddChild(scrollPanel, icon_prefab);
				
				_monsterIconList.Add(iconobj);
				
				
				Vector3 icon_pos = iconobj.transform.localPosition;
				icon_pos.x = icon_x;
				icon_pos.y = icon_y;
				iconobj.transform.localPosition = icon_pos;
				
				
				icon_x += _monsterIconXOfs;
				line_num++;
				if(line_num >= _monsterIconLineNum)
				{
					line_num = 0;
					icon_x = _monsterIconPos.x;
					icon_y -= _monsterIconYOfs;
				}
			}
			
			// The strip column starts half a row up and half a strip down from the cursor, then
			// each strip sits 16 units lower at x = 0.
			icon_prefab = _hitSoObject;
			icon_y += _monsterIconYOfs / 2.0f;
			icon_y -= _monsterIconYSoOfs / 2.0f;

			// Four strips follow a padded grid and six follow otherwise; with 10 icons the strips
			// use indices 24 to 27, and with 30 icons they use 30 to 35.
			long so_start = Math.Max(_monsterData.MonsterListNum, monster_Count);
			if(revmain5) monster_Count += 4;
			else monster_Count += 6;

			for(long i = so_start;i < monster_Count;i++)
			{
				// アイコンを作る
				GameObject iconobj = NGUITools.AddChild(scrollPanel, icon_prefab);
				
				_monsterIconList.Add(iconobj);
				
				
				Vector3 icon_pos = iconobj.transform.localPosition;
				icon_pos.x = 0;
				icon_pos.y = icon_y;
				iconobj.transform.localPosition = icon_pos;

				icon_y -= _monsterIconYSoOfs;
			}
		}

		void MakeMonsterIconUpdate()
		{
			MonsterBoxCommon monsterDatacommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			foreach(GameObject monsterLock in _monsterIconList)
			{
				// Only monster icons have Icon/LockedIcon, so hit and strip cells are skipped.
				if(monsterLock.transform.FindChild("Icon/LockedIcon") != null)
				{
					GameObject objComplete = monsterLock.transform.FindChild("Icon").gameObject;
					GameObject Select = objComplete.transform.FindChild("LockedIcon").gameObject;
					monsterDatacommon.MonsterIconLockedSetSprite(Select, objComplete.GetComponent<MonsterIconData>().BaseMonster);
				}
			}
		}

		void DelMonsterIcon()
		{
			foreach(GameObject Obj in _monsterIconList)
			{
				GameObject.DestroyImmediate(Obj, true);
			}
			_monsterIconList.Clear();
		}

		// Update is called once per frame
		void Update()
		{
			if(_monsterData != null && _monsterData.PartyMemberUpdateFlag && _monsterData.MonsterBaseIconResetFlag)
			{
				// Both flags are cleared before the rebuild. In the else branch,
				// PartyMemberUpdateFlag alone is dropped without a rebuild, and lock sprites are
				// refreshed every frame.
				_monsterData.MonsterBaseIconResetFlag = _monsterData.PartyMemberUpdateFlag = false;
				DelMonsterIcon();
				IconCreate();
			}
			else
			{
				_monsterData.PartyMemberUpdateFlag = false;
				MakeMonsterIconUpdate();
			}
		}
	}
}
