/*
 * Builds and refreshes a side-by-side view of two party monsters: the selected one and the one it
 * would be swapped with. MonsterIconStart runs once to clone the background and parameter prefabs
 * and create both icons. MonsterIconUpdate then fills the icons and the parameter labels from
 * MonsterBoxData.SelectMonster (slot 1) and ChangeMonster (slot 2). Its lookups rely on the clones
 * and icons that MonsterIconStart created, so it must run after it. Leader skill text for each
 * slot goes through UpdateLeaderSkillIcon, which also returns the character limit used to shorten
 * the visible description label.
 */
using UnityEngine;
using Dalledex.Model;

using Object = UnityEngine.Object;

namespace Dalledex.Menu
{
	//-----------------------------------------------------------------------------
	/*!
	@brief	パーティメンバー入れ替え情報
	*/
	//-----------------------------------------------------------------------------
	public class PartyMemberChangeInfo : MonoBehaviour
	{
		/// <summary>
		/// Shared model found on the "MonsterBoxData" scene object; it stays null until
		/// MonsterIconStart runs, so Update does nothing before then.
		/// </summary>
		MonsterBoxData _monsterData;

		/// <summary>
		/// Icon for the selected monster (slot 1), created under the parameter clone.
		/// </summary>
		GameObject _monsterSelIcon;
		/// <summary>
		/// Icon for the swap candidate (slot 2), created under the parameter clone.
		/// </summary>
		GameObject _monsterChangeIcon;

		/// <summary>
		/// A non-null value marks that MonsterIconStart has already run, and a second call returns
		/// early.
		/// </summary>
		GameObject _memberChangeBgCloneObj;
		/// <summary>
		/// Parent of both icons and of every "...Font1/2", "LeaderSkill...1/2" and "Tapicon1/2"
		/// child that MonsterIconUpdate looks up.
		/// </summary>
		GameObject _memberChangeParamCloneObj;

		/// <summary>
		/// Prefab that is cloned once per slot to make the two monster icons.
		/// </summary>
		public GameObject _iconObject;

		[SerializeField]
		GameObject _memberChangeBgObj;
		[SerializeField]
		GameObject _memberChangeParamObj;
		[SerializeField]
		GameObject _rootObj;

		/// <summary>
		/// Passed to the dialog icon as its maximum display count, and to
		/// GetLeaderSkillTextPartNum, whose result limits the description label.
		/// </summary>
		int _leaderSkillExpMax = 103;
		/// <summary>
		/// Line limit handed to the leader skill dialog icon.
		/// </summary>
		int _leaderSkillLineMax = 2;
		/// <summary>
		/// Dialog icon position for slot 1.
		/// </summary>
		Vector3 _leaderSkillIconPos = new Vector3(225.0f, 162.0f, 0.0f);
		/// <summary>
		/// Dialog icon position for slot 2.
		/// </summary>
		Vector3 _leaderSkillIconPosUnder = new Vector3(340.0f, -79.0f, 0.0f);

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			// Once MonsterIconStart has set the flag, this clears it on the next frame; the code
			// here does nothing else with it.
			if (_monsterData != null)
			{
				if (_monsterData.PartyChangeUpdateFlag == true)
				{					
					_monsterData.PartyChangeUpdateFlag = false;
				}
			}
		}

