/*
 * Fills the ranking detail panel from the first entry of RankingMenuData.SelectRanking whenever
 * that shared object's DetailsBaseUpdateFlag is set. Start caches the RankingMenuData, found by
 * object name, and the AssetsController instance. Update then copies the leader monster's prefab
 * into DetaileMonsterObj and writes stats, level, experience, stars, skill texts and icons into
 * child objects found by fixed paths. The public helpers each set up one icon or the monster copy
 * from a RankingInfo. If a named child is missing, its .gameObject access throws.
 */
using UnityEngine;
using Dalledex.Model;

namespace Dalledex
{
	namespace BattleRanking
	{
		/// <summary>
		/// モンスター表示の処理
		/// </summary>
		public class RankingShowMonster : MonoBehaviour {

			private RankingMenuData _rankingmenuData;
			private Dalledex.Engine.AssetsController assetsControl;
			/// <summary>
			/// Local x shift per character of a label: a level of "25" puts LvNowFont at x = 14 * 2
			/// = 28, and a remaining-exp text of "1200" moves ExpNextFont 56 to the left.
			/// </summary>
			private int _fontXOfs = 14;				//0からの文字数分ずれていく値
			/// <summary>
			/// Passed as LeaderSkillMaxDispNum and as the limit to GetLeaderSkillTextPartNum, whose
			/// result caps the description text in Update.
			/// </summary>
			private int _leaderSkillExpMax = 85;
			/// <summary>
			/// Handed to LeaderSkillDialogIconInfo as LeaderSkillMaxLine.
			/// </summary>
			private int _leaderSkillLineMax = 2;		//説明の行数
			// テーブルリーダースキル
			private Vector3 _leaderSkillIconPos = new Vector3 (414.0f, -72.0f, 0.0f);
			/// <summary>
			/// Indexed directly by LeaderSkillUpCount: counts 1–4 pick the powerup sprites and 5
			/// picks icon_fav. Index 0 is never read, because a count of zero or less hides the
			/// icon.
			/// </summary>
			private string[] right_icon_name = { "", "icon_powerup_1", "icon_powerup_2", "icon_powerup_3", "icon_powerup_4", "icon_fav" };
			/// <summary>
			/// Indexed by the parsed TapSkillId, so "3" selects icon_tap_3. Ids above 9 are
			/// rejected before indexing.
			/// </summary>
			private string[] _tapSkillName = { "", "icon_tap_1", "icon_tap_2", "icon_tap_3", "icon_tap_4", "icon_tap_5", "icon_tap_6", "icon_tap_7", "icon_tap_8", "icon_tap_9" };

