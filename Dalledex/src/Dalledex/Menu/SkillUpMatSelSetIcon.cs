/*
 * Makes each material icon on the skill-up screen a toggle that adds its monster to
 * MonsterBoxData's selection or removes it. While the icon is selected, _monsterListId holds its
 * 1-based place in the selection; -1 means unselected. Adding raises NeedCoinNum by a cost tier
 * and raises the HP and attack gains. Removing subtracts the same amounts, then asks
 * MonsterBoxData to renumber the remaining icons. ResetIcon does the removal without sound and
 * then applies an event cost ratio to the running coin total.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Dalledex.Menu
{
	public class SkillUpMatSelSetIcon : MonoBehaviour
	{
		/// <summary>
		/// -1 marks the icon as not selected. ResetInfoBtnClickEnd also writes -1 here through
		/// MonsterListId.
		/// </summary>
		private int _monsterListId = -1;

		private Dalledex.Model.Monster _monsterData;

		[SerializeField]
		private string _seName;

		public int MonsterListId
		{
			get
			{
				return _monsterListId;
			}
			set
			{
				_monsterListId = value;
			}
		}

		public Dalledex.Model.Monster MonsterData
		{
			get
			{
				return _monsterData;
			}
			set
			{
				_monsterData = value;
			}
		}

		public void OnClickIcon()
		{
			MonsterBoxData monsterBoxData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			// Monsters that PowerUpUseMonster rejects, and locked monsters, return at once. There
			// is no sound and no recalculation of gains.
			if (!monsterBoxData.PowerUpUseMonster(GetComponent<MonsterIconData>().BaseMonster.Id) || GetComponent<MonsterIconData>().BaseMonster.Locked)
			{
				return;
			}
			// Adding is allowed only while the selection count is below MaxSkillUpCount minus
			// SkillUpCount. For example, with a maximum of 4 and a SkillUpCount of 1, at most 3
			// materials can be chosen. A tap on an unselected icon at the limit matches neither
			// branch, but it still plays the sound below.
			if (_monsterListId == -1 && monsterBoxData.SelectMonsters.Count < monsterBoxData.SelectMonster.MaxSkillUpCount - monsterBoxData.SelectMonster.SkillUpCount)
			{
				_monsterData = GetComponent<MonsterIconData>().BaseMonster;
				monsterBoxData.SelectMonsters.Add(_monsterData);
				monsterBoxData.SelectNumObj.Add(gameObject);
				// The tier comes from SkillUpCount plus the count after this add. For example, a
				// SkillUpCount of 1 and a first material give 1 + 1 = 2, so SkillUpCoin2 is
				// charged. Any sum other than 1, 2 or 3 charges SkillUpCoin4.
				switch (monsterBoxData.SelectMonster.SkillUpCount + monsterBoxData.SelectMonsters.Count)
				{
				case 1L:
					monsterBoxData.NeedCoinNum += monsterBoxData.SelectMonster.SkillUpCoin1;
					break;
				case 2L:
					monsterBoxData.NeedCoinNum += monsterBoxData.SelectMonster.SkillUpCoin2;
					break;
				case 3L:
					monsterBoxData.NeedCoinNum += monsterBoxData.SelectMonster.SkillUpCoin3;
					break;
				default:
					monsterBoxData.NeedCoinNum += monsterBoxData.SelectMonster.SkillUpCoin4;
					break;
				}
				monsterBoxData.GetHpAdd += monsterBoxData.GetMonsterSkillUpHpAddMax(_monsterData);
				monsterBoxData.GetAtkAdd += monsterBoxData.GetMonsterSkillUpAtkAddMax(_monsterData);
				// The new count is this icon's 1-based order and also picks the number sprite.
				_monsterListId = monsterBoxData.SelectMonsters.Count;
				monsterBoxData.MonsterMatUpdateFlag = true;
				GameObject selectObj = transform.FindChild("SelectBg").gameObject;
				selectObj.SetActive(true);
				selectObj = transform.FindChild("SelectNum").gameObject;
				selectObj.SetActive(true);
				UISprite sprite = selectObj.GetComponent<UISprite>();
				sprite.spriteName = "icon_select_" + monsterBoxData.SelectMonsters.Count;
				UIWidget widget = sprite.GetComponent<UIWidget>();
				if (widget != null)
				{
					UISpriteData spriteData = sprite.atlas.GetSprite(sprite.spriteName);
					// The number badge is drawn at 80% of its atlas size, truncated. A 50x40
					// sprite becomes 40x32.
					widget.width = (int)((float)spriteData.width * 0.8f);
					widget.height = (int)((float)spriteData.height * 0.8f);
				}
				TweenColor tweenColor = GetComponent<TweenColor>();
				UIButtonColor buttonColor = GetComponent<UIButtonColor>();
				Color grey = new Color(0.3f, 0.3f, 0.3f);
				// The same grey goes into the tween and into every button colour state, so hover
				// and press don't bring back the normal colour while the icon is selected.
				Color defaultColor = (tweenColor.to = (tweenColor.from = grey));
				buttonColor.defaultColor = defaultColor;
				buttonColor.hover = defaultColor;
				buttonColor.pressed = defaultColor;
				sprite = GetComponent<UISprite>();
				widget = sprite.GetComponent<UIWidget>();
				widget.color = new Color(0.3f, 0.3f, 0.3f);
			}
			else if (_monsterListId != -1)
			{
				// The tier is read before removal, from the current count. So removing any icon
				// subtracts the highest tier charged so far. This leaves the total equal to the
				// tiers for one fewer material, whatever slot this icon held.
				switch (monsterBoxData.SelectMonster.SkillUpCount + monsterBoxData.SelectMonsters.Count)
				{
				case 1L:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin1;
					break;
				case 2L:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin2;
					break;
				case 3L:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin3;
					break;
				default:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin4;
					break;
				}
				monsterBoxData.GetHpAdd -= monsterBoxData.GetMonsterSkillUpHpAddMax(_monsterData);
				monsterBoxData.GetAtkAdd -= monsterBoxData.GetMonsterSkillUpAtkAddMax(_monsterData);
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterIconSetDefault(gameObject);
				monsterBoxData.SelectMonsters.Remove(_monsterData);
				monsterBoxData.SelectNumObj.Remove(gameObject);
				// Runs after this icon has left the lists and before its own number is cleared, so
				// the sort still gets the slot that was freed.
				monsterBoxData.SkillUpSelectNumObjSort(_monsterListId);
				_monsterListId = -1;
				monsterBoxData.MonsterMatUpdateFlag = true;
			}
			// The stat parameters are recalculated after both branches and after the no-op case.
			monsterBoxData.SetMonsterHpAddParam(monsterBoxData.SelectMonster);
			monsterBoxData.SetMonsterAtkAddParam(monsterBoxData.SelectMonster);
			monsterBoxData.PowerUpMatUpdateFlag = true;
			monsterBoxData.SePlay(_seName);
		}

		public void ResetIcon()
		{
			if (_monsterListId != -1)
			{
				MonsterBoxData monsterBoxData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
				// Same highest-tier subtraction as a tap on a selected icon in OnClickIcon.
				switch (monsterBoxData.SelectMonster.SkillUpCount + monsterBoxData.SelectMonsters.Count)
				{
				case 1L:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin1;
					break;
				case 2L:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin2;
					break;
				case 3L:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin3;
					break;
				default:
					monsterBoxData.NeedCoinNum -= monsterBoxData.SelectMonster.SkillUpCoin4;
					break;
				}
				monsterBoxData.GetHpAdd -= monsterBoxData.GetMonsterSkillUpHpAddMax(_monsterData);
				monsterBoxData.GetAtkAdd -= monsterBoxData.GetMonsterSkillUpAtkAddMax(_monsterData);
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterIconSetDefault(gameObject);
				monsterBoxData.SelectMonsters.Remove(_monsterData);
				monsterBoxData.SelectNumObj.Remove(gameObject);
				monsterBoxData.SkillUpSelectNumObjSort(_monsterListId);
				_monsterListId = -1;
				monsterBoxData.MonsterMatUpdateFlag = true;
				if (monsterBoxData.MonsterEventOpenCheck(monsterBoxData.EventInfoMixCostSkillUp))
				{
					// Object2 is parsed with float.Parse, which throws on text that isn't a
					// number, and is divided by 10000. The ratio scales the whole remaining total
					// and rounds up. For example, "8000" gives 0.8, and 1001 coins become
					// ceil(800.8) = 801.
					double costRatio = float.Parse(monsterBoxData.EventInfoMixCostSkillUp.Object2) / 10000f;
					monsterBoxData.NeedCoinNum = (long)Math.Ceiling(monsterBoxData.NeedCoinNum * costRatio);
				}
				monsterBoxData.SetMonsterHpAddParam(monsterBoxData.SelectMonster);
				monsterBoxData.SetMonsterAtkAddParam(monsterBoxData.SelectMonster);
				monsterBoxData.PowerUpMatUpdateFlag = true;
			}
		}
	}
}
