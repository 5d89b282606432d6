/*
 * Builds the raid menu's boss info panels and small popup handlers around one shared RaidMenuData
 * object, which each component finds by name. Each boss panel caches RaidMenuData in Awake and the
 * AssetsController singleton in Start. On the first Update where RaidMenuData.ShowBossFlag is
 * false, the panel sets the flag and fills its info plate once: name, level, summoner, HP gauge
 * and HP text, a timer or status fields, and a spawned monster model. Boss data comes from
 * RaidInfo indexed by SelectRaidMonster, or from CheckInfoRaidResponse.Result when a serialized
 * mode field is non-zero. The Warning classes and the bingo button open or close popups by name
 * through SceneRaidMenu.WarningDisp.
 */
using System;
using System.Linq;
using UnityEngine;
using MiniJSON;
using Dalledex.Engine;

namespace Dalledex.Raid
{
#region Class
    /// <summary>
    /// Fills the challenge plate from RaidInfo[SelectRaidMonster] and picks one of two attack
    /// buttons from the ticket count. The end time comes from the shared SummonLastTime, not from
    /// the boss entry's own LastTime.
    /// </summary>
    public class ShowFirstRaidBoss : MonoBehaviour
    {
        /// <summary>
        /// Set in Start. Boss runs from Update, which Unity only calls after Start, so this is
        /// always assigned before GetMonsterPrefab is called on it.
        /// </summary>
        private AssetsController assetsControl;
        /// <summary>
        /// Holds the prefab returned by GetMonsterPrefab, not the spawned copy. The spawned
        /// instance is kept on RaidMenuData.DetaileMonsterObj.
        /// </summary>
        private GameObject monsObj;

        /// <summary>レイド用データ</summary>
        private RaidMenuData _raidmenuData;
        /// <summary>
        /// Assigned inside Boss just before SetGaugeBar. SetGaugeBar reads this field instead of
        /// taking the sprite as a parameter, so the assignment must come first.
        /// </summary>
        private UISprite Gauge;

        /// <summary>
        /// 設定
        /// </summary>
        private void Awake()
        {
            // Found by GameObject name in Awake, so it is ready before any Update. If no object
            // named RaidMenuData exists, GetComponent is called on null and throws, and the panel
            // never builds.
            _raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
           
        }

        /// <summary>
        /// シーンのデータをインスタンス化を入れていく
        /// </summary>
        private void Start()
        {
            assetsControl = AssetsController.Instance;
        }

