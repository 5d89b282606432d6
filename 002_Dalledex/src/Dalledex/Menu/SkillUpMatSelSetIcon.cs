using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Icon for one candidate material; _monsterListId is its 1-based position in the selection, or
	/// -1 when unselected.
	/// </summary>
	public class SkillUpMatSelSetIcon : MonoBehaviour
	{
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
			MonsterBoxData val = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			// Locked monsters and ones PowerUpUseMonster rejects ignore the tap entirely, with no
			// sound or refresh.
			if (!val.PowerUpUseMonster(GetComponent<MonsterIconData>().BaseMonster.Id) || GetComponent<MonsterIconData>().BaseMonster.Locked)
			{
				return;
			}
			// A new pick is only allowed while picks stay below MaxSkillUpCount minus SkillUpCount
			// already done.
			if (_monsterListId == -1 && val.SelectMonsters.Count < val.SelectMonster.MaxSkillUpCount - val.SelectMonster.SkillUpCount)
			{
				_monsterData = GetComponent<MonsterIconData>().BaseMonster;
				val.SelectMonsters.Add(_monsterData);
				val.SelectNumObj.Add(gameObject);
				// The coin tier is the overall count including this pick; e.g. SkillUpCount 1 with
				// this as the second pick gives 3 and adds SkillUpCoin3, and 4 or more uses
				// SkillUpCoin4.
				switch (val.SelectMonster.SkillUpCount + val.SelectMonsters.Count)
				{
				case 1L:
					val.NeedCoinNum += val.SelectMonster.SkillUpCoin1;
					break;
				case 2L:
					val.NeedCoinNum += val.SelectMonster.SkillUpCoin2;
					break;
				case 3L:
					val.NeedCoinNum += val.SelectMonster.SkillUpCoin3;
					break;
				default:
					val.NeedCoinNum += val.SelectMonster.SkillUpCoin4;
					break;
				}
				val.GetHpAdd += val.GetMonsterSkillUpHpAddMax(_monsterData);
				val.GetAtkAdd += val.GetMonsterSkillUpHpAddMax(_monsterData);
				// Stored after Add, so the first selected icon gets 1, matching the "icon_select_"
				// sprite number.
				_monsterListId = val.SelectMonsters.Count;
				val.MonsterMatUpdateFlag = true;
				GameObject val2 = transform.FindChild("SelectBg").gameObject;
				val2.SetActive(true);
				val2 = transform.FindChild("SelectNum").gameObject;
				val2.SetActive(true);
				UISprite component = val2.GetComponent<UISprite>();
				component.spriteName = "icon_select_" + val.SelectMonsters.Count;
				UIWidget component2 = component.GetComponent<UIWidget>();
				if (component2 != null)
				{
					UISpriteData val3 = component.atlas.GetSprite(component.spriteName);
					// The number badge is drawn at 80% of its atlas size, e.g. a 50 by 40 sprite
					// becomes 40 by 32.
					component2.width = (int)((float)val3.width * 0.8f);
					component2.height = (int)((float)val3.height * 0.8f);
				}
				TweenColor component3 = GetComponent<TweenColor>();
				UIButtonColor component4 = GetComponent<UIButtonColor>();
				Color val4 = new Color(0.3f, 0.3f, 0.3f);
				// Tween, button and sprite colours all get the same grey so hover or press cannot
				// restore the normal look while selected.
				Color defaultColor = (component3.to = (component3.from = val4));
				component4.defaultColor = defaultColor;
				component4.hover = defaultColor;
				component4.pressed = defaultColor;
				component = GetComponent<UISprite>();
				component2 = component.GetComponent<UIWidget>();
				component2.color = new Color(0.3f, 0.3f, 0.3f);
			}
			else if (_monsterListId != -1)
			{
				// Subtraction happens before Remove, so the tier matches the count at its largest,
				// which is the tier of the last pick made.
				switch (val.SelectMonster.SkillUpCount + val.SelectMonsters.Count)
				{
				case 1L:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin1;
					break;
				case 2L:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin2;
					break;
				case 3L:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin3;
					break;
				default:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin4;
					break;
				}
				val.GetHpAdd -= val.GetMonsterSkillUpHpAddMax(_monsterData);
				val.GetAtkAdd -= val.GetMonsterSkillUpHpAddMax(_monsterData);
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterIconSetDefault(gameObject);
				val.SelectMonsters.Remove(_monsterData);
				val.SelectNumObj.Remove(gameObject);
				// Called after removal so remaining icons can renumber past the removed position.
				val.SkillUpSelectNumObjSort(_monsterListId);
				_monsterListId = -1;
				val.MonsterMatUpdateFlag = true;
			}
			val.SetMonsterHpAddParam(val.SelectMonster);
			val.SetMonsterAtkAddParam(val.SelectMonster);
			val.PowerUpMatUpdateFlag = true;
			val.SePlay(_seName);
		}

		/// <summary>
		/// Deselects this icon without sound; does nothing when the icon is not selected.
		/// </summary>
		public void ResetIcon()
		{
			if (_monsterListId != -1)
			{
				MonsterBoxData val = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
				switch (val.SelectMonster.SkillUpCount + val.SelectMonsters.Count)
				{
				case 1L:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin1;
					break;
				case 2L:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin2;
					break;
				case 3L:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin3;
					break;
				default:
					val.NeedCoinNum -= val.SelectMonster.SkillUpCoin4;
					break;
				}
				val.GetHpAdd -= val.GetMonsterSkillUpHpAddMax(_monsterData);
				val.GetAtkAdd -= val.GetMonsterSkillUpHpAddMax(_monsterData);
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterIconSetDefault(gameObject);
				val.SelectMonsters.Remove(_monsterData);
				val.SelectNumObj.Remove(gameObject);
				val.SkillUpSelectNumObjSort(_monsterListId);
				_monsterListId = -1;
				val.MonsterMatUpdateFlag = true;
				if (val.MonsterEventOpenCheck(val.EventInfoMixCostSkillUp))
				{
					// Object2 is read as a ratio in ten-thousandths, e.g. "8000" gives 0.8, so
					// 1000 coins becomes 800; Ceiling rounds any fraction up.
					double num = float.Parse(val.EventInfoMixCostSkillUp.Object2) / 10000f;
					val.NeedCoinNum = (long)Math.Ceiling(val.NeedCoinNum * num);
				}
				val.SetMonsterHpAddParam(val.SelectMonster);
				val.SetMonsterAtkAddParam(val.SelectMonster);
				val.PowerUpMatUpdateFlag = true;
			}
		}
	}
}
