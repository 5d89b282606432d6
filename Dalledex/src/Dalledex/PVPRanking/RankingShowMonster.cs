/*
 * Fills a ranking detail panel with the leader monster of the first entry in the shared
 * RankingMenuData's SelectRanking. Start locates that data object by name. Each Update checks its
 * DetailsBaseUpdateFlag and, when set, redraws once: it spawns the monster model, then writes
 * stats, skill texts, icons, stars, the exp gauge and the name into named child objects. The
 * helper methods set individual sprites. UpdateHelpLeaderSkillIcon configures the leader skill
 * dialog icon and returns the length that Update uses to shorten the leader skill description.
 */
using UnityEngine;
using System;

namespace Dalledex
{
	namespace PVPRanking
	{
		public class RankingShowMonster : MonoBehaviour
		{
			/// <summary>
			/// Shared panel state: SelectRanking[0] is the entry shown, DetailsBaseUpdateFlag
			/// requests a redraw, and DetaileMonsterObj receives the spawned model.
			/// </summary>
			RankingMenuData _rankingmenuData;
			private Dalledex.Engine.AssetsController assetsControl;
			/// <summary>
			/// Horizontal shift per character of a number label. It positions the current level
			/// label and moves the NEXT caption left of the remaining-exp number.
			/// </summary>
			private int _fontXOfs = 14;
			/// <summary>
			/// Display character limit passed to the leader skill icon and to
			/// GetLeaderSkillTextPartNum when computing the description cut length.
			/// </summary>
			private int _leaderSkillExpMax = 85;
			private int _leaderSkillLineMax = 2;
			private Vector3 _leaderSkillIconPos = new Vector3(414f, -72f, 0f);

			/// <summary>
			/// Indexed by LeaderSkillUpCount: counts 1 to 4 pick the powerup icons and 5 picks the
			/// fav icon. Slot 0 is never read because a count of zero or less hides the icon.
			/// </summary>
			private string[] right_icon_name =
		{
			"",
			"icon_powerup_1",
			"icon_powerup_2",
			"icon_powerup_3",
			"icon_powerup_4",
			"icon_fav"
		};

			/// <summary>
			/// Indexed by TapSkillId: ids 1 to 9 pick icon_tap_1 to icon_tap_9, and id 0 yields an
			/// empty sprite name.
			/// </summary>
			private string[] _tapSkillName =
		{
			"",
			"icon_tap_1",
			"icon_tap_2",
			"icon_tap_3",
			"icon_tap_4",
			"icon_tap_5",
			"icon_tap_6",
			"icon_tap_7",
			"icon_tap_8",
			"icon_tap_9",
		};

			void Start()
			{
				_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
				assetsControl = Dalledex.Engine.AssetsController.Instance;
			}

			public void MonsterTapIconSetSprite(GameObject icon, Dalledex.Model.RankingInfo user)
			{
				UISprite icon_sprite = icon.GetComponent<UISprite>();
				// TapSkillId is a string, so int.Parse throws if it is not numeric. Ids above 9
				// hide the icon and are logged instead of indexing past the table.
				int id = int.Parse(user.TapSkillId);
				if (id > 9)
				{
					icon.SetActive(false);
					GameHelper.Log("TapSkillId Error:" + id);
					return;
				}
				icon_sprite.spriteName = _tapSkillName[int.Parse(user.TapSkillId)];
			}

			public void MonsterIconRightSetSprite(GameObject icon, Dalledex.Model.RankingInfo user)
			{
				long count = user.LeaderSkillUpCount;
				// A count of zero or less hides the icon. Any other count reactivates it, since an
				// earlier entry may have left it hidden.
				if (count <= 0)
				{
					icon.SetActive(false);
					return;
				}
				icon.SetActive(true);

				UISprite right_icon_sprite = icon.GetComponent<UISprite>();
				right_icon_sprite.spriteName = right_icon_name[count];
			}

			public void MonsterIconSetSprite(GameObject icon, Dalledex.Model.RankingInfo user)
			{
				UISprite icon_sprite = icon.GetComponent<UISprite>();
				// If no atlas is found for the model id, the sprite keeps its previous atlas. The
				// sprite name is only set when some atlas is assigned.
				GameObject atlasObj = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
				if (atlasObj != null) icon_sprite.atlas = atlasObj.GetComponent<UIAtlas>();
				if (icon_sprite.atlas != null) icon_sprite.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId);
			}