        /// <summary>
        /// ボス戦１体目
        /// </summary>
        private void Boss()
        {
            // Index into RaidInfo. It must be within the list's range, or every RaidInfo[select]
            // access below throws.
            int select = _raidmenuData.SelectRaidMonster;
            
            GameObject obj = gameObject;
            // FindChild looks up a child by name. A missing name returns null, and the .gameObject
            // access then throws, so these names must match the prefab.
            GameObject fullBtn    = obj.transform.FindChild("FullAttackBtn").gameObject;
            GameObject nonFullBtn = obj.transform.FindChild("NonFullAttackBtn").gameObject;

            // Exactly one of the two buttons is active. Three or more tickets show FullAttackBtn;
            // anything less shows NonFullAttackBtn. For example, TicketNum 2 activates only
            // NonFullAttackBtn.
            if(3L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
            {
                fullBtn.SetActive(true);
                nonFullBtn.SetActive(false);
            }
            else
            {
                fullBtn.SetActive(false);
                nonFullBtn.SetActive(true);
            }
            

            // The labels, gauge, HP text and timer below are all children of this plate, so their
            // lookups depend on its hierarchy.
            GameObject challengeInfoPlate = obj.transform.FindChild("RaidChallengeInfoPlate").gameObject;      //ボス戦挑戦情報欄

            //モンスター名
            UILabel bossName = challengeInfoPlate.transform.FindChild("BossNameFont").GetComponent<UILabel>();
            bossName.text = _raidmenuData.RaidInfo[select].Name;

            //モンスターレベル
            UILabel bossLv = challengeInfoPlate.transform.FindChild("BossLevelFont").GetComponent<UILabel>();
            // Level is shown with a fixed prefix, so level 35 is displayed as LV.35.
            bossLv.text = "LV." + _raidmenuData.RaidInfo[select].Level.ToString();

            //召喚プレイヤー名
            UILabel summonPlayer = challengeInfoPlate.transform.FindChild("SummonPlayerFont").GetComponent<UILabel>();
            summonPlayer.text = _raidmenuData.RaidInfo[select].SummonerName;

            //モンスターHP
            long bossHPMax = _raidmenuData.RaidInfo[select].MaxHp;//最大HP
            long bossHP  = _raidmenuData.RaidInfo[select].Hp;//現在のHP

            Gauge = challengeInfoPlate.transform.FindChild("GaugeBar").GetComponent<UISprite>();
            // Max HP is passed first and current HP second. A max HP of zero makes the integer
            // division in SetGaugeBar throw.
            SetGaugeBar(bossHPMax, bossHP);

            NumberOfSprites text = challengeInfoPlate.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
            // Shown as current over max with no formatting, for example 250/1000.
            text.text = bossHP.ToString() + "/" + bossHPMax.ToString();

            //ボスの情報を取得
            RaidFirstInfoPlate raidInfoPlate = challengeInfoPlate.GetComponent<RaidFirstInfoPlate>();

            // Now is shifted nine hours from UTC before the subtraction. The remaining time only
            // comes out right if SummonLastTime is expressed on the same shifted clock.
            DateTime lDateTime = DateTime.UtcNow.AddHours(9d);

            string _nowDate = lDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            // Formatting to whole seconds and parsing back drops the fractional part, so the
            // difference below is measured from a second-aligned now.
            DateTime _nowDateTime = DateTime.Parse(_nowDate);

            DateTime _endTime = _raidmenuData.SummonLastTime;

            // Positive while the end time is ahead, zero at the end time, and negative once it has
            // passed.
            TimeSpan nowtime = _endTime - _nowDateTime;

            // The cast truncates toward zero, so 90.7 seconds becomes 90, and -0.5 seconds becomes
            // 0.
            raidInfoPlate.sec       = (long)nowtime.TotalSeconds;//モンスターの残り時間
            raidInfoPlate.raidStatus = (long)_raidmenuData.RaidInfo[select].SummonStatus;//ボスの行動状態

            //ボスのスプライトを取り出す

            monsObj = assetsControl.GetMonsterPrefab(_raidmenuData.RaidInfo[select].MonsterModelId);

            // A null prefab skips spawning entirely, leaving DetaileMonsterObj as it was.
            if ( monsObj != null ) {
                MonsterSetSprite( _raidmenuData, monsObj);
            }
           
        }
        /// <summary>
        /// //ボスの体力の減り具合を表現する
        /// </summary>
        void SetGaugeBar(long baseHP, long nowHP)
        {
            // Multiplying before dividing keeps precision in integer math. With max 1000 and
            // current 250, the width is 310 * 250 / 1000 = 77; at full HP it is 310. A baseHP of
            // zero throws DivideByZeroException, and a current HP above max gives a width above
            // 310.
            long bossHP = (long)310 * (long)nowHP / (long)baseHP; //ボスの現在のHP / 管理表に乗ってるボスの最大HP
            UIRect widget = Gauge.GetComponent<UIRect>();

            // The position is saved before SetRect and written back after it, so the call leaves
            // only the width and the fixed height of 16 changed, not where the bar sits.
            Vector3 pos = widget.transform.localPosition;
            widget.SetRect(0, 0, bossHP, 16);
            widget.transform.localPosition = pos;
        }


        /// <summary>
        /// ボスの画像を表示する
        /// </summary>
        public void MonsterSetSprite(RaidMenuData data, GameObject monster)
        {
            if(monster != null)
            {
                // Instantiated without a parent, so the localPosition set next is also its world
                // position. The new instance replaces whatever DetaileMonsterObj held.
                data.DetaileMonsterObj = Instantiate(monster) as GameObject;
                data.DetaileMonsterObj.transform.localPosition = new Vector3((float)-2.0f, 0.5f, 0f);
            
                PLBtlUnit actor = data.DetaileMonsterObj.GetComponent<PLBtlUnit>();
                // Kinematic, so the 2D physics simulation does not move or drop the displayed
                // model.
                actor.rigidbody2D.isKinematic = true;
                actor.IsStandalone = true;
                actor.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                // The scale comes from RaidMenuData, so every panel that spawns a model uses the
                // same shared value.
                actor.Scale = data.MonsterScale;
            }
            else
            {
                // Reached only when null is passed in. The callers in this class check for null
                // first, so from them this branch does not run.
                data.DetaileMonsterObj = null;
            }
        }

        private void Update()
        {
            // ShowBossFlag lives on the shared RaidMenuData, so whichever component sees it false
            // first builds its panel. Setting it before calling Boss stops later frames from
            // rebuilding, even if Boss throws; the panel is rebuilt only after the flag goes back
            // to false.
            if(!_raidmenuData.ShowBossFlag) {
                _raidmenuData.ShowBossFlag = true;
                Boss();
            }
        }
    }
    /// <summary>
    /// Handles the bingo bonus button. A click plays a scale tween, and when the tween finishes,
    /// the BingoInfoWindow popup opens.
    /// </summary>
    public class ShowRaidBingo : MonoBehaviour
    {
        /// <summary>レイド用データ</summary>
        private RaidMenuData _raidmenuData;

        /// <summary>
        /// Sound effect name passed to SePlay when the popup opens. It stays null unless set in the
        /// inspector.
        /// </summary>
        [SerializeField] private string    _seName  = null;   

        /// <summary>
        /// 設定
        /// </summary>
        private void Awake()
        {
            // Needed before either click handler runs, since both dereference it without a null
            // check.
            _raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
        }

        /// <summary>
        /// シーンのデータをインスタンス化を入れていく
        /// </summary>
        private void Start()
        {
            
        }

        private void Update()
        {

        }

