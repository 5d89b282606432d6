using System;
using System.Collections.Generic;
using System.Text;
using Dalledex.Model;
using UnityEngine;

namespace Dalledex.Sortie
{
	/// <summary>
	/// Builds the three party panels as clones of _partyObjList and keeps the swipe scroller
	/// centred on the selected party. Rebuilds happen only when SortieData sets
	/// PartyScrollInfoUpdateFlag.
	/// </summary>
	public class PartySelScrollInfo : MonoBehaviour
	{
		private SortieData _sortieData;

		public GameObject _scrollObj;

		public GameObject _menuAtlasObj;

		[SerializeField]
		private GameObject _rootObj;

		/// <summary>
		/// Slot offsets for the current, next and previous party. 1136 is one panel width, so the
		/// neighbours sit just off screen on either side.
		/// </summary>
		private float[] _partyObjOfsX = new float[]
		{
			0f,
			1136f,
			-1136f
		};

		private string _monsterNoIconName = "bg_monsterblank";

		/// <summary>
		/// Display-length limit passed to the leader skill dialog icon.
		/// </summary>
		private int _leaderSkillExpMax = 79;

		private int _leaderSkillLineMax = 1;

		private Vector3 _leaderSkillIconPos = new Vector3(265f, 100f, 0f);

		private Vector3 _helpLeaderSkillIconPos = new Vector3(-420f, -110f, 0f);

		private List<GameObject> _objList = new List<GameObject>();

		private long _averageLevel;

		public List<GameObject> _partyObjList = new List<GameObject>();

		private Vector3 _scrollPos;

		private long _hpAll;

		private long _atkAll;

		private long _hitAll;

		/// <summary>
		/// Indexed directly by the skill-up count. Index 0 is never read because counts of zero
		/// hide the icon, and a count above 5 would index past the end.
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
			this._sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
			// Keeps the starting scroll offset until the first rebuild overwrites it in Update.
			this._scrollPos = this._scrollObj.transform.localPosition;
		}