			void Start () {
				_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
				assetsControl = Dalledex.Engine.AssetsController.Instance;
			}
			/// <summary>
			/// モンスターのタップスキルの説明
			/// </summary>
			/// <param name="icon">Icon.</param>
			/// <param name="user">User.</param>
			public void MonsterTapIconSetSprite(GameObject icon, RankingInfo user)
			{
				UISprite uiSprite = icon.GetComponent<UISprite>();
				// TapSkillId is stored as a string, and int.Parse throws on non-numeric text. An
				// id above 9 hides the icon and leaves its sprite unchanged.
				int tap_sikll_id = int.Parse(user.TapSkillId);
				if (tap_sikll_id > 9) {
					icon.SetActive(false);
					GameHelper.Log("TapSkillId Error:" + tap_sikll_id);
					return;
				}
				uiSprite.spriteName = _tapSkillName[int.Parse(user.TapSkillId)];
			}
			/// <summary>
			/// モンスターのリーダースキルのパラメータアップの種類
			/// </summary>
			/// <param name="icon">Icon.</param>
			/// <param name="user">User.</param>
			public void MonsterIconRightSetSprite(GameObject icon, RankingInfo user)
			{
				// The long count is used as the array index, so a count of 2 shows icon_powerup_2.
				long tmp = user.LeaderSkillUpCount;
				if (tmp > 0) {
					icon.SetActive(true);
					UISprite uiSprite = icon.GetComponent<UISprite>();
					uiSprite.spriteName = right_icon_name[tmp];
				} else {
					icon.SetActive(false);
				}
			}
			/// <summary>
			/// モンスターのアイコン
			/// </summary>
			/// <param name="icon">Icon.</param>
			/// <param name="user">User.</param>
			public void MonsterIconSetSprite(GameObject icon, RankingInfo user)
			{
				UISprite uiSprite = icon.GetComponent<UISprite>();
				// The atlas is replaced only when one exists for this model id. Otherwise the
				// sprite keeps its current atlas, and the name is set only if some atlas is
				// present.
				GameObject atlasObj = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
				if (atlasObj != null) {
					uiSprite.atlas = atlasObj.GetComponent<UIAtlas> ();
				}
				if (uiSprite.atlas != null) {
					uiSprite.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId, true);
				}
			}
			/// <summary>
			/// モンスターのプレハブ
			/// </summary>
			/// <param name="monster">Monster.</param>
			public void MonsterSetSprite(RankingMenuData data, GameObject monster)
			{
				// Each call instantiates a new copy and stores it in the shared DetaileMonsterObj.
				// A null prefab clears that field instead.
				if (monster != null) {
					data.DetaileMonsterObj = GameObject.Instantiate (monster) as GameObject;
					data.DetaileMonsterObj.transform.localPosition = new Vector3 (-2.4f, -1.6f, -10);
					// 位置を補正する
					Dalledex.Engine.PLBtlUnit plbattleunit = data.DetaileMonsterObj.GetComponent<Dalledex.Engine.PLBtlUnit> ();
					// A kinematic body is not moved by gravity or forces, so the displayed monster
					// stays at the position set above.
					plbattleunit.GetComponent<Rigidbody2D>().isKinematic = true;
					// スタンドアロンモードを起動する。
					plbattleunit.IsStandalone = true;
					// スタンドアロンモードを承認する。
					plbattleunit.ApplyAttachSequence (Dalledex.Engine.PLObjUnit.SkillEnter, true);
					// The scale comes from the shared menu data, so all detail views use one size.
					plbattleunit.Scale = data.MonsterScale;
				} else {
					data.DetaileMonsterObj = null;
				}
			}
			/// <summary>
			/// Update this instance.
			/// 毎フレーム更新
			/// </summary>
			void Update () {
				// The flag is cleared before the refresh, so one request fills the panel only
				// once.
				if ((_rankingmenuData != null) && (_rankingmenuData.DetailsBaseUpdateFlag))
				{
					_rankingmenuData.DetailsBaseUpdateFlag = false;
					GameObject go;
					Vector3 pos;
					Vector3 post;

					int size;

					// モンスター
					GameObject monster = assetsControl.GetMonsterPrefab(_rankingmenuData.SelectRanking[0].LeaderMonsterModelId);
					MonsterSetSprite(_rankingmenuData, monster);

					//攻撃力
					go = transform.FindChild ("AtkFont1").gameObject;
					UILabel label = go.GetComponent<UILabel>();
					label.text = _rankingmenuData.SelectRanking[0].LeaderAttack.ToString();

					//コスト
					go = transform.FindChild ("CostFont1").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = _rankingmenuData.SelectRanking[0].LeaderCost.ToString();

					//体力
					go = transform.FindChild ("HpFont1").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = _rankingmenuData.SelectRanking[0].LeaderHp.ToString();

					//レベル
					GameObject postgo = transform.FindChild ("LvFont").gameObject;
					post = postgo.transform.localPosition;
					go = transform.FindChild ("LvFont/LvNowFont").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = _rankingmenuData.SelectRanking[0].LeaderLevel.ToString();
					size = label.text.Length;
					// LvNowFont starts at x = 0 and moves right by 14 per digit. LvMaxFont is its
					// child, so the "/max" text moves with it.
					pos = new Vector3(0, 0.5f, 0);
					pos.x = pos.x + (_fontXOfs * size);
					go.transform.localPosition = pos;
					go = transform.FindChild ("LvFont/LvNowFont/LvMaxFont").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = "/" + _rankingmenuData.SelectRanking[0].LeaderMaxLevel.ToString();

					// The bonus label is shown, with a "+" prefix, only for a positive addition.
					// Otherwise it is hidden.
					if (_rankingmenuData.SelectRanking[0].LeaderAttackAddition > 0)
					{
						go = transform.FindChild ("AtkAddFont1").gameObject;
						go.SetActive(true);
						label = go.GetComponent<UILabel>();
						label.text = "+" + _rankingmenuData.SelectRanking[0].LeaderAttackAddition.ToString();
					}
					else
					{
						go = transform.FindChild ("AtkAddFont1").gameObject;
						go.SetActive(false);
					}

					if (_rankingmenuData.SelectRanking[0].LeaderHpAddition > 0)
					{
						go = transform.FindChild ("HpAddFont1").gameObject;
						go.SetActive(true);
						label = go.GetComponent<UILabel>();
						label.text = "+" + _rankingmenuData.SelectRanking[0].LeaderHpAddition.ToString();
					}
					else
					{
						go = transform.FindChild ("HpAddFont1").gameObject;
						go.SetActive(false);
					}

					go = transform.FindChild ("LeaderSkillTitleFont").gameObject;
					label = go.GetComponent<UILabel>();
					// An empty skill name shows the text for key MO_95.
					if (_rankingmenuData.SelectRanking[0].LeaderSkillName != string.Empty) {
						label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].LeaderSkillName, string.Empty);
					} else {
						label.text = GameData.GetLocalizedText("MO_95", string.Empty);
					}