        /// <summary>
        /// ボーナス情報表示用のボタンが押されたときの処理
        /// </summary>
        public void BtnClickAnim() {
            // With an empty BingoDetailList, nothing animates and no popup opens; only the count
            // is logged.
            if(_raidmenuData.BingoDetailList.Count != 0) {
                _raidmenuData.BingoInfoUpdateFlag = true;
                // SetBtnClickAnime returns the tween to use. Resetting before Play makes every
                // click replay the animation from its start.
                TweenScale scaleTween = _raidmenuData.SetBtnClickAnime(gameObject);
                scaleTween.ResetToBeginning();
                scaleTween.Play();
                // BingoBtnClick is hooked to the tween's finish event, so the popup opens only
                // after the animation completes.
                EventDelegate.Add(scaleTween.onFinished, new EventDelegate.Callback(BingoBtnClick));
            }
            else
            {
                GameHelper.Log("エラー：ビンゴリストの数が" + _raidmenuData.BingoDetailList.Count );
            }
        }

        /// <summary>
        /// ビンゴ情報表示用のボタンが押されたときの処理
        /// </summary>
        public void BingoBtnClick() {
            _raidmenuData.SetMaskDisp(false);
            _raidmenuData.SePlay(this._seName);
            // The update flag is also set here, so it is true even when BingoBtnClick is called
            // directly, without going through BtnClickAnim.
            _raidmenuData.BingoInfoUpdateFlag = true;

            // Looked up by name on every click rather than cached. It throws if no RaidMenu object
            // with a SceneRaidMenu component exists.
            SceneRaidMenu sceneRaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();//ポップアップ表示
            // Passing true opens the popup named by the second argument. The Warning classes below
            // pass false with their own names to close theirs.
            sceneRaidMenu.WarningDisp(true, "BingoInfoWindow", string.Empty);
        }
    }

    /// <summary>
    /// Fills the challenge plate and shows one of several attack button sets, chosen by ticket
    /// count and whether this is the player's first raid. The serialized mode picks RaidInfo or
    /// CheckInfoRaidResponse.Result as the boss data source.
    /// </summary>
    public class ShowRaidBoss : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, before any Update can call Boss or AfterBoss.
        /// </summary>
        private AssetsController assetsControl;
        private GameObject monsObj;

        /// <summary>レイド用データ</summary>
        private RaidMenuData _raidmenuData;
        /// <summary>
        /// Assigned in Boss and AfterBoss before SetGaugeBar reads it.
        /// </summary>
        private UISprite Gauge;

        /// <summary> 0が初めてのレイド、1が初期に戦うボス２体以上 </summary>
        [SerializeField] private int _challengemode = 0;

        /// <summary>
        /// 設定
        /// </summary>
        private void Awake()
        {
            _raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
        }

        /// <summary>
        /// シーンのデータをインスタンス化を入れていく
        /// </summary>
        private void Start()
        {
            assetsControl = AssetsController.Instance;
        }

        private void Update()
        {
            // Same shared-flag guard as the other panels: one build per time the flag is false,
            // claimed before the build starts.
            if(!_raidmenuData.ShowBossFlag) {
                _raidmenuData.ShowBossFlag = true;

                // Mode 0 reads RaidInfo[SelectRaidMonster]; any other value reads
                // CheckInfoRaidResponse.Result.
                if(_challengemode == 0) {
                    Boss();
                }
                else {
                    AfterBoss();
                }
            }
        }


        /// <summary>
        /// ボス戦１体目
        /// </summary>
        private void Boss()
        {
            GameObject obj = gameObject;
            GameObject fullBtn      = obj.transform.FindChild("FullAttackBtn").gameObject;
            GameObject nonFullBtn   = obj.transform.FindChild("NonFullAttackBtn").gameObject;
            GameObject normalBtn    = obj.transform.FindChild("NormalAttackBtn").gameObject;
            // Seven buttons are looked up, and every branch below sets all seven. No earlier
            // active state from the prefab or a previous build can carry over.
            GameObject noTicketBtn  = obj.transform.FindChild("NoTicket").gameObject;

            GameObject firstFullBtn    = obj.transform.FindChild("FirstFullAttackBtn").gameObject;
            GameObject firstNonFullBtn = obj.transform.FindChild("FirstNonFullAttackBtn").gameObject;
            GameObject firstNormalBtn  = obj.transform.FindChild("FirstNormalAttackBtn").gameObject;

            // In the first raid, only the three First buttons are used and the regular set stays
            // hidden. FirstNormalAttackBtn is shown in both ticket cases.
            if(Director.GameData.RaidData.IsFirstRaid)
            {
                // The first raid needs 3 tickets for the full button, while later raids need 4.
                if (3L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
                {
                    firstFullBtn.SetActive(true);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(true);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(false);
                    noTicketBtn.SetActive(false);
                }
                else
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(true);
                    firstNormalBtn.SetActive(true);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(false);
                    noTicketBtn.SetActive(false);
                }
            }
            else
            {
                // Trace for a later raid: 5 tickets show FullAttackBtn and NormalAttackBtn; 2 show
                // NonFullAttackBtn and NormalAttackBtn; 0 or a negative count shows only NoTicket.
                if(4L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(false);
                    fullBtn.SetActive(true);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(true);
                    noTicketBtn.SetActive(false);
                }
                else if(1L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(false);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(true);
                    normalBtn.SetActive(true);
                    noTicketBtn.SetActive(false);
                }
                else
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(false);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(false);
                    noTicketBtn.SetActive(true);
                }
            }


