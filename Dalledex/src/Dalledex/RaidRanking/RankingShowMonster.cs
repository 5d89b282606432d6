/*
 * Fills a ranking detail panel with the leader monster of the first selected ranking entry. Start
 * finds the shared RankingMenuData object and the asset controller. Update then waits for
 * DetailsBaseUpdateFlag to be raised, clears it, and rebuilds the panel once for each raise. Each
 * rebuild spawns the monster prefab through MonsterSetSprite, writes stats, level, experience,
 * rarity stars, type and skill texts into named child objects, and hands the icons to the
 * Monster*SetSprite helpers. The leader skill description is cut to the character count returned
 * by UpdateHelpLeaderSkillIcon, so that call comes before the description label is trimmed.
 */
using System;
using UnityEngine;
using static gv;
using Dalledex;
using Dalledex.Engine;
using Dalledex.Model;

namespace Dalledex.RaidRanking {
	/// <summary>
	/// モンスター表示コンポーネント
	/// </summary>
	public class RankingShowMonster : MonoBehaviour {

		#region 定数
		//横文字数補正
		private int _fontXOfs = 14;

		//リーダースキルの表示文字数最大数
		private int _leaderSkillExpMax = 85;
		//リーダースキルの表示最大行数
		private int _leaderSkillLineMax = 2;
		//アイコンのローカル座標補正位置
		private Vector3 _leaderSkillIconPos = new Vector3(414, -72, 0);


		//自分による強化数オフセット参照リスト
		private string[] right_icon_name = { "",
											 "icon_powerup_1",
											 "icon_powerup_2",
											 "icon_powerup_3",
											 "icon_powerup_4",
											 "icon_fav"};

		//TapSkill用リスト
		private string[] _tapSkillName = { "",
											 "icon_tap_1",
											 "icon_tap_2",
											 "icon_tap_3",
											 "icon_tap_4",
											 "icon_tap_5",
											 "icon_tap_6",
											 "icon_tap_7",
											 "icon_tap_8",
											 "icon_tap_9"};
		#endregion

		#region プロパティ
		// ランキング画面で出すMenuScene21の情報を詰めたもの
		private RankingMenuData _rankingmenuData;

		// アセット保持クラス
		private AssetsController assetsControl;

		#endregion

		#region メソッド
		/// <summary>
		/// Runs before the first Update; Update does nothing until _rankingmenuData is set here,
		/// and assetsControl is needed there to fetch the monster prefab.
		/// </summary>
		void Start() {
			// ランキング用データの取得
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();

			// モンスターのプレハブを取得するのに必要
			assetsControl = SingletonBase<AssetsController>.Instance;
		}

		/// <summary>
		/// ねこスキルタップのアイコン設定
		/// </summary>
		public void MonsterTapIconSetSprite(GameObject icon, RankingInfo user) {
			UISprite sprite = icon.GetComponent<UISprite>();
			// TapSkillId arrives as a string and is parsed into an index into _tapSkillName; for
			// example "3" selects icon_tap_3, while 10 or more fails the bounds check below.
			int skill_id =  int.Parse(user.TapSkillId);
			//スキルIDの値が指定値を超えている場合は非表示
			if (skill_id > _tapSkillName.Length - 1)
			{
				//参照に存在しないため表示を消す
				icon.SetActive(false);
				// An out-of-range id is logged with its value so it can be traced, and the icon is
				// hidden instead of being given a sprite name.
				GameHelper.Log("TapSkillId Error:" + skill_id);
			}
			else
			{
				sprite.spriteName = _tapSkillName[(int.Parse(user.TapSkillId))];
			}

		}

		/// <summary>
		/// 自分での強化合成確認
		/// </summary>
		public void MonsterIconRightSetSprite(GameObject icon, RankingInfo user) {
			// The count picks the sprite by index: 1 to 4 give icon_powerup_1 to icon_powerup_4
			// and 5 gives icon_fav, while zero or below hides the icon.
			long flag = user.LeaderSkillUpCount;
			if (flag > 0)
			{
				icon.SetActive(true);
				UISprite sprite = icon.GetComponent<UISprite>();
				sprite.spriteName = right_icon_name[flag];
			}
			else
			{
				icon.SetActive(false);
			}
		}