		/// <summary>
		/// Fills one cloned party panel for party_id: leader and helper skill texts, five member
		/// icons, the helper icon, the level arrow and the team rank. Running totals are reset
		/// here, so panels must be filled one at a time.
		/// </summary>
		private void UpdateIcon(int party_id, GameObject prefab)
		{
			GameObject gameObject = prefab.transform.FindChild("LeaderSkillFont").gameObject;
			Monster teamMonsterAt = Director.GameData.GetTeamMonsterAt(party_id, 0);
			// This return value and the one from the helper call are assigned but never read.
			int num = this.UpdateLeaderSkillIcon(prefab, teamMonsterAt);
			bool flag = false;
			// The HP, attack and skill-up totals are per party and feed the rank mark at the end.
			this._hitAll = (this._atkAll = (this._hpAll = 0L));
			if (teamMonsterAt != null)
			{
				if (teamMonsterAt.LeaderSkillName != string.Empty)
				{
					this.LabelSet(gameObject, GameData.GetLocalizedText(teamMonsterAt.LeaderSkillName, string.Empty));
				}
				else
				{
					this.LabelSet(gameObject, GameData.GetLocalizedText("MO_95", string.Empty));
				}
				gameObject = prefab.transform.FindChild("LeaderSkillExpFont").gameObject;
				UILabel component = gameObject.GetComponent<UILabel>();
				if (teamMonsterAt.LeaderSkillDescription != string.Empty)
				{
					component.text = GameData.GetLocalizedLeaderSkillDescription(teamMonsterAt.LeaderSkillDescription, teamMonsterAt.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					component.text = GameData.GetLocalizedText("MO_95", string.Empty);
				}
				// Runs after the newlines are stripped, so the 70-unit width check sees a single
				// line.
				component.text = this.SortingLeaderSkillWord(component.text);
			}
			else
			{
				this.LabelSet(gameObject, string.Empty);
				gameObject = prefab.transform.FindChild("LeaderSkillExpFont").gameObject;
				this.LabelSet(gameObject, string.Empty);
			}
			gameObject = prefab.transform.FindChild("FriendLeaderSkillFont").gameObject;
			// SelectAssistant is dereferenced with no null check, so a helper must be selected
			// before any rebuild.
			if (this._sortieData.SelectAssistant.LeaderSkillName != string.Empty)
			{
				this.LabelSet(gameObject, GameData.GetLocalizedText(this._sortieData.SelectAssistant.LeaderSkillName, string.Empty));
			}
			else
			{
				this.LabelSet(gameObject, GameData.GetLocalizedText("MO_95", string.Empty));
			}
			num = this.UpdateHelpLeaderSkillIcon(prefab, this._sortieData.SelectAssistant);
			gameObject = prefab.transform.FindChild("FriendLeaderSkillExpFont").gameObject;
			UILabel component2 = gameObject.GetComponent<UILabel>();
			if (this._sortieData.SelectAssistant.LeaderSkillDescription != string.Empty)
			{
				component2.text = GameData.GetLocalizedLeaderSkillDescription(this._sortieData.SelectAssistant.LeaderSkillDescription, this._sortieData.SelectAssistant.LeaderSkillEffectValue).Replace("\n", string.Empty);
			}
			else
			{
				component2.text = GameData.GetLocalizedText("MO_95", string.Empty);
			}
			component2.text = this.SortingLeaderSkillWord(component2.text);
			this._averageLevel = 0L;
			long num2 = 0L;
			// Slots are numbered 1 to 5 to match the child names "MonsterIcon1" to "MonsterIcon5",
			// while the team index is zero-based. The helper uses "MonsterIcon6".
			for (int i = 1; i < 6; i++)
			{
				Monster teamMonsterAt2 = Director.GameData.GetTeamMonsterAt(party_id, i - 1);
				gameObject = prefab.transform.FindChild("MonsterIcon" + i.ToString()).gameObject;
				if (teamMonsterAt2 != null)
				{
					// The helper's level is capped against the average only when slot 1, the
					// leader, is filled.
					if (i == 1)
					{
						flag = true;
					}
					this._hpAll += teamMonsterAt2.Hp;
					this._hpAll += teamMonsterAt2.HpAddition;
					this._atkAll += teamMonsterAt2.Attack;
					this._atkAll += teamMonsterAt2.AttackAddition;
					this._hitAll += teamMonsterAt2.SkillUpCount;
					this.MonsterIconSetSprite(gameObject, teamMonsterAt2);
					gameObject = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LevelFont").gameObject;
					GameObject levelNumObj = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LevelNumFont").gameObject;
					gameObject.SetActive(true);
					levelNumObj.SetActive(true);
					if (prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LeaderIcon"))
					{
						prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LeaderIcon").gameObject.SetActive(true);
					}
					this.MonsterIconLevelSet(gameObject, levelNumObj, teamMonsterAt2);
					GameObject gameObject2 = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/RightIcon").gameObject;
					this.MonsterIconRightSetSprite(gameObject2, teamMonsterAt2);
					gameObject2 = prefab.transform.FindChild("MonsterIcon" + i.ToString() + "/LockedIcon").gameObject;
					this.MonsterIconLockedSetSprite(gameObject2, teamMonsterAt2);
					this._averageLevel += teamMonsterAt2.Level;
					num2 += 1L;
				}
				else
				{
					this.NoMonsterIconSetSprite(gameObject);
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
			// Rounds the average up, e.g. levels 10, 11 and 11 give 32/3 = 10.67, which becomes
			// 11. An empty team leaves it at 0.
			if (num2 > 0L)
			{
				double num3 = (double)this._averageLevel / (double)num2;
				this._averageLevel = (long)Math.Ceiling(num3);
			}
			gameObject = prefab.transform.FindChild("MonsterIcon6").gameObject;
			this.MonsterIconSetSprite(gameObject, this._sortieData.SelectAssistant);
			gameObject = prefab.transform.FindChild("MonsterIcon6/LevelFont").gameObject;
			GameObject gameObject3 = prefab.transform.FindChild("MonsterIcon6/LevelNumFont").gameObject;
			this.MonsterIconLevelSet(gameObject, gameObject3, this._sortieData.SelectAssistant, flag);
			gameObject = prefab.transform.FindChild("MonsterIcon6/RightIcon").gameObject;
			this.MonsterIconRightSetSprite(gameObject, this._sortieData.SelectAssistant);
			// The arrow appears when the helper is shown at the capped average instead of its own
			// level. The same condition is used inside MonsterIconLevelSet.
			if (this._averageLevel < this._sortieData.SelectAssistant.LeaderLevel && flag)
			{
				prefab.transform.FindChild("ArrowIcon").gameObject.SetActive(true);
				Transform transform = prefab.transform.FindChild("ArrowIcon");
				// A one-digit average is shorter, so the arrow moves right to sit beside it.
				if (this._averageLevel < 10L)
				{
					transform.localPosition = new Vector3(208f, -70f, 1f);
				}
				else
				{
					transform.localPosition = new Vector3(174f, -70f, 1f);
				}
			}
			else
			{
				prefab.transform.FindChild("ArrowIcon").gameObject.SetActive(false);
			}
			gameObject = prefab.transform.FindChild("IconRankMark").gameObject;
			UISprite uISprite = gameObject.GetComponent<UISprite>();
			if (uISprite != null)
			{
				// The totals are narrowed to int before the rank lookup.
				int rankNo = GameHelper.GetRankNo((int)this._hpAll, (int)this._atkAll, (int)this._hitAll);
				uISprite.spriteName = GameHelper.GetRankIconName(rankNo);
				UIWidget component3 = uISprite.GetComponent<UIWidget>();
				if (component3 != null)
				{
					// Resizes the widget to the sprite's own size, since rank sprites can differ
					// in size.
					UISpriteData sprite = uISprite.atlas.GetSprite(uISprite.spriteName);
					component3.width = sprite.width;
					component3.height = sprite.height;
				}
			}
		}

		/// <summary>
		/// Shows a blank slot. The collider is disabled so the empty icon cannot be tapped, and the
		/// icon data is cleared so nothing stale is left on it.
		/// </summary>
		public void NoMonsterIconSetSprite(GameObject icon)
		{
			icon.SetActive(true);
			UISprite component = icon.GetComponent<UISprite>();
			component.atlas = this._menuAtlasObj.GetComponent<UIAtlas>();
			if (component.atlas != null)
			{
				component.spriteName = this._monsterNoIconName;
			}
			UIButton component2 = icon.GetComponent<UIButton>();
			if (component2 != null)
			{
				// Keeps the button's normal sprite in step with the new sprite; otherwise the
				// button state would bring back the old one.
				component2.normalSprite = component.spriteName;
			}
			OtherUserIconData component3 = icon.GetComponent<OtherUserIconData>();
			component3.MonsterData = null;
			component3.OtherUserData = null;
			if (icon.GetComponent<BoxCollider>() != null)
			{
				icon.GetComponent<BoxCollider>().enabled = false;
			}
		}

		public void MonsterIconSetSprite(GameObject icon, Monster monster)
		{
			if (monster == null)
			{
				icon.SetActive(false);
				return;
			}
			icon.SetActive(true);
			UISprite component = icon.GetComponent<UISprite>();
			GameObject monsetrIconAtlas = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
			if (monsetrIconAtlas != null)
			{
				component.atlas = monsetrIconAtlas.GetComponent<UIAtlas>();
			}
			if (component.atlas != null)
			{
				component.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true);
			}
			UIButton component2 = icon.GetComponent<UIButton>();
			if (component2 != null)
			{
				component2.normalSprite = component.spriteName;
			}
			OtherUserIconData component3 = icon.GetComponent<OtherUserIconData>();
			component3.MonsterData = monster;
			component3.OtherUserData = null;
		}

		public void MonsterIconLevelSet(GameObject icon, GameObject icon2, Monster monster)
		{
			if (monster == null)
			{
				return;
			}
			NguiSimpleNumber component = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite component2 = icon.GetComponent<UISprite>();
			if (monster.Level < monster.MaxLevel)
			{
				component2.spriteName = "icon_lv";
				component2.width = 35;
				component.Invalidate();
				component.Digits = 2;
				component.Color = new Color(1f, 1f, 1f);
				component.Value = (int)monster.Level;
				component.UpdateNum();
				// Puts the "Lv" label 17 units left of where the drawn digits end, measured in the
				// panel's space by adding the number object's offset.
				Vector3 numEndPos = component.NumEndPos;
				Vector3 localPosition = icon2.transform.localPosition;
				numEndPos.x += localPosition.x;
				icon.transform.localPosition = new Vector3(numEndPos.x - 17f, -39f, 1f);
				icon2.SetActive(true);
			}
			else
			{
				component2.spriteName = "icon_lvmax";
				component2.width = 60;
				icon.transform.localPosition = new Vector3(16f, -39f, 1f);
				icon2.SetActive(false);
			}
		}

		public void MonsterIconSetSprite(GameObject icon, OtherUser user)
		{
			UISprite component = icon.GetComponent<UISprite>();
			GameObject monsetrIconAtlas = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
			if (monsetrIconAtlas != null)
			{
				component.atlas = monsetrIconAtlas.GetComponent<UIAtlas>();
			}
			if (component.atlas != null)
			{
				component.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId, true);
			}
			UIButton component2 = icon.GetComponent<UIButton>();
			if (component2 != null)
			{
				component2.normalSprite = component.spriteName;
			}
			OtherUserIconData component3 = icon.GetComponent<OtherUserIconData>();
			component3.MonsterData = null;
			component3.OtherUserData = user;
		}

		public void MonsterIconRightSetSprite(GameObject icon, Monster monster)
		{
			long skillUpCount = monster.SkillUpCount;
			if (skillUpCount > 0L)
			{
				icon.SetActive(true);
				UISprite component = icon.GetComponent<UISprite>();
				component.spriteName = this.right_icon_name[(int)skillUpCount];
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
				UISprite component = icon.GetComponent<UISprite>();
				component.spriteName = this.right_icon_name[(int)leaderSkillUpCount];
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
		/// Shows the helper's level. When the team leader is present and the party's rounded
		/// average is below the helper's level, it shows the average in cyan instead. reader is the
		/// flag that slot 1 is filled.
		/// </summary>
		public void MonsterIconLevelSet(GameObject icon, GameObject icon2, OtherUser user, bool reader)
		{
			NguiSimpleNumber component = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
			UISprite component2 = icon.GetComponent<UISprite>();
			if (this._averageLevel < user.LeaderLevel && reader)
			{
				component2.spriteName = "icon_lv";
				component2.width = 35;
				component.Invalidate();
				component.Digits = 2;
				Color color = new Color(0.4f, 1f, 1f);
				component.Color = color;
				component2.color = color;
				component.Value = (int)this._averageLevel;
				component.UpdateNum();
				Vector3 numEndPos = component.NumEndPos;
				Vector3 localPosition = icon2.transform.localPosition;
				numEndPos.x += localPosition.x;
				icon.transform.localPosition = new Vector3(numEndPos.x - 17f, -39f, 1f);
				icon2.SetActive(true);
			}
			else
			{
				Color color = new Color(1f, 1f, 1f);
				component.Color = color;
				component2.color = color;
				if (user.LeaderLevel < user.LeaderMaxLevel)
				{
					component2.spriteName = "icon_lv";
					component2.width = 35;
					component.Invalidate();
					// The number is not re-laid out on this path, so the label is moved by a fixed
					// amount for one-digit or two-digit levels.
					if (user.LeaderLevel < 10L)
					{
						icon.transform.localPosition = new Vector3(18f, -39f, 1f);
					}
					else
					{
						icon.transform.localPosition = new Vector3(2f, -39f, 1f);
					}
					component.Value = (int)user.LeaderLevel;
					component.UpdateNum();
					icon2.SetActive(true);
				}
				else
				{
					component2.spriteName = "icon_lvmax";
					component2.width = 60;
					icon.transform.localPosition = new Vector3(16f, -39f, 1f);
					icon2.SetActive(false);
				}
			}
		}

		public void LabelSet(GameObject icon, string text)
		{
			UILabel component = icon.GetComponent<UILabel>();
			component.text = text;
		}

		/// <summary>
		/// Sets up the tappable leader skill dialog icon and returns the number of text parts for
		/// the display limit.
		/// </summary>
		private int UpdateLeaderSkillIcon(GameObject parent_obj, Monster leader)
		{
			LeaderSkillDialogIconInfo component = parent_obj.transform.FindChild("LeaderSkillIcon/LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			component.GoRoot = this._rootObj;
			if (leader != null)
			{
				if (leader.LeaderSkillName != string.Empty)
				{
					component.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);
				}
				else
				{
					component.LeaderSkillTitleText = string.Empty;
				}
				if (leader.LeaderSkillDescription != string.Empty)
				{
					component.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					component.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				component.LeaderSkillText = (component.LeaderSkillTitleText = string.Empty);
			}
			component.IconPos = this._leaderSkillIconPos;
			component.LeaderSkillMaxLine = this._leaderSkillLineMax;
			component.LeaderSkillMaxDispNum = this._leaderSkillExpMax;
			component.Invalidate();
			component.IconUpdate();
			return component.GetLeaderSkillTextPartNum(component.LeaderSkillText, this._leaderSkillExpMax);
		}

		private int UpdateHelpLeaderSkillIcon(GameObject parent_obj, OtherUser user)
		{
			LeaderSkillDialogIconInfo component = parent_obj.transform.FindChild("HelpLeaderSkillIcon/LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			component.GoRoot = this._rootObj;
			if (user != null)
			{
				if (user.LeaderSkillName != string.Empty)
				{
					component.LeaderSkillTitleText = GameData.GetLocalizedText(user.LeaderSkillName, string.Empty);
				}
				else
				{
					component.LeaderSkillTitleText = string.Empty;
				}
				if (user.LeaderSkillDescription != string.Empty)
				{
					component.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(user.LeaderSkillDescription, user.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					component.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
			}
			else
			{
				component.LeaderSkillText = (component.LeaderSkillTitleText = string.Empty);
			}
			component.IconPos = this._helpLeaderSkillIconPos;
			component.LeaderSkillMaxLine = this._leaderSkillLineMax;
			component.LeaderSkillMaxDispNum = this._leaderSkillExpMax;
			component.Invalidate();
			component.IconUpdate();
			return component.GetLeaderSkillTextPartNum(component.LeaderSkillText, this._leaderSkillExpMax);
		}

		private void Update()
		{
			if (this._sortieData != null && this._sortieData.PartyScrollInfoUpdateFlag)
			{
				this._sortieData.PartyScrollInfoUpdateFlag = false;
				int num = 0;
				// DestroyImmediate is used so the old clones are gone before new ones with the
				// same names are added in this same frame.
				foreach (GameObject current in this._objList)
				{
					UnityEngine.Object.DestroyImmediate(current, true);
				}
				this._objList.Clear();
				foreach (GameObject current2 in this._partyObjList)
				{
					GameObject gameObject = NGUITools.AddChild(base.gameObject, current2);
					gameObject.name = current2.name;
					this._objList.Add(gameObject);
				}
				// Centres the scroller on the way in so the new clones line up with slot offset 0.
				this._scrollPos = this._scrollObj.transform.localPosition;
				Vector3 localPosition = this._scrollObj.transform.localPosition;
				localPosition.x = 0f;
				this._scrollObj.transform.localPosition = localPosition;
				foreach (GameObject current3 in this._objList)
				{
					this.UpdateIcon(num, current3);
					num++;
				}
				this.SetPartyObjXpos(this._sortieData.SelectPartyId);
				return;
			}
			// Because of the "or", this test passes for every x. The real filter is the division
			// below: anything under 1135 in size gives 0.
			if (1135f >= this._scrollObj.transform.localPosition.x || -1135f <= this._scrollObj.transform.localPosition.x)
			{
				this._scrollPos = this._scrollObj.transform.localPosition;
				// A drag past one panel width gives ±1; for example, x = -1140 gives -1, negated
				// to 1, which selects the next party. The int cast truncates toward zero.
				int num2 = (int)this._scrollPos.x / 1135;
				num2 *= -1;
				if (num2 != 0)
				{
					// Snaps back to centre and stops the spring motion. The parties are then
					// reordered around the new selection, which makes the scroll look endless.
					Vector3 localPosition2 = this._scrollObj.transform.localPosition;
					localPosition2.x = 0f;
					this._scrollObj.transform.localPosition = localPosition2;
					UIPanel component = this._scrollObj.GetComponent<UIPanel>();
					component.clipOffset = new Vector2(0f, 0f);
					SpringPanel component2 = this._scrollObj.GetComponent<SpringPanel>();
					component2.enabled = false;
					this._sortieData.SelectPartyId += num2;
					// Wraps the selection around the three parties, 0 to 2.
					if (this._sortieData.SelectPartyId > 2)
					{
						this._sortieData.SelectPartyId = 0;
					}
					else if (this._sortieData.SelectPartyId < 0)
					{
						this._sortieData.SelectPartyId = 2;
					}
					num2 = this._sortieData.SelectPartyId;
					this.SetPartyObjXpos(num2);
				}
			}
		}

		/// <summary>
		/// Puts party id at offset 0, id+1 to the right and id+2 (one before, wrapping around) to
		/// the left. Assumes _objList holds exactly three clones.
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
		/// Cuts a skill text to a width of 70 units and adds the localized ellipsis text.
		/// Characters that take more than one byte in UTF-8 count as 2, others as 1. Tags of the
		/// form "[xxxxxx]" or "[x]" are skipped and do not count toward the width.
		/// </summary>
		private string SortingLeaderSkillWord(string str)
		{
			int num = 70;
			int num2 = 0;
			int num3 = 0;
			bool flag = false;
			for (int i = 0; i < str.Length; i++)
			{
				string text = str.Substring(i, 1);
				if (text[0] == '[')
				{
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
				// The byte count is of a single UTF-16 char, so each half of a surrogate pair
				// counts separately.
				if (Encoding.UTF8.GetByteCount(text) > 1)
				{
					num2 += 2;
				}
				else
				{
					num2++;
				}
				if (num2 > num)
				{
					flag = true;
					break;
				}
			}
			string result = str;
			if (flag)
			{
				num2 = 0;
				// The second pass stops at 68 units to leave room for the ellipsis. num3 is the
				// index of the last character looked at, and that character itself is left out of
				// the result.
				for (int j = 0; j < str.Length; j++)
				{
					string text3 = str.Substring(j, 1);
					num3 = j;
					if (text3[0] == '[')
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
					if (Encoding.UTF8.GetByteCount(text3) > 1)
					{
						num2 += 2;
					}
					else
					{
						num2++;
					}
					if (num2 > num - 2)
					{
						break;
					}
				}
				result = str.Substring(0, num3);
				result += GameData.GetLocalizedText("MO_96", string.Empty);
			}
			return result;
		}
	}
}