            // Read only after the buttons are set, since button choice depends on ticket data, not
            // on which boss is selected.
            int select = _raidmenuData.SelectRaidMonster;

            
            GameObject challengeInfoPlate = obj.transform.FindChild("RaidChallengeInfoPlate").gameObject;      //ボス戦挑戦情報欄

            //モンスター名
            UILabel bossName = challengeInfoPlate.transform.FindChild("BossNameFont").GetComponent<UILabel>();
            // From here on every boss field comes from RaidInfo[select], so select must index a
            // valid entry.
            bossName.text = _raidmenuData.RaidInfo[select].Name;

            //モンスターレベル
            UILabel bossLv = challengeInfoPlate.transform.FindChild("BossLevelFont").GetComponent<UILabel>();
            bossLv.text = "LV." + _raidmenuData.RaidInfo[select].Level.ToString();

            //召喚プレイヤー名
            UILabel summonPlayer = challengeInfoPlate.transform.FindChild("SummonPlayerFont").GetComponent<UILabel>();
            summonPlayer.text = _raidmenuData.RaidInfo[select].SummonerName;

            //モンスターHP
            long bossHPMax = _raidmenuData.RaidInfo[select].MaxHp;//最大HP
            long bossHP  = _raidmenuData.RaidInfo[select].Hp;//現在のHP

            Gauge = challengeInfoPlate.transform.FindChild("GaugeBar").GetComponent<UISprite>();
            // A MaxHp of zero in the selected entry makes SetGaugeBar throw before the HP text is
            // written.
            SetGaugeBar(bossHPMax, bossHP);

            NumberOfSprites text = challengeInfoPlate.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
            text.text = bossHP.ToString() + "/" + bossHPMax.ToString();

            //ボスの情報を取得
            RaidInfoPlate raidInfoPlate = challengeInfoPlate.GetComponent<RaidInfoPlate>();

            // Same nine-hour shift as the other timers. The end time here is the selected boss's
            // own LastTime rather than the shared SummonLastTime.
            DateTime lDateTime = DateTime.UtcNow.AddHours(9d);

            string _nowDate = lDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            // The round trip through a seconds-precision string drops fractional seconds from now.
            DateTime _nowDateTime = DateTime.Parse(_nowDate);

            DateTime _endTime = _raidmenuData.RaidInfo[select].LastTime;

            TimeSpan nowtime = _endTime - _nowDateTime;

            // Truncated toward zero. A boss whose LastTime has passed gives a negative value.
            raidInfoPlate.sec       = (long)nowtime.TotalSeconds;                           //モンスターの残り時間
            raidInfoPlate.raidStatus = (long)_raidmenuData.RaidInfo[select].SummonStatus;   //ボスの行動状態

            //ボスのスプライトを取り出す

            monsObj = assetsControl.GetMonsterPrefab(_raidmenuData.RaidInfo[select].MonsterModelId);

            // Without a prefab for MonsterModelId, the panel shows text and gauge but no model.
            if ( monsObj != null ) {
                MonsterSetSprite( _raidmenuData, monsObj);
            }
           
        }