		/// <summary>
		/// Fills the "LeaderSkillDialogIcon" child of parent_obj for one monster and returns the
		/// character count that the caller uses to shorten its description label. With a null
		/// leader, both texts are emptied. With an empty skill name, the title is emptied. With an
		/// empty description, the text becomes the localized "MO_95" entry. Position and limits are
		/// set before Invalidate and IconUpdate run, so those calls see the new values.
		/// </summary>
		int UpdateLeaderSkillIcon(GameObject parent_obj, Monster leader, Vector3 pos)
		{
			LeaderSkillDialogIconInfo leader_skill_icon_info = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			leader_skill_icon_info.GoRoot = _rootObj;

			if (leader != null)
			{
				if (leader.LeaderSkillName != string.Empty)
				{
					leader_skill_icon_info.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);				
				}
				else
				{
					leader_skill_icon_info.LeaderSkillTitleText = string.Empty;
				}
				if (leader.LeaderSkillDescription != string.Empty)
				{
					// Newlines are stripped so the returned length counts one continuous run of
					// text.
					leader_skill_icon_info.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					leader_skill_icon_info.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				leader_skill_icon_info.LeaderSkillText = leader_skill_icon_info.LeaderSkillTitleText = string.Empty;
			}
			leader_skill_icon_info.IconPos = pos;
			leader_skill_icon_info.LeaderSkillMaxLine = _leaderSkillLineMax;
			leader_skill_icon_info.LeaderSkillMaxDispNum = _leaderSkillExpMax;
			leader_skill_icon_info.Invalidate();
			leader_skill_icon_info.IconUpdate();
		
			// The count is computed from the text just stored, so it matches the slot's own
			// description.
			return leader_skill_icon_info.GetLeaderSkillTextPartNum(leader_skill_icon_info.LeaderSkillText, _leaderSkillExpMax);
		}

		/// <summary>
		/// Can be called more than once, but the guard below makes it act only the first time. Both
		/// monsters must already be set in MonsterBoxData, because their data is written into the
		/// new icons here.
		/// </summary>
		public void MonsterIconStart()
		{
			if (_memberChangeBgCloneObj != null)
			{
				return;
			}
			_monsterData = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxData>();
			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			// Both prefabs are cloned under this object and keep the prefab names, so later
			// lookups by name still work.
			_memberChangeBgCloneObj = NGUITools.AddChild(gameObject, _memberChangeBgObj);
			_memberChangeBgCloneObj.name = _memberChangeBgObj.name;

			_memberChangeParamCloneObj = NGUITools.AddChild(gameObject, _memberChangeParamObj);
			_memberChangeParamCloneObj.name = _memberChangeParamObj.name;

			// Both icons are parented to the parameter clone, not to the background clone.
			GameObject root = _memberChangeParamCloneObj;
			GameObject memberChangeObj = _iconObject;
			GameObject iconSpriteObj;
			GameObject iconObj;
			GameObject baseLvObj;

			// 追加
			// member1
			float initPosX = -313.5f;
			float initPosY = 199.0f;
			_monsterSelIcon = NGUITools.AddChild(root, memberChangeObj);
			_monsterSelIcon.name = "MemberChangeIcon1";
				// Sprite画像
			iconSpriteObj = _monsterSelIcon.transform.FindChild("Icon").gameObject;
			// Slot 1 is placed at (-313.5, 199); 700 here and 702 for the corner icon are passed
			// through unchanged.
			monsterBoxCommon.MonsterIconSetSprite(iconSpriteObj, _monsterData.SelectMonster, initPosX, initPosY, 700);
				// 右隅アイコン
			iconSpriteObj = _monsterSelIcon.transform.FindChild("Icon/RightIcon").gameObject;
			monsterBoxCommon.MonsterIconRightSetSprite(iconSpriteObj, _monsterData.SelectMonster, 0.0f, 0.0f, 702);
				// 鍵アイコン
			iconSpriteObj = _monsterSelIcon.transform.FindChild("Icon/LockedIcon").gameObject;
			monsterBoxCommon.MonsterIconLockedSetSprite(iconSpriteObj, _monsterData.SelectMonster);
				// モンスターデータを埋める
			iconObj = _monsterSelIcon.transform.FindChild("Icon").gameObject;
			// Stores the monster on the icon's MonsterIconData so other code reading that
			// component gets the same monster that is shown.
			iconObj.GetComponent<MonsterIconData>().BaseMonster = _monsterData.SelectMonster;
				// レベル数値
			iconObj = _monsterSelIcon.transform.FindChild("Icon/LevelFont").gameObject;
			baseLvObj = _monsterSelIcon.transform.FindChild("Icon/LevelNumFont").gameObject;
			monsterBoxCommon.MonsterIconLevelSet(iconObj, baseLvObj, _monsterData.SelectMonster);

			// member2
			initPosX = -202.5f;
			initPosY = -43.0f;
			_monsterChangeIcon = NGUITools.AddChild(root, memberChangeObj);		
			_monsterChangeIcon.name = "MemberChangeIcon2";
				// Sprite画像
			iconSpriteObj = _monsterChangeIcon.transform.FindChild("Icon").gameObject;
			// Slot 2 uses the same setup at (-202.5, -43), with ChangeMonster in place of
			// SelectMonster.
			monsterBoxCommon.MonsterIconSetSprite(iconSpriteObj, _monsterData.ChangeMonster, initPosX, initPosY, 700);
				// 右隅アイコン
			iconSpriteObj = _monsterChangeIcon.transform.FindChild("Icon/RightIcon").gameObject;
			monsterBoxCommon.MonsterIconRightSetSprite(iconSpriteObj, _monsterData.ChangeMonster, 0.0f, 0.0f, 702);
				// 鍵アイコン
			iconSpriteObj = _monsterChangeIcon.transform.FindChild("Icon/LockedIcon").gameObject;
			monsterBoxCommon.MonsterIconLockedSetSprite(iconSpriteObj, _monsterData.ChangeMonster);
				// モンスターデータを埋める
			iconObj = _monsterChangeIcon.transform.FindChild("Icon").gameObject;
			iconObj.GetComponent<MonsterIconData>().BaseMonster = _monsterData.ChangeMonster;
				// レベル数値
			iconObj = _monsterChangeIcon.transform.FindChild("Icon/LevelFont").gameObject;
			baseLvObj = _monsterChangeIcon.transform.FindChild("Icon/LevelNumFont").gameObject;
			monsterBoxCommon.MonsterIconLevelSet(iconObj, baseLvObj, _monsterData.ChangeMonster);

			// Signals that the icons now exist; Update clears this again.
			_monsterData.PartyChangeUpdateFlag = true;
		}

