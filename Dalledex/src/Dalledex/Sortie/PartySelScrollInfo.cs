/*
 * Lays out three party pages side by side in a horizontally scrolled panel and keeps the selected
 * party id in the shared SortieData in step with the scroll. When SortieData raises its refresh
 * flag, Update clones each prefab in _partyObjList and fills each clone through UpdateIcon.
 * UpdateIcon shows that party's five members, the selected assistant, the leader skill texts, the
 * average level and a rank mark. On other frames Update reads the scroll offset, and a drag past
 * one page width snaps back, moves SelectPartyId by one with wrap-around over 0 to 2 and lays the
 * pages out again. UpdateIcon must total member levels before it fills the assistant's level
 * label, because that label reads _averageLevel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalledex.Model;
using UnityEngine;

namespace Dalledex.Sortie
{
	public class PartySelScrollInfo : MonoBehaviour
	{
		/// <summary>
		/// Found by the scene object name in Start; Update does nothing on the refresh path while
		/// this is null.
		/// </summary>
		private SortieData _sortieData;

		public GameObject _scrollObj;

		public GameObject _menuAtlasObj;

		[SerializeField]
		private GameObject _rootObj;

		/// <summary>
		/// X offsets for the selected page, the page after it and the page before it, in the order
		/// SetPartyObjXpos walks them.
		/// </summary>
		private float[] _partyObjOfsX = new float[]
		{
			0f,
			1136f,
			-1136f
		};

		private string _monsterNoIconName = "bg_monsterblank";

		/// <summary>
		/// Passed as both the display limit and the split width for the leader skill dialog icons.
		/// </summary>
		private int _leaderSkillExpMax = 79;

		private int _leaderSkillLineMax = 1;

		private Vector3 _leaderSkillIconPos = new Vector3(265f, 100f, 0f);

		private Vector3 _helpLeaderSkillIconPos = new Vector3(-420f, -110f, 0f);

		/// <summary>
		/// Clones built from _partyObjList on each refresh; the index of each clone is the party id
		/// it shows, and SetPartyObjXpos needs at least three of them.
		/// </summary>
		private List<GameObject> _objList = new List<GameObject>();

		/// <summary>
		/// Holds the sum of member levels during UpdateIcon's loop, then its ceiling mean.
		/// </summary>
		private long _averageLevel;

		public List<GameObject> _partyObjList = new List<GameObject>();

		private Vector3 _scrollPos;

		/// <summary>
		/// Totals over all filled party slots that UpdateIcon feeds to GameHelper.GetRankNo; reset
		/// at the start of each UpdateIcon call.
		/// </summary>
		private long _hpAll;

		private long _atkAll;

		private long _hitAll;

		/// <summary>
		/// Indexed directly by a skill-up count, so index 0 is never read and counts 1 to 5 pick a
		/// sprite.
		/// </summary>
		private string[] right_icon_name = new string[]
		{
			string.Empty,
			"icon_powerup_1",
			"icon_powerup_2",
			"icon_powerup_3",
			"icon_powerup_4",
			"icon_fav"
		};

		private void Start()
		{
			// Fails with an exception if no object named SortieData exists when this component
			// starts.
			this._sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
			this._scrollPos = this._scrollObj.transform.localPosition;
		}

		/// <summary>
		/// Fills one cloned party page for party_id: leader and assistant skill labels and dialog
		/// icons, five member icons from slots 0 to 4, the assistant in MonsterIcon6, a level arrow
		/// and a rank mark.
		/// </summary>
		private void UpdateIcon(int party_id, GameObject prefab)
		{
			GameObject childObj = prefab.transform.FindChild("LeaderSkillFont").gameObject;
			Monster leader = Director.GameData.GetTeamMonsterAt(party_id, 0);
			int skillPartNum = this.UpdateLeaderSkillIcon(prefab, leader);
			bool hasLeader = false;
			// Totals are reset here because this method runs once per page and the fields are
			// shared by all three pages.
			this._hitAll = (this._atkAll = (this._hpAll = 0L));
			if (leader != null)
			{
				if (leader.LeaderSkillName != string.Empty)
				{
					this.LabelSet(childObj, GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty));
				}
				else
				{
					this.LabelSet(childObj, GameData.GetLocalizedText("MO_95", string.Empty));
				}
				childObj = prefab.transform.FindChild("LeaderSkillExpFont").gameObject;
				UILabel leaderSkillExpLabel = childObj.GetComponent<UILabel>();
				if (leader.LeaderSkillDescription != string.Empty)
				{
					// Newlines are stripped so SortingLeaderSkillWord can measure the description
					// as one line.
					leaderSkillExpLabel.text = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					leaderSkillExpLabel.text = GameData.GetLocalizedText("MO_95", string.Empty);
				}
				leaderSkillExpLabel.text = this.SortingLeaderSkillWord(leaderSkillExpLabel.text);
			}
			else
			{
				this.LabelSet(childObj, string.Empty);
				childObj = prefab.transform.FindChild("LeaderSkillExpFont").gameObject;
				this.LabelSet(childObj, string.Empty);
			}
			childObj = prefab.transform.FindChild("FriendLeaderSkillFont").gameObject;
			// SelectAssistant is read without a null check here, so an assistant must be selected
			// before a refresh.
			if (this._sortieData.SelectAssistant.LeaderSkillName != string.Empty)
			{
				this.LabelSet(childObj, GameData.GetLocalizedText(this._sortieData.SelectAssistant.LeaderSkillName, string.Empty));
			}
			else
			{
				this.LabelSet(childObj, GameData.GetLocalizedText("MO_95", string.Empty));
			}
			skillPartNum = this.UpdateHelpLeaderSkillIcon(prefab, this._sortieData.SelectAssistant);
			childObj = prefab.transform.FindChild("FriendLeaderSkillExpFont").gameObject;
			UILabel friendSkillExpLabel = childObj.GetComponent<UILabel>();
			if (this._sortieData.SelectAssistant.LeaderSkillDescription != string.Empty)
			{
				friendSkillExpLabel.text = GameData.GetLocalizedLeaderSkillDescription(this._sortieData.SelectAssistant.LeaderSkillDescription, this._sortieData.SelectAssistant.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else
			{
				friendSkillExpLabel.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			friendSkillExpLabel.text = this.SortingLeaderSkillWord(friendSkillExpLabel.text);
			this._averageLevel = 0L;
			long memberCount = 0L;
			// Child names are 1-based (MonsterIcon1 to MonsterIcon5) while team slots are 0-based,
			// hence i - 1.
			for (int i = 1; i < 6; i++)
			{
				Monster member = Director.GameData.GetTeamMonsterAt(party_id, i - 1);
				childObj = prefab.transform.FindChild("MonsterIcon" + i.ToString()).gameObject;
				if (member != null)
				{
					// Only slot 0 counts as the leader; a party with slot 0 empty gets no arrow
					// and no average-level display on the assistant.
					if (i == 1)
					{
						hasLeader = true;
					}
					this._hpAll += member.Hp;
					this._hpAll += member.HpAddition;
					this._atkAll += member.Attack;
					this._atkAll += member.AttackAddition;
					this._hitAll += member.SkillUpCount;
					this.MonsterIconSetSprite(childObj, member);
					childObj = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LevelFont").gameObject;
					GameObject levelNumObj = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LevelNumFont").gameObject;
					childObj.SetActive(true);
					levelNumObj.SetActive(true);
					if (prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LeaderIcon"))
					{
						prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LeaderIcon").gameObject.SetActive(true);
					}
					this.MonsterIconLevelSet(childObj, levelNumObj, member);
					GameObject iconObj = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/RightIcon").gameObject;
					this.MonsterIconRightSetSprite(iconObj, member);
					iconObj = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LockedIcon").gameObject;
					this.MonsterIconLockedSetSprite(iconObj, member);
					this._averageLevel += member.Level;
					memberCount += 1L;
				}
				else
				{
					this.NoMonsterIconSetSprite(childObj);
					prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LevelFont").gameObject.SetActive(false);
					prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LevelNumFont").gameObject.SetActive(false);
					if (prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LeaderIcon"))
					{
						prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LeaderIcon").gameObject.SetActive(false);
					}
					prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/RightIcon").gameObject.SetActive(false);
					prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LockedIcon").gameObject.SetActive(false);
				}
			}
			// Ceiling of the mean over filled slots only: levels 10 and 11 give 10.5, shown as 11.
			// With no members the value stays 0.
			if (memberCount > 0L)
			{
				double average = (double)this._averageLevel / (double)memberCount;
				this._averageLevel = (long)Math.Ceiling(average);
			}
			childObj = prefab.transform.FindChild("MonsterIcon6").gameObject;
			this.MonsterIconSetSprite(childObj, this._sortieData.SelectAssistant);
			childObj = prefab.transform.FindChild("MonsterIcon6/LevelFont").gameObject;
			GameObject helperLevelNumObj = prefab.transform.FindChild("MonsterIcon6/LevelNumFont").gameObject;
			// Must come after the average is computed, because this overload compares
			// _averageLevel with the assistant's leader level.
			this.MonsterIconLevelSet(childObj, helperLevelNumObj, this._sortieData.SelectAssistant, hasLeader);
			childObj = prefab.transform.FindChild("MonsterIcon6/RightIcon").gameObject;
			this.MonsterIconRightSetSprite(childObj, this._sortieData.SelectAssistant);
			// The arrow appears when the team average is below the assistant's level and the party
			// has a leader; a one-digit average moves it right to follow the shorter number.
			if (this._averageLevel < this._sortieData.SelectAssistant.LeaderLevel && hasLeader)
			{
				prefab.transform.FindChild("ArrowIcon").gameObject.SetActive(true);
				Transform arrowTransform = prefab.transform.FindChild("ArrowIcon");
				if (this._averageLevel < 10L)
				{
					arrowTransform.localPosition = new Vector3(208f, -70f, 1f);
				}
				else
				{
					arrowTransform.localPosition = new Vector3(174f, -70f, 1f);
				}
			}
			else
			{
				prefab.transform.FindChild("ArrowIcon").gameObject.SetActive(false);
			}
			childObj = prefab.transform.FindChild("IconRankMark").gameObject;
			UISprite rankSprite = childObj.GetComponent<UISprite>();
			if (rankSprite != null)
			{
				// The long totals are narrowed to int here.
				int rankNo = GameHelper.GetRankNo((int)this._hpAll, (int)this._atkAll, (int)this._hitAll);
				rankSprite.spriteName = GameHelper.GetRankIconName(rankNo);
				UIWidget rankWidget = rankSprite.GetComponent<UIWidget>();
				if (rankWidget != null)
				{
					// Resizes the widget to the chosen sprite's atlas size, since rank icons can
					// differ in size.
					UISpriteData spriteData = rankSprite.atlas.GetSprite(rankSprite.spriteName);
					rankWidget.width = spriteData.width;
					rankWidget.height = spriteData.height;
				}
			}
		}

		/// <summary>
		/// Turns a slot into an empty placeholder: menu atlas blank sprite, no monster or user
		/// data, and its collider disabled.
		/// </summary>
		public void NoMonsterIconSetSprite(GameObject icon)
		{
			icon.SetActive(true);
			UISprite sprite = icon.GetComponent<UISprite>();
			sprite.atlas = this._menuAtlasObj.GetComponent<UIAtlas>();
			if (sprite.atlas != null)
			{
				sprite.spriteName = this._monsterNoIconName;
			}
			UIButton button = icon.GetComponent<UIButton>();
			if (button != null)
			{
				// The button's normal sprite mirrors the sprite name so NGUI does not restore an
				// older sprite on state changes.
				button.normalSprite = sprite.spriteName;
			}
			OtherUserIconData iconData = icon.GetComponent<OtherUserIconData>();
			iconData.MonsterData = null;
			iconData.OtherUserData = null;
			if (icon.GetComponent<BoxCollider>() != null)
			{
				icon.GetComponent<BoxCollider>().enabled = false;
			}
		}

		/// <summary>
		/// A null monster hides the icon. The atlas is switched only when one exists for the model
		/// id; otherwise the sprite name is set on whatever atlas the sprite already has.
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, Monster monster)
		{
			if (monster == null)
			{
				icon.SetActive(false);
				return;
			}
			icon.SetActive(true);
			UISprite sprite = icon.GetComponent<UISprite>();
			GameObject monsetrIconAtlas = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
			if (monsetrIconAtlas != null)
			{
				sprite.atlas = monsetrIconAtlas.GetComponent<UIAtlas>();
			}
			if (sprite.atlas != null)
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
			}
			UIButton button = icon.GetComponent<UIButton>();
			if (button != null)
			{
				button.normalSprite = sprite.spriteName;
			}
			OtherUserIconData iconData = icon.GetComponent<OtherUserIconData>();
			iconData.MonsterData = monster;
			iconData.OtherUserData = null;
		}

		/// <summary>
		/// Below max level shows "icon_lv" with a two-digit white number; at max shows the wider
		/// "icon_lvmax" and hides the number object.
		/// </summary>
		public void MonsterIconLevelSet(GameObject icon, GameObject icon2, Monster monster)
		{
			if (monster == null)
			{
				return;
			}
			NguiSimpleNumber number = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite sprite = icon.GetComponent<UISprite>();
			if (monster.Level < monster.MaxLevel)
			{
				sprite.spriteName = "icon_lv";
				sprite.width = 35;
				number.Invalidate();
				number.Digits = 2;
				number.Color = new Color(1f, 1f, 1f);
				number.Value = (int)monster.Level;
				number.UpdateNum();
				Vector3 numEndPos = number.NumEndPos;
				Vector3 localPosition = icon2.transform.localPosition;
				numEndPos.x += localPosition.x;
				// Places the label 17 units left of where the number ends, with the end position
				// converted into the parent's space by adding the number object's own x.
				icon.transform.localPosition = new Vector3(numEndPos.x - 17f, -39f, 1f);
				icon2.SetActive(true);
			}
			else
			{
				sprite.spriteName = "icon_lvmax";
				sprite.width = 60;
				icon.transform.localPosition = new Vector3(16f, -39f, 1f);
				icon2.SetActive(false);
			}
		}

		/// <summary>
		/// Same as the Monster overload but uses the other user's leader model and stores the user
		/// instead of a monster; a null user is not handled here.
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, OtherUser user)
		{
			UISprite sprite = icon.GetComponent<UISprite>();
			GameObject monsetrIconAtlas = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
			if (monsetrIconAtlas != null)
			{
				sprite.atlas = monsetrIconAtlas.GetComponent<UIAtlas>();
			}
			if (sprite.atlas != null)
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId, true);
			}
			UIButton button = icon.GetComponent<UIButton>();
			if (button != null)
			{
				button.normalSprite = sprite.spriteName;
			}
			OtherUserIconData iconData = icon.GetComponent<OtherUserIconData>();
			iconData.MonsterData = null;
			iconData.OtherUserData = user;
		}

		public void MonsterIconRightSetSprite(GameObject icon, Monster monster)
		{
			long skillUpCount = monster.SkillUpCount;
			if (skillUpCount > 0L)
			{
				icon.SetActive(true);
				UISprite sprite = icon.GetComponent<UISprite>();
				// Counts above 5 fall outside the table, so this is valid for counts 1 to 5.
				sprite.spriteName = this.right_icon_name[(int)skillUpCount];
			}
			else
			{
				icon.SetActive(false);
			}
		}

		public void MonsterIconRightSetSprite(GameObject icon, OtherUser user)
		{
			long leaderSkillUpCount = user.LeaderSkillUpCount;
			if (leaderSkillUpCount > 0L)
			{
				icon.SetActive(true);
				UISprite sprite = icon.GetComponent<UISprite>();
				sprite.spriteName = this.right_icon_name[(int)leaderSkillUpCount];
			}
			else
			{
				icon.SetActive(false);
			}
		}

		public void MonsterIconLockedSetSprite(GameObject icon, Monster monster)
		{
			icon.SetActive(monster.Locked);
		}

		/// <summary>
		/// For the assistant slot: when reader is true and the team average is below the
		/// assistant's leader level, it shows the team average in cyan instead of the assistant's
		/// own level. Otherwise it uses white and shows the leader level or "icon_lvmax".
		/// </summary>
		public void MonsterIconLevelSet(GameObject icon, GameObject icon2, OtherUser user, bool reader)
		{
			NguiSimpleNumber number = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite sprite = icon.GetComponent<UISprite>();
			if (this._averageLevel < user.LeaderLevel && reader)
			{
				sprite.spriteName = "icon_lv";
				sprite.width = 35;
				number.Invalidate();
				number.Digits = 2;
				Color color = new Color(0.4f, 1f, 1f);
				number.Color = color;
				sprite.color = color;
				number.Value = (int)this._averageLevel;
				number.UpdateNum();
				Vector3 numEndPos = number.NumEndPos;
				Vector3 localPosition = icon2.transform.localPosition;
				numEndPos.x += localPosition.x;
				icon.transform.localPosition = new Vector3(numEndPos.x - 17f, -39f, 1f);
				icon2.SetActive(true);
			}
			else
			{
				Color color = new Color(1f, 1f, 1f);
				number.Color = color;
				sprite.color = color;
				if (user.LeaderLevel < user.LeaderMaxLevel)
				{
					sprite.spriteName = "icon_lv";
					sprite.width = 35;
					number.Invalidate();
					// Fixed label positions for one- and two-digit levels instead of measuring the
					// number; Digits is not reset on this path and keeps its last value.
					if (user.LeaderLevel < 10L)
					{
						icon.transform.localPosition = new Vector3(18f, -39f, 1f);
					}
					else
					{
						icon.transform.localPosition = new Vector3(2f, -39f, 1f);
					}
					number.Value = (int)user.LeaderLevel;
					number.UpdateNum();
					icon2.SetActive(true);
				}
				else
				{
					sprite.spriteName = "icon_lvmax";
					sprite.width = 60;
					icon.transform.localPosition = new Vector3(16f, -39f, 1f);
					icon2.SetActive(false);
				}
			}
		}

		public void LabelSet(GameObject icon, string text)
		{
			UILabel label = icon.GetComponent<UILabel>();
			label.text = text;
		}

		/// <summary>
		/// Configures the dialog icon under LeaderSkillIcon and returns the number of parts the
		/// text splits into at _leaderSkillExpMax; a null leader clears both texts.
		/// </summary>
		private int UpdateLeaderSkillIcon(GameObject parent_obj, Monster leader)
		{
			LeaderSkillDialogIconInfo dialogIcon = parent_obj.transform.FindChild("LeaderSkillIcon/LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			dialogIcon.GoRoot = this._rootObj;
			if (leader != null)
			{
				if (leader.LeaderSkillName != string.Empty)
				{
					dialogIcon.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);
				}
				else
				{
					dialogIcon.LeaderSkillTitleText = string.Empty;
				}
				if (leader.LeaderSkillDescription != string.Empty)
				{
					dialogIcon.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					dialogIcon.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				dialogIcon.LeaderSkillText = (dialogIcon.LeaderSkillTitleText = string.Empty);
			}
			dialogIcon.IconPos = this._leaderSkillIconPos;
			dialogIcon.LeaderSkillMaxLine = this._leaderSkillLineMax;
			dialogIcon.LeaderSkillMaxDispNum = this._leaderSkillExpMax;
			// Invalidate comes before IconUpdate so the icon is redrawn with the values set above.
			dialogIcon.Invalidate();
			dialogIcon.IconUpdate();
			return dialogIcon.GetLeaderSkillTextPartNum(dialogIcon.LeaderSkillText, this._leaderSkillExpMax);
		}

		/// <summary>
		/// Mirror of UpdateLeaderSkillIcon for the assistant's dialog icon, which sits at a
		/// different position.
		/// </summary>
		private int UpdateHelpLeaderSkillIcon(GameObject parent_obj, OtherUser user)
		{
			LeaderSkillDialogIconInfo dialogIcon = parent_obj.transform.FindChild("HelpLeaderSkillIcon/LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			dialogIcon.GoRoot = this._rootObj;
			if (user != null)
			{
				if (user.LeaderSkillName != string.Empty)
				{
					dialogIcon.LeaderSkillTitleText = GameData.GetLocalizedText(user.LeaderSkillName, string.Empty);
				}
				else
				{
					dialogIcon.LeaderSkillTitleText = string.Empty;
				}
				if (user.LeaderSkillDescription != string.Empty)
				{
					dialogIcon.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(user.LeaderSkillDescription, user.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					dialogIcon.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				dialogIcon.LeaderSkillText = (dialogIcon.LeaderSkillTitleText = string.Empty);
			}
			dialogIcon.IconPos = this._helpLeaderSkillIconPos;
			dialogIcon.LeaderSkillMaxLine = this._leaderSkillLineMax;
			dialogIcon.LeaderSkillMaxDispNum = this._leaderSkillExpMax;
			dialogIcon.Invalidate();
			dialogIcon.IconUpdate();
			return dialogIcon.GetLeaderSkillTextPartNum(dialogIcon.LeaderSkillText, this._leaderSkillExpMax);
		}

		private void Update()
		{
			// The flag is cleared first so the rebuild runs once per request.
			if (this._sortieData != null && this._sortieData.PartyScrollInfoUpdateFlag)
			{
				this._sortieData.PartyScrollInfoUpdateFlag = false;
				int partyId = 0;
				foreach (GameObject oldClone in this._objList)
				{
					// Old clones are destroyed before new ones are added, so _objList holds only
					// the current set and the party ids from its indices stay 0, 1, 2.
					UnityEngine.Object.DestroyImmediate(oldClone, true);
				}
				this._objList.Clear();
				foreach (GameObject partyObj in this._partyObjList)
				{
					GameObject clone = NGUITools.AddChild(base.gameObject, partyObj);
					clone.name = partyObj.name;
					this._objList.Add(clone);
				}
				// The scroll is reset to x 0 so the rebuilt pages start centred on the selected
				// party.
				this._scrollPos = this._scrollObj.transform.localPosition;
				Vector3 localPosition = this._scrollObj.transform.localPosition;
				localPosition.x = 0f;
				this._scrollObj.transform.localPosition = localPosition;
				foreach (GameObject clone in this._objList)
				{
					this.UpdateIcon(partyId, clone);
					partyId++;
				}
				this.SetPartyObjXpos(this._sortieData.SelectPartyId);
				return;
			}
			if (1135f >= this._scrollObj.transform.localPosition.x || -1135f <= this._scrollObj.transform.localPosition.x)
			{
				this._scrollPos = this._scrollObj.transform.localPosition;
				// The float x is truncated to int before integer division, which rounds toward
				// zero: x -1200 gives -1, negated to step 1 (next party); x 1200 gives step -1;
				// any x within ±1135 gives 0 and nothing changes.
				int partyStep = (int)this._scrollPos.x / 1135;
				partyStep *= -1;
				if (partyStep != 0)
				{
					Vector3 snapPos = this._scrollObj.transform.localPosition;
					snapPos.x = 0f;
					this._scrollObj.transform.localPosition = snapPos;
					// Snapping needs the clip offset cleared and the spring stopped, or the panel
					// would keep moving toward its old target.
					UIPanel panel = this._scrollObj.GetComponent<UIPanel>();
					panel.clipOffset = new Vector2(0f, 0f);
					SpringPanel spring = this._scrollObj.GetComponent<SpringPanel>();
					spring.enabled = false;
					this._sortieData.SelectPartyId += partyStep;
					// Wraps over three parties: 2 + 1 becomes 0 and 0 - 1 becomes 2.
					if (this._sortieData.SelectPartyId > 2)
					{
						this._sortieData.SelectPartyId = 0;
					}
					else if (this._sortieData.SelectPartyId < 0)
					{
						this._sortieData.SelectPartyId = 2;
					}
					partyStep = this._sortieData.SelectPartyId;
					this.SetPartyObjXpos(partyStep);
				}
			}
		}

		/// <summary>
		/// Puts party id at offset 0 and the next two ids, wrapping, at +1136 and -1136. For id 2:
		/// party 2 at 0, party 0 at 1136, party 1 at -1136.
		/// </summary>
		private void SetPartyObjXpos(int id)
		{
			for (int i = 0; i < 3; i++)
			{
				Vector3 localPosition = this._objList[id].transform.localPosition;
				localPosition.x = this._partyObjOfsX[i];
				this._objList[id].transform.localPosition = localPosition;
				id++;
				if (id >= 3)
				{
					id = 0;
				}
			}
		}

		/// <summary>
		/// Measures a line where multibyte UTF-8 characters count 2 units and single-byte ones 1.
		/// Bracketed markup of eight or three characters, such as NGUI colour tags, counts 0. Text
		/// over 70 units is cut and the MO_96 text is appended; shorter text is returned unchanged.
		/// </summary>
		private string SortingLeaderSkillWord(string str)
		{
			int maxWidth = 70;
			int width = 0;
			int cutIndex = 0;
			bool tooLong = false;
			for (int i = 0; i < str.Length; i++)
			{
				string letter = str.Substring(i, 1);
				if (letter[0] == '[')
				{
					// The longer tag is checked first, so "[" with "]" seven places on is skipped
					// as a whole before the three-character form is tried.
					if (i + 7 < str.Length && str.Substring(i + 7, 1)[0] == ']')
					{
						i += 7;
						continue;
					}
					if (i + 2 < str.Length && str.Substring(i + 2, 1)[0] == ']')
					{
						i += 2;
						continue;
					}
				}
				if (Encoding.UTF8.GetByteCount(letter) > 1)
				{
					width += 2;
				}
				else
				{
					width++;
				}
				if (width > maxWidth)
				{
					tooLong = true;
					break;
				}
			}
			string result = str;
			if (tooLong)
			{
				width = 0;
				// The second pass stops at 68 units to leave room for the ellipsis. cutIndex is the
				// index of the last character looked at, and that character itself is left out of
				// the result.
				for (int j = 0; j < str.Length; j++)
				{
					string letter = str.Substring(j, 1);
					cutIndex = j;
					if (letter[0] == '[')
					{
						if (j + 7 < str.Length && str.Substring(j + 7, 1)[0] == ']')
						{
							j += 7;
							continue;
						}
						if (j + 2 < str.Length && str.Substring(j + 2, 1)[0] == ']')
						{
							j += 2;
							continue;
						}
					}
					if (Encoding.UTF8.GetByteCount(letter) > 1)
					{
						width += 2;
					}
					else
					{
						width++;
					}
					// With 40 multibyte characters (80 units), width passes 68 at index 34, so
					// cutIndex is 34 and the result keeps 34 characters, 68 units.
					if (width > maxWidth - 2)
					{
						break;
					}
				}
				result = str.Substring(0, cutIndex);
				result += GameData.GetLocalizedText("MO_96", string.Empty);
			}
			return result;
		}
	}
}