        /// <summary>
        /// ボス戦２体目以降
        /// </summary>
        private void AfterBoss()
        {
            // The button logic repeats Boss exactly, thresholds included; only the source of the
            // boss data differs.
            GameObject obj = gameObject;
            GameObject fullBtn    = obj.transform.FindChild("FullAttackBtn").gameObject;
            GameObject nonFullBtn = obj.transform.FindChild("NonFullAttackBtn").gameObject;
            GameObject normalBtn = obj.transform.FindChild("NormalAttackBtn").gameObject;
            GameObject noTicketBtn = obj.transform.FindChild("NoTicket").gameObject;

            GameObject firstFullBtn = obj.transform.FindChild("FirstFullAttackBtn").gameObject;
            GameObject firstNonFullBtn = obj.transform.FindChild("FirstNonFullAttackBtn").gameObject;
            GameObject firstNormalBtn = obj.transform.FindChild("FirstNormalAttackBtn").gameObject;

            if(Director.GameData.RaidData.IsFirstRaid)
            {
                // First raid: 3 or more tickets show FirstFullAttackBtn, fewer show
                // FirstNonFullAttackBtn, and FirstNormalAttackBtn is on either way.
                if (3L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
                {
                    firstFullBtn.SetActive(true);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(true);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(false);
                    noTicketBtn.SetActive(false);
                }
                else
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(true);
                    firstNormalBtn.SetActive(true);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(false);
                    noTicketBtn.SetActive(false);
                }
            }
            else
            {
                // Later raids: 4 or more, 1 to 3, and 0 or fewer give the full, non-full and
                // no-ticket sets, as in Boss.
                if (4L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(false);
                    fullBtn.SetActive(true);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(true);
                    noTicketBtn.SetActive(false);
                }
                else if (1L <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(false);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(true);
                    normalBtn.SetActive(true);
                    noTicketBtn.SetActive(false);
                }
                else
                {
                    firstFullBtn.SetActive(false);
                    firstNonFullBtn.SetActive(false);
                    firstNormalBtn.SetActive(false);
                    fullBtn.SetActive(false);
                    nonFullBtn.SetActive(false);
                    normalBtn.SetActive(false);
                    noTicketBtn.SetActive(true);
                }
            }
            
            GameObject challengeInfoPlate = obj.transform.FindChild("RaidChallengeInfoPlate").gameObject;      //ボス戦挑戦情報欄

            //モンスター名
            UILabel bossName = challengeInfoPlate.transform.FindChild("BossNameFont").GetComponent<UILabel>();
            // Every boss field in this path comes from the single CheckInfoRaidResponse.Result, so
            // SelectRaidMonster is never read here.
            bossName.text = _raidmenuData.CheckInfoRaidResponse.Result.Name;

            //モンスターレベル
            UILabel bossLv = challengeInfoPlate.transform.FindChild("BossLevelFont").GetComponent<UILabel>();
            bossLv.text = "LV." + _raidmenuData.CheckInfoRaidResponse.Result.Level.ToString();

            //召喚プレイヤー名
            UILabel summonPlayer = challengeInfoPlate.transform.FindChild("SummonPlayerFont").GetComponent<UILabel>();
            summonPlayer.text = _raidmenuData.CheckInfoRaidResponse.Result.SummonerName;

            //モンスターHP
            long bossHPMax = _raidmenuData.CheckInfoRaidResponse.Result.MaxHp;//最大HP
            long bossHP  = _raidmenuData.CheckInfoRaidResponse.Result.Hp;//現在のHP

            Gauge = challengeInfoPlate.transform.FindChild("GaugeBar").GetComponent<UISprite>();
            // Result.MaxHp must be non-zero, or the gauge width division throws.
            SetGaugeBar(bossHPMax, bossHP);

            NumberOfSprites text = challengeInfoPlate.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
            text.text = bossHP.ToString() + "/" + bossHPMax.ToString();

            //ボスの情報を取得
            RaidInfoPlate raidInfoPlate = challengeInfoPlate.GetComponent<RaidInfoPlate>();

            DateTime lDateTime = DateTime.UtcNow.AddHours(9d);

            string _nowDate = lDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime _nowDateTime = DateTime.Parse(_nowDate);

            // The end time is Result.LastTime. It is compared against the same nine-hour-shifted
            // now as in Boss.
            DateTime _endTime = _raidmenuData.CheckInfoRaidResponse.Result.LastTime;

            TimeSpan nowtime = _endTime - _nowDateTime;

            // Whole seconds left, truncated toward zero. The value is negative after the end time.
            raidInfoPlate.sec       = (long)nowtime.TotalSeconds;//モンスターの残り時間
            raidInfoPlate.raidStatus = (long)_raidmenuData.CheckInfoRaidResponse.Result.SummonStatus;//ボスの行動状態

            //ボスのスプライトを取り出す

            monsObj = assetsControl.GetMonsterPrefab(_raidmenuData.CheckInfoRaidResponse.Result.MonsterModelId);

            if ( monsObj != null ) {
                MonsterSetSprite( _raidmenuData, monsObj);
            }
           
        }

        /// <summary>
        /// //ボスの体力の減り具合を表現する
        /// </summary>
        void SetGaugeBar(long baseHP, long nowHP)
        {
            // Small HP values can round down to an empty bar before HP reaches zero. With max 1200
            // and current 1, 310 * 1 / 1200 = 0; with current 1199 the width is 309.
            long bossHP = (long)310 * (long)nowHP / (long)baseHP; //ボスの現在のHP / 管理表に乗ってるボスの最大HP
            UIRect widget = Gauge.GetComponent<UIRect>();

            Vector3 pos = widget.transform.localPosition;
            // The height stays at 16; only the width tracks HP.
            widget.SetRect(0, 0, bossHP, 16);
            widget.transform.localPosition = pos;
        }


