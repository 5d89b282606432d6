/*
 * Backs the result menu's friend-detail view with server calls, bingo tallies and shared display
 * helpers. CoroutineEndMission_ and CoroutineBingoCheck_ each clear the server error, send one
 * request and wait on a flag that only the matching success callback sets. They then hand the last
 * server error to the caller. checkBingoClear counts cleared bingo conditions from whatever
 * bingoList the last callback stored. The sprite and model helpers are called by the detail panel
 * to fill its icons and place a copy of the friend's leader monster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Network.DB;
using Dalledex.Engine;
using Dalledex.Network;
using Dalledex.Model;
using UnityEngine;

namespace Dalledex.Menu
{
    public class ResultMenuData : SceneDalledexBase,
            EndMissionListener.IEventListener,
            IGetBingoListener
    {

        /// <summary>
        /// Filled by onEndMission once the end-mission request succeeds; it stays as it was when
        /// the request fails.
        /// </summary>
        public EndMissionResponse endMissionResponse;  //エンドミッションレスポンス
        public GameObject _maskLayer;    //マスクレイヤー

        /// <summary>
        /// Replaced wholesale by either bingo callback, so it holds the last response only;
        /// checkBingoClear treats null as no clears.
        /// </summary>
        public List<Bingo> bingoList;    //ビンゴ達成状況リスト

        private LoginResponse _loginResponse;   // ログインレスポンス

        private bool _isLoginDone;          // ログイン応答したかどうかのフラグ
        /// <summary>
        /// Each of these is set false just before its request and true by the success callback, and
        /// the waiting coroutine polls it.
        /// </summary>
        private bool _isEndMissionDone;     // エンドミッション応答したかどうかのフラグ
        private bool _isBingoCheckDone;     // ビンゴ情報を取得したかどうかのフラグ

        private int _errorTestCount;

        //モンスター詳細
        private GameObject _detaileMonsterIconObj = null;
        public GameObject DetaileMonsterIconObj
        {
            get { return _detaileMonsterIconObj; }
            set { _detaileMonsterIconObj = value; }
        }
        private GameObject _detaileMonsterObj = null;
        public GameObject DetaileMonsterObj
        {
            get { return _detaileMonsterObj; }
            set { _detaileMonsterObj = value; }
        }
        /// <summary>
        /// The friend whose leader monster the detail panel shows; ResultMenuDetailsSetBase reads
        /// every displayed stat from here.
        /// </summary>
        private OtherUser _detailsFriend;
        public OtherUser DetailsFriend
        {
            get {  return _detailsFriend; }
            set { _detailsFriend = value; }
        }

        /// <summary>
        /// Indexed directly by the parsed TapSkillId, so slot 0 is empty and ids 1 to 9 map to
        /// icon_tap_1 to icon_tap_9.
        /// </summary>
        private string[] _tapSkillName ={
                                    string.Empty,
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
        /// <summary>
        /// Indexed by LeaderSkillUpCount: 1 to 4 give the power-up icons, 5 gives icon_fav, and
        /// slot 0 is never read because a count of 0 hides the icon.
        /// </summary>
        private string[] right_icon_name = {
                                    string.Empty, 
                                    "icon_powerup_1",
                                    "icon_powerup_2",
                                    "icon_powerup_3",
                                    "icon_powerup_4",
                                    "icon_fav",
                               };

        /// <summary>
        /// ResultMenuDetailsSetBase.SetData fills the panel only while this is true and sets it
        /// back to false, so each true value allows one fill.
        /// </summary>
        private bool _powerUpResultFlag = false;
        public bool PowerUpResultFlag
        {
            get { return _powerUpResultFlag; }
            set { _powerUpResultFlag = value; }
        }

        public float MonsterScale
        {
            get { return 2.0f; }
        }

        /// <summary>
        /// Sends an end-mission request with area "1", stage "1", difficulty 1, friend "0" and
        /// empty wave, item and kill lists. It then waits for the response and passes the resulting
        /// error code to callback.
        /// </summary>
        public IEnumerator CoroutineEndMission_(System.Action<ErrorCode> callback)
        {
            EndMissionRequest.Result bresult = new EndMissionRequest.Result();
            bresult.AreaId = 1.ToString();
            bresult.StageId = 1.ToString();
            bresult.Difficulty = 1;
            bresult.FriendId = 0.ToString();
            List<EndMissionRequest.Wave> wave = new List<EndMissionRequest.Wave>();
            List<EndMissionRequest.Item> item = new List<EndMissionRequest.Item>();
            List<EndMissionRequest.KillEnemy> killEnemy = new List<EndMissionRequest.KillEnemy>();
            ClearServerError(true);
            {
                _isEndMissionDone = false;

                RequestHelper.endMission(this, bresult, wave, item, killEnemy);
            }

            // The condition stays true until onEndMission sets the flag; the callback runs only
            // after this wait finishes.
            yield return StartCoroutine(CoroutineTimeOut(() => { return (!(_isEndMissionDone)); }));
            callback(_lastServerError);
        }

        public void onEndMission(EndMissionResponse response)
        {
            endMissionResponse = response;
            _isEndMissionDone = true;
        }

        /// <summary>
        /// Only records the error; the done flag is left false.
        /// </summary>
        public void onEndMissionFailed(int errorCode)
        {
            GameHelper.Log("EndMission failed. id : " + errorCode);
            SetServerError((ErrorCode)errorCode);
        }

        public IEnumerator CoroutineBingoCheck_(System.Action<ErrorCode> callback)
        {
            ClearServerError(true);
            {
                _isBingoCheckDone = false;

                RequestHelper.getBingoList(this, gv.BingoType.All, "0", QuestMenu.DifficultType.NONE);
            }

            yield return StartCoroutine(CoroutineTimeOut(() => { return (!(_isBingoCheckDone)); }));
            callback(_lastServerError);
        }

        public void onGetBingoList(List<Bingo> result)
        {
            bingoList = result;
            _isBingoCheckDone = true;
            GameHelper.Log("onGetBingoList Success");
        }

        /// <summary>
        /// A single-bingo response becomes a one-element list, so checkBingoClear handles both
        /// response kinds the same way.
        /// </summary>
        public void onGetBingo(Bingo result)
        {
            GameHelper.Log("onGetBingo Success");
            bingoList = new List<Bingo>();
            bingoList.Add(result);
            _isBingoCheckDone = true;
        }

        /// <summary>
        /// Adds one for each of the nine condition statuses equal to Clear across all bingos. For
        /// example, two bingos with 3 and 4 cleared conditions return 7, and a null list returns 0.
        /// </summary>
        public int checkBingoClear()
        {
            int returnNum = 0;

            if (bingoList == null) {
                return returnNum;
            }

            foreach ( Bingo bingo in bingoList)
            {
                if(bingo.ConditionStatus1 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus2 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus3 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus4 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus5 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus6 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus7 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus8 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }

                if (bingo.ConditionStatus9 == gv.BingoStatus.Clear)
                {
                    returnNum++;
                }
            }

            GameHelper.Log("BingoClearCount:" + returnNum);
            return returnNum;
        }

        //共通関数

        public GameObject FriendObject { get; set; }

        /// <summary>
        /// Fetches the release tween from the object's TapReaction and turns the mask layer on; the
        /// caller resets and plays the tween.
        /// </summary>
        public TweenScale SetBtnClickAnime(GameObject obj)
        {
            TweenScale tween = obj.GetComponent<TapReaction>().ReleaseTween;
            SetMaskDisp(true);
            return tween;
        }

        public void SetMaskDisp(bool flag)
        {
            _maskLayer.SetActive(flag);
        }

        public void SePlay(string se)
        {
            if (se == null)
            {
                return;
            }
            Director.SoundManager.Play(se);
        }

        /// <summary>
        /// Places a physics-free standalone copy of the prefab at (-2.4, -1.6, -10), starts its
        /// SkillEnter sequence and scales it by MonsterScale (2). StateEnd later destroys this
        /// copy.
        /// </summary>
        public void MonsterSetSprite(GameObject monster)
        {
            if (monster != null)
            {
                DetaileMonsterObj = UnityEngine.Object.Instantiate(monster) as GameObject;
                DetaileMonsterObj.transform.localPosition = new Vector3(-2.4f, -1.6f, -10);
                PLBtlUnit unit = DetaileMonsterObj.GetComponent<PLBtlUnit>();
                unit.rigidbody2D.isKinematic = true;
                unit.IsStandalone = true;
                unit.ApplyAttachSequence(PLObjUnit.SkillEnter, true);
                unit.Scale = MonsterScale;
            }
            else
            {
                // A null prefab only drops the reference; an earlier copy is not destroyed here.
                DetaileMonsterObj = null;
            }
        }

        /// <summary>
        /// TapSkillId must parse to 1 to 9 to pick an icon; for example "3" gives "icon_tap_3".
        /// SetData checks that range before calling.
        /// </summary>
        public void MonsterTapIconSetSprite(GameObject icon, OtherUser monster)
        {
            UISprite monsterIcon = icon.GetComponent<UISprite>();
            monsterIcon.spriteName = _tapSkillName[int.Parse(monster.TapSkillId)];
        }

        public void MonsterIconSetSprite(GameObject icon, OtherUser monster)
        {
            UISprite monsterIcon = icon.GetComponent<UISprite>();
            //テクスチャ設定
            GameObject monsterIconAtlasObj = GameHelper.GetMonsetrIconAtlas(monster.LeaderMonsterModelId);
            if (monsterIconAtlasObj != null)
            {
                monsterIcon.atlas = monsterIconAtlasObj.GetComponent<UIAtlas>();
            }
            // The sprite name is set only when an atlas is present, either just loaded or already
            // on the sprite.
            if(monsterIcon.atlas != null)
            {
                monsterIcon.spriteName = GameHelper.GenerateMonsterIconName(monster.LeaderMonsterModelId, true);
            }
            // Copies the sprite name into the button's normal sprite so the button keeps the same
            // image.
            UIButton button = icon.GetComponent<UIButton>();
            if (button != null)
            {
                button.normalSprite = monsterIcon.spriteName;
            }
        }

        /// <summary>
        /// Shows the icon for skill-up counts 1 to 5, picked from right_icon_name. A count of 0 or
        /// less hides it.
        /// </summary>
        public void MonsterIconRightSetSprite(GameObject icon, OtherUser monster)
        {
            long skillUpCount = monster.LeaderSkillUpCount;
            if (skillUpCount > 0)
            {
                icon.SetActive(true);
                UISprite rightIcon = icon.GetComponent<UISprite>();
                rightIcon.spriteName = right_icon_name[(int)skillUpCount];
            }
            else
            {
                icon.SetActive(false);
            }
        }
    }
}