					// The returned count is the character limit used to truncate the description
					// below.
					int cnt = UpdateHelpLeaderSkillIcon(this.gameObject, _rankingmenuData.SelectRanking[0]);

					go = transform.FindChild ("LeaderSkillExpFont").gameObject;
					label = go.GetComponent<UILabel>();
					if (_rankingmenuData.SelectRanking[0].LeaderSkillDescription != string.Empty) {
						// Newlines are removed, so the length test below counts only the text
						// itself.
						label.text = GameData.GetLocalizedLeaderSkillDescription(_rankingmenuData.SelectRanking[0].LeaderSkillDescription, _rankingmenuData.SelectRanking[0].LeaderSkillEffectValue).Replace("\n", string.Empty);
					} else {
						label.text = GameData.GetLocalizedText("MO_95", string.Empty);
					}
					GameHelper.Log("lab.text : " + label.text);
					GameHelper.Log("lab.text.Length : " + label.text.Length);
					GameHelper.Log("cnt : " + cnt);
					// Longer text keeps cnt - 1 characters and gets the MO_96 text appended. With
					// cnt 40 and a 50-character text, the first 39 characters remain.
					if (label.text.Length > cnt) {
						label.text = label.text.Substring(0, (cnt - 1));
						label.text = label.text + GameData.GetLocalizedText("MO_96", string.Empty);
					}