        /// <summary>
        /// ボスの画像を表示する
        /// </summary>
        public void MonsterSetSprite(RaidMenuData data, GameObject monster)
        {
            if(monster != null)
            {
                // The spawned copy is stored on the shared RaidMenuData, not on this component.
                data.DetaileMonsterObj = Instantiate(monster) as GameObject;
                data.DetaileMonsterObj.transform.localPosition = new Vector3((float)-2.0f, 0.5f, 0f);
            
                PLBtlUnit actor = data.DetaileMonsterObj.GetComponent<PLBtlUnit>();
                actor.rigidbody2D.isKinematic = true;
                actor.IsStandalone = true;
                actor.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                actor.Scale = data.MonsterScale;
            }
            else
            {
                data.DetaileMonsterObj = null;
            }
        }
    }


    /// <summary>
    /// Fills the summon info plate for RaidInfo[SelectRaidMonster]. The timer comes straight from
    /// the entry's LimitTime span, and no attack buttons or status values are set here.
    /// </summary>
    public class ShowRaidSummonBoss : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, before Update can call Boss.
        /// </summary>
        private AssetsController assetsControl;
        private GameObject monsObj;

        /// <summary>レイド用データ</summary>
        private RaidMenuData _raidmenuData;
        /// <summary>
        /// Assigned in Boss before SetGaugeBar reads it.
        /// </summary>
        private UISprite Gauge;

        /// <summary>
        /// 設定
        /// </summary>
        private void Awake()
        {
            _raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
        }

        /// <summary>
        /// シーンのデータをインスタンス化を入れていく
        /// </summary>
        private void Start()
        {
            assetsControl = AssetsController.Instance;
        }

        /// <summary>
        /// ボス戦１体目
        /// </summary>
        private void Boss()
        {
            int select = _raidmenuData.SelectRaidMonster;
            
            GameObject obj = gameObject;

            // Uses the RaidSummonInfoPlate child, so the child names below are looked up under
            // that plate.
            GameObject challengeInfoPlate = obj.transform.FindChild("RaidSummonInfoPlate").gameObject;      //ボス戦挑戦情報欄

            //モンスター名
            UILabel bossName = challengeInfoPlate.transform.FindChild("BossNameFont").GetComponent<UILabel>();
            bossName.text = _raidmenuData.RaidInfo[select].Name;

            //モンスターレベル
            UILabel bossLv = challengeInfoPlate.transform.FindChild("BossLevelFont").GetComponent<UILabel>();
            bossLv.text = "LV." + _raidmenuData.RaidInfo[select].Level.ToString();

            //召喚プレイヤー名
            UILabel summonPlayer = challengeInfoPlate.transform.FindChild("SummonPlayerFont").GetComponent<UILabel>();
            summonPlayer.text = _raidmenuData.RaidInfo[select].SummonerName;

            //モンスターHP
            long bossHPMax = _raidmenuData.RaidInfo[select].MaxHp;//最大HP
            long bossHP  = _raidmenuData.RaidInfo[select].Hp;//現在のHP

            Gauge = challengeInfoPlate.transform.FindChild("GaugeBar").GetComponent<UISprite>();
            // A zero MaxHp in the selected entry throws inside SetGaugeBar.
            SetGaugeBar(bossHPMax, bossHP);

            NumberOfSprites text = challengeInfoPlate.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
            text.text = bossHP.ToString() + "/" + bossHPMax.ToString();

            //ボスの情報を取得
            RaidInfoSummonPlate raidInfoPlate = challengeInfoPlate.GetComponent<RaidInfoSummonPlate>();

            // 残り時間が長すぎて、intの上限を超えてしまいエラーになる。
            Int64 remainTime = (Int64)_raidmenuData.RaidInfo[select].LimitTime.TotalSeconds;
            // TotalSeconds is a double and the cast truncates it, so a span of 90 minutes 30.9
            // seconds becomes 5430.
            raidInfoPlate.sec = remainTime;//モンスターの残り時間

            //ボスのスプライトを取り出す

            monsObj = assetsControl.GetMonsterPrefab(_raidmenuData.RaidInfo[select].MonsterModelId);

            // No model is spawned when GetMonsterPrefab returns null.
            if ( monsObj != null ) {
                MonsterSetSprite( _raidmenuData, monsObj);
            }
           
        }
        /// <summary>
        /// //ボスの体力の減り具合を表現する
        /// </summary>
        void SetGaugeBar(long baseHP, long nowHP)
        {
            // Same 310-pixel scaling as the other panels. For example, max 500 and current 100
            // give 310 * 100 / 500 = 62.
            long bossHP = (long)310 * (long)nowHP / (long)baseHP; //ボスの現在のHP / 管理表に乗ってるボスの最大HP
            UIRect widget = Gauge.GetComponent<UIRect>();

            Vector3 pos = widget.transform.localPosition;
            // Only the size changes; the saved position is restored on the next line.
            widget.SetRect(0, 0, bossHP, 16);
            widget.transform.localPosition = pos;
        }


        /// <summary>
        /// ボスの画像を表示する
        /// </summary>
        public void MonsterSetSprite(RaidMenuData data, GameObject monster)
        {
            if(monster != null)
            {
                data.DetaileMonsterObj = Instantiate(monster) as GameObject;
                // Placed at x 0 and y 0.4, centered, unlike the challenge and result panels, which
                // shift the model to x -2.
                data.DetaileMonsterObj.transform.localPosition = new Vector3(0f, 0.4f, 0f);
            
                PLBtlUnit actor = data.DetaileMonsterObj.GetComponent<PLBtlUnit>();
                actor.rigidbody2D.isKinematic = true;
                actor.IsStandalone = true;
                actor.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                actor.Scale = data.MonsterScale;
            }
            else
            {
                data.DetaileMonsterObj = null;
            }
        }

        private void Update()
        {
            // One build per time the shared flag is false; the flag is claimed before Boss runs.
            if(!_raidmenuData.ShowBossFlag) {
                _raidmenuData.ShowBossFlag = true;
                Boss();
            }
            
        }
    }
    /// <summary>
    /// Fills the result plate with the boss's summon status and alive status instead of a timer.
    /// _resultmode 0 reads RaidInfo[SelectRaidMonster]; any other value reads
    /// CheckInfoRaidResponse.Result.
    /// </summary>
    public class ShowResultRaidBoss : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, before Update can call Boss or AfterBoss.
        /// </summary>
        private AssetsController assetsControl;
        private GameObject monsObj;

        /// <summary>レイド用データ</summary>
        private RaidMenuData _raidmenuData;
        /// <summary>
        /// Assigned in Boss and AfterBoss before SetGaugeBar reads it.
        /// </summary>
        private UISprite Gauge;
        
        /// <summary> 0が終了後 1が出陣後 </summary>
        [SerializeField] private int _resultmode = 0;

        /// <summary>
        /// 設定
        /// </summary>
        private void Awake()
        {
            _raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
        }

        /// <summary>
        /// シーンのデータをインスタンス化を入れていく
        /// </summary>
        private void Start()
        {
            assetsControl = AssetsController.Instance;
        }

        /// <summary>
        /// 所得したボスの情報を並べる
        /// </summary>
        private void Update()
        {
            if(!_raidmenuData.ShowBossFlag) {
                // The flag is shared with the other panels, so only one build happens until it is
                // cleared again.
                _raidmenuData.ShowBossFlag = true;
                // 撃破後、死亡時
                if(_resultmode == 0) {
                    Boss();
                }
                // 出陣後、生存時
                else {
                    AfterBoss();
                }
            }
            
        }


        /// <summary>
        /// ボス戦１体目
        /// </summary>
        private void Boss()
        {
            int select = _raidmenuData.SelectRaidMonster;
            
            GameObject obj = gameObject;

            // Uses the RaidResultInfoPlate child and no attack buttons.
            GameObject challengeInfoPlate = obj.transform.FindChild("RaidResultInfoPlate").gameObject;      //ボス戦挑戦情報欄

            //モンスター名
            UILabel bossName = challengeInfoPlate.transform.FindChild("BossNameFont").GetComponent<UILabel>();
            bossName.text = _raidmenuData.RaidInfo[select].Name;

            //モンスターレベル
            UILabel bossLv = challengeInfoPlate.transform.FindChild("BossLevelFont").GetComponent<UILabel>();
            bossLv.text = "LV." + _raidmenuData.RaidInfo[select].Level.ToString();

            //召喚プレイヤー名
            UILabel summonPlayer = challengeInfoPlate.transform.FindChild("SummonPlayerFont").GetComponent<UILabel>();
            summonPlayer.text = _raidmenuData.RaidInfo[select].SummonerName;

            //モンスターHP
            long bossHPMax = _raidmenuData.RaidInfo[select].MaxHp;//最大HP
            long bossHP  = _raidmenuData.RaidInfo[select].Hp;//現在のHP

            Gauge = challengeInfoPlate.transform.FindChild("GaugeBar").GetComponent<UISprite>();
            SetGaugeBar(bossHPMax, bossHP);

            NumberOfSprites text = challengeInfoPlate.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
            text.text = bossHP.ToString() + "/" + bossHPMax.ToString();

            //ボスの情報を取得
            RaidInfoResultPlate raidInfoPlate = challengeInfoPlate.GetComponent<RaidInfoResultPlate>();

            // No remaining time is computed for results. Both status values are copied as longs
            // for the plate component to use.
            raidInfoPlate.raidStatus = (long)_raidmenuData.RaidInfo[select].SummonStatus;//ボスの行動状態
            raidInfoPlate.RaidAliveStatus = (long)_raidmenuData.RaidInfo[select].AliveStatus;

            //ボスのスプライトを取り出す

            monsObj = assetsControl.GetMonsterPrefab(_raidmenuData.RaidInfo[select].MonsterModelId);

            if ( monsObj != null ) {
                MonsterSetSprite( _raidmenuData, monsObj);
            }
           
        }

        /// <summary>
        /// ボス戦２体目以降
        /// </summary>
        private void AfterBoss()
        {
            // This path never reads SelectRaidMonster; all boss data comes from
            // CheckInfoRaidResponse.Result.
            GameObject obj = gameObject;

            GameObject challengeInfoPlate = obj.transform.FindChild("RaidResultInfoPlate").gameObject;      //ボス戦挑戦情報欄

            //モンスター名
            UILabel bossName = challengeInfoPlate.transform.FindChild("BossNameFont").GetComponent<UILabel>();
            bossName.text = _raidmenuData.CheckInfoRaidResponse.Result.Name;

            //モンスターレベル
            UILabel bossLv = challengeInfoPlate.transform.FindChild("BossLevelFont").GetComponent<UILabel>();
            bossLv.text = "LV." + _raidmenuData.CheckInfoRaidResponse.Result.Level.ToString();

            //召喚プレイヤー名
            UILabel summonPlayer = challengeInfoPlate.transform.FindChild("SummonPlayerFont").GetComponent<UILabel>();
            summonPlayer.text = _raidmenuData.CheckInfoRaidResponse.Result.SummonerName;

            //モンスターHP
            long bossHPMax = _raidmenuData.CheckInfoRaidResponse.Result.MaxHp;//最大HP
            long bossHP  = _raidmenuData.CheckInfoRaidResponse.Result.Hp;//現在のHP

            Gauge = challengeInfoPlate.transform.FindChild("GaugeBar").GetComponent<UISprite>();
            // Result.MaxHp must be non-zero for the gauge division.
            SetGaugeBar(bossHPMax, bossHP);

            NumberOfSprites text = challengeInfoPlate.transform.FindChild("BossHP").GetComponent<NumberOfSprites>();
            text.text = bossHP.ToString() + "/" + bossHPMax.ToString();

            //ボスの情報を取得
            RaidInfoResultPlate raidInfoPlate = challengeInfoPlate.GetComponent<RaidInfoResultPlate>();

            raidInfoPlate.raidStatus = (long)_raidmenuData.CheckInfoRaidResponse.Result.SummonStatus;//ボスの行動状態
            // Same two status values as in Boss, taken from Result.
            raidInfoPlate.RaidAliveStatus = (long)_raidmenuData.CheckInfoRaidResponse.Result.AliveStatus;

            //ボスのスプライトを取り出す

            monsObj = assetsControl.GetMonsterPrefab(_raidmenuData.CheckInfoRaidResponse.Result.MonsterModelId);

            if ( monsObj != null ) {
                MonsterSetSprite( _raidmenuData, monsObj);
            }
           
        }

        /// <summary>
        /// //ボスの体力の減り具合を表現する
        /// </summary>
        void SetGaugeBar(long baseHP, long nowHP)
        {
            // Width scales to 310 at full HP. With max 800 and current 200, it is 310 * 200 / 800
            // = 77.
            long bossHP = (long)310 * (long)nowHP / (long)baseHP; //ボスの現在のHP / 管理表に乗ってるボスの最大HP
            UIRect widget = Gauge.GetComponent<UIRect>();

            Vector3 pos = widget.transform.localPosition;
            widget.SetRect(0, 0, bossHP, 16);
            widget.transform.localPosition = pos;
        }


        /// <summary>
        /// ボスの画像を表示する
        /// </summary>
        public void MonsterSetSprite(RaidMenuData data, GameObject monster)
        {
            if(monster != null)
            {
                data.DetaileMonsterObj = Instantiate(monster) as GameObject;
                // Placed at x -2 and y 0, lower than the challenge panel's y 0.5.
                data.DetaileMonsterObj.transform.localPosition = new Vector3((float)-2.0f, 0f, 0f);
            
                PLBtlUnit actor = data.DetaileMonsterObj.GetComponent<PLBtlUnit>();
                actor.rigidbody2D.isKinematic = true;
                actor.IsStandalone = true;
                actor.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                actor.Scale = data.MonsterScale;
            }
            else
            {
                data.DetaileMonsterObj = null;
            }
        }
    }
     /// <summary>
     /// Closes the popup registered as WarningBravo when its yes button is pressed. Nothing else
     /// changes.
     /// </summary>
     public class WarningBravo : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneRaidMenu sceneRaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
            sceneRaidMenu.WarningDisp(false, "WarningBravo", string.Empty);

        }

    }
        /// <summary>
        /// Closes the popup registered as WarningNoTicket.
        /// </summary>
        public class WarningNoTicket : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneRaidMenu sceneRaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
            sceneRaidMenu.WarningDisp(false, "WarningNoTicket", string.Empty);

        }

    }

    /// <summary>
    /// Moves from the friend request popup to the raid menu result popup when yes is pressed.
    /// </summary>
    public class WarningSendRaidFriendRequest : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneRaidMenu sceneRaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
            // Closing first and then opening replaces one popup with the next. The close uses the
            // key WarningSendFriendRequest, which differs from this class's name.
            sceneRaidMenu.WarningDisp(false, "WarningSendFriendRequest", string.Empty);
            sceneRaidMenu.WarningDisp(true, "WarningRaidMenuResult", string.Empty);
        }
        
        
    }
    /// <summary>
    /// Closes the popup registered as WarningSendFriendRequestError and opens nothing else.
    /// </summary>
    public class WarningSendRaidFriendRequestError : MonoBehaviour
    {
        public void OnYesClick()
        {
            SceneRaidMenu sceneRaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
            sceneRaidMenu.WarningDisp(false, "WarningSendFriendRequestError", string.Empty);
            
        }
        
        
    }
    /// <summary>
    /// Forwards the tutorial popup's yes button to RaidMenuData.OnServerTutorial131_.
    /// </summary>
    public class WarningTutorialRaid01 : MonoBehaviour
    {
         /// <summary>レイド用データ</summary>
        private RaidMenuData _raidmenuData;

        /// <summary>
        /// 設定
        /// </summary>
        private void Awake()
        {
            // Looked up in Awake because OnYesClick uses it without a null check. A missing
            // RaidMenuData object throws here.
            _raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
        }
        
        
        public void OnYesClick() {
            _raidmenuData.OnServerTutorial131_();
        }
    }
#endregion
}
