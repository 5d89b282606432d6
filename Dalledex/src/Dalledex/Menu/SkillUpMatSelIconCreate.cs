/*
 * Builds and refreshes the scrollable grid of monsters that can be picked as skill-up material,
 * and marks the current picks on it. Update watches two MonsterBoxData flags.
 * PowerUpMatSelUpdateFlag alone recolours the existing icons and redraws the selection; together
 * with MonsterMatIconResetFlag, it first destroys and rebuilds the whole grid. IconCreate lays out
 * eligible monsters six per row, those outside the main party before those in it, then pads the
 * grid with blank hit areas. MonsterIconUpdate recomputes coin cost and bonuses from
 * SelectMonsters and raises MonsterMatUpdateFlag and PowerUpMatUpdateFlag for the slot row and the
 * info panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class SkillUpMatSelIconCreate : MonoBehaviour
	{
		// データクラスを格納
		private MonsterBoxData					_monsterData;

		/// <summary>
		/// Number of real monster icons from the last IconCreate; padding hit objects are not
		/// counted.
		/// </summary>
		private int								_monsterIconNum;			// モンスターアイコンの表示数
		/// <summary>
		/// Top-left cell of the grid: columns step 120 to the right from x -300, and rows step 128
		/// down from y 186.
		/// </summary>
		private Vector3							_monsterIconPos = new Vector3 (-300, 186, 0);	// モンスターアイコンのX座標
		private int								_monsterIconLineNum = 6;	// モンスターアイコンの行数
		private float							_monsterIconXOfs = 120.0f;	// モンスターアイコンのX位置ずらし
		private float							_monsterIconYOfs = 128.0f;	// モンスターアイコンのY位置ずらし
		/// <summary>
		/// Vertical spacing between the strip hit areas placed below the grid.
		/// </summary>
		private float							_monsterIconYSoOfs = 16.0f;	// モンスターアイコンのY位置ずらし

		/// <summary>
		/// Holds both monster icons and padding hit objects; IconDel destroys all of them.
		/// </summary>
		private List<GameObject>				_monsterIconList = new List<GameObject>();	// モンスターのアイコン

		public GameObject					_iconObject;		// アイコン用オブジェクト元
		public GameObject					_hitObject;			// ヒット判定用オブジェクト元
		public GameObject					_hitSoObject;		// さらに下側にヒット判定用を作るオブジェクト元

		private void Start()
		{
			// DataManagerのスクリプトを取得
			GameObject checkObj = GameObject.Find("MonsterBoxData");
			_monsterData = checkObj.GetComponent<MonsterBoxData>();
		}
		private void IconCreate()
		{
			MonsterBoxCommon	boxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			
			// モンスターIcon全選択
			GameObject		panelObj = gameObject;
			long			displayMonsterNum = _monsterData.SortMonsterList.Count;
			// The parent panel's position and clip offset are reset on every rebuild, so each
			// rebuild starts from the same placement and clipping.
			panelObj.transform.parent.localPosition = new Vector3 (-62, -80, 0);
			UIPanel			panel = panelObj.transform.parent.gameObject.GetComponent<UIPanel>();
			panel.clipOffset = new Vector2(0, -46);

			_monsterIconNum = 0;
			int		j = 0;
			long	i;
			float			posX = _monsterIconPos.x;
			float			posY = _monsterIconPos.y;
			GameObject		iconView, iconViewLv, iconViewLvNum;
			Vector3			position;
			GameObject		iconObj = _iconObject;

			// 一旦表示OFFで...
			for (i = 0; i < displayMonsterNum; i++)
			{
				Monster	monster = _monsterData.SortMonsterList[(int)i];
				if (_monsterData.UseMonsterMainParty(monster.Id))
					continue;			// パーティにいれてるやつはこの後に

				if (!_monsterData.SkillUpMatMonsterCheck(monster))
					continue;			// スキルアップに使用出来るMonster？ 0 == 表示 / 1 == 非表示

				GameObject		cloneObj = NGUITools.AddChild(panelObj, iconObj);
				// The monster Id in the name is how MonsterIconUpdate finds this icon again.
				cloneObj.name = "SkillUpMatSelIcon" + monster.Id;

				iconView = cloneObj.transform.FindChild("Icon").gameObject;
				boxCommon.MonsterIconSetSprite(iconView, monster, posX, posY, 400);
				cloneObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;	// Monsterを持たせておく
				// BaseMonsterId is the index in SortMonsterList, not the grid position, because
				// the party pass reorders icons.
				cloneObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)i;	// Monsterを持たせておく
				// Monsters that cannot be used, or are locked, still get an icon but drawn at 30%
				// grey.
				if (!_monsterData.PowerUpUseMonster(monster.Id) || monster.Locked)
				{
					boxCommon.IconSetColor(cloneObj.transform.FindChild("Icon").gameObject, new Color (0.3f, 0.3f, 0.3f));
				}

				iconViewLv = cloneObj.transform.FindChild("Icon/LevelFont").gameObject;
				iconViewLvNum = cloneObj.transform.FindChild("Icon/LevelNumFont").gameObject;
				boxCommon.MonsterIconLevelSet(_monsterData, iconViewLv, iconViewLvNum, monster, 0, 0, 403);
				iconViewLv = cloneObj.transform.FindChild("Icon/LeftIcon").gameObject;
				boxCommon.MonsterIconLeftSetSprite(_monsterData, iconViewLv, monster, 0, 0, 401);
				iconViewLv = cloneObj.transform.FindChild("Icon/RightIcon").gameObject;
				boxCommon.MonsterIconRightSetSprite(iconViewLv, monster);
				iconViewLv = cloneObj.transform.FindChild("Icon/LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(iconViewLv, monster);

				_monsterIconList.Add(cloneObj);
				posX += _monsterIconXOfs;
				j++;
				// Six icons per row: the seventh wraps back to x -300 at y 58.
				if (j >= _monsterIconLineNum)
				{
					j = 0;
					posX = _monsterIconPos.x;
					posY -= _monsterIconYOfs;
				}
				_monsterIconNum ++;
			}
			
			// 余ったら入れる
			for (i = 0; i < displayMonsterNum; i++)
			{
				Monster	monster = _monsterData.SortMonsterList[(int)i];
				if (!_monsterData.UseMonsterMainParty(monster.Id))
					continue;			// パーティにいないやつは上で

				if (!_monsterData.SkillUpMatMonsterCheck(monster))
					continue;			// スキルアップに使用出来るMonster？ 0 == 表示 / 1 == 非表示

				GameObject		cloneObj = NGUITools.AddChild(panelObj, iconObj);
				cloneObj.name = "SkillUpMatSelIcon" + monster.Id;

				iconView = cloneObj.transform.FindChild("Icon").gameObject;
				boxCommon.MonsterIconSetSprite(iconView, monster, posX, posY, 400);
				cloneObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonster = monster;	// Monsterを持たせておく
				cloneObj.transform.FindChild("Icon").gameObject.GetComponent<MonsterIconData>().BaseMonsterId = (int)i;	// Monsterを持たせておく
				if (!_monsterData.PowerUpUseMonster(monster.Id) || monster.Locked)
				{
					boxCommon.IconSetColor(cloneObj.transform.FindChild("Icon").gameObject, new Color (0.3f, 0.3f, 0.3f));
				}

				iconViewLv = cloneObj.transform.FindChild("Icon/LevelFont").gameObject;
				iconViewLvNum = cloneObj.transform.FindChild("Icon/LevelNumFont").gameObject;
				boxCommon.MonsterIconLevelSet(_monsterData, iconViewLv, iconViewLvNum, monster, 0, 0, 403);
				iconViewLv = cloneObj.transform.FindChild("Icon/LeftIcon").gameObject;
				boxCommon.MonsterIconLeftSetSprite(_monsterData, iconViewLv, monster, 0, 0, 401);
				iconViewLv = cloneObj.transform.FindChild("Icon/RightIcon").gameObject;
				boxCommon.MonsterIconRightSetSprite(iconViewLv, monster);
				iconViewLv = cloneObj.transform.FindChild("Icon/LockedIcon").gameObject;
				boxCommon.MonsterIconLockedSetSprite(iconViewLv, monster);

				_monsterIconList.Add(cloneObj);
				posX += _monsterIconXOfs;
				j++;
				if (j >= _monsterIconLineNum)
				{
					j = 0;
					posX = _monsterIconPos.x;
					posY -= _monsterIconYOfs;
				}
				_monsterIconNum ++;
			}
			// Only real icons are counted here; the padding added below is not.
			_monsterData.SkillUpBaseMonsterConut = _monsterIconNum;

			// Monsterが余ったらヒット判定を足す
			// 2倍ぐらいは自動でSkillUpMatSelIcon追加
			displayMonsterNum = _monsterIconNum;
			i = _monsterIconNum;
			iconObj = _hitObject;
			// Padding target: round the icon count up to a multiple of six, raise it to at least
			// 18 (three rows), then add two more rows. For 7 icons that gives 12, then 18, then
			// 30, so 23 hit objects follow. For 20 icons it gives 24, then 36, adding 16.
			if (displayMonsterNum % 6 != 0)
				displayMonsterNum += 6 - displayMonsterNum % 6;
			// Records that the grid was raised to the 18-cell minimum; this picks the strip count
			// below.
			bool screenFlag = false;
			if (displayMonsterNum < 18)
			{
				displayMonsterNum = 18;
				screenFlag = true;
			}
			displayMonsterNum += 12;
			// i and j carry on from the icon loops, so padding first fills the rest of the current
			// row. The loop ends on a multiple of six, leaving posY one row below the last.
			for ( ; i < displayMonsterNum; i++)
			{
				GameObject		cloneObj = NGUITools.AddChild(panelObj, iconObj);
				_monsterIconList.Add(cloneObj);
				position = cloneObj.transform.localPosition;
				position.x = posX;
				position.y = posY;
				cloneObj.transform.localPosition = position;
				posX += _monsterIconXOfs;
				j++;
				if (j >= _monsterIconLineNum)
				{
					j = 0;
					posX = _monsterIconPos.x;
					posY -= _monsterIconYOfs;
				}
			}

			// モンスター選択画面のスクロール跡地にヒット判定
			iconObj = _hitSoObject;
			// Moves up half a row and down half a strip. After 30 cells posY is -454, so the
			// strips start at -398.
			posY += _monsterIconYOfs / 2.0f;
			posY -= _monsterIconYSoOfs / 2.0f;
			// Four strips follow a grid raised to the minimum, six follow any other. Each is
			// centred at x 0 and sits 16 below the previous one.
			if (screenFlag)
				displayMonsterNum += 4;
			else
				displayMonsterNum += 6;
			for ( ; i < displayMonsterNum; i++)
			{
				GameObject		cloneObj = NGUITools.AddChild(panelObj, iconObj);
				_monsterIconList.Add(cloneObj);
				position = cloneObj.transform.localPosition;
				position.x = 0;
				position.y = posY;
				cloneObj.transform.localPosition = position;
				posY -= _monsterIconYSoOfs;
			}
		}
		private void MakeMonsterIconUpdate()
		{
			MonsterBoxCommon	boxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();
			foreach (GameObject iconObj in _monsterIconList)
			{
				// Only entries with an Icon/LockedIcon child are refreshed; other list entries are
				// skipped.
				if (iconObj.transform.FindChild("Icon/LockedIcon") != null)
				{
					GameObject		cloneObj = iconObj.transform.FindChild("Icon").gameObject;
					Monster	monster = cloneObj.GetComponent<MonsterIconData>().BaseMonster;

					// ロック状態アイコンの作成
					GameObject		cloneLockObj = cloneObj.transform.FindChild("LockedIcon").gameObject;
					boxCommon.MonsterIconLockedSetSprite(cloneLockObj, monster);
					// Unusable or locked monsters are reset and dimmed. The rest go back to full
					// colour, undoing grey left by an earlier selection.
					if (!_monsterData.PowerUpUseMonster(monster.Id) || monster.Locked)
					{
						cloneObj.GetComponent<SkillUpMatSelSetIcon>().ResetIcon();
						boxCommon.IconSetColor(cloneObj, new Color (0.3f, 0.3f, 0.3f));
					}
					else
					{
						boxCommon.IconSetColor(cloneObj, new Color (1.0f, 1.0f, 1.0f));
					}
				}
			}
		}
		private void MonsterIconUpdate()
		{
			// Totals and SelectNumObj are rebuilt from the current selection each time, so
			// dropping a pick lowers the cost.
			_monsterData.NeedCoinNum = 0;
			int		i = 0;
			_monsterData.GetAtkUp = _monsterData.GetHpUp = 0;
			_monsterData.GetAtkAdd = _monsterData.GetHpAdd = 0;
			_monsterData.SelectNumObj.Clear();
			foreach (Monster monster in _monsterData.SelectMonsters)
			{
				// Relies on every selected monster having an icon named by its Id as a direct
				// child of this object.
				GameObject		monsterObj = transform.FindChild("SkillUpMatSelIcon" + monster.Id).gameObject;
				monsterObj = monsterObj.transform.FindChild("Icon").gameObject;

				// Same coin tiers as the slot row: position i + 1 + SkillUpCount picks
				// SkillUpCoin1 to SkillUpCoin4.
				if (i + 1 + _monsterData.SelectMonster.SkillUpCount == 1)
					_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin1;
				else if (i + 1 + _monsterData.SelectMonster.SkillUpCount == 2)
					_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin2;
				else if (i + 1 + _monsterData.SelectMonster.SkillUpCount == 3)
					_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin3;
				else
					_monsterData.NeedCoinNum += _monsterData.SelectMonster.SkillUpCoin4;

				
				_monsterData.GetHpAdd += _monsterData.SelectMonster.SkillUpBonusHp;
				_monsterData.GetAtkAdd += _monsterData.SelectMonster.SkillUpBonusAtk;

				// MonsterListId is the 1-based selection order and matches the number sprite
				// below.
				monsterObj.GetComponent<SkillUpMatSelSetIcon>().MonsterListId = i + 1;
				monsterObj.GetComponent<SkillUpMatSelSetIcon>().MonsterData = monster;		// BoxDataに持たせるのはあきらめる（上手いやり方が不明）
				// Raised only inside the loop, so with nothing selected this method does not tell
				// the slot row to refresh.
				_monsterData.MonsterMatUpdateFlag = true;

				GameObject		selBgObj = monsterObj.transform.FindChild("SelectBg").gameObject;
				selBgObj.SetActive(true);
				selBgObj = monsterObj.transform.FindChild("SelectNum").gameObject;
				selBgObj.SetActive(true);
				
				UISprite	sprite = selBgObj.GetComponent<UISprite>();
				// The first pick shows icon_select_1, the second icon_select_2, and so on; the
				// widget is then resized to that sprite's size in the atlas.
				sprite.spriteName = "icon_select_" + (i + 1);
				UIWidget	widget = sprite.GetComponent<UIWidget>();
				if (widget != null)
				{
					UISpriteData	spriteData = sprite.atlas.GetSprite(sprite.spriteName);
					widget.width = spriteData.width;
					widget.height = spriteData.height;
				}

				UIButtonColor	buttonColor = monsterObj.GetComponent<UIButtonColor>();
				// Every colour source (the button states, both tween ends and the widget) gets the
				// same grey, so hovering or pressing cannot brighten a selected icon.
				buttonColor.defaultColor = new Color (0.3f, 0.3f, 0.3f);
				buttonColor.hover = new Color (0.3f, 0.3f, 0.3f);
				buttonColor.pressed = new Color (0.3f, 0.3f, 0.3f);
				TweenColor	tweenColor = monsterObj.GetComponent<TweenColor>();
				tweenColor.to = new Color (0.3f, 0.3f, 0.3f);
				tweenColor.from = new Color (0.3f, 0.3f, 0.3f);
				sprite = monsterObj.GetComponent<UISprite>();
				UIWidget	tempWidget = sprite.GetComponent<UIWidget>();
				tempWidget.color = new Color (0.3f, 0.3f, 0.3f);
				
				_monsterData.SelectNumObj.Add(monsterObj);
				
				i++;
			}
			// Same event scaling as the slot row: ceil(total × Object2 / 10000).
			if (_monsterData.MonsterEventOpenCheck(_monsterData.EventInfoMixCostSkillUp))
			{
				double eventMagnification = (float.Parse(_monsterData.EventInfoMixCostSkillUp.Object2)) / 10000;
				_monsterData.NeedCoinNum = (long)System.Math.Ceiling(_monsterData.NeedCoinNum * eventMagnification);
			}
			_monsterData.SetMonsterHpAddParam(_monsterData.SelectMonster);
			_monsterData.SetMonsterAtkAddParam(_monsterData.SelectMonster);
			// Tells the info panel to redraw with the new cost.
			_monsterData.PowerUpMatUpdateFlag = true;
		}

		private void IconDel()
		{
			foreach (GameObject iconObj in _monsterIconList)
			{
				// DestroyImmediate removes the icons at once, so IconCreate in the same frame
				// cannot collide with old children under the same names. Destroy would defer
				// removal to the end of the frame.
				DestroyImmediate(iconObj, true);
			}
			_monsterIconList.Clear();
		}

		private void Update()
		{
			if(_monsterData != null && _monsterData.PowerUpMatSelUpdateFlag && _monsterData.MonsterMatIconResetFlag)
			{
				_monsterData.MonsterMatIconResetFlag = _monsterData.PowerUpMatSelUpdateFlag = false;	// このフラグはここでだけ使用する
				IconDel();			// 一度アイコンを全削除
				// IconCreate must run before MonsterIconUpdate, which finds the icons it makes by
				// name.
				IconCreate();		// 作り直し
				MonsterIconUpdate();
			}
			else if(_monsterData != null && _monsterData.PowerUpMatSelUpdateFlag)
			{
				_monsterData.PowerUpMatSelUpdateFlag = false;	// このフラグはここでだけ使用する
				// Without a reset the grid is kept, and only colours and selection marks are
				// redrawn.
				MakeMonsterIconUpdate();
				MonsterIconUpdate();
			}
		}
	}
}