		/// <summary>
		/// モンスターラベリング
		/// </summary>
		public void MonsterIconSetSprite(GameObject icon, RankingInfo user) {
			UISprite sprite = icon.GetComponent<UISprite>();

			// The atlas is replaced only when a cached atlas object is found for the model id;
			// otherwise the sprite keeps the atlas it already had.
			GameObject cache = GameHelper.GetMonsetrIconAtlas(user.LeaderMonsterModelId);
			if (cache != null) sprite.atlas = cache.GetComponent<UIAtlas>();

			// The sprite name is set only when some atlas is present, whether it was just assigned
			// or left over from before.
			if (sprite.atlas != null) {
				sprite.spriteName = GameHelper.GenerateMonsterIconName(user.LeaderMonsterModelId, true);
			}
		}

        // ランキングメニューのモンスター用オブジェクト生成及び設定
        public void MonsterSetSprite(RankingMenuData data, GameObject monster)
        {
            if (monster != null)
            {
                // The new instance is stored on the shared RankingMenuData, so other components
                // reach the displayed monster through DetaileMonsterObj.
                data.DetaileMonsterObj = Instantiate(monster) as GameObject;
                data.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10f);

                var unit = data.DetaileMonsterObj.GetComponent<PLBtlUnit>();
                // Making the body kinematic stops physics forces from moving the unit away from
                // the position set above; the unit is then put into the SkillEnter attach sequence
                // and scaled by MonsterScale.
                unit.rigidbody2D.isKinematic = true;
                unit.IsStandalone = true;
                unit.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                unit.Scale = data.MonsterScale;
            }
            else
            {
                // A missing prefab sets the reference to null instead of keeping an older
                // instance.
                data.DetaileMonsterObj = null;
            }
        }

		/// <summary>
		/// モンスターのステータス表示
		/// </summary>
		void Update()
        {
			// ランキング用データの取得
			if (_rankingmenuData != null && _rankingmenuData.DetailsBaseUpdateFlag)
            {
                // ランキング用データの取得
                _rankingmenuData.DetailsBaseUpdateFlag = false;

                // モンスターセットするもの
                GameObject Monster = assetsControl.GetMonsterPrefab(_rankingmenuData.SelectRanking[0].LeaderMonsterModelId);
                // Every value below comes from SelectRanking[0]; because the flag was cleared just
                // above, this block runs once for each raise of DetailsBaseUpdateFlag.
                MonsterSetSprite(_rankingmenuData, Monster);

                // ダンジョンメニューの現在ステータス表示
                var temp_obj = transform.FindChild("AtkFont1").gameObject;
                var label = temp_obj.GetComponent<UILabel>();
                label.text = _rankingmenuData.SelectRanking[0].LeaderAttack.ToString();

                temp_obj = transform.FindChild("CostFont1").gameObject;
                label = temp_obj.GetComponent<UILabel>();
                label.text = _rankingmenuData.SelectRanking[0].LeaderCost.ToString();

                temp_obj = transform.FindChild("HpFont1").gameObject;
                label = temp_obj.GetComponent<UILabel>();
                label.text = _rankingmenuData.SelectRanking[0].LeaderHp.ToString();

                temp_obj = transform.FindChild("LvFont").gameObject;
                var Lvbase_pos = temp_obj.transform.localPosition;
                temp_obj = transform.FindChild("LvFont/LvNowFont").gameObject;
                label = temp_obj.GetComponent<UILabel>();
                label.text = _rankingmenuData.SelectRanking[0].LeaderLevel.ToString();

                // The current level label is shifted right by _fontXOfs per digit so that
                // LvMaxFont, its child, follows after it; for level 45 the length is 2 and x
                // becomes 14 * 2 = 28, with y fixed at 0.5.
                int templen = label.text.Length;
                var pos = new Vector3(0, 0.5f, 0);
                pos.x += _fontXOfs * templen;
                temp_obj.transform.localPosition = pos;
                temp_obj = transform.FindChild("LvFont/LvNowFont/LvMaxFont").gameObject;
                label = temp_obj.GetComponent<UILabel>();
                label.text = "/" + _rankingmenuData.SelectRanking[0].LeaderMaxLevel.ToString();

                // Bonus labels appear only for positive additions, so an addition of 120 shows
                // "+120" and zero or below hides the label.
                if (_rankingmenuData.SelectRanking[0].LeaderAttackAddition > 0)
                {
                    temp_obj = transform.FindChild("AtkAddFont1").gameObject;
                    temp_obj.SetActive(true);
                   label = temp_obj.GetComponent<UILabel>();
                    label.text = "+" + _rankingmenuData.SelectRanking[0].LeaderAttackAddition.ToString();
                }
                else
                {
                    transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
                }

                if (_rankingmenuData.SelectRanking[0].LeaderHpAddition > 0)
                {
                    temp_obj = transform.FindChild("HpAddFont1").gameObject;
                    temp_obj.SetActive(true);
                   label = temp_obj.GetComponent<UILabel>();
                    label.text = "+" + _rankingmenuData.SelectRanking[0].LeaderHpAddition.ToString();
                }
                else
                {
                    transform.FindChild("HpAddFont1").gameObject.SetActive(false);
                }


                // 選択したモンスターのスキルとかを書いてく
                label = transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
                // LeaderSkillDescriptionが空の場合の修正 : GameDataのLeader部分から引っ張ってきても何故か空だったため
                if (_rankingmenuData.SelectRanking[0].LeaderSkillName != string.Empty)
                {
                    // An empty skill name falls back to the localized MO_95 text; the description
                    // below and UpdateHelpLeaderSkillIcon use the same fallback.
                    label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].LeaderSkillName, string.Empty);
                }
                else
                {
                    label.text = GameData.GetLocalizedText("MO_95", string.Empty);
                }

