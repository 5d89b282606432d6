/*
 * Shows the stats of the monster held in SelectMonster after a result. Start clones the background
 * and base panels as children. After that, each Update checks MonsterBoxData's PowerUpResultFlag;
 * once it is raised, Update clears it and copies attack, cost, HP, level, bonuses, leader skill
 * and rarity stars into the cloned base panel. UpdateLeaderSkillIcon sets up the leader skill
 * dialog icon and returns how many characters of skill text fit, which Update then uses to cut the
 * description label.
 */
using UnityEngine;
using System;
using System.Linq;
using Dalledex.Model;

namespace Dalledex.Menu
{
	public class EvolveResultSetBase : MonoBehaviour
	{
		MonsterBoxData _monsterData;
		int _fontXOfs = 16;
		int _fontXOfs2 = 18;

		GameObject _evolveResultBgCloneObj;
		GameObject _evolveResultBaseCloneObj;

		[SerializeField]
		GameObject _evolveResultBgObj;
		[SerializeField]
		GameObject _evolveResultBaseObj;
		[SerializeField]
		GameObject _rootObj;

		/// <summary>
		/// Limits handed to the leader skill dialog icon: at most 85 display characters over 2
		/// lines, with the icon placed at _leaderSkillIconPos.
		/// </summary>
		int _leaderSkillExpMax = 85;
		int _leaderSkillLineMax = 2;
		Vector3 _leaderSkillIconPos = new Vector3(417, -38, 0);

		// Use this for initialization
		void Start()
		{
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();

			// The clones keep the prefab names; every later FindChild lookup in Update searches
			// inside the base clone, so these must exist before the first raised flag.
			_evolveResultBgCloneObj = NGUITools.AddChild(this.gameObject, _evolveResultBgObj);
			_evolveResultBgCloneObj.name = _evolveResultBgObj.name;

			_evolveResultBaseCloneObj = NGUITools.AddChild(this.gameObject, _evolveResultBaseObj);
			_evolveResultBaseCloneObj.name = _evolveResultBaseObj.name;
		}

