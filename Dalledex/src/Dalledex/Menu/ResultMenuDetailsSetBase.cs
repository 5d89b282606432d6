/*
 * Opens and closes the friend's leader-monster detail panel on the result menu, using state
 * machines on the base class's State stack. StartDetailsSet pushes StateInit. StateInit fades the
 * shade in and loads the leader's prefab through StateMonsterLoader. It then hands the loaded
 * units to the result menu's assets controller, fills the panel with SetData and fades the shade
 * out. EndDetails pushes StateEnd, which fades in, destroys the shown monster copy, hides the
 * panel, fades out and tells SceneResultMenu the details ended. Both machines wait between steps
 * on isTweenEnd, which PlayTweenWithTagId clears and TweenEnd sets.
 */
using System;
using System.Collections.Generic;
using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Model;
using Dalledex.Engine;
using UnityEngine;


namespace Dalledex.Menu
{
    public class ResultMenuDetailsSetBase : SceneDalledexBase
    {
        /// <summary>
        /// Passed to fadeCallBack: START once the panel is shown under the shade, END once it is
        /// hidden.
        /// </summary>
        public enum ActionBack
        {
            START,
            END,
        }

        [SerializeField]
        private GameObject _monsterDetailsBgObj = null;
        [SerializeField]
        private GameObject _monsterDetailsBaseObj = null;
        [SerializeField]
        private GameObject _rootObj = null;
        [SerializeField]
        private GameObject detailsCamera;
        [SerializeField]
        private UITexture backGround;
        [SerializeField]
        private Texture backTexture;
        [SerializeField]
        private GameObject shadeObject;

        private ResultMenuData _monsterData = null;
        private SceneResultMenu _resultMenu = null;
        private GameObject _monsterDetailsBgCloneObj = null;
        private GameObject _monsterDetailsBaseCloneObj = null;
        private GameObject _monsterDetailsMainContentObj = null;
        private GameObject _monsterDetailsMainBackBtnObj = null;
        private GameObject _monsterDetailsMainBackButton = null;
        private GameObject _friendRequestObj = null;

        private AssetsController assetsControl;
        /// <summary>
        /// Cleared when a tagged shade tween starts and set by TweenEnd; the state phases advance
        /// only when it is true.
        /// </summary>
        private bool isTweenEnd;
        private UITweener[] shadeTween;

        private System.Action<ActionBack> fadeCallBack;

        /// <summary>
        /// Pixels moved left per digit when a label is placed next to a number of varying width.
        /// </summary>
        private int _fontXOfs = 14;
        /// <summary>
        /// Upper text limit passed to the leader-skill icon; SetData also cuts the description to
        /// the length the icon reports for this limit.
        /// </summary>
        private int _leaderSkillExpMax = 84;
        private int _leaderSkillLineMax = 2;
        private Vector3 _leaderSkillIconPos = new Vector3(414, -72.0f, 0f);
        
        
        public System.Action<ActionBack> FadeCallBack
        {
            set { fadeCallBack = value; }
        }

        /// <summary>
        /// Sets a do-nothing fadeCallBack so the states can call it before FadeCallBack is
        /// assigned. It also looks up the shared scene objects by name and adds clones of the
        /// background and base prefabs under the same names. SetData looks up child labels inside
        /// the base clone.
        /// </summary>
        protected override void Awake()
        {
            backGround.mainTexture = backTexture;
            shadeTween = gameObject.GetComponentsInChildren<UITweener>();fadeCallBack = (r) => { return; };

            _monsterData = GameObject.Find("ResultMenuData").GetComponent<ResultMenuData>();
            _resultMenu = GameObject.Find("ResultMenu").GetComponent<SceneResultMenu>();
            _friendRequestObj = GameObject.Find("FriendRequest").gameObject;

            GameObject _monDetailObj = _resultMenu.transform.Find("MonsterDetails").gameObject;
            _monsterDetailsMainContentObj = _monDetailObj.transform.Find("MainContent").gameObject;
            _monsterDetailsMainBackBtnObj = _monDetailObj.transform.Find("MainBackBtn").gameObject;
            _monsterDetailsMainBackButton = _monsterDetailsMainBackBtnObj.transform.Find("BackButton").gameObject;

            // The clones start hidden in StartDetailsSet and are only shown once SetData has
            // filled them.
            _monsterDetailsBgCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBgObj);
            _monsterDetailsBgCloneObj.name = _monsterDetailsBgObj.name;
            _monsterDetailsBaseCloneObj = NGUITools.AddChild(gameObject, _monsterDetailsBaseObj);
            _monsterDetailsBaseCloneObj.name = _monsterDetailsBaseObj.name;