					go = transform.FindChild ("TapSkillTitleFont").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].TapSkillName, string.Empty);
					go = transform.FindChild ("TapSkillExpFont").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].TapSkillDescription, string.Empty);
					go = transform.FindChild ("Tapicon1").gameObject;
					MonsterTapIconSetSprite(go, _rankingmenuData.SelectRanking[0]);

					//属性
					UILocalize localize = transform.FindChild ("TypeFont1").gameObject.GetComponent<UILocalize>();
					switch((int)_rankingmenuData.SelectRanking[0].LeaderType)
					{
					default:
						break;

					case (int) gv.MonsterType.Attack:
						localize.key = "MO_28";
						break;

					case (int) gv.MonsterType.PhysicalFitness:
						localize.key = "MO_29";
						break;

					case (int) gv.MonsterType.combo:
						localize.key = "MO_31";
						break;

					case (int) gv.MonsterType.chain:
						localize.key = "MO_30";
						break;

					case (int) gv.MonsterType.HpAddition:
						localize.key = "MO_68";
						break;

					case (int) gv.MonsterType.AtkAddition:
						localize.key = "MO_69";
						break;

					case (int) gv.MonsterType.HpAndAtkAddition:
						localize.key= "MO_70";
						break;

					case (int) gv.MonsterType.Ring:
						localize.key = "MO_71";
						break;

					case (int) gv.MonsterType.Material:
						localize.key = "MO_72";
						break;

					case (int) gv.MonsterType.Normal:
						localize.key = "MO_73";
						break;
					}
					localize.value = GameData.GetLocalizedText(localize.key, string.Empty);

					NguiSimpleNumber expNum = transform.FindChild ("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
					NguiSimpleNumber expMaxNum = transform.FindChild ("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
					expNum.Digits = 9;
					expMaxNum.Digits = 9;
					expNum.Value = (int)_rankingmenuData.SelectRanking[0].LeaderExperience;
					// At or above max level, the "next" number shows the current experience, so
					// both numbers match.
					if (_rankingmenuData.SelectRanking[0].LeaderLevel >= _rankingmenuData.SelectRanking[0].LeaderMaxLevel) {
						expMaxNum.Value = (int)_rankingmenuData.SelectRanking[0].LeaderExperience;
					} else {
						expMaxNum.Value = (int)_rankingmenuData.SelectRanking[0].LeaderNextExperience;
					}
					//[次の％に行きたい。]
					go = transform.FindChild ("ExpNextNumFont").gameObject;
					go.SetActive(true);
					label = go.GetComponent<UILabel>();
					// Remaining exp is Next minus current, for example 1000 − 300 shows "700". Max
					// level shows "0".
					if (_rankingmenuData.SelectRanking[0].LeaderLevel == _rankingmenuData.SelectRanking[0].LeaderMaxLevel) {
						label.text = "0";
					} else {
						label.text = (_rankingmenuData.SelectRanking[0].LeaderNextExperience - _rankingmenuData.SelectRanking[0].LeaderExperience).ToString();
					}
					size = label.text.Length;
					GameHelper.Log(size);
					GameObject expnextPos = transform.FindChild ("ExpNextFont").gameObject;
					pos = go.transform.localPosition;
					post = expnextPos.transform.localPosition;
					// ExpNextFont is placed 14 per digit left of ExpNextNumFont, so it sits before
					// the number whatever its width.
					pos.x = pos.x - (_fontXOfs * size);
					post.x = pos.x;
					expnextPos.transform.localPosition = post;

					long util;
					// Turns on StarIcon1 up to StarIcon(rarity). The second loop continues from
					// there and hides the rest up to StarIcon8; rarity 3 shows stars 1–3 and hides
					// 4–8.
					for (util = 1; util < (_rankingmenuData.SelectRanking[0].LeaderRarity + 1); util++)
					{
						transform.FindChild ("StarIcon" + util.ToString()).gameObject.SetActive(true);
					}
					for (; util < 9; util++)
					{
						transform.FindChild ("StarIcon" + util.ToString()).gameObject.SetActive(false);
					}
					go = transform.FindChild("MonsterIcon").gameObject;
					MonsterIconSetSprite(go, _rankingmenuData.SelectRanking[0]);
					MonsterIconRightSetSprite(transform.FindChild ("SkillCountIcon").gameObject, _rankingmenuData.SelectRanking[0]);
					//ExpGaugeゲージの設定
					ExpGauge gauge = transform.FindChild("Gauge").gameObject.GetComponent<ExpGauge>();
					// Gauge values are percentages. Zero exp gives 0 to 0.1 and max level gives
					// 99.9 to 100. Otherwise exp / (next / 100) is used, so 300 of 1000 gives 30,
					// with the start set 0.1 below the end.
					if (_rankingmenuData.SelectRanking[0].LeaderExperience == 0) {
						gauge.StartGauge = 0.0f;
						gauge.EndGauge = 0.1f;
					} else if (_rankingmenuData.SelectRanking[0].LeaderLevel == _rankingmenuData.SelectRanking[0].LeaderMaxLevel) {
						gauge.StartGauge = 99.9f;
						gauge.EndGauge = 100.0f;
					} else {
						gauge.StartGauge = gauge.EndGauge = (float)(_rankingmenuData.SelectRanking[0].LeaderExperience / (_rankingmenuData.SelectRanking[0].LeaderNextExperience / 100.0));
						gauge.StartGauge = gauge.StartGauge - 0.1f;
					}

					go = transform.FindChild("MonsterNumberFont").gameObject;
					label = go.GetComponent<UILabel>();
					// D4 pads the index to four digits, so 7 becomes "0007".
					label.text = string.Format("{0:D4}", (int)_rankingmenuData.SelectRanking[0].LibraryIndex);

					go = transform.FindChild("MonsterNameFont1").gameObject;
					label = go.GetComponent<UILabel>();
					label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].LeaderName, string.Empty);
				}
			}
			/// <summary>
			/// リーダースキルの文字数カウント.
			/// </summary>
			/// <returns>文字数空白を除く.</returns>
			/// <param name="parent_obj">Parent object.</param>
			/// <param name="leader">Leader.</param>
			private int UpdateHelpLeaderSkillIcon(GameObject parent_obj, RankingInfo leader) {
				// リーダースキル説明を更新
				LeaderSkillDialogIconInfo info = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
				// A null leader or an empty name shows the MO_95 text. An empty description sets
				// both title and text to MO_95.
				if (leader != null) {
					info.LeaderSkillTitleText = leader.LeaderSkillName;
					info.LeaderSkillText = leader.LeaderSkillDescription;
					if (leader.LeaderSkillName != string.Empty) {
						info.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);
					} else {
						info.LeaderSkillTitleText = GameData.GetLocalizedText("MO_95", string.Empty);
					}
					if (leader.LeaderSkillDescription != string.Empty) {

						info.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
					} else {
						info.LeaderSkillTitleText = info.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
					}
				} else {
					info.LeaderSkillTitleText = info.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
				// The position, line limit and display limit are assigned before Invalidate and
				// IconUpdate are called. The returned part count uses the same 85 limit.
				info.IconPos = _leaderSkillIconPos;
				info.LeaderSkillMaxLine = _leaderSkillLineMax;
				info.LeaderSkillMaxDispNum = _leaderSkillExpMax;
				info.Invalidate();
				info.IconUpdate();
				return info.GetLeaderSkillTextPartNum(info.LeaderSkillText, _leaderSkillExpMax);
			}
		}
	}
}