		// Update is called once per frame
		void Update()
		{
			if(_monsterData.PowerUpResultFlag)
			{
				// The flag is cleared at once, so the panel is filled a single time per result
				// rather than every frame.
				_monsterData.PowerUpResultFlag = false;

				GameObject obj;
				GameObject obj2;
				UILabel label;

				Vector3 pos;
				Vector3 pos2;
				int fontChrNum;

				obj = _evolveResultBaseCloneObj.transform.FindChild("AtkFont1").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = _monsterData.SelectMonster.Attack.ToString();

				obj = _evolveResultBaseCloneObj.transform.FindChild("CostFont1").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = _monsterData.SelectMonster.Cost.ToString();

				obj = _evolveResultBaseCloneObj.transform.FindChild("HpFont1").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = _monsterData.SelectMonster.Hp.ToString();

				obj = _evolveResultBaseCloneObj.transform.FindChild("Tapicon1").gameObject;
				GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>().MonsterTapIconSetSprite(obj, _monsterData.SelectMonster);

				obj = _evolveResultBaseCloneObj.transform.FindChild("LvNowNumFont").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = _monsterData.SelectMonster.Level.ToString();

				// LvNowFont is moved left of the level number by 18 units per digit, so for level
				// 45 it ends 36 units left of LvNowNumFont's x. The number label itself stays put,
				// because only the copy in pos is changed.
				fontChrNum = label.text.Length;

				obj2 = _evolveResultBaseCloneObj.transform.FindChild("LvNowFont").gameObject;
				pos = obj.transform.localPosition;
				pos2 = obj2.transform.localPosition;
				pos.x -= (_fontXOfs2 * fontChrNum);
				pos2.x = pos.x;
				obj2.transform.localPosition = pos2;

				obj = _evolveResultBaseCloneObj.transform.FindChild("LvMaxFont").gameObject;
				label = obj.GetComponent<UILabel>();
				label.text = "/" + _monsterData.SelectMonster.MaxLevel.ToString();

				// Bonus labels are shown only for positive values and hidden otherwise, so a stale
				// bonus from an earlier result does not remain.
				if(_monsterData.SelectMonster.AttackAddition > 0)
				{
					obj = _evolveResultBaseCloneObj.transform.FindChild("AtkAddFont1").gameObject;
					obj.SetActive(true);
					label = obj.GetComponent<UILabel>();
					label.text = "+" + _monsterData.SelectMonster.AttackAddition.ToString();
				}
				else
				{
					obj = _evolveResultBaseCloneObj.transform.FindChild("AtkAddFont1").gameObject;
					obj.SetActive(false);
				}

				if(_monsterData.SelectMonster.HpAddition > 0)
				{
					obj = _evolveResultBaseCloneObj.transform.FindChild("HpAddFont1").gameObject;
					obj.SetActive(true);
					label = obj.GetComponent<UILabel>();
					label.text = "+" + _monsterData.SelectMonster.HpAddition.ToString();
				}
				else
				{
					obj = _evolveResultBaseCloneObj.transform.FindChild("HpAddFont1").gameObject;
					obj.SetActive(false);
				}

				// A skill name that is empty or "0" counts as no skill, and the text for key MO_95
				// is shown instead.
				if (_monsterData.SelectMonster.LeaderSkillName != string.Empty &&
				    _monsterData.SelectMonster.LeaderSkillName != "0") {
					_evolveResultBaseCloneObj.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>().text =
						GameData.GetLocalizedText(_monsterData.SelectMonster.LeaderSkillName);
				} else {
					_evolveResultBaseCloneObj.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>().text =
						GameData.GetLocalizedText("MO_95");
				}

				// fontChrNum is reused here to hold the character limit returned for the leader
				// skill text.
				fontChrNum = UpdateLeaderSkillIcon(_evolveResultBaseCloneObj, _monsterData.SelectMonster);

				label = _evolveResultBaseCloneObj.transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
				if (_monsterData.SelectMonster.LeaderSkillDescription != string.Empty &&
				    _monsterData.SelectMonster.LeaderSkillDescription != "0") {
					label.text =
						GameData.GetLocalizedLeaderSkillDescription(_monsterData.SelectMonster.LeaderSkillDescription,
						                                            _monsterData.SelectMonster.LeaderSkillEffectValue).Replace("\n", "");
				} else {
					label.text = GameData.GetLocalizedText("MO_95");
				}

				// Longer descriptions are cut to that limit and the MO_96 text is appended; with a
				// limit of 40, a 55-character text keeps its first 40 characters.
				if (label.text.Length > fontChrNum) {
					label.text = label.text.Substring(0, fontChrNum);
					label.text = label.text + GameData.GetLocalizedText("MO_96");
				}

				// Children IconStar1 through IconStar8 are toggled; rarity 5 turns on 1 to 5 and
				// the next loop turns off 6 to 8. Math.Max keeps the second loop from starting
				// below 1 when rarity is negative.
				for(long i = 1;i < _monsterData.SelectMonster.Rarity + 1;i++)
				{
					_evolveResultBaseCloneObj.transform.FindChild("IconStar" + i.ToString()).gameObject.SetActive(true);
				}
				for(long i = Math.Max(1L, _monsterData.SelectMonster.Rarity + 1L);i < 9;i++)
				{
					_evolveResultBaseCloneObj.transform.FindChild("IconStar" + i.ToString()).gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Fills the LeaderSkillDialogIcon under parent_obj from the given monster, with an empty
		/// title and text when it is null. It then applies the position and limits; Invalidate runs
		/// before IconUpdate so the refresh uses the new settings.
		/// </summary>
		int UpdateLeaderSkillIcon(GameObject parent_obj, Dalledex.Model.Monster leader)
		{
			// スキル情報更新.
			LeaderSkillDialogIconInfo leader_skill_icon_info =
				parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			
			leader_skill_icon_info.GoRoot = _rootObj;
			
			if (leader != null) {
				if (leader.LeaderSkillName != string.Empty && leader.LeaderSkillName != "0") {
					leader_skill_icon_info.LeaderSkillTitleText =	GameData.GetLocalizedText(leader.LeaderSkillName);
				} else {
					leader_skill_icon_info.LeaderSkillTitleText = string.Empty;
				}
				if (leader.LeaderSkillDescription != string.Empty && leader.LeaderSkillDescription != "0") {
					leader_skill_icon_info.LeaderSkillText =
						GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", "");
				} else {
					leader_skill_icon_info.LeaderSkillText = GameData.GetLocalizedText("MO_95");
				}
			} else {
				leader_skill_icon_info.LeaderSkillText = leader_skill_icon_info.LeaderSkillTitleText = string.Empty;
			}
			
			leader_skill_icon_info.IconPos = _leaderSkillIconPos;
			
			leader_skill_icon_info.LeaderSkillMaxLine = _leaderSkillLineMax;
			leader_skill_icon_info.LeaderSkillMaxDispNum = _leaderSkillExpMax;
			leader_skill_icon_info.Invalidate();
			
			leader_skill_icon_info.IconUpdate();

			// Measured on the dialog's text, which is built on its own path; like the label
			// above it treats "0" as empty.
			return leader_skill_icon_info.GetLeaderSkillTextPartNum(leader_skill_icon_info.LeaderSkillText, _leaderSkillExpMax);
		}
	}
}