			public void MonsterSetSprite(RankingMenuData data, GameObject monster)
			{
				// A null prefab clears DetaileMonsterObj so no model is shown. Otherwise the clone
				// is placed at a fixed offset with z -10, made kinematic so physics does not move
				// it, marked standalone, started on its SkillEnter sequence and scaled by
				// MonsterScale.
				if (monster != null)
				{
					data.DetaileMonsterObj = Instantiate(monster) as GameObject;
					data.DetaileMonsterObj.transform.localPosition = new Vector3(0 - 2.4f, 0 - 1.6f, -10.0f);
					Dalledex.Engine.PLBtlUnit chr = data.DetaileMonsterObj.GetComponent<Dalledex.Engine.PLBtlUnit>();
					chr.rigidbody2D.isKinematic = true;
					chr.IsStandalone = true;
					chr.ApplyAttachSequence(Engine.PLObjUnit.SkillEnter, true);
					chr.Scale = data.MonsterScale;
				}
				else
				{
					data.DetaileMonsterObj = null;
				}
			}

			void Update()
			{
				// The null check covers frames before Start has run. The flag is cleared before
				// drawing, so each request redraws exactly once.
				if (_rankingmenuData != null && _rankingmenuData.DetailsBaseUpdateFlag)
				{
					_rankingmenuData.DetailsBaseUpdateFlag = false;

					// The prefab may be null, and MonsterSetSprite handles that case.
					GameObject MonsterPrefab = assetsControl.GetMonsterPrefab(_rankingmenuData.SelectRanking[0].LeaderMonsterModelId);

					//Monster表示
					MonsterSetSprite(_rankingmenuData, MonsterPrefab);

					//Atk表示
					GameObject tmp = transform.FindChild("AtkFont1").gameObject;
					UILabel tmp_uilabel = tmp.GetComponent<UILabel>();
					tmp_uilabel.text = _rankingmenuData.SelectRanking[0].LeaderAttack.ToString();

					//Cost表示
					tmp = transform.FindChild("CostFont1").gameObject;
					tmp_uilabel = tmp.GetComponent<UILabel>();
					tmp_uilabel.text = _rankingmenuData.SelectRanking[0].LeaderCost.ToString();

					//Hp表示
					tmp = transform.FindChild("HpFont1").gameObject;
					tmp_uilabel = tmp.GetComponent<UILabel>();
					tmp_uilabel.text = _rankingmenuData.SelectRanking[0].LeaderHp.ToString();

					//LvPos
					GameObject LvNow = transform.FindChild("LvFont").gameObject;
					Vector3 LvNowPos = LvNow.transform.localPosition;
					int len;

					//Lv表示
					tmp = transform.FindChild("LvFont/LvNowFont").gameObject;
					tmp_uilabel = tmp.GetComponent<UILabel>();
					tmp_uilabel.text = _rankingmenuData.SelectRanking[0].LeaderLevel.ToString();

					//最大レベル表示位置調整
					len = tmp_uilabel.text.Length;
					// LvNowFont is moved to x = 14 per digit of the level, with its child
					// LvMaxFont moving along with it; for example, level "25" gives x = 28.
					Vector3 pos = new Vector3(0.0f, 0.5f, 0.0f);
					pos.x += _fontXOfs * len;
					tmp.transform.localPosition = pos;

					//最大レベル表示
					tmp = transform.FindChild("LvFont/LvNowFont/LvMaxFont").gameObject;
					tmp_uilabel = tmp.GetComponent<UILabel>();
					tmp_uilabel.text = "/" + _rankingmenuData.SelectRanking[0].LeaderMaxLevel.ToString();

					//覚醒加算値表示
					if (_rankingmenuData.SelectRanking[0].LeaderAttackAddition > 0)
					{
						tmp = transform.FindChild("AtkAddFont1").gameObject;
						tmp.SetActive(true);
						tmp_uilabel = tmp.GetComponent<UILabel>();
						tmp_uilabel.text = "+" + _rankingmenuData.SelectRanking[0].LeaderAttackAddition.ToString();
					}
					else
					{
						transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
					}
					//覚醒加算値表示
					if (_rankingmenuData.SelectRanking[0].LeaderHpAddition > 0)
					{
						tmp = transform.FindChild("HpAddFont1").gameObject;
						tmp.SetActive(true);
						tmp_uilabel = tmp.GetComponent<UILabel>();
						tmp_uilabel.text = "+" + _rankingmenuData.SelectRanking[0].LeaderHpAddition.ToString();
					}
					else
					{
						transform.FindChild("HpAddFont1").gameObject.SetActive(false);
					}

					//リーダースキル説明取得
					tmp_uilabel = transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
					// An empty skill name falls back to the MO_95 localized text, and the same
					// rule is used in UpdateHelpLeaderSkillIcon.
					if(_rankingmenuData.SelectRanking[0].LeaderSkillName != string.Empty)
                    {
						tmp_uilabel.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].LeaderSkillName);
                    }
                    else
                    {
						tmp_uilabel.text = GameData.GetLocalizedText("MO_95");
					}
					// len is reused here to hold the character limit returned by the leader skill
					// icon.
					len = UpdateHelpLeaderSkillIcon(this.gameObject, _rankingmenuData.SelectRanking[0]);

