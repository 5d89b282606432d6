/*
 * Fills the remaining skill-up material slots automatically when the recommend button is pressed.
 * OnRecommned ignores taps during the tutorial or while a fill is pending. It plays the click
 * tween and sets _btnOn. The finish callback clears _btnOn, picks the materials and then hides the
 * mask. The two press helpers pass press and drag-out events to TapReaction only when no fill is
 * pending.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Dalledex.Menu
{
	public class SkillUpRecSelect : MonoBehaviour
	{
		private MonsterBoxData _monsterData;

		private bool _btnOn;

		[SerializeField]
		private string _seName;

		private void Start()
		{
			GameObject val = GameObject.Find("MonsterBoxData");
			_monsterData = val.GetComponent<MonsterBoxData>();
		}

		public void OnRecommned()
		{
			if (_monsterData.TutorialFlag || _btnOn)
			{
				return;
			}
			TweenScale val = _monsterData.SetBtnClickAnime(gameObject);
			val.ResetToBeginning();
			val.Play();
			// EventDelegate.Add appends instead of replacing. The _btnOn check at the start of the
			// handler keeps a repeated finish from filling twice.
			EventDelegate.Add(val.onFinished, new EventDelegate.Callback(OnRecommnedEndSkillUp));
			_monsterData.SePlay(_seName);
			_btnOn = true;
		}

		private void OnRecommnedEndSkillUp()
		{
			if (!_btnOn)
			{
				return;
			}
			_btnOn = false;
			bool added = false;
			// This check compares against MaxSkillUpCount alone, but the loop bound subtracts
			// SkillUpCount. For example, with a maximum of 4, a SkillUpCount of 2 and 2 selected,
			// the loop runs zero times and the warning is shown.
			if (_monsterData.SelectMonsters.Count >= _monsterData.SelectMonster.MaxSkillUpCount)
			{
				_monsterData.SetMaskDisp(false);
				return;
			}
			for (int i = _monsterData.SelectMonsters.Count; i < _monsterData.SelectMonster.MaxSkillUpCount - _monsterData.SelectMonster.SkillUpCount; i++)
			{
				GameHelper.Log("Count " + i);
				bool flag = false;
				Dalledex.Model.Monster monster = null;
				// Each slot scans every owned monster and skips several kinds. These are the base
				// monster, monsters that already have a skill-up count, locked monsters, monsters
				// PowerUpUseMonster rejects, monsters already selected and monsters failing
				// SkillUpMatMonsterCheck.
				foreach (Dalledex.Model.Monster current in Director.GameData.Monsters)
				{
					if (current.Id == _monsterData.SelectMonster.Id || current.SkillUpCount > 0L || current.Locked || !_monsterData.PowerUpUseMonster(current.Id))
					{
						continue;
					}
					foreach (Dalledex.Model.Monster current2 in _monsterData.SelectMonsters)
					{
						if (current.Id == current2.Id)
						{
							flag = true;
							break;
						}
					}
					if (flag)
					{
						flag = false;
					}
					else if (_monsterData.SkillUpMatMonsterCheck(current))
					{
						if (monster == null)
						{
							monster = current;
						}
						else if (monster.Rarity > current.Rarity || (monster.Rarity == current.Rarity && monster.Level < current.Level))
						{
							monster = current;
						}
					}
				}
				if (monster != null)
				{
					// Only SelectMonsters changes here. Coins, gains and icon numbers are left to
					// whatever reads the raised update flags.
					_monsterData.SelectMonsters.Add(monster);
					_monsterData.MonsterMatUpdateFlag = true;
					_monsterData.PowerUpMatSelUpdateFlag = true;
					_monsterData.EnterBtnUpdateFlag = true;
					_monsterData.SkillUpBaseUpdateFlag = true;
					_monsterData.IconConfUpdateFlag = true;
					_monsterData.EnterBtnUpdateFlag = true;
					added = true;
				}
			}
			// The warning shows when no slot could be filled, including when the loop had no slots
			// to fill.
			if (!added)
			{
				SceneMonsterBox val = GameObject.Find("MonsterBox").GetComponent<SceneMonsterBox>();
				val.WarningDisp(true, "WarningRecommend");
			}
			_monsterData.SetMaskDisp(false);
		}

		public void OnNoTapCheck(bool isPressed)
		{
			TapReaction component = GetComponent<TapReaction>();
			if (_monsterData.TutorialFlag)
			{
				component.SetAllEnable();
			}
			else if (!_btnOn)
			{
				component.SetPressCheck(isPressed);
			}
		}

		public void OnNoGragOutCheck()
		{
			TapReaction component = GetComponent<TapReaction>();
			if (_monsterData.TutorialFlag)
			{
				component.SetAllEnable();
			}
			else if (!_btnOn)
			{
				component.SetDragOut();
			}
		}
	}
}