                // リーダースキル領域のテンプレ表示
                int iTemp = UpdateHelpLeaderSkillIcon(gameObject, _rankingmenuData.SelectRanking[0]);

                // 表示具合の調整
                label = transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
                // LeaderSkillDescriptionが空の場合の修正 : GameDataのLeader部分から引っ張ってきても何故か空だったため
                if (_rankingmenuData.SelectRanking[0].LeaderSkillDescription != string.Empty)
                {
                    // Line breaks are removed, so the length check below counts the description as
                    // one run of text, matching the text given to the dialog icon.
                    label.text = GameData.GetLocalizedLeaderSkillDescription(_rankingmenuData.SelectRanking[0].LeaderSkillDescription, _rankingmenuData.SelectRanking[0].LeaderSkillEffectValue).Replace("\n", string.Empty);
                }
                else 
                {
                    label.text = GameData.GetLocalizedText("MO_95", string.Empty);
                }
                GameHelper.Log("lab.text : " + label.text);
                GameHelper.Log("lab.text.Length : " + label.text.Length);
                GameHelper.Log("cnt : "+iTemp);
               
                // When the description is longer than the count from UpdateHelpLeaderSkillIcon, it
                // keeps iTemp - 1 characters and appends the MO_96 text; with iTemp 85 and a
                // 100-character text, 84 characters remain, followed by that suffix.
                if (label.text.Length > iTemp)
                {
                    label.text = label.text.Substring(0, iTemp - 1);
                    label.text = label.text + GameData.GetLocalizedText("MO_96", string.Empty);
                }
                