					//リーダースキル説明表示
					tmp_uilabel = transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
                    if(_rankingmenuData.SelectRanking[0].LeaderSkillDescription != string.Empty)
                    {
						tmp_uilabel.text = GameData.GetLocalizedLeaderSkillDescription(_rankingmenuData.SelectRanking[0].LeaderSkillDescription, _rankingmenuData.SelectRanking[0].LeaderSkillEffectValue).Replace("\n", string.Empty);
					}
					else
					{
						tmp_uilabel.text = GameData.GetLocalizedText("MO_95");
					}

					GameHelper.Log("lab.text : " + tmp_uilabel.text);
					GameHelper.Log("lab.text.Length : " + tmp_uilabel.text.Length);
					GameHelper.Log("cnt : " + len);
					// A longer description is cut to len - 1 characters and the MO_96 text is
					// appended. For example, with len 40 and a 55-character text, the first 39
					// characters are kept.
					if (tmp_uilabel.text.Length > len)
					{
						tmp_uilabel.text = tmp_uilabel.text.Substring(0, len - 1);
						tmp_uilabel.text = tmp_uilabel.text + GameData.GetLocalizedText("MO_96");
					}

					//大喚後スキル名表示
					tmp_uilabel = transform.FindChild("TapSkillTitleFont").gameObject.GetComponent<UILabel>();
					tmp_uilabel.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].TapSkillName);

					//大喚後スキル詳細名表示
					tmp_uilabel = transform.FindChild("TapSkillExpFont").gameObject.GetComponent<UILabel>();
					tmp_uilabel.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].TapSkillDescription);

					//Tapicon表示
					tmp = transform.FindChild("Tapicon1").gameObject;
					MonsterTapIconSetSprite(tmp, _rankingmenuData.SelectRanking[0]);

					//属性表示
					UILocalize tmp_lcl = transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();
					// Each monster type maps to a localization key. Any other type leaves the key
					// as it was, so the label repeats its previous text.
					gv.MonsterType type = _rankingmenuData.SelectRanking[0].LeaderType;
					switch (type)
					{
						case gv.MonsterType.Attack:
							tmp_lcl.key = "MO_28";
							break;
						case gv.MonsterType.PhysicalFitness:
							tmp_lcl.key = "MO_29";
							break;
						case gv.MonsterType.combo:
							tmp_lcl.key = "MO_31";
							break;
						case gv.MonsterType.chain:
							tmp_lcl.key = "MO_30";
							break;
						case gv.MonsterType.HpAddition:
							tmp_lcl.key = "MO_68";
							break;
						case gv.MonsterType.AtkAddition:
							tmp_lcl.key = "MO_69";
							break;
						case gv.MonsterType.HpAndAtkAddition:
							tmp_lcl.key = "MO_70";
							break;
						case gv.MonsterType.Ring:
							tmp_lcl.key = "MO_71";
							break;
						case gv.MonsterType.Material:
							tmp_lcl.key = "MO_72";
							break;
						case gv.MonsterType.Normal:
							tmp_lcl.key = "MO_73";
							break;
						default:
							break;
					}
					tmp_lcl.value = GameData.GetLocalizedText(tmp_lcl.key);

					//NEXTゲージ更新
					NguiSimpleNumber expNow = transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
					NguiSimpleNumber expNext = transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
					expNow.Digits = 9;
					expNext.Digits = 9;
					expNow.Value = (int)_rankingmenuData.SelectRanking[0].LeaderExperience;
					// At or above max level, both numbers show the current experience.
					if(_rankingmenuData.SelectRanking[0].LeaderLevel >= _rankingmenuData.SelectRanking[0].LeaderMaxLevel)
                    {
						expNext.Value = (int)_rankingmenuData.SelectRanking[0].LeaderExperience;
					}
					else
                    {
						expNext.Value = (int)_rankingmenuData.SelectRanking[0].LeaderNextExperience;
					}

					//ExpNextNum表示
					tmp = transform.FindChild("ExpNextNumFont").gameObject;
					tmp.SetActive(true);
					tmp_uilabel = tmp.GetComponent<UILabel>();
					// Only exactly max level shows "0"; otherwise the label shows the remaining
					// experience, next minus current.
					if (_rankingmenuData.SelectRanking[0].LeaderLevel == _rankingmenuData.SelectRanking[0].LeaderMaxLevel)
					{
						tmp_uilabel.text = "0";
					}
					else
					{
						tmp_uilabel.text = (_rankingmenuData.SelectRanking[0].LeaderNextExperience - _rankingmenuData.SelectRanking[0].LeaderExperience).ToString();
					}
					len = tmp_uilabel.text.Length;
					GameHelper.Log(len);

					//NEXT値表示位置調整
					GameObject ExpNextFont = transform.FindChild("ExpNextFont").gameObject;
					// The NEXT caption is placed 14 per digit left of the remaining-exp number;
					// for example, "1500" puts it 56 units left.
					LvNowPos = tmp.transform.localPosition;
					Vector3 ExpNextPos = ExpNextFont.transform.localPosition;
					LvNowPos.x -= _fontXOfs * len;
					ExpNextPos.x = LvNowPos.x;
					ExpNextFont.transform.localPosition = ExpNextPos;

					//星表示
					int i = 1;
					for (; i < _rankingmenuData.SelectRanking[0].LeaderRarity + 1; i++)
					{
						transform.FindChild("StarIcon" + i).gameObject.SetActive(true);
					}
					for (; i < 9; i++)
					{
						transform.FindChild("StarIcon" + i).gameObject.SetActive(false);
					}

					//Icon表示
					tmp = transform.FindChild("MonsterIcon").gameObject;
					MonsterIconSetSprite(tmp, _rankingmenuData.SelectRanking[0]);
					tmp = transform.FindChild("SkillCountIcon").gameObject;
					MonsterIconRightSetSprite(tmp, _rankingmenuData.SelectRanking[0]);

					//ゲージ指定
					tmp = transform.FindChild("Gauge").gameObject;
					ExpGauge gauge = tmp.GetComponent<ExpGauge>();
					// The gauge is in percent. Zero exp shows 0 to 0.1 and max level shows 99.9 to
					// 100. Otherwise the value is exp divided by one hundredth of next exp, so 300
					// of 1200 gives 25, with the gauge running from 24.9 to 25.
					if (_rankingmenuData.SelectRanking[0].LeaderExperience == 0)
					{
						gauge.StartGauge = 0.0f;
						gauge.EndGauge = 0.1f;
					}
					else if (_rankingmenuData.SelectRanking[0].LeaderLevel == _rankingmenuData.SelectRanking[0].LeaderMaxLevel)
					{
						gauge.StartGauge = 99.9f;
						gauge.EndGauge = 100f;
					}
					else
					{
                        gauge.StartGauge = gauge.EndGauge = (float)(_rankingmenuData.SelectRanking[0].LeaderExperience / (_rankingmenuData.SelectRanking[0].LeaderNextExperience / 100d));
                        gauge.StartGauge -= 0.1f;
					}

					//番号表示
					tmp = transform.FindChild("MonsterNumberFont").gameObject;
					tmp_uilabel = tmp.GetComponent<UILabel>();
					// The library index is zero-padded to four digits, so 7 shows as "0007".
					tmp_uilabel.text = string.Format("{0:D4}", (int)_rankingmenuData.SelectRanking[0].LibraryIndex);

					//名前表示
					tmp = transform.FindChild("MonsterNameFont1").gameObject;
					tmp_uilabel = tmp.GetComponent<UILabel>();
					tmp_uilabel.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].LeaderName);
				}
			}

			/// <summary>
			/// Sets the dialog icon's title and text using the same MO_95 fallbacks as Update. An
			/// empty description replaces both title and text, and a null leader does the same. It
			/// then applies the layout constants, calls Invalidate before IconUpdate, and returns
			/// the part count of the text at the 85-character limit.
			/// </summary>
			int UpdateHelpLeaderSkillIcon(GameObject parent_obj, Dalledex.Model.RankingInfo leader)
			{
				LeaderSkillDialogIconInfo Icon = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();

				if (leader != null)
				{
					// These raw values are always overwritten by the localized branches below.
					Icon.LeaderSkillTitleText = leader.LeaderSkillName;
					Icon.LeaderSkillText = leader.LeaderSkillDescription;
					//リーダースキル説明取得
					if(leader.LeaderSkillName != string.Empty)
                    {
						Icon.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName);
					}
					else
                    {
						Icon.LeaderSkillTitleText = GameData.GetLocalizedText("MO_95");
					}
					if (leader.LeaderSkillDescription != string.Empty)
					{
						Icon.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
					}
					else
                    {
						Icon.LeaderSkillTitleText = Icon.LeaderSkillText = GameData.GetLocalizedText("MO_95");
					}
				}
				else
				{
					Icon.LeaderSkillTitleText = Icon.LeaderSkillText = GameData.GetLocalizedText("MO_95");
				}
				Icon.IconPos = _leaderSkillIconPos;
				Icon.LeaderSkillMaxLine = _leaderSkillLineMax;
				Icon.LeaderSkillMaxDispNum = _leaderSkillExpMax;
				Icon.Invalidate();
				Icon.IconUpdate();
				int cnt = Icon.GetLeaderSkillTextPartNum(Icon.LeaderSkillText, _leaderSkillExpMax);
				return cnt;
			}
		}
	}
}