		/// <summary>
		/// Refreshes both slots from the current SelectMonster and ChangeMonster. It needs
		/// MonsterIconStart to have run and both monsters to be non-null, because every field and
		/// monster below is dereferenced with no checks. Sprites are set without position
		/// arguments, so the layout from MonsterIconStart stays in place.
		/// </summary>
		public void MonsterIconUpdate()
		{			
			MonsterBoxCommon monsterBoxCommon = GameObject.Find("MonsterBoxData").GetComponent<MonsterBoxCommon>();

			GameObject iconObj;
			GameObject iconSpriteObj;
			GameObject baseLvObj;

			// member1
			iconSpriteObj = _monsterSelIcon.transform.FindChild("Icon").gameObject;
			monsterBoxCommon.MonsterIconSetSprite(iconSpriteObj, _monsterData.SelectMonster);
			iconObj = _monsterSelIcon.transform.FindChild("Icon").gameObject;
			iconObj.GetComponent<MonsterIconData>().BaseMonster = _monsterData.SelectMonster;
				// 右隅アイコン
			iconSpriteObj = _monsterSelIcon.transform.FindChild("Icon/RightIcon").gameObject;
			monsterBoxCommon.MonsterIconRightSetSprite(iconSpriteObj, _monsterData.SelectMonster);
				// 鍵アイコン
			iconSpriteObj = _monsterSelIcon.transform.FindChild("Icon/LockedIcon").gameObject;
			monsterBoxCommon.MonsterIconLockedSetSprite(iconSpriteObj, _monsterData.SelectMonster);
				// レベル数値
			iconObj = _monsterSelIcon.transform.FindChild("Icon/LevelFont").gameObject;
			baseLvObj = _monsterSelIcon.transform.FindChild("Icon/LevelNumFont").gameObject;
			monsterBoxCommon.MonsterIconLevelSet(iconObj, baseLvObj, _monsterData.SelectMonster);

			// ステータス更新
			_memberChangeParamCloneObj.transform.FindChild("HpFont1").gameObject.GetComponent<UILabel>().text = _monsterData.SelectMonster.Hp.ToString();
			_memberChangeParamCloneObj.transform.FindChild("AtkFont1").gameObject.GetComponent<UILabel>().text = _monsterData.SelectMonster.Attack.ToString();
			iconObj = _memberChangeParamCloneObj.transform.FindChild("HpAddFont1").gameObject;
			// A bonus label is shown as "+N" only when the bonus is positive; zero or negative
			// hides it.
			if (_monsterData.SelectMonster.HpAddition > 0)
			{
				iconObj.SetActive(true);
				iconObj.GetComponent<UILabel>().text = "+" + _monsterData.SelectMonster.HpAddition.ToString();
			}
			else
			{
				iconObj.SetActive(false);
			}
			iconObj = _memberChangeParamCloneObj.transform.FindChild("AtkAddFont1").gameObject;
			if (_monsterData.SelectMonster.AttackAddition > 0)
			{
				iconObj.SetActive(true);
				iconObj.GetComponent<UILabel>().text = "+" + _monsterData.SelectMonster.AttackAddition.ToString();
			}
			else
			{
				iconObj.SetActive(false);
			}
			
			_memberChangeParamCloneObj.transform.FindChild("CostFont1").gameObject.GetComponent<UILabel>().text = _monsterData.SelectMonster.Cost.ToString();

			UILabel skillLabel = _memberChangeParamCloneObj.transform.FindChild("LeaderSkillTitle1").gameObject.GetComponent<UILabel>();
			// An empty skill name shows the localized "MO_95" text here, whereas
			// UpdateLeaderSkillIcon leaves the dialog title empty in that case.
			if (_monsterData.SelectMonster.LeaderSkillName != System.String.Empty)
			{
				skillLabel.text = GameData.GetLocalizedText(_monsterData.SelectMonster.LeaderSkillName, string.Empty);
			}
			else
			{
				skillLabel.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}

			// Must run before the description label is filled, because its return value is the
			// cut-off length applied below.
			int maxNum = UpdateLeaderSkillIcon(_memberChangeParamCloneObj.transform.FindChild("LeaderSkillIcon1").gameObject, _monsterData.SelectMonster, _leaderSkillIconPos);

			UILabel label = _memberChangeParamCloneObj.transform.FindChild("LeaderSkillExp1").gameObject.GetComponent<UILabel>();
			if (_monsterData.SelectMonster.LeaderSkillDescription != System.String.Empty)
			{
				label.text = GameData.GetLocalizedLeaderSkillDescription(
				   _monsterData.SelectMonster.LeaderSkillDescription, _monsterData.SelectMonster.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else
			{
				label.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			// Example: with maxNum 40 and a 55-character description, the label keeps the first 40
			// characters and then gets the localized "MO_96" text appended.
			if (label.text.Length > maxNum)
			{
				label.text = label.text.Substring(0, maxNum);
				label.text = label.text + GameData.GetLocalizedText("MO_96", string.Empty);
			}
			iconObj = _memberChangeParamCloneObj.transform.FindChild("Tapicon1").gameObject;
			monsterBoxCommon.MonsterTapIconSetSprite(iconObj, _monsterData.SelectMonster);

			// member2
			iconObj = _monsterChangeIcon.transform.FindChild("Icon").gameObject;
			monsterBoxCommon.MonsterIconSetSprite(iconObj, _monsterData.ChangeMonster);
			iconObj.GetComponent<MonsterIconData>().BaseMonster = _monsterData.ChangeMonster;
				// 右隅アイコン
			iconSpriteObj = _monsterChangeIcon.transform.FindChild("Icon/RightIcon").gameObject;
			monsterBoxCommon.MonsterIconRightSetSprite(iconSpriteObj, _monsterData.ChangeMonster);
				// 鍵アイコン
			iconSpriteObj = _monsterChangeIcon.transform.FindChild("Icon/LockedIcon").gameObject;
			monsterBoxCommon.MonsterIconLockedSetSprite(iconSpriteObj, _monsterData.ChangeMonster);
				// レベル数値
			iconObj = _monsterChangeIcon.transform.FindChild("Icon/LevelFont").gameObject;
			baseLvObj = _monsterChangeIcon.transform.FindChild("Icon/LevelNumFont").gameObject;
			monsterBoxCommon.MonsterIconLevelSet(iconObj, baseLvObj, _monsterData.ChangeMonster);

			// ステータス更新
			_memberChangeParamCloneObj.transform.FindChild("HpFont2").gameObject.GetComponent<UILabel>().text = _monsterData.ChangeMonster.Hp.ToString();
			_memberChangeParamCloneObj.transform.FindChild("AtkFont2").gameObject.GetComponent<UILabel>().text = _monsterData.ChangeMonster.Attack.ToString();
			iconObj = _memberChangeParamCloneObj.transform.FindChild("HpAddFont2").gameObject;
			if (_monsterData.ChangeMonster.HpAddition > 0)
			{
				iconObj.SetActive(true);
				iconObj.GetComponent<UILabel>().text = "+" + _monsterData.ChangeMonster.HpAddition.ToString();
			}
			else
			{
				iconObj.SetActive(false);
			}
			iconObj = _memberChangeParamCloneObj.transform.FindChild("AtkAddFont2").gameObject;
			if (_monsterData.ChangeMonster.AttackAddition > 0)
			{
				iconObj.SetActive(true);
				iconObj.GetComponent<UILabel>().text = "+" + _monsterData.ChangeMonster.AttackAddition.ToString();
			}
			else
			{
				iconObj.SetActive(false);
			}
			
			_memberChangeParamCloneObj.transform.FindChild("CostFont2").gameObject.GetComponent<UILabel>().text = _monsterData.ChangeMonster.Cost.ToString();

			skillLabel = _memberChangeParamCloneObj.transform.FindChild("LeaderSkillTitle2").gameObject.GetComponent<UILabel>();
			if (_monsterData.ChangeMonster.LeaderSkillName != System.String.Empty)
			{
				skillLabel.text = GameData.GetLocalizedText(_monsterData.ChangeMonster.LeaderSkillName, string.Empty);
			}
			else
			{
				skillLabel.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}

			maxNum = UpdateLeaderSkillIcon(_memberChangeParamCloneObj.transform.FindChild("LeaderSkillIcon2").gameObject, _monsterData.ChangeMonster, _leaderSkillIconPosUnder);

			label = _memberChangeParamCloneObj.transform.FindChild("LeaderSkillExp2").gameObject.GetComponent<UILabel>();
			if (_monsterData.ChangeMonster.LeaderSkillDescription != System.String.Empty)
			{
				label.text = GameData.GetLocalizedLeaderSkillDescription(
				   _monsterData.ChangeMonster.LeaderSkillDescription, _monsterData.ChangeMonster.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else
			{
				label.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			if (label.text.Length > maxNum)
			{
				label.text = label.text.Substring(0, maxNum);
				label.text = label.text + GameData.GetLocalizedText("MO_96", string.Empty);
			}
			iconObj = _memberChangeParamCloneObj.transform.FindChild("Tapicon2").gameObject;
			monsterBoxCommon.MonsterTapIconSetSprite(iconObj, _monsterData.ChangeMonster);		
		}
	}
}