                // ねこスキルのウィンドウ処理実装
                label = transform.FindChild("TapSkillTitleFont").gameObject.GetComponent<UILabel>();
                // Tap skill name and description are used directly as localization keys, with no
                // empty-key fallback as the leader skill has.
                label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].TapSkillName, string.Empty);

                label = transform.FindChild("TapSkillExpFont").gameObject.GetComponent<UILabel>();
                label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].TapSkillDescription, string.Empty);

                temp_obj = transform.FindChild("Tapicon1").gameObject;
                // The tap icon sprite depends on TapSkillId; MonsterTapIconSetSprite hides the
                // icon when the id is beyond the sprite list.
                MonsterTapIconSetSprite(temp_obj, _rankingmenuData.SelectRanking[0]);

                var type_cal = transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();
                // モンスターの種類表示を合わせる
                MonsterType monster_type = _rankingmenuData.SelectRanking[0].LeaderType;
                if (monster_type >= MonsterType.Attack && monster_type <= MonsterType.Normal)
                {
                    // The case labels are one below the type shown, so each type takes the key of
                    // its predecessor's label; Attack lands on None. Types outside the
                    // range leave the key from the previous entry.
                    switch (monster_type - 1)
                    {
                        // 10種
                        case MonsterType.None:
							type_cal.key = "MO_28"; 
                            break;

                        case MonsterType.Attack:
                            type_cal.key = "MO_29";
                            break;

                        case MonsterType.PhysicalFitness:
                            type_cal.key = "MO_31";
                            break;

                        case MonsterType.combo:
                            type_cal.key = "MO_30";
                            break;

                        case MonsterType.chain:
                            type_cal.key = "MO_68";
                            break;


                        case MonsterType.HpAddition:
                            type_cal.key = "MO_69";
                            break;

                        case MonsterType.AtkAddition:
                            type_cal.key = "MO_70";
                            break;

                        case MonsterType.HpAndAtkAddition:
                            type_cal.key = "MO_71";
                            break;

                        case MonsterType.Ring:
                            type_cal.key = "MO_72";
                            break;

                        case MonsterType.Material:
                            type_cal.key = "MO_73";
                            break;
                    }
                }
                // The displayed value is always looked up again from the current key, whether or
                // not the switch assigned a new one.
                type_cal.value = GameData.GetLocalizedText(type_cal.key, string.Empty);

                // 改めて数字の正面に値を持ってくる処理
                var exp_bef = transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
                var exp_aft = transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
                // Both experience counters get nine digits, and the long experience values are
                // cast to int before they are displayed.
                exp_bef.Digits = 9;
                exp_aft.Digits = 9;
                exp_bef.Value = (int)_rankingmenuData.SelectRanking[0].LeaderExperience;

                // At or above the maximum level, the next counter repeats the current experience
                // instead of showing the next threshold.
                if (_rankingmenuData.SelectRanking[0].LeaderLevel >= _rankingmenuData.SelectRanking[0].LeaderMaxLevel)
                {
                    exp_aft.Value = (int)_rankingmenuData.SelectRanking[0].LeaderExperience;
                }
                else
                {
                    exp_aft.Value = (int)_rankingmenuData.SelectRanking[0].LeaderNextExperience;
                }

                temp_obj = transform.FindChild("ExpNextNumFont").gameObject;
                temp_obj.SetActive(true);
                label = temp_obj.GetComponent<UILabel>();
                // The remaining experience is next minus current, and it shows 0 when the level
                // equals the maximum; for example 1200 next and 300 current shows 900.
                if (_rankingmenuData.SelectRanking[0].LeaderLevel == _rankingmenuData.SelectRanking[0].LeaderMaxLevel)
                {
                   label.text = "0";
                }
                else
                {
                    label.text = (_rankingmenuData.SelectRanking[0].LeaderNextExperience - _rankingmenuData.SelectRanking[0].LeaderExperience).ToString();
                }
                // ExpNextFont is moved left by _fontXOfs per character from ExpNextNumFont's x:
                // for "900" the offset is 14 * 3 = 42, and ExpNextFont keeps its own y and z.
                templen = label.text.Length;
                GameHelper.Log(templen);
                var base_obj = transform.FindChild("ExpNextFont").gameObject;
                pos = temp_obj.transform.localPosition;
                var pos2 = base_obj.transform.localPosition;
                pos.x -= _fontXOfs * templen;
                pos2.x = pos.x;
                base_obj.transform.localPosition = pos2;

                
                // レアリティの増減
                int cnt;
                // Stars 1 through LeaderRarity are turned on and the rest up to StarIcon8 are
                // turned off; rarity 3 lights StarIcon1 to StarIcon3 and hides StarIcon4 to
                // StarIcon8.
                for (cnt = 1; cnt < _rankingmenuData.SelectRanking[0].LeaderRarity + 1; cnt++)
                {
                    transform.FindChild("StarIcon" + cnt).gameObject.SetActive(true);
                }
                for (; cnt < 9; cnt++)
                {
                    transform.FindChild("StarIcon" + cnt).gameObject.SetActive(false);
                }

                // モンスターアイコンの表示
                temp_obj = transform.FindChild("MonsterIcon").gameObject;
                MonsterIconSetSprite(temp_obj,_rankingmenuData.SelectRanking[0]);

                // アイコン画像の表示
                MonsterIconRightSetSprite(transform.FindChild("SkillCountIcon").gameObject,_rankingmenuData.SelectRanking[0]);

                // ゲージの表示をしてく
                var exp_gauge = transform.FindChild("Gauge").gameObject.GetComponent<ExpGauge>();
                // もしレベルが0の場合のみ、特殊対応
                if (_rankingmenuData.SelectRanking[0].LeaderExperience == 0)
                {
                    // Zero experience shows a short gauge running from 0 to 0.1.
                    exp_gauge.StartGauge = 0;
                    exp_gauge.EndGauge = 0.1f;
                }
                else
                {
                    // 普通にもしMAX_LevelがLeaderLevelである場合は、すでに100%である
                    if (_rankingmenuData.SelectRanking[0].LeaderLevel == _rankingmenuData.SelectRanking[0].LeaderMaxLevel)
                    {
                        // At the maximum level the gauge is drawn from 99.9 to 100.
                        exp_gauge.StartGauge = 99.9f;
                        exp_gauge.EndGauge = 100.0f;
                    }
                    else
                    {
                        // The gauge value is experience as a percentage of the next threshold, and
                        // the start sits 0.1 below the end; with 300 of 1200, 1200 / 100.0 = 12
                        // and 300 / 12 = 25, so the gauge runs from 24.9 to 25.
                        exp_gauge.StartGauge = exp_gauge.EndGauge = (float)(_rankingmenuData.SelectRanking[0].LeaderExperience / (_rankingmenuData.SelectRanking[0].LeaderNextExperience / 100.0));
                        exp_gauge.StartGauge -= 0.1f;
                    }
                }

                //モンスター番号の表示
                temp_obj = transform.FindChild("MonsterNumberFont").gameObject;
                label = temp_obj.GetComponent<UILabel>();
                // The library index is zero-padded to four digits, so 7 shows as 0007.
                label.text = String.Format("{0:D4}", (int)_rankingmenuData.SelectRanking[0].LibraryIndex);

                //モンスター名の表示
                temp_obj = transform.FindChild("MonsterNameFont1").gameObject;
                label = temp_obj.GetComponent<UILabel>();
                // LeaderName is passed as a localization key, with an empty fallback argument as
                // in the other lookups.
                label.text = GameData.GetLocalizedText(_rankingmenuData.SelectRanking[0].LeaderName, string.Empty);
            }
        }

        /// <summary>
        /// リーダースキル説明アイコン部の更新
        /// </summary>
        int UpdateHelpLeaderSkillIcon(GameObject parent_obj, RankingInfo leader) {
			// Fills the LeaderSkillDialogIcon child of parent_obj with the same localized title
			// and description that the panel labels use, applies position and limits, refreshes
			// it, and returns how many description characters fit.
			LeaderSkillDialogIconInfo icon_info = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
			if (leader != null) {
				// デバッグ用代入
				icon_info.LeaderSkillTitleText = leader.LeaderSkillName;
				icon_info.LeaderSkillText = leader.LeaderSkillDescription;

				// LeaderSkillDescriptionが空の場合の修正 : GameDataのLeader部分から引っ張ってきても何故か空だったため
				if (leader.LeaderSkillName != string.Empty)
				{
					icon_info.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName, string.Empty);
				}
				else
				{
					icon_info.LeaderSkillTitleText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
				// LeaderSkillDescriptionが空の場合の修正 : GameDataのLeader部分から引っ張ってきても何故か空だったため
				if (leader.LeaderSkillDescription != string.Empty)
				{
					icon_info.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", string.Empty);
				}
				else
				{
					// An empty description sets both title and text to the MO_95 text, replacing
					// the title chosen just above.
					icon_info.LeaderSkillTitleText = icon_info.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
				}
					
			} else {
				// 初期化処理
				icon_info.LeaderSkillTitleText = icon_info.LeaderSkillText = GameData.GetLocalizedText("MO_95", string.Empty);
			}

			// Position, the two-line limit and the 85-character limit are assigned before
			// Invalidate and IconUpdate, so the refresh works with them.
			icon_info.IconPos = _leaderSkillIconPos;

			//最大行数と最大文字数
			icon_info.LeaderSkillMaxLine = _leaderSkillLineMax; //2行に表示制限する
			icon_info.LeaderSkillMaxDispNum = _leaderSkillExpMax;

			//アップデート処理
			icon_info.Invalidate();
			// After the refresh, the count of LeaderSkillText that fits within _leaderSkillExpMax
			// is returned; Update uses it as iTemp to trim its own description label.
			icon_info.IconUpdate();

			//現在の最大文字設定で行える描画文字数を返して終了する
			return icon_info.GetLeaderSkillTextPartNum(icon_info.LeaderSkillText, _leaderSkillExpMax);
		}


        #endregion
    }
}
