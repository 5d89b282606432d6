/*
 * Plays the result screen's score and ranking sequence: it waits for the end-of-mission response,
 * fills the labels, builds one panel per ranking entry, then animates bonuses, total score, and
 * the player's climb through the ranking. Update runs a state machine in which mode picks the step
 * and subMode tracks its phase, usually ModeStart to set up, ModeMain to wait, and ModeEnd to move
 * on. Tweener callbacks and okButtonPush move subMode forward from outside Update. Most steps hand
 * over through setInterval, which parks the machine in Mode.Interval for a wait before the next
 * mode. A tap or click sets _isSkip, which stays set and makes every later step snap to its final
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Menu
{
    /// <summary>
    /// Drives the animation from Update; isEnd turns true once the closing effect has finished or
    /// when no closing effect exists.
    /// </summary>
    public class ResultMenuScoreRanking : MonoBehaviour
    {
        /// Private

        private const int BonusNum = 3;

        /// <summary>
        /// When set, setDummyData runs on the response before setEndMissionData reads it.
        /// </summary>
        [SerializeField] private bool isDummy = false;

        // インターバル
        [SerializeField] private float RMSR_INT_StartWindow;
        /// <summary>
        /// Interval lengths in seconds that setInterval waits before entering the step each field
        /// is named for.
        /// </summary>
        [SerializeField] private float RMSR_INT_ScoreAdd;
        [SerializeField] private float RMSR_INT_TotalScoreAdd;
        [SerializeField] private float RMSR_INT_MoveScoreArea;
        [SerializeField] private float RMSR_INT_MoveRanking;
        [SerializeField] private float RMSR_INT_OkButton;
        [SerializeField] private float RMSR_INT_SefEnd;

        // アニメーション時間
        [SerializeField] private float RMSR_RankingMoveTime;       // ランキング梅キャラの移動時間（相対値。距離が離れるほど遅くなる）
        [SerializeField] private float RMSR_RankingScaleTime;      // ランキングキャラステータスの変更時間
        [SerializeField] private float RMSR_WindowScaleTime;       // スコアランキングウィンドウ大きさ変更時間
        [SerializeField] private float RMSR_BonusAddTime;          // 獲得スコアボーナス加算時間
        [SerializeField] private float RMSR_TotalScoreAddTime;     // 各ボーナス加算に掛ける総時間
        [SerializeField] private float RMSR_TotalScoreTweenTime;   // 総合スコアの最終ツイーン時間
        [SerializeField] private float RMSR_InOkButtonTime;        // OKボタン表示ツイーン時間

        /// <summary>
        /// Inspector values for the ranking display.
        /// </summary>
        [SerializeField] private int RMSR_RankingNum;
        [SerializeField] private int RMSR_RankingBeforeNo;
        [SerializeField] private int RMSR_RankingAfterNo;
        /// <summary>
        /// Extra gap added to the sprite height of one panel; the sum is the vertical step between
        /// ranking panels.
        /// </summary>
        [SerializeField] private int RMSR_RankingMargin;

        /// <summary>
        /// Prefab cloned under rankingCharArea once per localRanking entry.
        /// </summary>
        [SerializeField] private GameObject rankingCharPanelPr;

        private ResultMenuData resultMenuData;
        private Engine.AssetsController assetsController;

        private GameObject rewerdScoreNumObj;
        private GameObject totalScoreObj;

        private GameObject challengePerObj;
        private GameObject turnBonusObj;
        private UILabel turnLeftLabel;
        private GameObject comboBonusObj;
        /// <summary>
        /// Index of the next bonus to animate in ScoreAdd: 0 challenge, 1 turn, 2 combo, and 3 ends
        /// the step.
        /// </summary>
        private int bonusNo;

        private GameObject rankingArea;
        private GameObject rankingCharArea;
        private List<GameObject> charObj = new List<GameObject>();
        /// <summary>
        /// Height of one slot in the ranking column; every panel position and move distance is a
        /// multiple of it.
        /// </summary>
        private int charObjHeight = 0;

        /// <summary>
        /// Tween on the score area, played forward in MoveScoreArea to make room for the ranking.
        /// </summary>
        private TweenPosition twMSA;

        private GameObject okButtonObj;
        /// <summary>
        /// Closing effect whose playback SefEnd waits for; when it is null the sequence ends at
        /// once.
        /// </summary>
        private SojournSSA sefEnd;

        /// <summary>
        /// Holds the Id and Rank of every after-ranking entry; setEndMissionData sizes it to
        /// AfterRanking.
        /// </summary>
        private FinalAfterRanking[] fARank = new FinalAfterRanking[BonusNum];

        // End Mission Respons Data
        private long resultScoreTotal;
        /// <summary>
        /// Set from ResultMenuData once the response arrives; until then Update does nothing else.
        /// </summary>
        private Network.EndMissionResponse endMission;

        // Main
        private int mode = 0;
        /// <summary>
        /// Holds a SubMode value as an int and is reset to ModeStart whenever mode changes.
        /// </summary>
        private int subMode = 0;
        /// <summary>
        /// Step to enter and seconds to wait while mode is Mode.Interval.
        /// </summary>
        private IntervalTime intervalTime;
        /// <summary>
        /// beforeRank is the player's index in localRanking and afterRank the player's index in
        /// AfterRanking; their difference is how many slots the player climbs.
        /// </summary>
        private CngRank cngRank;
        private long afterMyselfRank;   // リクエスト前の自分のランキング
        /// <summary>
        /// Shared timer used by the interval wait, the total-score count-up and the ranking move;
        /// each user restarts it with SetStart.
        /// </summary>
        private CheckTime checkTime = new CheckTime();

        // Ranking
        private StTime stTime;
        /// <summary>
        /// Built once by setEndMissionData, so charObj[i] shows localRanking[i].
        /// </summary>
        private List<Model.RankingInfo> localRanking = new List<Model.RankingInfo>();    // リクエストのランキングとリクエスト前のランキングを結合して、アニメーション用に自分の場所を真ん中にしたランキング
        private int localRankingNum = 0;

        // Network
        private bool isDataLoad = false;

        // Animation
        public bool isEnd { get; set; }
        /// <summary>
        /// Panel given the settle-back bounce in MyselfBounce.
        /// </summary>
        private GameObject _bounceCharBase;
        /// <summary>
        /// Set by any click or touch; only InScoreRanking clears it, so a skip carries through
        /// every later step.
        /// </summary>
        private bool _isSkip;
        private TweenScale _parBTws;
        private TweenScale _totalBTws;
        private TweenScale _totalTTws;
        private TweenScale _rkgBnsTws;

        private enum Mode {
            InScoreRanking = 0,         // スコアランキング出現
            ScoreAdd,                   // スコアアップ
            TotalScoreAdd,              // 累計スコアアップ
            MoveScoreArea,              // スコア表示エリア移動
            SetAfterScore,              // アフタースコアを反映
            MoveRankingWait,            // ランキングを移動する為の自分のキャラ発光待ち
            MoveRanking,                // ランキング移動
            InOkButton,                 // OKボタン表示
            WaitButtonPush,             // ボタン押し待ち
            OutScoreRanking,            // スコアランキング消滅
            SefEnd,                     // SEF再生終了待ち
            Interval,                   // モード間にインターバルを設ける

            ModeNum,
        };

        private enum SubMode {
            ModeStart = 0,
            ModeMain,
            ModeEnd,
            ModeExtra,
        };

        private struct IntervalTime
        {
            public float waitTime;
            public int nextMode;
        }

        private struct CngRank
        {
            public long beforeRank;     // 前のランキング
            public long afterRank;      // リクエスト後のランキング
        }

        // EndMissionResponseのバグ対応用（ランキング情報が不確実な為）
        private struct FinalAfterRanking
        {
            public long Id;
            public long Rank;
        }
        /// <summary>
        /// Copy of the inspector tween times, filled in Start.
        /// </summary>
        private struct StTime
        {
            public float moveTime;      // ランキング梅キャラの移動時間（相対値。距離が離れるほど遅くなる）
            public float scaleTime;     // ランキングキャラステータスの変更時間
            public float windowScaleTime; // スコアランキングウィンドウ大きさ変更時間
            public float bonusAddTime; // 獲得スコアボーナス加算時間
            public float totalScoreAddTime; // 各ボーナス加算に掛ける総時間
            public float inOkButtonTime; // OKボタン表示ツイーン時間
        }

        // ツイーン時間計測用クラス
        private class CheckTime
        {
            /// <summary>
            /// Taken from Time.realtimeSinceStartup, so the timings ignore Time.timeScale.
            /// </summary>
            private float StartTime = 0;
            public CheckTime() { }

            /// <summary>
            /// Must be called before Check or GetProg; the timer counts from this call.
            /// </summary>
            public void SetStart()
            {
                StartTime = Time.realtimeSinceStartup;
            }

            /// <summary>
            /// True once at least ct seconds have passed since SetStart, e.g. started at 10.0 and
            /// Check(1.5) turns true from 11.5.
            /// </summary>
            public bool Check(float ct)
            {
                if (Time.realtimeSinceStartup - StartTime >= ct)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Seconds since SetStart, used as the count-up progress in TotalScoreAdd.
            /// </summary>
            public float GetProg()
            {
                return Time.realtimeSinceStartup - StartTime;
            }
        }       

        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
        }

        /// <summary>
        /// スタート
        /// </summary>
        void Start()
        {
            // Stays false until SefEnd finishes.
            isEnd = false;

            // 最初のインターバル設定（最初にリクエストデータ待ちの為多めに取っている
            // モード間に置いたインターバルとは別管理だが、インターバルの処理にて使えるように番号をMode.Interval(=11)としている）
            setInterval(0, RMSR_INT_StartWindow);

            // ツイーン時間設定
            stTime.moveTime = RMSR_RankingMoveTime;
            // RMSR_TotalScoreTweenTime is not copied here; TotalScoreAdd reads it directly.
            stTime.scaleTime = RMSR_RankingScaleTime;
            stTime.bonusAddTime = RMSR_BonusAddTime;
            stTime.windowScaleTime = RMSR_WindowScaleTime;
            stTime.totalScoreAddTime = RMSR_TotalScoreAddTime;
            stTime.inOkButtonTime = RMSR_InOkButtonTime;

            // 必要なオブジェクトの取得
            resultMenuData = GameObject.Find("ResultMenu").transform.Find("ResultMenuData").GetComponent<ResultMenuData>();
            // Needs this object to sit under a SceneResultMenu, which also supplies the closing
            // effect below.
            assetsController = gameObject.transform.parent.GetComponent<SceneResultMenu>().assetsController;
            rewerdScoreNumObj = gameObject.transform.Find("MainWindow/ScoreArea/RewerdScoreIcon/RewerdScoreNum").gameObject;
            totalScoreObj = gameObject.transform.Find("MainWindow/ScoreArea/TotalScoreIcon/TotalScoreNum").gameObject;
            challengePerObj = gameObject.transform.Find("MainWindow/ScoreArea/RewerdScoreIcon/ChallengeBonusTxt/ChallengeBonusNum").gameObject;
            turnBonusObj = gameObject.transform.Find("MainWindow/ScoreArea/RewerdScoreIcon/TurnBonusTxt/TurnBonusNum").gameObject;
            turnLeftLabel = gameObject.transform.Find("MainWindow/ScoreArea/RewerdScoreIcon/TurnBonusTxt/TurnBonusLeft").GetComponent<UILabel>();
            comboBonusObj = gameObject.transform.Find("MainWindow/ScoreArea/RewerdScoreIcon/ComboBonusTxt/ComboBonusNum").gameObject;
            rankingArea = gameObject.transform.Find("MainWindow/RankingArea").gameObject;
            rankingArea.SetActive(false);
            rankingCharArea = gameObject.transform.Find("MainWindow/RankingArea/RankingCharArea").gameObject;

            twMSA = gameObject.transform.Find("MainWindow/ScoreArea").GetComponent<TweenPosition>();

            okButtonObj = gameObject.transform.Find("MainWindow/ScoreArea/OKButton").gameObject;
            sefEnd = gameObject.transform.parent.GetComponent<SceneResultMenu>().sef_end;

        }

        /// <summary>
        /// EndMissionResponseをセット
        /// </summary>

        private void setEndMissionData()
        {
            // スコア、合計スコアの変更
            resultScoreTotal = endMission.Result.Score;
            // The earned score starts at the base score; ScoreAdd raises it as each bonus is
            // added.
            rewerdScoreNumObj.GetComponent<UILabel>().text = resultScoreTotal.ToString("#,0");
            totalScoreObj.GetComponent<UILabel>().text = endMission.Result.BeforeTotalScore.ToString("#,0");
            
            // ボーナス情報
            long leftTurn = endMission.Result.RemainingTurn;
            // Negative remaining turns are shown as 0.
            if (leftTurn < 0) { leftTurn = 0;}
            turnLeftLabel.text = leftTurn.ToString();
            challengePerObj.GetComponent<UILabel>().text = "+" + endMission.Result.ChallengePercent.ToString() + "%";
            turnBonusObj.GetComponent<UILabel>().text = "+" + endMission.Result.TurnPercent.ToString() + "%";
            comboBonusObj.GetComponent<UILabel>().text = "+" + endMission.Result.ComboPercent.ToString() + "%";

            // ランキングリスト作成
            Model.RankingInfo[] bRank = endMission.BeforeRanking;     // 前のランキングリスト
            // Each of these entries is a reference, so the edits to aRank below also change what
            // localRanking later holds.
            Model.RankingInfo[] aRank = endMission.AfterRanking;      // 後のランキングリスト
            Model.ResultInfo rInfo = endMission.Result;
            long myIdxO = rInfo.BeforeIndexRanking;                   // ランキングリスト前の自分の位置
            long myIdxE = rInfo.AfterIndexRanking;                    // ランキングリスト後の自分の位置
            // UserId is parsed as an int, and every Id comparison below parses Id the same way.
            int myself = int.Parse(UniqueComponent<gv>.Instance.My.UserId);    // 自分のID

            GameHelper.Log("gv.My.Id:" + UniqueComponent<gv>.Instance.My.Id + " gv.My.UserId:" + UniqueComponent<gv>.Instance.My.UserId);

            // bRanking, aRanking, myselfをログに流して確認
            GameHelper.Log("-------------");
            GameHelper.Log("bRankingLength:" + bRank.Length + " bIndex:" + rInfo.BeforeIndexRanking);
            GameHelper.Log("---BRanking---");
            for (int i = 0; i < bRank.Length; i++)
            {
                GameHelper.Log("UniqueID:" + bRank[i].Id + " Type:" + bRank[i].Type + " RankingId:" + bRank[i].RankingId + " Rank:" + bRank[i].Rank + " Score:" + bRank[i].Score + " HighScore:" + bRank[i].HighScore + " Name:" + bRank[i].Name);
            }
            GameHelper.Log("-------------");

            GameHelper.Log("aRankingLength:" + aRank.Length + " aIndex:" + rInfo.AfterIndexRanking);
            GameHelper.Log("---ARanking---");
            for (int i = 0; i < aRank.Length; i++)
            {
                GameHelper.Log("UniqueID:" + aRank[i].Id + " Type:" + aRank[i].Type + " RankingId:" + aRank[i].RankingId + " Rank:" + aRank[i].Rank + " Score:" + aRank[i].Score + " HighScore:" + aRank[i].HighScore + " Name:" + aRank[i].Name);
            }

            // ランキングバグ対応(EndMissionResponseのランキング2は中間状態のランキングデータ)
            fARank = new FinalAfterRanking[aRank.Length];
            // Keeps each AfterRanking Id and Rank before the Rank edits below, so MoveRanking's
            // ModeEnd can restore the response's ranks onto the panels.
            for (int i = 0; i < aRank.Length; i++)
            {
                fARank[i].Id = int.Parse(aRank[i].Id);
                fARank[i].Rank = aRank[i].Rank;
            }

            // 「BeforeRanking」の中に自分の情報がない場合
            // (0スコアの時はランキングに載らない仕様の為)
            bool isBRInMe = false;
            // Looks for the player in BeforeRanking, which holds no entry for a player with a zero
            // score.
            for (int g = 0; g < bRank.Length; g++)
            {
                if (int.Parse(bRank[g].Id) == myself) {
                    isBRInMe = true;
                    break;
                }
            }

            // With no earlier entry, the player's after entry is shown as unranked with score 0
            // and appended to the end of the before list. Because it is the same object, the after
            // entry is changed too.
            if (!isBRInMe) {
                aRank[myIdxE].Rank = -1;
                aRank[myIdxE].Score = 0;

                // 配列のサイズを1つ増やす
                System.Array.Resize<Model.RankingInfo>(ref bRank, bRank.Length + 1);

                // 自分をbRankのサイズを増やした最後に入れる
                bRank[bRank.Length - 1] = aRank[myIdxE];
                // The player's before position becomes that new last slot.
                myIdxO = bRank.Length - 1;

                GameHelper.Log("no MyselfData in BeforeRanking");
            }

            // Counts entries found only in AfterRanking; they go in front of the before list, so
            // ioc shifts the player's before index.
            int ioc = 0;
            // Adds every AfterRanking entry missing from the before list to localRanking. The
            // player is never added here, because the player is always in bRank by now.
            for (int i = 0; i < aRank.Length; i++)
            {
                bool isInBrank = false;

                int iId = int.Parse(aRank[i].Id);
                for (int b = 0; b < bRank.Length; b++)
                {
                    if (iId == int.Parse(bRank[b].Id))
                    {
                        isInBrank = true;
                        break;
                    }
                }

                // An entry below the player's after position whose rank differs from the entry
                // above it has its rank lowered by one, e.g. 7 becomes 6, to match the ranking
                // before the player moved.
                if (!isInBrank)
                {
                    // 変更前ランキングに無い人を挿入前にあった自分のランキングと同じにする
                    if (i > myIdxE && aRank[i - 1].Rank != aRank[i].Rank) {
                        // Changes the shared entry, so the panel shows the lowered rank until
                        // MoveRanking restores the value from fARank.
                        aRank[i].Rank--;
                    }

                    // reqOldRankに載っていない人をlocalRankingに入れる
                    // 下段へ挿入
                    localRanking.Add(aRank[i]);
                    ioc++;
                }
            }

            // localRankingにbRankの内容を連詰めする
            for (int i = 0; i < bRank.Length; i++)
            {
                // The before list follows the new entries, so localRanking is ioc new entries and
                // then the full before ranking.
                localRanking.Add(bRank[i]);
            }

            // Animation用の計算途中処理をまとめる
            cngRank.afterRank = myIdxE;
            // Example: two new entries (ioc 2) and a before index of 4 put the player at
            // localRanking index 6.
            cngRank.beforeRank = ioc + myIdxO;

            // アニメーション用エリア作成
            localRankingNum = localRanking.Count;
            // Builds one panel per localRanking entry, with index 0 at the top and each later
            // index one slot lower.
            for (int i = 0; i < localRankingNum; i++)
            {
                // NGUITools.AddChild instantiates the prefab under the ranking area.
                charObj.Add(NGUITools.AddChild(rankingCharArea, rankingCharPanelPr));
                // Later entries get a higher depth, so lower panels draw over upper ones.
                charObj[i].GetComponent<UIPanel>().depth = 20 + i;
                // Each panel is moved and tweened through this RankingCharBase child, not the
                // panel root.
                GameObject charBase = charObj[i].transform.Find("RankingCharBase").gameObject;
                // 一回目でキャラ一人の高さを調べて、それにキャラ感覚をプラスして他のオブジェクトの高さを割り出す
                if (i == 0)
                {
                    // Measured only from the first panel; all panels are assumed to have the same
                    // height.
                    charObjHeight = charBase.GetComponent<UISprite>().GetAtlasSprite().height + RMSR_RankingMargin;
                }


                // Shifts the whole column by one slot when the player is first, and by one slot
                // the other way when the player is last and there are at least BonusNum entries.
                int y = 0;
                // 一位の人がいるか、最後の人がいる場合
                if (cngRank.beforeRank == 0) {
                    // 一位がいるときは yを一つシフト
                    y++;
                }else 
                if (cngRank.beforeRank == localRankingNum - 1 && localRankingNum >= BonusNum) {
                     // 最後にの人がいる場合
                    y--;
                }

                // The player sits at y 0 plus the shift, and the other panels are spaced by index.
                // Example: beforeRank 4 and height 100 put index 2 at 200 and index 4 at 0; with
                // beforeRank 0 the player sits at 100 and index 1 at 0.
                charBase.transform.localPosition = new Vector3(0, (cngRank.beforeRank - i +y) * charObjHeight, 0);

                charBase.transform.Find("NameTxt").GetComponent<UILabel>().text = localRanking[i].Name;
                charBase.transform.Find("RankNumFont").GetComponent<UILabel>().text = localRanking[i].Level.ToString();
                charBase.transform.Find("TotalScoreTxt/TotalScoreNum").GetComponent<UILabel>().text = localRanking[i].Score.ToString("#,0");

                GameObject charIconObj = charBase.transform.Find("CharIcon").gameObject;

                // モンスターアイコンをセット
                setCharIcon(charIconObj.GetComponent<UISprite>(), localRanking[i].LeaderMonsterModelId);
                // 順位に従ったメダルを配置
                setCharMedal(charIconObj, (int)localRanking[i].Rank);

                // FindChild is the older Transform lookup, used the same way as Find.
                GameObject charLevel = charIconObj.transform.FindChild("Level").gameObject;
                GameObject charLevelNum = charIconObj.transform.FindChild("LevelNum").gameObject;

                // 自分のレベルをセット
                setCharLevel(charLevel, charLevelNum, localRanking[i]);
            }
        }

        /// <summary>
        /// ダミーデータセット（デバッグ用）
        /// </summary>
        private void setDummyData()
        {
        }

        /// <summary>
        /// インターバル設定
        /// 一定時間動きを止める場合に使用する
        /// </summary>
        /// <param name="_nextMode">Next mode.</param>
        /// <param name="_waitTime">Wait time.</param>
        private void setInterval(int _nextMode, float _waitTime)
        {
            // Every interval starts in ModeStart, where the Interval case starts the timer on its
            // first frame.
            mode = (int)Mode.Interval;
            subMode = 0;
            intervalTime.waitTime = _waitTime;
            intervalTime.nextMode = _nextMode;
        }

        /// <summary>
        /// アップデート
        /// </summary>
        void Update()
        {
            // 通信データが帰ってくるのを待つ
            if (!isDataLoad) {
                // Polled each frame. The first interval's timer therefore starts on the frame
                // after the data is processed, not in Start.
                if (resultMenuData.endMissionResponse != null) {
                    endMission = resultMenuData.endMissionResponse;

                    // ダミーチェック
                    if (isDummy)
                    {
                        // Runs before setEndMissionData, so anything it changes on endMission is
                        // what gets displayed.
                        setDummyData();
                    }

                    // 帰ってきた場合はEndMissionResponseをセットする
                    setEndMissionData();
                    // Set only after setEndMissionData, so the panels exist before any step
                    // touches charObj.
                    isDataLoad = true;
                }
                /// データが帰ってくるまでは強制終了
                return;
            }

            // Each case handles one Mode value; steps that wait on tween callbacks do nothing in
            // ModeMain until a callback changes subMode.
            switch (mode)
            {
                // Shared waiting step: it starts the timer, waits waitTime seconds, and then
                // enters nextMode in ModeStart.
                case (int)Mode.Interval:
                    /// インターバル
                    switch (subMode)
                    {
                        // The start frame only starts the timer, so a wait lasts at least one
                        // frame longer than waitTime.
                        case (int)SubMode.ModeStart:
                            checkTime.SetStart();
                            subMode = (int)SubMode.ModeMain;
                            break;
                        case (int)SubMode.ModeMain:
                            // A pending skip ends the wait at once.
                            if (_isSkip)
                            {
                                mode = intervalTime.nextMode;
                                subMode = (int)SubMode.ModeStart;
                                break;
                            }
                            // Waiting one more frame in ModeEnd keeps the switch in a single
                            // place.
                            if (checkTime.Check(intervalTime.waitTime))
                            {
                                subMode = (int)SubMode.ModeEnd;
                            }
                            break;
                        // Used by both the normal timeout and no other path; the skip path
                        // switches directly above.
                        case (int)SubMode.ModeEnd:
                            mode = intervalTime.nextMode;
                            subMode = (int)SubMode.ModeStart;
                            break;
                    }
                    break;
                // Opens the window with a scale tween; windowScaleInEnd moves subMode to ModeEnd
                // when it finishes.
                case (int)Mode.InScoreRanking:
                    // Cleared on every frame of this step, so a tap while the window opens is
                    // dropped and cannot skip what follows.
                    _isSkip = false;
                    switch (subMode)
                    {
                        // Scales this object to Vector3.one from its current scale.
                        case (int)SubMode.ModeStart:
                            // Started once, because subMode leaves ModeStart on the same frame.
                            TweenScale ts = TweenScale.Begin(gameObject, stTime.windowScaleTime, Vector3.one);
                            ts.method = UITweener.Method.BounceIn;
                            // EventDelegate.Set replaces any earlier callback on the tween.
                            EventDelegate.Set(ts.onFinished, windowScaleInEnd);
                            subMode = (int)SubMode.ModeMain;
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        case (int)SubMode.ModeEnd:
                            // Next comes the bonus count-up.
                            setInterval((int)Mode.ScoreAdd, RMSR_INT_ScoreAdd);
                            break;
                    }
                    break;
                // Adds the three bonus percentages to the earned score, one per tween, each
                // started when the previous tween finishes.
                case (int)Mode.ScoreAdd:
                    // Shows every bonus and the final earned score at once, then goes straight to
                    // the total.
                    if (_isSkip) {
                        // ボーナスを出す
                        challengePerObj.SetActive(true);
                        challengePerObj.transform.localScale = Vector3.one;
                        turnBonusObj.SetActive(true);
                        turnBonusObj.transform.localScale = Vector3.one;
                        comboBonusObj.SetActive(true);
                        comboBonusObj.transform.localScale = Vector3.one;

                        // 獲得合計スコア表示
                        rewerdScoreNumObj.GetComponent<UILabel>().text = endMission.Result.ScoreOfPercent.ToString("#,0");

                        // Removing the running tweens stops their callbacks, such as addBonusEnd,
                        // from changing subMode afterwards.
                        Destroy(_parBTws);
                        Destroy(_totalBTws);

                        // A zero wait still passes through the Interval case, which then jumps on
                        // at once because _isSkip is still set.
                        setInterval((int)Mode.TotalScoreAdd, 0);
                        break;
                    }
                    // addBonusEnd returns subMode to ModeStart, so the ModeStart block runs once
                    // per bonus until bonusNo reaches BonusNum.
                    switch (subMode)
                    {
                        // Picks the bonus for bonusNo and works out its share of the base score.
                        case (int)SubMode.ModeStart:
                            GameObject bonusObj;
                            Model.ResultInfo rif = endMission.Result;
                            int addScore = 0;
                            // Any bonusNo outside 0 to 2 ends the step.
                            switch (bonusNo)
                            {
                                // スコアボーナスを与える
                                case 0:
                                    bonusObj = challengePerObj;
                                    // Example: Score 1000 and ChallengePercent 20 add 200; the
                                    // result is cast to int.
                                    addScore = (int)(rif.Score * rif.ChallengePercent / 100);
                                    break;
                                case 1:
                                    bonusObj = turnBonusObj;
                                    addScore = (int)(rif.Score * rif.TurnPercent / 100);
                                    break;
                                case 2:
                                    bonusObj = comboBonusObj;
                                    addScore = (int)(rif.Score * rif.ComboPercent / 100);
                                    break;
                                // Reached when bonusNo is 3, after the third bonus tween has
                                // finished.
                                default:
                                    // Returns from Update at once, so the tap check at the end of
                                    // Update is skipped on this frame.
                                    subMode = (int)SubMode.ModeEnd;
                                    return;
                            }
                            // Bonus labels are shown only when their turn comes.
                            bonusObj.SetActive(true);

                            // The bonus label shrinks from 1.2 to normal size.
                            _parBTws = TweenScale.Begin(bonusObj, stTime.bonusAddTime, Vector3.one);
                            _parBTws.from = new Vector3(1.2f, 1.2f, 1.2f);
                            _parBTws.method = UITweener.Method.BounceIn;
                            // Its finish callback starts the next bonus.
                            EventDelegate.Set(_parBTws.onFinished, addBonusEnd);

                            // Running total of the base score plus the bonuses added so far.
                            resultScoreTotal += addScore;
                            // The last bonus shows ScoreOfPercent from the response instead of the
                            // running sum.
                            if (bonusNo == BonusNum - 1) {
                                rewerdScoreNumObj.GetComponent<UILabel>().text = rif.ScoreOfPercent.ToString("#,0");
                            }else{
                                rewerdScoreNumObj.GetComponent<UILabel>().text = resultScoreTotal.ToString("#,0");
                            }

                            // 獲得合計スコアを揺らす
                            _totalBTws = TweenScale.Begin(rewerdScoreNumObj, stTime.bonusAddTime, Vector3.one);
                            // Pulses the earned score label from 1.3 back to normal on each
                            // addition.
                            _totalBTws.from = new Vector3(1.3f, 1.3f, 1.3f);
                            _totalBTws.method = UITweener.Method.BounceOut;

                            // Counts up only after the tweens for this bonus have been set up.
                            bonusNo++;

                            subMode = (int)SubMode.ModeMain;
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        case (int)SubMode.ModeEnd:
                            // Next comes the total score count-up.
                            setInterval((int)Mode.TotalScoreAdd, RMSR_INT_TotalScoreAdd);
                            break;
                    }
                    break;

                // Counts the total score from BeforeTotalScore to AfterTotalScore over
                // totalScoreAddTime seconds, then pulses the label.
                case (int)Mode.TotalScoreAdd:
                    // Skipping writes the final total and removes the pulse tween if one exists.
                    if (_isSkip) {
                        totalScoreObj.transform.localScale = Vector3.one;
                        totalScoreObj.GetComponent<UILabel>().text = endMission.Result.AfterTotalScore.ToString("#,0");
                        // Before the count-up has finished, _totalTTws may be null or belong to an
                        // earlier tween.
                        Destroy(_totalTTws);
                        setInterval((int)Mode.MoveScoreArea, 0);
                        break;
                    }
                    switch (subMode)
                    {
                        // The timer restarts here, replacing the interval's start time.
                        case (int)SubMode.ModeStart:
                            checkTime.SetStart();
                            subMode = (int)SubMode.ModeMain;
                            // The label stays enlarged while it counts and shrinks back at the
                            // end.
                            totalScoreObj.transform.localScale = Vector3.one * 1.3f;
                            break;
                        case (int)SubMode.ModeMain:
                            // The count-up ends once the configured time has passed.
                            if (checkTime.Check(stTime.totalScoreAddTime))
                            {
                                subMode = (int)SubMode.ModeEnd;
                                // Uses RMSR_TotalScoreTweenTime directly, since stTime has no copy
                                // of it.
                                _totalTTws = TweenScale.Begin(totalScoreObj, RMSR_TotalScoreTweenTime, Vector3.one);
                                _totalTTws.from = Vector3.one * 1.3f;
                                _totalTTws.method = UITweener.Method.BounceOut;
                            }
                            else
                            {
                                // Linear interpolation: with a before total of 1000, an after
                                // total of 1600 and 2 seconds, at 0.5 s the label reads 1000 + 600
                                // × 0.25 = 1150.
                                long score = endMission.Result.AfterTotalScore - endMission.Result.BeforeTotalScore;
                                // The value is a float, so the "#,0" format rounds it to a whole
                                // number.
                                float progress = endMission.Result.BeforeTotalScore + score * (checkTime.GetProg() / stTime.totalScoreAddTime);
                                totalScoreObj.GetComponent<UILabel>().text = progress.ToString("#,0");
                            }
                            break;
                        case (int)SubMode.ModeEnd:
                            // Writes the exact final total, since the last interpolated frame may
                            // fall short of it.
                            totalScoreObj.GetComponent<UILabel>().text = endMission.Result.AfterTotalScore.ToString("#,0");
                            setInterval((int)Mode.MoveScoreArea, RMSR_INT_MoveScoreArea);
                            break;
                    }
                    break;

                // Slides the score area with twMSA and shows the ranking area; moveScoreAreaEnd
                // moves subMode to ModeEnd.
                case (int)Mode.MoveScoreArea:
                    if (_isSkip) {
                        // Skipping snaps the score area to the tween's target and removes the
                        // tween.
                        gameObject.transform.Find("MainWindow/ScoreArea").localPosition = twMSA.to;
                        // The tween component is gone after this, and later frames never read
                        // twMSA again.
                        Destroy(twMSA);

                        // The ranking area was hidden in Start and appears only from here on.
                        rankingArea.SetActive(true);
                        setInterval((int)Mode.SetAfterScore, 0);
                        break;
                    }
                    switch (subMode)
                    {
                        case (int)SubMode.ModeStart:
                            // subMode stays at ModeStart, so these lines repeat each frame until
                            // moveScoreAreaEnd sets ModeEnd.
                            EventDelegate.Set(twMSA.onFinished, moveScoreAreaEnd);
                            twMSA.enabled = true;
                            // Plays forward from the tween's own start position.
                            twMSA.PlayForward();
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        case (int)SubMode.ModeEnd:
                            // The ranking panels become visible once the slide is complete.
                            rankingArea.SetActive(true);
                            // The wait before SetAfterScore reuses RMSR_INT_MoveRanking.
                            setInterval((int)Mode.SetAfterScore, RMSR_INT_MoveRanking);
                            break;
                    }
                    break;

                // Writes the new total onto the player's panel, found at localRanking index
                // beforeRank.
                case (int)Mode.SetAfterScore:

                    // The skip path does the same work without the interval.
                    if (_isSkip) {
                        // charObj is indexed like localRanking, so beforeRank picks the player's
                        // panel.
                        Transform afterCharBase = charObj[(int)cngRank.beforeRank].transform.Find("RankingCharBase");
                        afterCharBase.transform.Find("TotalScoreTxt/TotalScoreNum").GetComponent<UILabel>().text = endMission.Result.AfterTotalScore.ToString("#,0");

                        setInterval((int)Mode.MoveRanking, 0);
                        break;
                    }
                    switch (subMode)
                    {
                        case (int)SubMode.ModeStart:
                            // Done in one frame, with no callback to wait on.
                            Transform afterCharBase = charObj[(int)cngRank.beforeRank].transform.Find("RankingCharBase");
                            afterCharBase.transform.Find("TotalScoreTxt/TotalScoreNum").GetComponent<UILabel>().text = endMission.Result.AfterTotalScore.ToString("#,0");
                            // Jumps straight to ModeEnd.
                            subMode = (int)SubMode.ModeEnd;
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        case (int)SubMode.ModeEnd:
                            setInterval((int)Mode.MoveRanking, RMSR_INT_MoveRanking);
                            break;
                    }
                    break;

                // Moves the player up by diff slots while the passed entries drop below, then
                // restores the final ranks and medals.
                case (int)Mode.MoveRanking:
                    switch (subMode)
                    {
                        // On every path, ModeStart either ends at once with no move or starts all
                        // the tweens and the timer.
                        case (int)SubMode.ModeStart:

                            // 移動する順位の差を求める
                            int diff = (int)cngRank.beforeRank - (int)cngRank.afterRank;
                            // 配列の始まり、終わり位置を
                            int firstNo = 0;
                            // 最初と最後の人が一緒に動くか
                            int moveFL = 0;
                            // 自分だけ動いてランキングを統括する人を止めるか
                            if (diff == 0)
                            {
                                // ランキングが変更しない場合はここで終了
                                subMode = (int)SubMode.ModeEnd;
                            }
                            else
                            {

                                // 画面に入っている配列の始まりと終わり
                                if (cngRank.afterRank == 0)
                                {
                                    // 自分が真ん中にいれば3番目以下になる
                                    if (cngRank.beforeRank == localRankingNum - 1)
                                    {
                                        // When the player climbs to the top from the last slot,
                                        // the column was shifted down by one, and firstNo counts
                                        // that shift so the other panels move one slot less.
                                        if (localRankingNum > 2)
                                        {
                                            firstNo = 2;
                                        }
                                        else
                                        {
                                            firstNo = 1;
                                        }
                                    }
                                    else
                                    {
                                        firstNo = 1;
                                    }
                                    // moveFL 2 puts the player one slot above y 0, the top
                                    // position used when the player ends first.
                                    moveFL = 2;
                                }
                                else if (cngRank.beforeRank == localRankingNum - 1)
                                {
                                    // A player climbing from the last slot returns to y 0 from the
                                    // shifted position; other panels move one slot less.
                                    firstNo = 1;
                                    moveFL = 1;
                                }

                                // 移動先の座標及び移動先位置を求める
                                for (int i = 0; i < localRankingNum; i++)
                                {
                                    // Every panel is moved through its RankingCharBase child.
                                    GameObject moveCharObj = charObj[i].transform.Find("RankingCharBase").gameObject;

                                    // 自分、それ以下を動かす（２位以上を動かす人はスケールを小さくして色を変える）
                                    if (i == (int)cngRank.beforeRank)
                                    {
                                        // Enlarges the player's panel while it climbs; when
                                        // skipped the scale is left unchanged.
                                        if (!_isSkip) {
                                            TweenScale.Begin(moveCharObj, stTime.scaleTime, new Vector3(1.2f, 1.2f, 1.2f));
                                        }

                                        // With moveFL 0 the player's panel stays where it is, and
                                        // the others scroll past it.
                                        switch (moveFL)
                                        {
                                            // 座標を収めるオブジェクトの一番上か下に自分を収納して押し出し感を出す
                                            case 1:
                                                if (!_isSkip) {
                                                    // Travel time grows with the number of slots
                                                    // climbed: moveTime × diff.
                                                    TweenPosition.Begin(moveCharObj, stTime.moveTime * diff, Vector3.zero);
                                                }else {
                                                    moveCharObj.transform.localPosition = Vector3.zero;
                                                    GameHelper.Log("move 1");
                                                }
                                                break;
                                            case 2:
                                                if (!_isSkip) {
                                                    // One slot above y 0.
                                                    TweenPosition.Begin(moveCharObj, stTime.moveTime * diff, Vector3.up * charObjHeight);
                                                }else {
                                                    moveCharObj.transform.localPosition = Vector3.up * charObjHeight;
                                                    GameHelper.Log("move 2");
                                                }
                                                break;
                                            default:
                                                break;
                                        }

                                        // 他のプレハブより前面に表示する
                                        charObj[i].GetComponent<UIPanel>().depth = 20 + localRankingNum;
                                    }
                                    else
                                    {
                                        // 他の人は順位が変わるだけ（ただし、一番最初の表示人物と一番最初に移動する表示人物においては座標も動く）
                                        int num = diff - firstNo;
                                        // Entries the player passes, from afterRank up to just
                                        // above the player, drop one extra slot so they end below
                                        // the player. Example with no shift: beforeRank 5 and
                                        // afterRank 3 give diff 2; index 3 goes from 200 to -100,
                                        // index 4 from 100 to -200, index 2 from 300 to 100, and
                                        // the player stays at 0.
                                        if (i < (int)cngRank.beforeRank && i >= (int)cngRank.afterRank)
                                        {
                                            // The extra slot that puts a passed entry below the
                                            // player.
                                            ++num;

                                            // 自分より下の人は、勝手に有効になるように変更する
                                            if (!_isSkip) {
                                                // Passed entries shrink and grey out during the
                                                // move; ModeMain returns them to normal.
                                                TweenScale.Begin(moveCharObj.gameObject, stTime.scaleTime, new Vector3(0.8f, 0.8f, 0.8f));
                                                TweenColor.Begin(moveCharObj, stTime.scaleTime, Color.gray);
                                            }
                                        }

                                        // Every non-player panel moves down by num slots over the
                                        // same time as the player.
                                        if (!_isSkip) {
                                            // The target is taken from the current position, so it
                                            // assumes the panels still hold the positions set in
                                            // setEndMissionData.
                                            TweenPosition tp = TweenPosition.Begin(moveCharObj, stTime.moveTime * diff, moveCharObj.transform.localPosition + Vector3.down * charObjHeight * num);
                                        
                                            // The sound call is made once for each panel that
                                            // moves down.
                                            if (num > 0)
                                            {
                                                // 効果音を鳴らす
                                                Director.SoundManager.Play("SE_ranking_change", 1.0f);
                                                
                                            }
                                        
                                            // Any of these tweens finishing sets ModeEnd through
                                            // moveRankingEnd. ModeExtra then simply waits for that
                                            // callback.
                                            EventDelegate.Set(tp.onFinished, moveRankingEnd);
                                        }else{
                                            // With skip, the panels snap to their targets, and
                                            // ModeMain goes straight to ModeEnd.
                                            moveCharObj.transform.localPosition = moveCharObj.transform.localPosition + Vector3.down * charObjHeight * num;
                                        }
                                    }
                                }
                                // The timer times the restore tweens in ModeMain.
                                checkTime.SetStart();
                                subMode = (int)SubMode.ModeMain;   
                            }
                            break;
                        case (int)SubMode.ModeMain:
                            // Restores scale and colour scaleTime before the move finishes, e.g.
                            // moveTime 0.3, diff 2 and scaleTime 0.2 start it at 0.4 s.
                            if (_isSkip || checkTime.Check((stTime.moveTime * (cngRank.beforeRank - cngRank.afterRank) - stTime.scaleTime)))
                            {
                                // Only the panels from afterRank to the player's index changed
                                // scale or colour, so only those are restored.
                                for (int i = (int)cngRank.afterRank; i <= (int)cngRank.beforeRank; i++)
                                {
                                    GameObject moveCharObj = charObj[i].transform.Find("RankingCharBase").gameObject;

                                    // The player's panel dips to 0.9, and its callback bounces it
                                    // back to full size.
                                    if (i == (int)cngRank.beforeRank)
                                    {
                                        if (!_isSkip) {
                                            // MyselfBounce reads the panel from this field.
                                            _bounceCharBase = moveCharObj;
                                            _rkgBnsTws = TweenScale.Begin(moveCharObj, stTime.scaleTime, new Vector3(0.9f, 0.9f, 1f));
                                            // MyselfBounce starts the bounce-back tween when this
                                            // one finishes.
                                            EventDelegate.Set(_rkgBnsTws.onFinished, MyselfBounce);
                                        }
                                    }
                                    else
                                    {
                                        if (!_isSkip) {
                                            // 自分以外を全部有効になじませる
                                            TweenScale.Begin(moveCharObj, stTime.scaleTime, Vector3.one);
                                        }
                                    }
                                    if (!_isSkip) {
                                        TweenColor.Begin(moveCharObj, stTime.scaleTime, Color.white);
                                    }
                                }
                                // Without skip, ModeExtra waits for a move tween to call
                                // moveRankingEnd; with skip, no tween was started, so the step
                                // ends here.
                                if (!_isSkip)
                                {
                                    // ModeExtra does nothing until moveRankingEnd sets ModeEnd.
                                    subMode = (int)SubMode.ModeExtra;
                                }
                                else
                                {
                                    // The skip path goes straight to ModeEnd.
                                    subMode = (int)SubMode.ModeEnd;
                                }            
                            }
                            break;
                        // Idle until a move tween finishes.
                        case (int)SubMode.ModeExtra:
                            break;
                        case (int)SubMode.ModeEnd:
                            // Also reached with diff 0, so the ranks are restored even when the
                            // player did not move.
                            for (int i = 0; i < fARank.Length; i++)
                            {
                                for (int ics = 0; ics < localRanking.Count; ics++)
                                {
                                    // Matches entries by parsed Id. An AfterRanking entry that is
                                    // not in localRanking is ignored.
                                    if (fARank[i].Id == int.Parse(localRanking[ics].Id))
                                    {
                                        // Restores the rank from the response, undoing the -1 and
                                        // the lowered ranks set in setEndMissionData.
                                        localRanking[ics].Rank = fARank[i].Rank;

                                        // Redraws the medal with a reset to the plain background,
                                        // since a panel may have held a top-rank medal before.
                                        GameObject charIconObj = charObj[ics].transform.Find("RankingCharBase").Find("CharIcon").gameObject;

                                        // 順位に従ったメダルを配置
                                        setCharMedal(charIconObj, localRanking[ics].Rank, true);
                                    }
                                }
                            }

                            // 自分を一番上に持ってくる
                            charObj[(int)cngRank.beforeRank].GetComponent<UIPanel>().depth = 20 + (int)cngRank.afterRank;

                            // スキップしていない場合は順位上昇値の表示に移る
                            if (!_isSkip)
                            {
                                // Plays the rank-change effect on the player's medal; the skip
                                // path leaves it out.
                                SefRankingStart((int)cngRank.beforeRank);

                                // 少しインターバルが終わったらOKボタンを出す
                                setInterval((int)Mode.InOkButton, RMSR_INT_OkButton);
                            }
                            else {
                                // The skip path goes to the OK button with no wait.
                                setInterval((int)Mode.InOkButton, 0f);
                            }
                            break;
                        default:
                            break;
                    }
                    break;

                // Pops in the OK button; inOkButtonEnd moves subMode to ModeEnd, and the machine
                // then waits for a press.
                case (int)Mode.InOkButton:
                    switch (subMode)
                    {
                        case (int)SubMode.ModeStart:
                            // The button is activated only now and grows from zero scale.
                            okButtonObj.SetActive(true);
                            TweenScale ts = TweenScale.Begin(okButtonObj, stTime.inOkButtonTime, Vector3.one);
                            ts.method = UITweener.Method.BounceIn;
                            ts.from = Vector3.zero;
                            // The next step starts only after the pop-in tween finishes.
                            EventDelegate.Set(ts.onFinished, inOkButtonEnd);
                            subMode = (int)SubMode.ModeMain;
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        case (int)SubMode.ModeEnd:
                            // Switches directly without an interval.
                            mode = (int)Mode.WaitButtonPush;
                            subMode = (int)SubMode.ModeStart;
                            break;
                    }
                    break;

                // Idle until okButtonPush sets ModeEnd.
                case (int)Mode.WaitButtonPush:
                    switch (subMode)
                    {
                        case (int)SubMode.ModeStart:
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        // Reached only through okButtonPush.
                        case (int)SubMode.ModeEnd:
                            // Next comes the closing of the window.
                            mode = (int)Mode.OutScoreRanking;
                            subMode = (int)SubMode.ModeStart;
                            break;
                    }
                    break;

                // Shrinks the window to zero and fades it out in half the scale time;
                // windowScaleOutEnd sets ModeEnd.
                case (int)Mode.OutScoreRanking:
                    switch (subMode)
                    {
                        case (int)SubMode.ModeStart:
                            // Started once, since subMode moves on in the same frame.
                            TweenScale ts = TweenScale.Begin(gameObject, stTime.windowScaleTime, Vector3.zero);
                            // The fade runs in half the time of the shrink.
                            TweenAlpha.Begin(gameObject, (stTime.windowScaleTime / 2), 0);
                            EventDelegate.Set(ts.onFinished, windowScaleOutEnd);
                            subMode = (int)SubMode.ModeMain;
                            break;
                        case (int)SubMode.ModeMain:
                            break;
                        case (int)SubMode.ModeEnd:
                            // A wait, then the closing-effect step.
                            setInterval((int)Mode.SefEnd, RMSR_INT_SefEnd);
                            break;
                    }
                    break;

                // Waits for the closing effect to reach its last frame and then sets isEnd.
                case (int)Mode.SefEnd:
                    // Without an effect, the sequence ends at once.
                    if (sefEnd == null)
                    {
                        isEnd = true;
                        mode = (int)Mode.ModeNum;
                    }
                    else
                    {
                        // SSRoot is read every frame of this step; a null root counts as finished.
                        Script_SpriteStudio_PartsRoot ssr = sefEnd.SSRoot;

                        switch (subMode)
                        {
                            case (int)SubMode.ModeStart:
                                // Resumes the effect's animation, which is expected to be paused
                                // until now.
                                if (ssr != null)
                                {
                                    // AnimationPause(false) resumes playback.
                                    ssr.AnimationPause(false);
                                }
                                subMode = (int)SubMode.ModeMain;
                                break;
                            case (int)SubMode.ModeMain:
                                // Finished once the current frame reaches the end frame.
                                if (ssr == null || ssr.FrameNoNow >= ssr.FrameNoEnd)
                                {
                                    subMode = (int)SubMode.ModeEnd;
                                }
                                break;
                            case (int)SubMode.ModeEnd:
                                // ModeNum is the idle end state; Update does nothing more after
                                // this.
                                isEnd = true;
                                mode = (int)Mode.ModeNum;
                                break;
                        }
                    }
                    break;

                // Terminal state.
                case (int)Mode.ModeNum:
                    break;
            }

            // Checked after the state machine on every frame once data has loaded; any touch held
            // in this frame counts, not only a new one.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                // Never reset except by InScoreRanking, so one tap skips all remaining steps up to
                // the OK button.
                _isSkip = true;
            }
        }

        /// <summary>
        /// キャラアイコンをセット
        /// </summary>
        /// <param name="_ciSpr">Ci spr.</param>
        /// <param name="_mId">M identifier.</param>
        private void setCharIcon(UISprite _ciSpr, string _mId)
        {
            // Looks up the atlas for the leader monster id.
            GameObject atlasObj = GameHelper.GetMonsetrIconAtlas(_mId);
            // With no atlas loaded, the sprite keeps whatever the prefab had.
            if (atlasObj == null)
            {
                GameHelper.Log("No Loaded MonsterIcon");
                return;
            }

            _ciSpr.atlas = atlasObj.GetComponent<UIAtlas>();
            _ciSpr.spriteName = GameHelper.GenerateMonsterIconName(_mId, true);
        }

        /// <summary>
        /// メダルを付ける
        /// </summary>
        /// <param name="_ciObj">Ci object.</param>
        /// <param name="_rank">Rank.</param>
        /// <param name="_cngNormalMedal">If set to <c>true</c> change normal medal.</param>
        private void setCharMedal(GameObject _ciObj, long _rank, bool _cngNormalMedal = false)
        {
            // The medal is a child of the icon and holds a MedalTxt label.
            GameObject medalObj = _ciObj.transform.Find("Medal").gameObject;
            UISprite medalSpr = medalObj.GetComponent<UISprite>();
            UIRect medalRect = medalObj.GetComponent<UIRect>();

            // Saved before SetRect, then written back afterwards so resizing does not move the
            // medal.
            Vector3 adjMedalPos = medalRect.transform.localPosition;
            // Ranks 0 to 3 use a medal sprite named by the rank number, with no text.
            if (_rank <= 3 && _rank >= 0)
            {
                // The sprite name is built from the rank, e.g. rank 2 gives icon_medal_2.
                medalSpr.spriteName = "icon_medal_" + _rank;
                _ciObj.transform.Find("Medal/MedalTxt").GetComponent<UILabel>().text = string.Empty;

                // 下に調整
                adjMedalPos += Vector3.down;
            }
            else
            {
                // 色付けをしなおす場合、ノーマル骨に戻す
                if (_cngNormalMedal) {
                    // Only the final redraw resets the sprite; at panel creation the prefab's
                    // sprite is kept.
                    medalSpr.spriteName = "icon_bg_select";
                }
                // Negative ranks, set for a player with no earlier entry, show no number.
                if (_rank < 0)
                {
                    _ciObj.transform.Find("Medal/MedalTxt").GetComponent<UILabel>().text = string.Empty;
                }else{
                    // Other ranks show the number on the plain medal, e.g. rank 12 shows "12".
                    _ciObj.transform.Find("Medal/MedalTxt").GetComponent<UILabel>().text = _rank.ToString();
                }
            }

            // 位置の再修正
            medalRect.SetRect(0, 0, medalSpr.GetAtlasSprite().width, medalSpr.GetAtlasSprite().height);
            // The one-unit nudge above is added to the current position, so each call for ranks 0
            // to 3 lowers the medal by another unit.
            medalRect.transform.localPosition = adjMedalPos;
        }

        /// <summary>
        /// レベルをセット
        /// </summary>
        /// <param name="icon">Level icon.</param>
        /// <param name="icon2">Level number.</param>
        /// <param name="frd">Ranking info.</param>
        private void setCharLevel(GameObject icon, GameObject icon2, Model.RankingInfo frd)
        {
            // 文字数による座標位置調整
            NguiSimpleNumber number = icon2.transform.FindChild("NguiNumberPrefab").gameObject.GetComponent<NguiSimpleNumber>();
            // Chooses the "Lv" plus number layout below the maximum level, and a wider max-level
            // sprite with no number at the maximum.
            UISprite frdLeSpr = icon.GetComponent<UISprite>();
            // Compares the entry's leader level with its maximum.
            if (frd.LeaderLevel < frd.LeaderMaxLevel)
            {
                // The narrow "Lv" sprite is followed by the digits.
                frdLeSpr.spriteName = "icon_lv";
                frdLeSpr.width = 35;

                // UpdateNum must run before NumEndPos is read, so the end position matches these
                // digits.
                number.Value = (int)frd.LeaderLevel;
                number.UpdateNum();

                // End of the drawn digits, local to the number object.
                Vector3 endPos = number.NumEndPos;

                // Converted into the icon's parent space by adding the number object's x.
                Vector3 parentpos = icon2.transform.localPosition;
                endPos.x += parentpos.x;

                // Placed 17 units left of the digits' end, e.g. an end x of 40 puts the icon at
                // 23.
                icon.transform.localPosition = new Vector3(endPos.x - 17, -39, 1);

                // The number is shown only in this branch.
                icon2.SetActive(true);

            }
            else
            {
                // The wider max-level sprite takes the number's place.
                frdLeSpr.spriteName = "icon_lvmax";
                frdLeSpr.width = 60;

                // Fixed position, since no digits are drawn.
                icon.transform.localPosition = new Vector3(16, -39, 1);

                // The number is hidden at maximum level.
                icon2.SetActive(false);
            }
        }
        #region Tweener Event Call Back

        /// <summary>
        /// Finish callback of the opening tween; moves InScoreRanking to its ModeEnd.
        /// </summary>
        private void windowScaleInEnd()
        {
            subMode = (int)SubMode.ModeEnd;
        }

        /// <summary>
        /// Finish callback of the closing tween; moves OutScoreRanking to its ModeEnd.
        /// </summary>
        private void windowScaleOutEnd()
        {
            subMode = (int)SubMode.ModeEnd;
        }

        /// <summary>
        /// Finish callback of twMSA; moves MoveScoreArea to its ModeEnd.
        /// </summary>
        private void moveScoreAreaEnd()
        {
            subMode = (int)SubMode.ModeEnd;
        }

        /// <summary>
        /// Returns ScoreAdd to ModeStart, which starts the next bonus or ends the step.
        /// </summary>
        private void addBonusEnd()
        {
            subMode = (int)SubMode.ModeStart;
        }

        /// <summary>
        /// Bounces the player's panel from 0.9 back to full size in a quarter of scaleTime.
        /// </summary>
        private void MyselfBounce()
        {
            // Reads the panel saved in _bounceCharBase.
            TweenScale ts = TweenScale.Begin(_bounceCharBase, stTime.scaleTime / 4, Vector3.one);
            ts.from = new Vector3(0.9f, 0.9f, 1.0f);
            EventDelegate.Set(ts.onFinished, MyselfBounceEnd);
        }

        /// <summary>
        /// Finish callback of the bounce-back tween.
        /// </summary>
        private void MyselfBounceEnd()
        {
            // Removes the dip tween component from the player's panel once the bounce-back is
            // done.
            Destroy(_rkgBnsTws);
        }

        /// <summary>
        /// Callback on every moved panel; the first to finish ends MoveRanking, and later calls set
        /// the same value again.
        /// </summary>
        private void moveRankingEnd()
        {
            subMode = (int)SubMode.ModeEnd;
        }

        /// <summary>
        /// Finish callback of the OK button pop-in; moves InOkButton to its ModeEnd.
        /// </summary>
        private void inOkButtonEnd()
        {
            subMode = (int)SubMode.ModeEnd;
        }

        #endregion

        /// <summary>
        /// Oks the button push.
        /// </summary>
        public void okButtonPush()
        {
            // Sets only subMode, so its effect depends on the current mode; in WaitButtonPush it
            // moves on to OutScoreRanking.
            subMode = (int)SubMode.ModeEnd;

            // The select sound plays on every call.
            Director.SoundManager.Play("SE_button_select", 1.0f);
        }

        /// <summary>
        /// ランキングSSA再生
        /// </summary>
        /// <param name="cno">順位が変わったキャラ番号</param>
        private void SefRankingStart(int cno)
        {
            // SEFの再生
            GameObject charObj = this.charObj[cno].transform.Find("RankingCharBase").Find("CharIcon").gameObject;
            // The effect is attached to the medal of the panel at index cno.
            GameObject medalObj = charObj.transform.Find("Medal").gameObject;
            // Name of the rank-change effect asset requested from the assets controller.
            string sefCode = "sef_br_ranking";

            // Factory returns null when the effect cannot be created.
            OneShotSSA os = OneShotSSA.Factory(
                assetsController,
                sefCode,
                null,
                true
            );

            // The error is logged, and the ranking continues without the effect.
            if (os == null)
            {
                GameHelper.Error(sefCode + " not found");
                return;
            }

            // Parented to the medal and reset to its position and scale, so it follows the panel.
            os.transform.parent = medalObj.transform;
            os.Layer = GameHelper.UILayer;
            os.RenderMode = OneShotSSA.RenderModes.Overlay;
            os.transform.localScale = Vector3.one;
            os.transform.localPosition = Vector3.zero;
            // Raises the effect's draw queue so it draws over the ranking panels.
            os.SSView.OffsetDrawQueue = 200;
        }
    }
}
