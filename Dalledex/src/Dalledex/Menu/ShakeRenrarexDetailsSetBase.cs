/*
 * Fills a monster detail panel from ShakeMenuData.DetailsMonster. Start instantiates the
 * background and base layout prefabs as children of this object, and every later child lookup runs
 * against the base clone. Update waits for ShakeMenuData.DetailsUpdateFlag and clears it. In one
 * pass it then spawns the 3D model into DetaileMonsterObj; writes the stats, leader and tap
 * skills, type, stars, level, lock state and experience; and finally hides the mask. The helper
 * methods set icon sprites and colours and configure the leader skill dialog icon.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    public class ShakeRenrarexDetailsSetBase : MonoBehaviour
    {
        private ShakeMenuData _renrarexData;
        private Dalledex.Engine.AssetsController assetsControl;//モンスターの画像を読み込むのに使う

        private GameObject _monsterDetailsBgCloneObj;
        private GameObject _monsterDetailsBaseCloneObj;

        [SerializeField]
        private GameObject _monsterDetailsBgObj;//詳細画面のルートの子供GameObjectのinspector登録用。
        [SerializeField]
        private GameObject _monsterDetailsBaseObj;//詳細画面のルートの子供GameObjectのinspector登録用。
        [SerializeField]
        private GameObject _rootObj;

        /// <summary>
        /// Tap skill icon names, indexed by the numeric TapSkillId. Index 0 is empty, and Update
        /// only looks up ids 1 to 9, which are the remaining indices.
        /// </summary>
        private string[] _tapSkillName = new string[]
		{
			string.Empty,
			"icon_tap_1",
			"icon_tap_2",
			"icon_tap_3",
			"icon_tap_4",
			"icon_tap_5",
			"icon_tap_6",
			"icon_tap_7",
			"icon_tap_8",
            "icon_tap_9"
		};

        /// <summary>
        /// Indexed by SkillUpCount: counts 1 to 4 pick the powerup icons and 5 picks icon_fav.
        /// MonsterIconRightSetSprite hides the icon for counts of 0 or less.
        /// </summary>
        private string[] right_icon_name = new string[]
		{
            string.Empty,//スキル強化0だとstringの1番がnullで落ちる
		    "icon_powerup_1",
			"icon_powerup_2",
			"icon_powerup_3",
			"icon_powerup_4",
			"icon_fav"
		};

        /********************/
        // 指定座標にリード
        private int _fontXOfs = 16;
        /// <summary>
        /// Limits handed to LeaderSkillDialogIconInfo: 85 as the display length and 2 as the
        /// maximum line count. UpdateLeaderSkillIcon also passes 85 to GetLeaderSkillTextPartNum.
        /// </summary>
        private int _leaderSkillExpMax = 85;
        private int _leaderSkillLineMax = 2;
        private Vector3 _leaderSkillIconPos = new Vector3(414.0f, -72.0f, 0.0f);//フォントサイズが可変なため、位置を調節するのに座標を移動させているっぽい？

        /********************/
        void Start()
        {
            // Found by name, so an object named ShakeMenuData must exist when Start runs. Until
            // Start has run, Update does nothing because _renrarexData is null.
            _renrarexData = GameObject.Find("ShakeMenuData").GetComponent<ShakeMenuData>();

            _monsterDetailsBgCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBgObj);//↑のinspector登録用の画像をBaseオブジェクト内に生成
            _monsterDetailsBgCloneObj.name = _monsterDetailsBgObj.name;//子供に生成した時に（CloneのClone）と付くのを防止

            _monsterDetailsBaseCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBaseObj);//↑のinspector登録用の画像をBaseオブジェクト内に生成
            _monsterDetailsBaseCloneObj.name = _monsterDetailsBaseObj.name;//子供に生成した時に（CloneのClone）と付くのを防止

            assetsControl = Dalledex.Engine.AssetsController.Instance;
        }
        /********************/
        void Update()
        {
            // Clearing the flag before the rebuild means the panel is filled once each time the
            // flag is raised, not every frame.
            if ((_renrarexData != null) && (_renrarexData.DetailsUpdateFlag == true))
            {
                GameObject width_obj;
                GameObject parent_obj = _monsterDetailsBaseCloneObj;

                _renrarexData.DetailsUpdateFlag = false;

                // If no prefab comes back, MonsterSetSprite stores null in DetaileMonsterObj
                // instead of spawning a model.
                GameObject tportg = assetsControl.GetMonsterPrefab (_renrarexData.DetailsMonster.MonsterModelId);

                MonsterSetSprite (_renrarexData, tportg);

                width_obj = parent_obj.transform.FindChild("AtkFont1").gameObject;
                width_obj.GetComponent<UILabel>().text = "" + _renrarexData.DetailsMonster.Attack;//"ATK"

                width_obj = parent_obj.transform.FindChild("CostFont1").gameObject;
                width_obj.GetComponent<UILabel>().text = "" + _renrarexData.DetailsMonster.Cost;//“CT”

                width_obj = parent_obj.transform.FindChild("HpFont1").gameObject;
                width_obj.GetComponent<UILabel>().text = "" + _renrarexData.DetailsMonster.Hp;//"HP"

                width_obj = parent_obj.transform.FindChild("LvMaxFont").gameObject;
                width_obj.GetComponent<UILabel>().text = "/" + _renrarexData.DetailsMonster.MaxLevel;//最高レベル

                // Bonus labels appear only for positive additions. Zero or a negative value hides
                // them, so a reused panel does not keep the previous monster's bonus.
                if (0 < _renrarexData.DetailsMonster.AttackAddition)
                {
                    width_obj = parent_obj.transform.FindChild("AtkAddFont1").gameObject;
                    width_obj.SetActive(true);
                    width_obj.GetComponent<UILabel>().text = "+" + _renrarexData.DetailsMonster.AttackAddition;//"ATK"(数值)の後
                }
                else {
                    parent_obj.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
                }
                if (0 < _renrarexData.DetailsMonster.HpAddition)
                {
                    width_obj = parent_obj.transform.FindChild("HpAddFont1").gameObject;
                    width_obj.SetActive(true);
                    width_obj.GetComponent<UILabel>().text = "+" + _renrarexData.DetailsMonster.HpAddition;//"HP"(数値)の後
                }
                else {
                    parent_obj.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
                }

                /* LeaderSkill */
                width_obj = parent_obj.transform.FindChild("LeaderSkillTitleFont").gameObject;
                UILabel leaderSkillText = width_obj.GetComponent<UILabel>();
                // An empty leader skill name falls back to the MO_95 text, as the description does
                // below.
                if (_renrarexData.DetailsMonster.LeaderSkillName != string.Empty)
                {
                    leaderSkillText.text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.LeaderSkillName);//リーダースキルのスキル名
                }
                else {
                    leaderSkillText.text = GameData.GetLocalizedText ("MO_95");
                }

                // The returned count is used below as a character limit for the description label.
                int line_num = UpdateLeaderSkillIcon(parent_obj, _renrarexData.DetailsMonster);

                width_obj = parent_obj.transform.FindChild("LeaderSkillExpFont").gameObject;
                leaderSkillText = width_obj.GetComponent<UILabel>();
                if (_renrarexData.DetailsMonster.LeaderSkillDescription != string.Empty)
                {
                    leaderSkillText.text = GameData.GetLocalizedLeaderSkillDescription(_renrarexData.DetailsMonster.LeaderSkillDescription, _renrarexData.DetailsMonster.LeaderSkillEffectValue).Replace("\n", "");//リーダースキルの効果説明
                }
                else {
                    leaderSkillText.text = GameData.GetLocalizedText ("MO_95");
                }
                // Example: with a limit of 85 and a 100-character description, the first 84
                // characters are kept and the MO_96 text is appended.
                if (leaderSkillText.text.Length > line_num)
                {
                    leaderSkillText.text = leaderSkillText.text.Substring(0, line_num - 1);
                    leaderSkillText.text = leaderSkillText.text + GameData.GetLocalizedText("MO_96");
                }


                /* TapSkill */
                width_obj = parent_obj.transform.FindChild("TapSkillTitleFont").gameObject;
                width_obj.GetComponent<UILabel>().text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.TapSkillName);//タップスキルのスキル名
                width_obj = parent_obj.transform.FindChild("TapSkillExpFont").gameObject;
                width_obj.GetComponent<UILabel>().text = GameData.GetLocalizedText(_renrarexData.DetailsMonster.TapSkillDescription);//タップスキルの効果説明

                width_obj = parent_obj.transform.FindChild("Tapicon1").gameObject;
                // TapSkillId is a string and must parse as an integer, or int.Parse throws. Only
                // ids 1 to 9 show the icon, matching the valid indices of _tapSkillName.
                if (0 < int.Parse(_renrarexData.DetailsMonster.TapSkillId) && int.Parse(_renrarexData.DetailsMonster.TapSkillId) < 10)
                {
                    width_obj.SetActive(true);
                    MonsterTapIconSetSprite(width_obj, _renrarexData.DetailsMonster);
                }
                else {
                    width_obj.SetActive(false);
                }


                UILocalize localize = parent_obj.transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();//属性
                gv.MonsterType type = _renrarexData.DetailsMonster.Type;
                // Types 1 to 10 map to keys through type − 1; for example, type 5 hits case 4 and
                // gets MO_68. Types 3 and 4 use MO_31 and MO_30, in that order. Any other type
                // leaves the key unchanged, so the key already set is localized again.
                if ((1 <= (int)type) && ((int)type <= 10))
                {
                    switch ((int)type - 1)
                    {
                        case 0:
                            localize.key = "MO_28";
                            break;
                        case 1:
                            localize.key = "MO_29";
                            break;
                        case 2:
                            localize.key = "MO_31";
                            break;
                        case 3:
                            localize.key = "MO_30";
                            break;
                        case 4:
                            localize.key = "MO_68";
                            break;
                        case 5:
                            localize.key = "MO_69";
                            break;
                        case 6:
                            localize.key = "MO_70";
                            break;
                        case 7:
                            localize.key = "MO_71";
                            break;
                        case 8:
                            localize.key = "MO_72";
                            break;
                        case 9:
                            localize.key = "MO_73";
                            break;
                        default:
                            break;
                    }
                }

                localize.value = GameData.GetLocalizedText(localize.key);

                // StarIcon1 up to the rarity are shown, and the rest up to StarIcon8 are hidden.
                // Rarity 3 turns on stars 1–3 and turns off 4–8.
                for (long i = 1; i < (_renrarexData.DetailsMonster.Rarity + 1); ++i)//レアリティ（★）
                {
                    parent_obj.transform.FindChild("StarIcon" + i).gameObject.SetActive(true);
                }
                for (long i = _renrarexData.DetailsMonster.Rarity + 1; i < 9; ++i)//レアリティ（★）
                {
                    parent_obj.transform.FindChild("StarIcon" + i).gameObject.SetActive(false);
                }				

                /********************/
                width_obj = parent_obj.transform.FindChild("MonsterIcon").gameObject;
                MonsterIconSetSprite(width_obj, _renrarexData.DetailsMonster);

                GameObject lv_now_disp_obj = parent_obj.transform.FindChild("LvNowFont").gameObject;
                width_obj = lv_now_disp_obj;
                width_obj.GetComponent<UILabel>().text = "" + _renrarexData.DetailsMonster.Level;
                // The digit count of the level, used to move the LvFont label left so it sits just
                // before the number.
                int len = width_obj.GetComponent<UILabel>().text.Length;

                GameObject lv_disp_obj = parent_obj.transform.FindChild("LvFont").gameObject;
                width_obj = lv_disp_obj;
                Vector3 pos = lv_now_disp_obj.transform.localPosition;
                Vector3 tpos = lv_disp_obj.transform.localPosition;
                // Each digit shifts the label by _fontXOfs (16). Level 25 has 2 digits, so LvFont
                // moves to LvNowFont's x minus 32 and keeps its own y and z.
                pos.x -= (_fontXOfs * len);
                tpos.x = pos.x;
                lv_disp_obj.transform.localPosition = tpos;
                /********************/

                MonsterIconRightSetSprite(parent_obj.transform.FindChild("SkillCountIcon").gameObject, _renrarexData.DetailsMonster);//？が付いている右上アイコン

                width_obj = parent_obj.transform.FindChild("ExpFont1").gameObject;
                width_obj.SetActive(true);

                width_obj = parent_obj.transform.FindChild("MonsterDetailsBg8").gameObject;
                width_obj.SetActive(true);

                width_obj = parent_obj.transform.FindChild("ExpNowGaugeSlash").gameObject;
                width_obj.SetActive(true);

                width_obj = parent_obj.transform.FindChild("ExpNowGaugeNum").gameObject;
                width_obj.SetActive(true);

                width_obj = parent_obj.transform.FindChild("ExpNextGaugeNum").gameObject;
                width_obj.SetActive(true);

                var sceneShakeMenu = GameObject.Find("UI Root").GetComponent<SceneShakeMenu>();
                // The lock button is found under this object, while the lock icon lives under the
                // base clone. Both branches store the icon in ShakeMenuData.LockedObj.
                GameObject locked_btn = transform.FindChild("LockedIconBtn").gameObject;
                // During a trade, the lock button and icon are both hidden. Otherwise the button
                // is shown: greyed to 0.5 with the icon shown when the monster is locked, or full
                // white with the icon hidden when it is not.
                if (sceneShakeMenu.isTrade)
                {
                    locked_btn.SetActive(false);
                    _renrarexData.LockedObj = parent_obj.transform.FindChild("LockedIcon").gameObject;
                    _renrarexData.LockedObj.SetActive(false);
                }
                else {
                    GameObject lockedBtn = locked_btn; 
                    locked_btn.SetActive(true);
                    _renrarexData.LockedObj = parent_obj.transform.FindChild("LockedIcon").gameObject; 
                    if (_renrarexData.DetailsMonster.Locked == true) { 
                        IconSetColor (lockedBtn, new Color (0.5f, 0.5f, 0.5f));
                        _renrarexData.LockedObj.SetActive(true); 
                    } else { 
                        IconSetColor (lockedBtn, new Color (1.0f, 1.0f, 1.0f));
                        _renrarexData.LockedObj.SetActive(false); 
                    }
                }

                /* Exp */
                NguiSimpleNumber now_num = parent_obj.transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
                NguiSimpleNumber next_num = parent_obj.transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();

                // Both counters get 9 digits before their values are assigned; experience values
                // are cast to int.
                now_num.Digits = next_num.Digits = 9;

                now_num.Value = (int)_renrarexData.DetailsMonster.Experience;
                // At or above max level, the "next" counter repeats the current experience, so
                // both numbers match.
                if (_renrarexData.DetailsMonster.Level >= _renrarexData.DetailsMonster.MaxLevel)
                {
                    next_num.Value = (int)_renrarexData.DetailsMonster.Experience;
                }
                else {
                    next_num.Value = (int)_renrarexData.DetailsMonster.NextExperience;
                }

                width_obj = parent_obj.transform.FindChild("ExpNextNumFont").gameObject;
                width_obj.SetActive(true);
                UILabel nextExpFont = width_obj.GetComponent<UILabel>();

                // Only an exact match with MaxLevel shows "0". Example: Experience 1200 and
                // NextExperience 1500 show 300, and its three digits move ExpNextFont left by 48,
                // following the same rule as the level label.
                if (_renrarexData.DetailsMonster.Level == _renrarexData.DetailsMonster.MaxLevel)
                {
                    nextExpFont.text = "0";
                }
                else {
                    nextExpFont.text = "" + (_renrarexData.DetailsMonster.NextExperience - _renrarexData.DetailsMonster.Experience);
                }
                len = nextExpFont.text.Length;

                width_obj = parent_obj.transform.FindChild("ExpNextFont").gameObject;
                pos = nextExpFont.gameObject.transform.localPosition;
                tpos = width_obj.transform.localPosition;
                pos.x -= (_fontXOfs * len);
                tpos.x = pos.x;
                width_obj.transform.localPosition = tpos;

                width_obj = parent_obj.transform.FindChild("Gauge").gameObject;
                width_obj.SetActive(true);

                ExpGauge exp_gauge = width_obj.GetComponent<ExpGauge>();

                // Zero experience sets Start to 1 and End to 0. A zero NextExperience sets 99.9 to
                // 100 and keeps the division from running with 0. Otherwise both ends get the same
                // percentage: for example, 1200 / (1500 / 100) = 80.
                if (_renrarexData.DetailsMonster.Experience == 0)
                {
                    exp_gauge.StartGauge = 1.0f;
                    exp_gauge.EndGauge = 0.0f;
                }
                else if (_renrarexData.DetailsMonster.NextExperience == 0)
                {
                    exp_gauge.StartGauge = 99.9f;
                    exp_gauge.EndGauge = 100.0f;
                }
                else {

                    exp_gauge.StartGauge =
                        exp_gauge.EndGauge = (float)(_renrarexData.DetailsMonster.Experience / (_renrarexData.DetailsMonster.NextExperience / 100.0));
                }

                width_obj = parent_obj.transform.FindChild("MonsterNumberFont").gameObject;
                UILabel id_num_text = width_obj.GetComponent<UILabel>();
                // D4 pads the library index to four digits, so 7 becomes "0007"; values over 9999
                // print in full.
                id_num_text.text = string.Format("{0:D4}", (int)_renrarexData.DetailsMonster.LibraryIndex);

                width_obj = parent_obj.transform.FindChild("MonsterNameFont1").gameObject;
                UILabel name_text = width_obj.GetComponent<UILabel>();
                name_text.text = GameData.GetLocalizedText (_renrarexData.DetailsMonster.Name);//モンスターの名前

                // The mask is hidden only after every field has been filled.
                _renrarexData.SetMaskDisp(false);
            }
        }
        /********************/
        public void MonsterIconSetSprite(GameObject icon, Dalledex.Model.Monster monster)
        {
            // The atlas is replaced only when GameHelper finds one for the model. The sprite name
            // is set whenever the sprite has any atlas, which may still be the earlier one. The
            // button's normal sprite is kept equal, so NGUI does not switch back to an old sprite
            // when the button returns to its normal state.
            UISprite s = icon.GetComponent<UISprite>();

            GameObject curr_atlas = GameHelper.GetMonsetrIconAtlas(monster.MonsterModelId);
            if (curr_atlas != null) { s.atlas = curr_atlas.GetComponent<UIAtlas>(); }
            if (s.atlas != null) { s.spriteName = GameHelper.GenerateMonsterIconName(monster.MonsterModelId, true); }

            UIButton b = icon.GetComponent<UIButton>();
            if (b != null) { b.normalSprite = s.spriteName; }
        }

        /// <summary>
        /// Spawns a copy of the prefab with no parent, so its local position is also its world
        /// position. The copy is stored in data.DetaileMonsterObj, where the details back button
        /// destroys it. A null prefab only clears the reference.
        /// </summary>
        public void MonsterSetSprite(ShakeMenuData data, GameObject monster)
        {
            if (monster != null)
            {
                data.DetaileMonsterObj = Object.Instantiate(monster) as GameObject;
                data.DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10.0f);

                Dalledex.Engine.PLBtlUnit plbtlUnit = data.DetaileMonsterObj.GetComponent<Dalledex.Engine.PLBtlUnit>();

                // The prefab must carry a PLBtlUnit. A kinematic body keeps physics from moving
                // the display model. The unit is then marked standalone, put into the SkillEnter
                // attach sequence and scaled by data.MonsterScale.
                plbtlUnit.rigidbody2D.isKinematic = true;
                plbtlUnit.IsStandalone = true;
                plbtlUnit.ApplyAttachSequence(Dalledex.Engine.PLObjUnit.SkillEnter, true);
                plbtlUnit.Scale = data.MonsterScale;
            }
            else
            {
                data.DetaileMonsterObj = null;
            }
        }

        /// <summary>
        /// TapSkillId must parse to an index from 0 to 9 here; Update only calls this for 1 to 9.
        /// </summary>
        public void MonsterTapIconSetSprite(GameObject icon, Dalledex.Model.Monster monster)
        {
            UISprite s = icon.GetComponent<UISprite>();
            s.spriteName = _tapSkillName[int.Parse(monster.TapSkillId)];
        }

        /// <summary>
        /// Shows the top-right icon for a positive SkillUpCount, using the count directly as the
        /// index into right_icon_name.
        /// </summary>
        public void MonsterIconRightSetSprite(GameObject icon, Dalledex.Model.Monster monster)
        {
            long skill_count = monster.SkillUpCount;


            if (skill_count > 0)
            {
                icon.SetActive(true);
                UISprite s = icon.GetComponent<UISprite>();
                s.spriteName = right_icon_name[skill_count];
            }
            else {
                icon.SetActive(false);
            }
        }

        /// <summary>
        /// Not called in the shown code. It returns the requirement of the monster's own level.
        /// </summary>
        public long GetMonsterNowStartExp(Dalledex.Model.Monster monster)
        {
            long start_exp = 0;

            // Level 1 or below starts at 0 experience without reading the list.
            if (monster.Level <= 1) { return start_exp; }

            foreach (var exp_ in _renrarexData.MonsterExpList)
            {
                // Assumes MonsterExpList is ordered by ascending Level. The loop keeps
                // NeedExperience from each entry up to the monster's level and stops at the first
                // higher one. With entries (1,0), (2,100), (3,250) and level 2 the result is 100;
                // an empty list gives 0.
                if (exp_.Level > monster.Level) { break; }

                start_exp = exp_.NeedExperience;
            }

            return start_exp;
        }

        /// <summary>
        /// Configures the LeaderSkillDialogIcon child: root object, title and description, icon
        /// position, and the 2-line and 85 limits. A null leader empties both texts, and an empty
        /// description uses MO_95. Invalidate is called before IconUpdate. Returns the part count
        /// that GetLeaderSkillTextPartNum computes for the description with limit 85; Update uses
        /// it to cut its own label.
        /// </summary>
        int UpdateLeaderSkillIcon(GameObject parent_obj, Dalledex.Model.Monster leader)
        {
            LeaderSkillDialogIconInfo leaderSkillInfo = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();
            leaderSkillInfo.GoRoot = _rootObj;

            if (leader != null)
            {
                if (leader.LeaderSkillName != string.Empty)
                {
                    leaderSkillInfo.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName);
                }
                else {
                    leaderSkillInfo.LeaderSkillTitleText = string.Empty;
                }
                if (leader.LeaderSkillDescription != string.Empty)
                {
                    leaderSkillInfo.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue).Replace("\n", "");
                }
                else {
                    leaderSkillInfo.LeaderSkillText = GameData.GetLocalizedText("MO_95");
                }
            }
            else {
                leaderSkillInfo.LeaderSkillText = leaderSkillInfo.LeaderSkillTitleText = string.Empty;
            }

            leaderSkillInfo.IconPos = _leaderSkillIconPos;

            leaderSkillInfo.LeaderSkillMaxLine = _leaderSkillLineMax;
            leaderSkillInfo.LeaderSkillMaxDispNum = _leaderSkillExpMax;
            leaderSkillInfo.Invalidate();
            leaderSkillInfo.IconUpdate();

            return leaderSkillInfo.GetLeaderSkillTextPartNum(leaderSkillInfo.LeaderSkillText, _leaderSkillExpMax);
        }

        /// <summary>
        /// Applies one colour to every UIButtonColor state and to both ends of any TweenColor, so
        /// hovering, pressing or a running tween cannot bring back another tint. obj must carry a
        /// UISprite, because its widget colour is always set.
        /// </summary>
        public void IconSetColor(GameObject obj, Color color)
        {
            UIButtonColor bc = obj.GetComponent<UIButtonColor>();
            if (bc != null){ bc.defaultColor = bc.hover = bc.pressed = color; }

            TweenColor tc = obj.GetComponent<TweenColor>();
            if (tc != null){ tc.to = tc.from = color; }

            UISprite s = obj.GetComponent<UISprite>();
            UIWidget w = s.GetComponent<UIWidget>();
            w.color = color;
        }
    }
}