            assetsControl = SingletonBase<AssetsController>.Instance;
        }

        /// <summary>
        /// Activates this object but keeps the background and clones hidden until the data is set.
        /// It moves the shade to the UI layer for the opening fade, then starts StateInit.
        /// </summary>
        public void StartDetailsSet()
        {
            gameObject.SetActive(true);
            backGround.gameObject.SetActive(false);
            _monsterDetailsBgCloneObj.SetActive(false);
            _monsterDetailsBaseCloneObj.SetActive(false);
            GameHelper.SetLayerToAllGameObjects(shadeObject, GameHelper.UILayer);
            State.Push(StateInit);
        }

        StateStack.Result StateInit()
        {
            StateStack.Result result = StateStack.Result.Yield;

            // Phase is raised before StateMonsterLoader is pushed, so when the loader returns this
            // state resumes at phase 1 with the leader's prefab in CachedUnits.
            if (State.Begin)
            {
                PlayTweenWithTagId("ShadeIn", true);
                State.Phase++;

                _requestUnits.Clear();
                AddRequestUnit(_monsterData.DetailsFriend.LeaderMonsterModelId);
                _stateCache.ClearResources();
                State.Push(StateMonsterLoader);
            }
            else if (State.Phase == 1)
            {
                // The assets controller's list is replaced rather than added to, and CachedUnits
                // is emptied so the next load starts fresh.
                _resultMenu.assetsController.MonsterPrefabs.Clear();
                _resultMenu.assetsController.MonsterPrefabs.AddRange(CachedUnits);
                CachedUnits.Clear();
                State.Phase += 1;
            }
            else if (State.Phase == 2)
            {
                // Waits for the ShadeIn tween so the panel is filled and shown only while the
                // shade covers the screen.
                if (isTweenEnd == true)
                {
                    SetData();
                    _friendRequestObj.SetActive(false);
                    backGround.gameObject.SetActive(true);
                    _monsterDetailsBgCloneObj.SetActive(true);
                    _monsterDetailsBaseCloneObj.SetActive(true);
                    _monsterDetailsMainBackButton.SetActive(true);
                    detailsCamera.SetActive(true);
                    fadeCallBack(ActionBack.START);
                    // Phase 3 then waits for this ShadeOut tween to finish.
                    PlayTweenWithTagId("ShadeOut", true);
                    State.Phase += 1;
                }
            }
            else if (State.Phase == 3)
            {
                if (isTweenEnd == true)
                {
                    State.Phase += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Called by ResultMenuDetailsOnClick after the back button's tween finishes.
        /// </summary>
        public void EndDetails()
        {
            State.Push(StateEnd);
        }

        StateStack.Result StateEnd()
        {
            StateStack.Result result = StateStack.Result.Yield;

            if (State.Begin)
            {
                // Moves the shade to the party layer for the closing fade, the reverse of
                // StartDetailsSet.
                GameHelper.SetLayerToAllGameObjects(shadeObject, GameHelper.PartyLayer);
                GameHelper.Log("Shadehogehoge");
                PlayTweenWithTagId("ShadeIn", true);
                State.Phase += 1;
            }
            else if (State.Phase == 1)
            {
                if (isTweenEnd == true)
                {
                    // The monster copy made in MonsterSetSprite is destroyed while the shade
                    // covers the screen, and the reference is cleared so a later open starts
                    // without it.
                    if (_monsterData.DetaileMonsterObj != null)
                    {
                        UnityEngine.Object.DestroyImmediate(_monsterData.DetaileMonsterObj, true);
                        _monsterData.DetaileMonsterObj = null;
                    }
                    _friendRequestObj.SetActive(true);
                    backGround.gameObject.SetActive(false);
                    _monsterDetailsBgCloneObj.SetActive(false);
                    _monsterDetailsBaseCloneObj.SetActive(false);
                    _monsterDetailsMainBackButton.SetActive(false);
                    detailsCamera.SetActive(false);
                    fadeCallBack(ActionBack.END);
                    PlayTweenWithTagId("ShadeOut", true);
                    State.Phase += 1;
                }
            }
            else if (State.Phase == 2)
            {
                if (isTweenEnd == true)
                {
                    // Removes the mask that the back-button tap turned on, then tells the result
                    // menu the detail view has ended.
                    _monsterData.SetMaskDisp(false);
                    SceneResultMenu _resultMenu = GameObject.Find("ResultMenu").GetComponent<SceneResultMenu>();
                    _resultMenu.monsterDetailsEnd();
                    State.Phase += 1;
                }
            }
            return result;
        }
        /// <summary>
        /// Plays every shade tweener whose tag matches, optionally from the start. Each match
        /// clears isTweenEnd; if nothing matches, isTweenEnd keeps its previous value.
        /// </summary>
        private void PlayTweenWithTagId(string tagId, bool reset = false)
        {
            foreach (UITweener uiTweener in shadeTween)
            {
                if (uiTweener.tweenTagId == tagId)
                {
                    if (reset == true)
                    {
                        uiTweener.ResetToBeginning();
                    }
                    isTweenEnd = false;
                    uiTweener.enabled = true;
                    uiTweener.PlayForward();
                }
            }
        }
        /// <summary>
        /// Marks the current shade tween as finished; the waiting state phases poll isTweenEnd.
        /// </summary>
        public void TweenEnd()
        {
            isTweenEnd = true;
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Fills the base clone's labels, icons and gauge from DetailsFriend and creates the
        /// monster copy. It then removes the mask and starts both main-content objects. Nothing
        /// happens unless PowerUpResultFlag is true, and the flag is cleared first, so each setting
        /// yields one fill.
        /// </summary>
        private void SetData()
        {
            if (_monsterData != null && _monsterData.PowerUpResultFlag == true)
            {
                _monsterData.PowerUpResultFlag = false;
                GameObject mainCont = _monsterDetailsBaseCloneObj;

                //モンスター画像
                GameObject sample = null;
                UILabel sampleUILBL = null;
                int aryLength = 0;
                GameObject monsterObj = null;

                GameObject monsterObject = assetsControl.GetMonsterPrefab(_monsterData.DetailsFriend.LeaderMonsterModelId);

                //テクスチャ設定
                _monsterData.MonsterSetSprite(monsterObject);

                //攻撃力
                sample = mainCont.transform.FindChild("AtkFont1").gameObject;
                UILabel atkBLabel = sample.GetComponent<UILabel>();
                atkBLabel.text = _monsterData.DetailsFriend.LeaderAttack.ToString();
                //コスト表示
                sample = mainCont.transform.FindChild("CostFont1").gameObject;
                UILabel costBLabel = sample.GetComponent<UILabel>();
                costBLabel.text = _monsterData.DetailsFriend.LeaderCost.ToString();
                //HP
                sample = mainCont.transform.FindChild("HpFont1").gameObject;
                UILabel hpBLabel = sample.GetComponent<UILabel>();
                hpBLabel.text = _monsterData.DetailsFriend.LeaderHp.ToString();

                //レベルマックス
                sample = mainCont.transform.FindChild("LvMaxFont").gameObject;
                UILabel lvMaxBLabel = sample.GetComponent<UILabel>();
                lvMaxBLabel.text = "/" + _monsterData.DetailsFriend.LeaderMaxLevel.ToString();

                //アシスト時の攻撃力アップ
                if (_monsterData.DetailsFriend.LeaderAttackAddition > 0)
                {
                    sample = mainCont.transform.FindChild("AtkAddFont1").gameObject;
                    sample.SetActive(true);
                    UILabel atkAssistLabel = sample.GetComponent<UILabel>();
                    atkAssistLabel.text = "+" + _monsterData.DetailsFriend.LeaderAttackAddition.ToString();
                }
                else
                {
                    mainCont.transform.FindChild("AtkAddFont1").gameObject.SetActive(false);
                }
                //アシスト時のHP
                if (_monsterData.DetailsFriend.LeaderHpAddition > 0)
                {
                    sample = mainCont.transform.FindChild("HpAddFont1").gameObject;
                    sample.SetActive(true);
                    UILabel hpAssistLabel = sample.GetComponent<UILabel>();
                    hpAssistLabel.text = "+" + _monsterData.DetailsFriend.LeaderHpAddition.ToString();
                }
                else
                {
                    mainCont.transform.FindChild("HpAddFont1").gameObject.SetActive(false);
                }

                //リーダースキル

                //名前
                UILabel skillLabel = mainCont.transform.FindChild("LeaderSkillTitleFont").gameObject.GetComponent<UILabel>();
                // An empty skill name falls back to the text for key MO_95.
                if (_monsterData.DetailsFriend.LeaderSkillName != String.Empty)
                {
                    skillLabel.text = GameData.GetLocalizedText(_monsterData.DetailsFriend.LeaderSkillName);
                }
                else
                {
                    skillLabel.text = GameData.GetLocalizedText("MO_95");
                }

                //アイコン
                aryLength = UpdateLeaderSkillIcon(mainCont, _monsterData.DetailsFriend);

                //テキスト
                skillLabel = mainCont.transform.FindChild("LeaderSkillExpFont").gameObject.GetComponent<UILabel>();
                if (_monsterData.DetailsFriend.LeaderSkillDescription != String.Empty)
                {
                    skillLabel.text = GameData.GetLocalizedLeaderSkillDescription(_monsterData.DetailsFriend.LeaderSkillDescription, _monsterData.DetailsFriend.LeaderSkillEffectValue);
                }
                else
                {
                    skillLabel.text = skillLabel.text = GameData.GetLocalizedText("MO_95");
                }
                // aryLength comes from UpdateLeaderSkillIcon. A longer description is cut to that
                // many characters and the MO_96 text is appended.
                if (skillLabel.text.Length > aryLength)
                {
                    skillLabel.text = skillLabel.text.Substring(0, aryLength);
                    skillLabel.text += GameData.GetLocalizedText("MO_96");
                }

                //タップスキル

                //名前
                mainCont.transform.FindChild("TapSkillTitleFont").gameObject.GetComponent<UILabel>().text = GameData.GetLocalizedText(_monsterData.DetailsFriend.TapSkillName);

                //テキスト
                mainCont.transform.FindChild("TapSkillExpFont").gameObject.GetComponent<UILabel>().text = GameData.GetLocalizedText(_monsterData.DetailsFriend.TapSkillDescription);

                //アイコン
                sample = mainCont.transform.FindChild("Tapicon1").gameObject;
                // Only ids 1 to 9 have a tap icon in ResultMenuData; any other id hides it.
                if (0 < int.Parse(_monsterData.DetailsFriend.TapSkillId) && int.Parse(_monsterData.DetailsFriend.TapSkillId) < 10)
                {
                    sample.SetActive(true);
                    _monsterData.MonsterTapIconSetSprite(sample, _monsterData.DetailsFriend);
                }
                else
                {
                    sample.SetActive(false);
                }

                //属性
                UILocalize monsterType = mainCont.transform.FindChild("TypeFont1").gameObject.GetComponent<UILocalize>();
                gv.MonsterType type = _monsterData.DetailsFriend.LeaderType;
                // Only LeaderType values 1 to 10 are shifted down by one and mapped to a
                // localisation key. Other values keep whatever key the label already had.
                if (1L <= (long)type && (long)type <= 10L)
                {
                    switch ((gv.MonsterType)((long)type - 1))
                    {
                    case gv.MonsterType.None:
                        monsterType.key = "MO_28";
                        break;
                    case gv.MonsterType.Attack:
                        monsterType.key = "MO_29";
                        break;
                    case gv.MonsterType.PhysicalFitness:
                        monsterType.key = "MO_31";
                        break;
                    case gv.MonsterType.combo:
                        monsterType.key = "MO_30";
                        break;
                    case gv.MonsterType.chain:
                        monsterType.key = "MO_68";
                        break;
                    case gv.MonsterType.HpAddition:
                        monsterType.key = "MO_69";
                        break;
                    case gv.MonsterType.AtkAddition:
                        monsterType.key = "MO_70";
                        break;
                    case gv.MonsterType.HpAndAtkAddition:
                        monsterType.key = "MO_71";
                        break;
                    case gv.MonsterType.Ring:
                        monsterType.key = "MO_72";
                        break;
                    case gv.MonsterType.Material:
                        monsterType.key = "MO_73";
                        break;
                    default:
                        break;
                    }
                }
                monsterType.value = GameData.GetLocalizedText(monsterType.key);

                //星
                long i;
                // Turns on StarIcon1 up to the rarity and turns off the rest up to StarIcon8. For
                // example, rarity 3 shows icons 1 to 3 and hides 4 to 8.
                for (i = 1; i < _monsterData.DetailsFriend.LeaderRarity + 1; i++)
                {
                    mainCont.transform.FindChild("StarIcon" + i.ToString()).gameObject.SetActive(true);
                }
                for (; i < 9; i++)
                {
                    mainCont.transform.FindChild("StarIcon" + i.ToString()).gameObject.SetActive(false);
                }

                //モンスターアイコン
                monsterObj = mainCont.transform.FindChild("MonsterIcon").gameObject;
                _monsterData.MonsterIconSetSprite(monsterObj, _monsterData.DetailsFriend);

                //現レベル
                sample = mainCont.transform.FindChild("LvNowFont").gameObject;
                UILabel nowLv = sample.GetComponent<UILabel>();
                nowLv.text = _monsterData.DetailsFriend.LeaderLevel.ToString();
                aryLength = nowLv.text.Length;
                monsterObj = mainCont.transform.FindChild("LvFont").gameObject;
                Vector3 pos = sample.transform.localPosition;
                Vector3 pos2 = monsterObj.transform.localPosition;
                // Puts LvFont 14 pixels per digit left of LvNowFont; for example, level 25 has 2
                // digits, so it sits 28 pixels left.
                pos.x -= (_fontXOfs * aryLength);
                pos2.x = pos.x;
                monsterObj.transform.localPosition = pos2;

                //リーダースキル上昇
                _monsterData.MonsterIconRightSetSprite(mainCont.transform.FindChild("SkillCountIcon").gameObject, _monsterData.DetailsFriend);

                //経験値

                //次のレベルまで
                sample = mainCont.transform.FindChild("ExpFont1").gameObject;
                sample.SetActive(true);
                sample = mainCont.transform.FindChild("MonsterDetailsBg8").gameObject;
                sample.SetActive(true);
                sample = mainCont.transform.FindChild("ExpNowGaugeSlash").gameObject;
                sample.SetActive(true);
                sample = mainCont.transform.FindChild("ExpNowGaugeNum").gameObject;
                sample.SetActive(true);
                sample = mainCont.transform.FindChild("ExpNextGaugeNum").gameObject;
                sample.SetActive(true);
                NguiSimpleNumber nowExp = mainCont.transform.FindChild("ExpNowGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
                NguiSimpleNumber nextExp = mainCont.transform.FindChild("ExpNextGaugeNum/NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
                nowExp.Digits = 9;
                nextExp.Digits = 9;
                nowExp.Value = (int)_monsterData.DetailsFriend.LeaderExperience;
                // At or above max level, the next-exp figure shows the current experience instead
                // of the next threshold.
                if (_monsterData.DetailsFriend.LeaderLevel >= _monsterData.DetailsFriend.LeaderMaxLevel)
                {
                    nextExp.Value = (int)_monsterData.DetailsFriend.LeaderExperience;
                }
                else
                {
                    nextExp.Value = (int)_monsterData.DetailsFriend.LeaderNextExperience;
                }

                //ネクストレベルまで
                sample = mainCont.transform.FindChild("ExpNextNumFont").gameObject;
                sample.SetActive(true);
                sampleUILBL = sample.GetComponent<UILabel>();
                // At exactly max level the remaining exp shows 0; otherwise it is next minus
                // current, for example 1200 - 300 = 900.
                if (_monsterData.DetailsFriend.LeaderLevel == _monsterData.DetailsFriend.LeaderMaxLevel)
                {
                    sampleUILBL.text = 0.ToString();
                }
                else
                {
                    sampleUILBL.text = ((long)(_monsterData.DetailsFriend.LeaderNextExperience - _monsterData.DetailsFriend.LeaderExperience)).ToString();
                }
                aryLength = sampleUILBL.text.Length;
                monsterObj = mainCont.transform.FindChild("ExpNextFont").gameObject;
                pos = sample.transform.localPosition;
                pos2 = monsterObj.transform.localPosition;
                // Moves ExpNextFont left by 14 pixels per digit of the remaining-exp text, for
                // example 3 digits gives 42 pixels.
                pos.x -= (_fontXOfs * aryLength);
                pos2.x = pos.x;
                monsterObj.transform.localPosition = pos2;

                //ゲージ
                sample = mainCont.transform.FindChild("Gauge").gameObject;
                sample.SetActive(true);
                ExpGauge expGauge = sample.GetComponent<ExpGauge>();
                // Zero exp gives start 1 and end 0, and max level gives 99.9 to 100. Otherwise
                // both are set to exp as a percent of next, and start is then lowered by 0.1; for
                // example, 300 of 1200 gives 25, so start is 24.9.
                if (_monsterData.DetailsFriend.LeaderExperience == 0)
                {
                    expGauge.StartGauge = 1;
                    expGauge.EndGauge = 0;
                }
                else if (_monsterData.DetailsFriend.LeaderLevel == _monsterData.DetailsFriend.LeaderMaxLevel)
                {
                    expGauge.StartGauge = 99.9f;
                    expGauge.EndGauge = 100;
                }
                else
                {
                    expGauge.StartGauge = expGauge.EndGauge = (float)((double)_monsterData.DetailsFriend.LeaderExperience / ((double)_monsterData.DetailsFriend.LeaderNextExperience / (double)100));
                    expGauge.StartGauge-= 0.1f;
                }

                //ゲージ中央
                sample = mainCont.transform.FindChild("MonsterNumberFont").gameObject;
                sampleUILBL = sample.GetComponent<UILabel>();
                // Zero-pads the library index to four digits, for example 7 becomes "0007".
                sampleUILBL.text = string.Format("{0:D4}", (int)_monsterData.DetailsFriend.LibraryIndex);

                //モンスター名タイトル
                sample = mainCont.transform.FindChild("MonsterNameFont1").gameObject;
                sampleUILBL = sample.GetComponent<UILabel>();
                sampleUILBL.text = GameData.GetLocalizedText(_monsterData.DetailsFriend.LeaderName);

                _monsterData.SetMaskDisp(false);
                _monsterDetailsMainContentObj.GetComponent<ResultMenuMainContent>().StartMainContent();
                _monsterDetailsMainBackBtnObj.GetComponent<ResultMenuMainContent>().StartMainContent();
            }
        }

        /// <summary>
        /// Sets the skill icon's root, title, text, position, line limit (2) and character limit
        /// (84), then redraws it. A null leader leaves both texts empty. It returns the part count
        /// the icon computes for the text, which SetData uses as the description cut length.
        /// </summary>
        private int UpdateLeaderSkillIcon(GameObject parent_obj, OtherUser leader)
        {
            LeaderSkillDialogIconInfo leaderSkill = parent_obj.transform.FindChild("LeaderSkillDialogIcon").GetComponent<LeaderSkillDialogIconInfo>();

            leaderSkill.GoRoot = _rootObj;

            if (leader != null)
            {
                if (leader.LeaderSkillName != String.Empty)
                {
                    leaderSkill.LeaderSkillTitleText = GameData.GetLocalizedText(leader.LeaderSkillName);
                }
                else
                {
                    leaderSkill.LeaderSkillTitleText = String.Empty;
                }
                if (leader.LeaderSkillDescription != String.Empty)
                {
                    leaderSkill.LeaderSkillText = GameData.GetLocalizedLeaderSkillDescription(leader.LeaderSkillDescription, leader.LeaderSkillEffectValue);
                }
                else
                {
                    leaderSkill.LeaderSkillText = GameData.GetLocalizedText("MO_95");
                }
            }
            else
            {
                // Both texts are emptied when there is no leader, so the icon shows no skill.
                leaderSkill.LeaderSkillText = leaderSkill.LeaderSkillTitleText = string.Empty;
            }

            leaderSkill.IconPos = _leaderSkillIconPos;
            leaderSkill.LeaderSkillMaxLine = _leaderSkillLineMax;
            leaderSkill.LeaderSkillMaxDispNum = _leaderSkillExpMax;
            leaderSkill.Invalidate();
            leaderSkill.IconUpdate();

            return leaderSkill.GetLeaderSkillTextPartNum(leaderSkill.LeaderSkillText, _leaderSkillExpMax);
        }
    }
}
