/*
 * Runs the battle ranking menu's server requests and holds the state that the menu's buttons and
 * scene read. A public OnServer...Connector method resets the loaded flags, shows the mask layer
 * and pushes a state function onto State. On phase 0 that function starts a coroutine, which sends
 * the request through RequestHelper with this object as listener and then reports the stored error
 * to a callback that moves the phase to success or to an error dialog. Responses come back through
 * the on... listener methods at the end, which fill RankingList, the rank counters and the reward
 * button's visibility. The sort buttons change PositionOrderFlag and SelectOrderFlag, and these
 * pick the range and search types of the next ranking request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Network;
using Dalledex.Model;
using Dalledex.Webview;
using Dalledex.Network.DB;
using System;

namespace Dalledex
{
    namespace BattleRanking
    {

        /// <summary>
        /// Passed as the listener to RequestHelper.getEventInfoList and getRanking, so their
        /// responses arrive at the onGet... methods of this class.
        /// </summary>
        public class RankingMenuData : SceneDalledexBase,GetRankingListener.IEventListener,IGetMonsterListener,IGetMonsterListListener,IGetEventInfoListener
        {

            public enum RANKING_SCENE_MODE
            {
                ToMain,
                Main,
                AfterMain,
            }

            /// <summary>
            /// Switched by SetMaskDisp: it is raised when a request starts or a button tween
            /// begins, and lowered by the success paths, phase 9 and the button handlers.
            /// </summary>
            public GameObject _maskLayer;

            [SerializeField]
            private SceneRankingMenu _sceneBase;
            /// <summary>
            /// Starts true here, but Awake sets it to false; the ranking success callbacks set it
            /// back to true.
            /// </summary>
            private bool _serverLoaded = true;
            private bool _rankingListUpdateFlag = false;
            /// <summary>
            /// Cleared before each ranking request and set only by onGetRanking, after all rows
            /// have been appended.
            /// </summary>
            private bool _rankinglistLoaded = false;
            /// <summary>
            /// Cleared when the first event-info load starts and set by that load's success
            /// callback.
            /// </summary>
            private bool _eventInfoLoaded = false;
            private bool _detailsBaseUpdateFlag = false;
            private bool _liveUpdateFlag;
            /// <summary>
            /// Picks the range type of a full reload: true requests Free and false requests Self.
            /// </summary>
            private bool _positionOrderFlag = true;
            /// <summary>
            /// Picks the search type: true requests Friend rankings and false requests All.
            /// </summary>
            private bool _selectOrderFlag = true;
            private bool _livePositionFlag = false;
            private bool _livePositionOffsetFlag = false;
            private bool _showLodingFlag = false;


            /// <summary>
            /// onGetRanking only appends to this list, so every OnServer...Connector method clears
            /// it before sending, which keeps rows from an earlier request out of it.
            /// </summary>
            private List<RankingInfo> _rankingList = new List<RankingInfo>();


            /// <summary>
            /// Offset passed to getRanking. Full reloads reset it to 0; the live reload derives it
            /// from _livePosition.
            /// </summary>
            private int _startPosition;
            private int _livePosition;


            /// <summary>
            /// Set to _myIndex - 1 by RankingAction_.
            /// </summary>
            private int _myRankPosition;
            /// <summary>
            /// Copied from response.MyIndex in onGetRanking.
            /// </summary>
            private int _myIndex;
            /// <summary>
            /// RankingCount - 1 from the last ranking response.
            /// </summary>
            private int _maxRanking;

            private Monster _detailsMonster;

            private GameObject _detaileMonsterObj;

            private CheckInfoRaidResponse _checkInfoRaidResponse;

            private List<RankingInfo> _selectRanking = new List<RankingInfo>();

            /// <summary>
            /// _isEvent and _openURL are copied from the last ranking response; _isDialogError is
            /// read by phase 9 to choose between a retry and closing.
            /// </summary>
            private bool _isEvent = false;
            private string _openURL;
            private bool _isDialogError = false;

            /// <summary>
            /// Cleared by the sort-view button each time it starts a reload.
            /// </summary>
            private bool _titleUpDate = false;
            private bool _navititleUpDate = false;

			// ネットワーク関連
			public bool ServerLoaded
			{
				get { return _serverLoaded; }
				set { _serverLoaded = value; }
			}

			public bool PositionOrderFlag 
			{
				get { return _positionOrderFlag; }
				set { _positionOrderFlag = value; }
			}

			public bool SelectOrderFlag
			{
				get { return _selectOrderFlag; }
				set { _selectOrderFlag = value; }
			}

			public bool RankingListUpdateFlag
			{
				get { return _rankingListUpdateFlag; }
				set { _rankingListUpdateFlag = value; }
			}

			public bool LiveUpdateFlag
			{
				get { return _liveUpdateFlag; }
				set { _liveUpdateFlag = value; }
			}

            public int MyRankPosition
            {
                get { return _myRankPosition; }
                set { _myRankPosition = value; }
            }
            public int MyIndex
            {
                get { return _myIndex; }
                set { _myIndex = value; }
            }
            public int MaxRanking
            {
                get { return _maxRanking; }
                set { _maxRanking = value; }
            }
			public int StartPosition
			{
				get { return _startPosition; }
				set { _startPosition = value; }
			}
			public int LivePosition
			{
				get { return _livePosition; }
				set { _livePosition = value; }
			}
            public bool LivePositionFlag
			{
			    get { return _livePositionFlag; }
				set { _livePositionFlag = value; }
			}
            public bool LivePositionOffsetFlag
			{
			    get { return _livePositionOffsetFlag; }
				set { _livePositionOffsetFlag = value; }
			}
            public bool ShowLodingFlag
			{
			    get { return _showLodingFlag; }
				set { _showLodingFlag = value; }
			}
 
            public List<RankingInfo> RankingList
            {
                get { return _rankingList; }
                set { _rankingList = value; }
            }
            public bool DetailsBaseUpdateFlag
            {
                get { return _detailsBaseUpdateFlag; }
                set { _detailsBaseUpdateFlag = value; }
            }

            public Monster DetailsMonster
            {
                get { return _detailsMonster; }
                set { _detailsMonster = value; }
            }

            public GameObject DetaileMonsterObj
			{
				get { return _detaileMonsterObj; }
                set { _detaileMonsterObj = value; }
			}

            public CheckInfoRaidResponse CheckInfoRaidResponse
            {
                get { return _checkInfoRaidResponse; }
                set { _checkInfoRaidResponse = value; }
            }

            public List<RankingInfo> SelectRanking
            {
                get { return _selectRanking; }
                set { _selectRanking = value; }
            }

            public float MonsterScale
            {
                get { return 2.0f; }
            }

            public bool IsEvent
            {
                get { return _isEvent; }
                set { _isEvent = value; }
            }

            public string OpenURL
            {
                get { return _openURL; }
                set { _openURL = value; }
            }

            public bool TitleUpDate
            {
                get { return _titleUpDate; }
                set { _titleUpDate = value; }
            }

            public bool NaviTitleUpDate
            {
                get { return _navititleUpDate; }
                set { _navititleUpDate = value; }
            }

            /// <summary>
            /// Marks the server data as not loaded before any request is made; nothing else runs on
            /// wake.
            /// </summary>
            protected override void Awake()
            {
                _serverLoaded = false;
            }

            protected override void Start()
            {
            }
            //-------------------------------------------------------------
            //	サーバ通信
            //-------------------------------------------------------------
            //Eventデータのチェック
            public void OnServerEventCheck_()
            {
            }

            /// <summary>
            /// A null name is ignored. Any other name is played through Director.SoundManager at
            /// volume 1.
            /// </summary>
            public void SePlay(string se)
            {
                if (se == null) return;
                Director.SoundManager.Play(se, 1f);
            }

            /// <summary>
            /// Starts a 0.3 s BounceIn scale tween from 0.9 to full size and raises the mask layer.
            /// The caller gets the tween back so it can reset it, play it and attach its click
            /// handler to onFinished. Each button handler in this folder lowers the mask again.
            /// </summary>
            public TweenScale SetBtnClickAnime(GameObject obj)
            {
                TweenScale _TweenScale = TweenScale.Begin(obj, 0.3f, Vector3.one);
                _TweenScale.from = new Vector3(0.9f, 0.9f, 1.0f);
                _TweenScale.method = UITweener.Method.BounceIn;
                SetMaskDisp(true);
                return _TweenScale;
            }

            public void SetMaskDisp(bool flag)
            {
                _maskLayer.SetActive(flag);
            }

            /// <summary>
            /// Records whether this is a connection error so phase 9 can tell a retry from a close.
            /// A normal dialog gets its id, a visible No button and any message arguments, then is
            /// stored in State.Extra right after StateDialog is pushed. An error pushes
            /// StateConnectionError instead.
            /// </summary>
            void setDialog(string dialogName, string[] args, bool isError = false)
            {
                _isDialogError = isError;

                if (!isError)
                {
                    _dialog.Id = dialogName;
                    _dialog.NoBtnDisp = false;
                    if (args != null)
                    {
                        _dialog.SetMessageArgs(args);
                    }

                    State.Push(StateDialog);
                    State.Extra = _dialog;
                }
                else
                {
                    State.Push(StateConnectionError);
                }
            }
            //-------------------------------------------------------------
            //	初回イベントデータ受信処理
            //-------------------------------------------------------------
            public void OnServerFirstEventInfoConnector_()
            {
                GameHelper.Log("OnServerFirstEventInfoConnector_");
                SetMaskDisp(true);
                _serverLoaded = _eventInfoLoaded = false;
                State.Push(StateFirstEventInfo_);
            }

            /// <summary>
            /// Polled by the state stack and returns Yield on every call. Phase 0 sends the
            /// request, 1 waits for the callback, 2 pulls the state, 3 and 4 follow the scene's
            /// error dialog, and 9 waits on the connection-error dialog.
            /// </summary>
            StateStack.Result StateFirstEventInfo_()
            {
                var result = StateStack.Result.Yield;
                if (State.Phase == 0)
                {
                    // The phase moves to 1 before the coroutine starts, so the next poll does not
                    // send a second request.
                    State.Phase = 1;
                    ClearServerError();
                    StartCoroutine
                    (
                        CoroutineServerEventInfoConnector_
                        (
                            (r) => 
                            {
                                if(r == ErrorCode.Error_None)
                                {
                                    // On success the ranking load is chained here and the mask
                                    // stays up; StateFirstRankingList_ lowers it once the list has
                                    // arrived.
                                    State.Phase = 2;
                                    _eventInfoLoaded = true;
                                    OnServerFirstRankingListConnector_();
                                }
                                else
                                {
                                    // Phase 9 waits for the dialog pushed by setDialog; a Yes
                                    // answer there returns to phase 0 and sends the request again.
                                    State.Phase = 9;
                                    setDialog("ConnectionError", null, true);
                                }
                            }
                        )
                    );
                }

                // 処理中
                else if (State.Phase == 1)
                { }
                // 成功
                else if (State.Phase == 2)
                    State.Pull();
                // エラーウインドウ開く
                else if (State.Phase == 3)
                {
                    if (_sceneBase.GetDialogOpenEnd())
                    {
                        State.Phase = 4;
                    }
                }
                // エラー分岐
                else if (State.Phase == 4)
                {
                    if (_sceneBase.GetDialogEnd())
                    {
                        if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
                        {
                            // Retry and Warning both resend from phase 0. Reboot or anything above
                            // it parks in phase 1 with no request in flight.
                            State.Phase = 0; // リトライ
                        }
                        else if (_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
                        {
                            State.Phase = 1; // 処理中に戻る
                        }
                        else if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
                        {
                            State.Phase = 0; // もう一度リクエスト
                        }
                    }
                }

                // ダイアログ
                else if (State.Phase == 9)
                {
                    // エラー回収
                    if (_dialog.Result == DialogCommon.Results.Yes)
                    {
                        // 通信エラー
                        if (_isDialogError)
                        {
                            State.Phase = 0; // リトライ
                        }
                        // 成功
                        else
                        {
                            State.Pull();
                            SetMaskDisp(false);
                        }
                    }
                }

                    return result;
            }

            /// <summary>
            /// Clears the previous error, asks for the event-info list, yields on CoroutineTimeOut
            /// with the loaded-flag predicate and then passes _lastServerError to the callback,
            /// where Error_None is treated as success.
            /// </summary>
            IEnumerator CoroutineServerEventInfoConnector_(Action<ErrorCode> callback)
            {
                ClearServerError(true);

                GameHelper.Log("CoroutineServerEventInfoConnector_");
                RequestHelper.getEventInfoList(this);

                yield return StartCoroutine
                    (
                        CoroutineTimeOut
                        (
                            () =>
                            {
                                return (_eventInfoLoaded == true);
                            }
                        )
                    );

                callback(_lastServerError);


            }
            //-------------------------------------------------------------
            //	ランキング情報受信処理
            //-------------------------------------------------------------
            public void OnServerRankingListLiveConnector()
            {
                GameHelper.Log("OnServerRankingListLiveConnector");

                SetMaskDisp(true);

                _serverLoaded = _rankinglistLoaded = false;

                int _RankingNumPerPage = 1;
                int _rankShowNum = 9;

                if (_startPosition < 0)
                {
                    _startPosition = 0;
                }
                else
                {
                    _startPosition = Math.Max(0, _livePosition - _RankingNumPerPage - _rankShowNum);
                }

                // Emptied because onGetRanking appends rows rather than replacing the list.
                _rankingList.Clear();

                State.Push(StateRankingListLive_);
            }

            /// <summary>
            /// Uses the same phase scheme as StateFirstEventInfo_. On success it lowers the mask
            /// and raises RankingListUpdateFlag and ServerLoaded, but it does not call
            /// RankingAction_, so MyRankPosition keeps its earlier value.
            /// </summary>
            StateStack.Result StateRankingListLive_()
            {
                var result = StateStack.Result.Yield;
                if (State.Phase == 0)
                {
                    State.Phase = 1;
                    ClearServerError();
                    StartCoroutine
                    (
                        CoroutineServerRankingLiveListConnector_
                         (
                            (r) => 
                            {
                                if(r == ErrorCode.Error_None)
                                {
                                    State.Phase = 2;
                                    // ネットワークデータの通知
                                    SetMaskDisp(false);
                                    _rankingListUpdateFlag = true;
                                    _serverLoaded = true;
                                }
                                else
                                {
                                    State.Phase = 9;
                                    setDialog("ConnectionError", null, true);
                                }
                            }
                         )
                    );
                }

                // 処理中
                else if (State.Phase == 1)
                { }
                // 成功
                else if (State.Phase == 2)
                {
                State.Pull();
                SetMaskDisp(false);
                }
                // エラーウインドウ開く
                else if (State.Phase == 3)
                {
                    if (_sceneBase.GetDialogOpenEnd())
                    {
                        State.Phase = 4;
                    }
                }
                // エラー分岐
                else if (State.Phase == 4)
                {
                    if (_sceneBase.GetDialogEnd())
                    {
                        if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
                        {
                            State.Phase = 0; // リトライ
                        }
                        else if (_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
                        {
                            State.Phase = 1; // 処理中に戻る
                        }
                        else if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
                        {
                            State.Phase = 0; // もう一度リクエスト
                        }
                    }
                }
                // エラーウインドウ開く
                else if (State.Phase == 5)
                {
                    if (_sceneBase.GetDialogOpenEnd())
                    {
                        State.Phase = 6;
                    }
                }
                // エラー分岐
                else if (State.Phase == 6)
                {
                    // Unlike phase 4, closing this dialog ends the load: the state is pulled and
                    // the mask is lowered with no retry.
                    if (_sceneBase.GetDialogEnd())
                    {
                        State.Pull();
                        SetMaskDisp(false);
                    } 
                }


                // ダイアログ
                else if (State.Phase == 9)
                {
                    // エラー回収
                    if (_dialog.Result == DialogCommon.Results.Yes)
                    {
                        // 通信エラー
                        if (_isDialogError)
                        {
                            State.Phase = 0; // リトライ
                        }
                        // 成功
                        else
                        {
                            State.Pull();
                            SetMaskDisp(false);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Requests 20 rows from _startPosition, like the full reload, but always with range
            /// type Free; only _selectOrderFlag chooses between Friend and All.
            /// </summary>
            IEnumerator CoroutineServerRankingLiveListConnector_(Action<ErrorCode> callback)
            {
                ClearServerError(true);

                GameHelper.Log("CoroutineServerRankingLiveListConnector_");

                if (_selectOrderFlag == false)
                {
                    // ランキング情報取得
                    RequestHelper.getRanking(this, gv.RankingType.Battle, _startPosition, 20, gv.RankingSearchType.All, gv.RankingRangeType.Free);
                }
                else
                {
                    // ランキング情報取得
                    RequestHelper.getRanking(this, gv.RankingType.Battle, _startPosition, 20, gv.RankingSearchType.Friend, gv.RankingRangeType.Free);
                }

                yield return StartCoroutine
                    (
                        CoroutineTimeOut
                        (
						() => { return (!_rankinglistLoaded || IsServerError() == true); }
                        )
                    );

                // The callback receives whatever onGetRankingFailed stored through SetServerError,
                // or the value left by ClearServerError.
                callback(_lastServerError);
            }

            /// <summary>
            /// Starts the first ranking load from offset 0 with an empty list; it is called from
            /// the event-info success callback.
            /// </summary>
            public void OnServerFirstRankingListConnector_()
            {
                GameHelper.Log("OnServerFirstRankingListConnector_");

                SetMaskDisp(true);

                _serverLoaded = _rankinglistLoaded = false;

                _startPosition = 0;
                _rankingList.Clear();

                State.Push(StateFirstRankingList_);
            }

            StateStack.Result StateFirstRankingList_()
            {
                var result = StateStack.Result.Yield;
                if (State.Phase == 0)
				{
                    State.Phase = 1;
					ClearServerError();
					StartCoroutine
                    (
						CoroutineServerRankingListConnector_
						(
							(r) => 
							{
								if(r == ErrorCode.Error_None)
								{
                                    State.Phase = 2;
									// ネットワークデータの通知
									RankingAction_();
                                    SetMaskDisp(false);
									_rankingListUpdateFlag = true;
                                    _serverLoaded = true;
								}
								else
								{
									State.Phase = 9;
									setDialog("ConnectionError", null, true);
								}
							}
						)
                    );
                }

                // 処理中
                else if (State.Phase == 1)
				{ }
                // 成功
                else if (State.Phase == 2)
                {
                    State.Pull();
                    SetMaskDisp(false);
                }
                // エラーウインドウ開く
                else if (State.Phase == 3)
				{
				    if (_sceneBase.GetDialogOpenEnd())
					{
						State.Phase = 4;
						}
				}
                // エラー分岐
                else if (State.Phase == 4)
                {
                    if (_sceneBase.GetDialogEnd())
                    {
                        if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
                        {
									State.Phase = 0; // リトライ
								}
								else if (_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
								{
									State.Phase = 1; // 処理中に戻る
								}
							else if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
							{
								State.Phase = 0; // もう一度リクエスト
								}
							}
                    				} 

                // エラーウインドウ開く
                else if (State.Phase == 5)
				{
				    if (_sceneBase.GetDialogOpenEnd())
					{
						State.Phase = 6;
					}
                }
                // エラー分岐
                else if (State.Phase == 6)
                {
                    if (_sceneBase.GetDialogEnd())
                    {
                        State.Pull();
                        SetMaskDisp(false);
                    } 
                }

                // ダイアログ
				else if (State.Phase == 9)
                {
                    // エラー回収
                    if (_dialog.Result == DialogCommon.Results.Yes)
                    {
                        // 通信エラー
                        if (_isDialogError)
                        {
                            State.Phase = 0; // リトライ
                        }
                        // 成功
                        else
                        {
                            State.Pull();
                            SetMaskDisp(false);
                        }
                    }
                }

                return result;
            }


            /// <summary>
            /// Full reload called by the sort buttons after they change PositionOrderFlag or
            /// SelectOrderFlag. It goes back to offset 0, clears the list and pushes
            /// StateRankingList_.
            /// </summary>
            public void OnServerRankingListConnector_()
            {
				GameHelper.Log("OnServerRankingListConnector_");

				SetMaskDisp(true);

                _serverLoaded = _rankinglistLoaded = false;

                _startPosition = 0;
				_rankingList.Clear();

				State.Push(StateRankingList_);
            }

            StateStack.Result StateRankingList_()
			{
				var result = StateStack.Result.Yield;
                if (State.Phase == 0)
				{
                    State.Phase = 1;
					ClearServerError();
					StartCoroutine
                    (
						CoroutineServerRankingListConnector_
						(
							(r) => 
							{
								if(r == ErrorCode.Error_None)
								{
                                    State.Phase = 2;
									// ネットワークデータの通知
									RankingAction_();
                                    // Hides the loading display that the sort buttons turned on
                                    // with SetLoadActive before they called
                                    // OnServerRankingListConnector_.
                                    SceneRankingMenu tmpsce = GameObject.Find ("RankingMenu").GetComponent<SceneRankingMenu> ();
                                    tmpsce.SetLoadDeactivate ();
                                    SetMaskDisp(false);
									_rankingListUpdateFlag = true;
                                    _serverLoaded = true;
								}
								else
								{
									State.Phase = 9;
									setDialog("ConnectionError", null, true);
								}
							}
						)
                    );
				}

                // 処理中
                else if (State.Phase == 1)
				{ }
                // 成功
                else if (State.Phase == 2)
                {
                    State.Pull();
                    SetMaskDisp(false);
                }
                // エラーウインドウ開く
                else if (State.Phase == 3)
				{
				    if (_sceneBase.GetDialogOpenEnd())
					{
						State.Phase = 4;
						}
				}
                // エラー分岐
                else if (State.Phase == 4)
                {
                    if (_sceneBase.GetDialogEnd())
                    {
                        if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Retry)
                        {
									State.Phase = 0; // リトライ
								}
								else if (_sceneBase.GetMainBaseErrorDealing() >= ErrorDealings.Reboot)
								{
									State.Phase = 1; // 処理中に戻る
								}
							else if (_sceneBase.GetMainBaseErrorDealing() == ErrorDealings.Warning)
							{
								State.Phase = 0; // もう一度リクエスト
								}
							}
                    				} 

                // エラーウインドウ開く
                else if (State.Phase == 5)
				{
				    if (_sceneBase.GetDialogOpenEnd())
					{
						State.Phase = 6;
					}
                }
                // エラー分岐
                else if (State.Phase == 6)
                {
                    if (_sceneBase.GetDialogEnd())
                    {
                        State.Pull();
                        SetMaskDisp(false);
                    } 
                }

                // ダイアログ
				else if (State.Phase == 9)
                {
                    // エラー回収
                    if (_dialog.Result == DialogCommon.Results.Yes)
                    {
                        // 通信エラー
                        if (_isDialogError)
                        {
                            State.Phase = 0; // リトライ
                        }
                        // 成功
                        else
                        {
                            State.Pull();
                            SetMaskDisp(false);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Moves the index down by one: MyIndex 5 gives MyRankPosition 4, and MyIndex 0 gives
            /// -1.
            /// </summary>
            public void RankingAction_()
            {
                _myRankPosition = MyIndex - 1;
            }

			/// <summary>
			/// Picks one of four request shapes, each asking for 20 rows from _startPosition.
			/// _selectOrderFlag false searches All and true searches Friend; PositionOrderFlag true
			/// uses range Free and false uses Self. For example, friend search after the position
			/// button sets its flag to false requests Friend with Self.
			/// </summary>
			IEnumerator CoroutineServerRankingListConnector_(Action<ErrorCode> callback)
			{
				ClearServerError(true);

				GameHelper.Log("CoroutineServerRankingListConnector_");

                if(_selectOrderFlag == false)
                {
                    if(PositionOrderFlag == true)
                    {
                        // ランキング情報取得
                        RequestHelper.getRanking(this, gv.RankingType.Battle, _startPosition, 20, gv.RankingSearchType.All, gv.RankingRangeType.Free);
                    }
                    else
                    {
                        // ランキング情報取得
                        RequestHelper.getRanking(this, gv.RankingType.Battle, _startPosition, 20, gv.RankingSearchType.All, gv.RankingRangeType.Self);
                    }
                }
                else
                {
                    if(PositionOrderFlag == true)
                    {
                        // ランキング情報取得
                        RequestHelper.getRanking(this, gv.RankingType.Battle, _startPosition, 20, gv.RankingSearchType.Friend, gv.RankingRangeType.Free);
                    }
                    else
                    {
                        // ランキング情報取得
                        RequestHelper.getRanking(this, gv.RankingType.Battle, _startPosition, 20, gv.RankingSearchType.Friend, gv.RankingRangeType.Self);
                    }
                }

				yield return StartCoroutine
					(
						CoroutineTimeOut
				(
						() => { return (!_rankinglistLoaded || IsServerError() == true); }
	                )
					);

				callback(_lastServerError);
            }

            //-------------------------------------------------------------
            //	サーバイベント時告知情報受信
            //-------------------------------------------------------------

			public void onGetMonster(Dalledex.Model.Monster result)
			{
                Logger.info("<color=yellow>" + string.Format("Id : {0}, MonsterId : {1}, MonsterModelId : {2}, Level : {3}", result.Id, result.MonsterId, result.MonsterModelId, result.Level) + "</color>");
			}
			
			/// <summary>
			/// Replaces the monster list in Director.GameData with the received one.
			/// </summary>
			public void onGetMonsterList(List<Dalledex.Model.Monster> result)
			{
                Director.GameData.Monsters = result;

			}

            /// <summary>
            /// Wraps the single event in a one-item list so both callbacks share the button logic
            /// in onGetEventInfoList.
            /// </summary>
            public void onGetEventInfo(Dalledex.Model.EventInfo result)
            {
                List<EventInfo> eventList = new List<EventInfo>();
                eventList.Add(result);
                onGetEventInfoList(eventList);
            }

			/// <summary>
			/// Sets the visibility of RewardBtn under RankingMenu/RaidMenuRanking/MainContent. An
			/// empty list hides it. Otherwise events are visited in ascending AssetPriority: the
			/// first BattleScoreRanking event whose Object1 parses above 0 shows the button and
			/// ends the loop, and every other event hides it. The button therefore ends up visible
			/// only if such an event exists.
			/// </summary>
			public void onGetEventInfoList(List<Dalledex.Model.EventInfo> result)
			{
                GameHelper.Log("onGetEventInfoList");
                // 告知バナーの情報を取得
                GameObject evetButton = GameObject.Find("RankingMenu").transform.FindChild("RaidMenuRanking").FindChild("MainContent").FindChild("RewardBtn").gameObject;
 
                if( result.Count == 0 )
                {
                    evetButton.SetActive(false);
                    return;
                }
                var eventlist = result.OrderBy(events => events.AssetPriority).ToList();

                foreach (var events in eventlist)
                {
                    var tbl = new HomeBanner.BannerUseData();

                    GameHelper.Log("events.Type : " + events.Type);
                    if(events.Type == gv.EventType.BattleScoreRanking)
                    {
                        // int.Parse throws FormatException when Object1 is not integer text, so
                        // such a value ends this callback with an exception.
                        GameHelper.Log("int.Parse(events.Object1) : " + int.Parse( events.Object1));

                        if(int.Parse( events.Object1) > 0)
                        {
                            evetButton.SetActive(true);
                            break;
                        }
                        else
                        {
                            evetButton.SetActive(false);
                        }
                    }
                    else
                    {
                        evetButton.SetActive(false);
                    }    

                }
            }

			/// <summary>
			/// Stores MyIndex, the last rank index (RankingCount - 1, so 50 entries give 49 and
			/// none give -1), the event flag and the gift URL. It then appends every returned row
			/// to RankingList and sets the loaded flag last.
			/// </summary>
			public void onGetRanking(GetRankingResponse response)
			{
                Logger.info("<color=green>" + "onGetRanking:" + response.MyIndex + "/" + response.RankingCount + "</color>");
                Logger.info(string.Format("IsEvent:{0} GiftURL:{1}", response.IsEvent.ToString(), response.GiftURL));
                _myIndex = (int)response.MyIndex;
                _maxRanking = (int)response.RankingCount - 1;
                _isEvent = response.IsEvent;
                GameHelper.Log("_isEvent:" + _isEvent);
                _openURL = response.GiftURL;

                // A GiftURL of "0" hides the same RewardBtn that onGetEventInfoList controls; any
                // other value leaves the button as it is.
                if (response.GiftURL == "0")
                {
                    GameObject gift = GameObject.Find("RankingMenu").transform.FindChild("RaidMenuRanking").FindChild("MainContent").FindChild("RewardBtn").gameObject;
                    gift.SetActive(false);
                }
				foreach (var data in response.Ranking)
				{
					// A leader at maximum level is logged with a fixed label instead of its level
					// number.
					string _levelview = data.IsLeaderMaxLevel ? "最大" : data.LeaderLevel.ToString();
					Logger.info("<color=yellow>" + string.Format("Rank : {0} score : {1}/{2} Name : {3} Lv : {4} UserLevel : {5}", data.Rank, data.Score, data.HighScore, data.Name, _levelview, data.Level) + "</color>");
                    RankingList.Add(data);
                }
					// Set only after every row has been added, so code that checks this flag sees
					// the complete page.
					_rankinglistLoaded = true;
			}
            /// <summary>
            /// Stores the numeric code as an ErrorCode through SetServerError. The connector
            /// callbacks send any value other than Error_None to phase 9 and the connection-error
            /// dialog.
            /// </summary>
            public void onGetRankingFailed(int errorCode)
            {
                Logger.info("<color=yellow>" + string.Format("onGetRankingFailed:{0}<{1}>", errorCode, ((ErrorCode)errorCode).ToString()) + "</color>");
                SetServerError((ErrorCode)errorCode);
            }
        }
    }
}
