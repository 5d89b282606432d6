/*
 * Handles taps on the draw screen's buttons: tab buttons, single and ten-draw buttons, exchange
 * buttons, the back button and the gem shop button. Each public click handler first passes its
 * guards. It then calls SetBtnClickAnime to show the mask and get the press tween, plays that
 * tween, hooks its matching End method to the tween's onFinished, plays _seName and sets _btnOn.
 * The End method does the real work once the tween finishes: it changes SceneRenrarex.root_id,
 * sets update flags on RenrarexData, or works out a price and opens a confirm or shortfall dialog
 * through WarningDisp, then clears _btnOn. Start must run first so _renrarexData is cached, and
 * OnNoTapCheck and OnNoGragOutCheck pass press and drag-out events to TapReaction, gated by the
 * same _btnOn and _btnOff state.
 */
namespace Dalledex.Renrarex
{
    using UnityEngine;

    /// <summary>
    /// ガシャボタンクリック制御
    /// </summary>
    public class RenrarexBtnClick: MonoBehaviour {

        //TopBtn
        public GameObject _gemShopObject;

        /// <summary>
        /// Cached in Start. Several handlers still look the same object up by name into g_data, and
        /// both refer to the one object named "RenrarexData".
        /// </summary>
        private RenrarexData _renrarexData;     //!< ガシャデータ

        /// <summary>
        /// Set from outside through BtnOff. It only affects the press and drag checks at the bottom
        /// of the class, not the click handlers.
        /// </summary>
        private bool _btnOff;        //!< ボタンの操作が禁止されているか？

        /// <summary>
        /// True from a click until its finish handler runs. Every click handler refuses to start
        /// while it is set, so only one button sequence runs at a time.
        /// </summary>
        private bool _btnOn;         //!< ボタンが押された後立か？

        /// <summary>
        /// Name of the sound effect, set in the Inspector. Each click that starts a sequence hands
        /// it to _renrarexData.SePlay after the tween has been hooked, whichever button was tapped.
        /// </summary>
        [SerializeField]
        private string _seName;

        /// <summary>
        /// ボタンの操作が禁止されているかを設定・取得
        /// </summary>
        public bool BtnOff
        {
            // Returns the flag as last set from outside; no click handler in this class writes it.
            get { return _btnOff; }
            // Setting it has no immediate effect on the screen or on a running sequence. It is
            // read only on the next OnNoTapCheck or OnNoGragOutCheck call.
            set { _btnOff = value; }
        }

        /// <summary>
        /// 初期化
        /// 使用直前に行う
        /// </summary>
        private void Start()
        {
            // The object is looked up by name once. Every handler below uses _renrarexData, so an
            // object named "RenrarexData" must exist before the first tap.
            this._renrarexData = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
        }


        /// <summary>
        /// ガシャ画面の最初の画面で入手できるアイテム一覧ボタンがクリックされた時
        /// </summary>
        public void OnCatshaGetPossibleBtnClick()
        {
            /***** チュートリアル中だったら強制終了 *****/
            if (Director.GameData.IsTutorial)
            {
                // This button and the gem shop button gate on Director.GameData.IsTutorial, while
                // the tab and ten-draw buttons gate on _renrarexData.TutorialFlag. Returning here
                // leaves _btnOn false and shows no mask.
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                // A second tap during the press animation ends here, with no sound and no extra
                // delegate added.
                return;
            }

            // A false result returns before the mask, animation or sound start, so a refused
            // request leaves no state to undo.
            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();
            // Rewinding before Play makes each tap run the full press scale from its start, even
            // if the tween already finished on an earlier tap.
            trans.ResetToBeginning();
            trans.Play();
            // The screen change waits for the press animation to finish. _btnOn stays true until
            // then, so repeated taps are dropped.
            EventDelegate.Add(trans.onFinished, CatshaGetPossibleBtnClickEnd);

            // The sound plays at tap time, before the End method runs.
            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// Runs when the press tween finishes. The handler stays attached to onFinished after it
        /// fires, so this guard stops any work when the tween ends without a pending click from
        /// this button.
        /// </summary>
        void CatshaGetPossibleBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            // Looked up again here, so it is the same object as _renrarexData when only one object
            // has this name.
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 画面を変更 *****/
            renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.GET_POSSIBLE;

            /***** アイコンのディスプレイ状態をフラグでリスエスト *****/
            g_data.IconUpdateFlag = true;

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// 左上の戻るボタンが押された時の処理
        /// </summary>
        public void OnCatshaTopBackBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                // The back button has no tutorial check of any kind; only _btnOn and RequestEvent
                // can stop it.
                return;
            }

            // RequestEvent is asked after the busy check, so a tap during a running sequence never
            // reaches it.
            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();
            // The tween comes from the TapReaction on this same GameObject, so every handler on
            // this component drives that one tween.
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, CatshaTopBackBtnClickEnd);


            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }

        /// <summary>
        /// Runs when the press tween ends after a back tap. It reads root_now_id at that moment, so
        /// the screen shown when the animation ends decides which branch runs.
        /// </summary>
        void CatshaTopBackBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                // Already on the top screen, so no screen change follows. This branch is the only
                // place here that removes the mask that SetBtnClickAnime showed.
                this._renrarexData.SetMaskDisp(false); 
            }
            else
            {
                // In this branch the mask is not cleared here. The screen change on root_id is
                // left to handle the display.
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }

        /// <summary>
        /// プレミアム配布ボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaPremiumBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                // From here down, the tab buttons read _renrarexData.TutorialFlag, the component
                // cached in Start, rather than Director.GameData.IsTutorial.
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            // The tutorial check comes first, so a tutorial tap never reaches RequestEvent.
            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            // The tab id and update flag below are set at tap time, not when the animation ends.
            // The footer can change while the press animation is still playing.
            EventDelegate.Add(trans.onFinished, CatshaPremiumBtnClickEnd);


            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** ガシャの種類を取得 *****/
            g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Premium;

            /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
            g_data.UnderBtnUpdateFlag = true;

            _renrarexData.SePlay(_seName);
            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the premium tab. It leaves UnderBtnId as the click set it, and only
        /// chooses between clearing the mask on the top screen and sending the scene back to the
        /// top.
        /// </summary>
        void CatshaPremiumBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                // On the top screen no screen change follows, so the mask raised at tap time is
                // removed here.
                this._renrarexData.SetMaskDisp(false);
            }
            else
            {
                // From any other screen the scene is sent to the top screen; the mask is not
                // cleared in this branch.
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// フレンドガシャボタンがクリックされた時の処理
        /// </summary>
        public void OnCatshaFriendBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                // The friend tab works like the premium tab: there is no info null check, so
                // UnderBtnId becomes Friend on every tap that passes the guards.
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();		//!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, CatshaFriendBtnClickEnd);


            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** ガシャの種類を取得 *****/
            g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Friend;

            /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
            g_data.UnderBtnUpdateFlag = true;


            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// Same two-way choice as the premium tab's End method; the tab id was already set to
        /// Friend at tap time.
        /// </summary>
        void CatshaFriendBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            var renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                this._renrarexData.SetMaskDisp(false);
            }
            else
            {
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// 期間限定配布ボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaEventBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }

            // The check below reads RenrarexInfoSpOne from g_data, the object found by name, while
            // the pull End methods read the same info through _renrarexData.
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
            // With no single-draw info for this tab, nothing happens: no mask, no sound, and
            // _btnOn stays false. RequestEvent has already returned true by this point.
            if (g_data.RenrarexInfoSpOne != null)
            {
                /***** ボタンタップアニメーションをする *****/
                TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
                trans.ResetToBeginning();
                trans.Play();
                // Only this branch hooks the End method, so when the info is null the tween plays
                // no part for this tap.
                EventDelegate.Add(trans.onFinished, CatshaEventBtnClickEnd);

                /***** ガシャの種類を取得 *****/
                g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Special;

                /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
                g_data.UnderBtnUpdateFlag = true;

                _renrarexData.SePlay(_seName);

                /***** 動作中にする *****/
                this._btnOn = true;
            }

        }
        /// <summary>
        /// End method for the event tab. It is reached only when RenrarexInfoSpOne was non-null at
        /// tap time, so UnderBtnId is Special by now.
        /// </summary>
        void CatshaEventBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                this._renrarexData.SetMaskDisp(false);
            }
            else
            {
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }



        /// <summary>
        /// 討伐ボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaRaidBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
            // Same rule as the event tab: the tab only opens when single-draw info for it exists.
            if (g_data.RenrarexInfoRaidOne != null)
            {
                /***** ボタンタップアニメーションをする *****/
                TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
                trans.ResetToBeginning();
                trans.Play();
                EventDelegate.Add(trans.onFinished, CatshaRaidBtnClickEnd);

                /***** ガシャの種類を取得 *****/
                g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Raid;

                /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
                g_data.UnderBtnUpdateFlag = true;

                _renrarexData.SePlay(_seName);

                /***** 動作中にする *****/
                this._btnOn = true;
            }

        }
        /// <summary>
        /// End method for the raid tab. UnderBtnId is Raid by now, and EventCatshaPullBtnClickEnd
        /// and EventCatshaPullTenBtnClickEnd later switch on that value.
        /// </summary>
        void CatshaRaidBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                this._renrarexData.SetMaskDisp(false);
            }
            else
            {
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }



        /// <summary>
        /// 決闘ボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaPvpBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
            // Same rule as the event tab: the tab only opens when single-draw info for it exists.
            if (g_data.RenrarexInfoPvpOne != null)
            {
                /***** ボタンタップアニメーションをする *****/
                TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
                trans.ResetToBeginning();
                trans.Play();
                EventDelegate.Add(trans.onFinished, CatshaPvpBtnClickEnd);

                /***** ガシャの種類を取得 *****/
                g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Pvp;

                /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
                g_data.UnderBtnUpdateFlag = true;

                _renrarexData.SePlay(_seName);

                /***** 動作中にする *****/
                this._btnOn = true;
            }

        }
        /// <summary>
        /// End method for the PvP tab. UnderBtnId is Pvp, which selects the PvpPoint balance as the
        /// currency in the event pull End methods.
        /// </summary>
        void CatshaPvpBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                this._renrarexData.SetMaskDisp(false);
            }
            else
            {
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }



        /// <summary>
        /// 期間限定ボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaLimitBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();
            // Same rule as the event tab: the tab only opens when single-draw info for it exists.
            if (g_data.RenrarexInfoLimOne != null)
            {
                /***** ボタンタップアニメーションをする *****/
                TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
                trans.ResetToBeginning();
                trans.Play();
                EventDelegate.Add(trans.onFinished, CatshaLimitBtnClickEnd);

                /***** ガシャの種類を取得 *****/
                g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Limited;

                /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
                g_data.UnderBtnUpdateFlag = true;

                _renrarexData.SePlay(_seName);

                /***** 動作中にする *****/
                this._btnOn = true;
            }
        }
        /// <summary>
        /// End method for the limited tab. UnderBtnId is Limited, but the limited pull buttons have
        /// their own End methods and do not read UnderBtnId.
        /// </summary>
        void CatshaLimitBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id == SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP)
            {
                this._renrarexData.SetMaskDisp(false);
            }
            else
            {
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.RENRAREX_TOP;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }




        /// <summary>
        /// 通常ガシャボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaPullBtnClick()
        {
            /***** もしチュートリアル中かつ、チュートリアル用のガシャでなかったら何もしない *****/
            if (this._renrarexData.TutorialFlag && !this._renrarexData.TutorialRenrarexFlag)
            {
                // During the tutorial this button still works, but only when the tutorial draw
                // flag is set. The ten-draw buttons have no such exception.
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            // During the tutorial, a tap reaches this point only when TutorialRenrarexFlag is set.
            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, CatshaPullBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// Runs when the tween ends after a single premium draw tap. It removes the mask, puts
        /// RenrarexData into single-draw mode, then picks the confirm or shortfall dialog from
        /// either the ticket path or the gem path.
        /// </summary>
        void CatshaPullBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);


            // Fetched after the mask is cleared and before any branch, because the ticket path and
            // the gem path both end in a WarningDisp call on it.
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();         //!< ガシャのシーンを取得


            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 1回用のデータにする *****/
            g_data.PullTenFlag = false;

            // PullTenFlag is set just before this, so the dialog that refreshes sees single-draw
            // mode.
            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト

            /***** プレミアムの無料ガシャチケットがあるか確認する（該当数が１件以上かどうか） *****/
            if (this._renrarexData.RenrarexTicketItem != null && _renrarexData.RenrarexTicketItem.Count > 0)
            {
                // Ticket path: the price is counted in ticket items and compared with the number
                // of entries in RenrarexTicketItem.
                long inst_id = this._renrarexData.RenrarexInfoPreTicOne != null ? this._renrarexData.RenrarexInfoPreTicOne.Price : UniqueComponent<gv>.Instance.Config.PremiumGachaTicetPrice;
                // When the first-draw price applies it replaces the normal price. For example,
                // Price 3 and FirstPrice 1 with IsFirstPrice true gives 1.
                if (this._renrarexData.RenrarexInfoPreTicOne != null && this._renrarexData.RenrarexInfoPreTicOne.IsFirstPrice)
                {
                    // IsFirstPrice is read only when RenrarexInfoPreTicOne exists; without it, the
                    // config ticket price is used as it is. For example, no info and a config
                    // price of 1 means a single entry in RenrarexTicketItem is enough.
                    inst_id = this._renrarexData.RenrarexInfoPreTicOne.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                }


                /***** 確認用ダイアログを出す(チケットが足りていたら) *****/
                if (this._renrarexData.RenrarexTicketItem.Count >= inst_id)
                {
                    // Equal values pass, so a Count of 1 against a price of 1 opens the confirm
                    // dialog.
                    renrarex_scene.WarningDisp(true, "WarningRenrarexConfirm");
                }
                /***** ジェムが足りないというダイアログを表示する *****/
                else
                {
                    // A ticket shortage opens the same dialog name as the gem shortage below, so
                    // one dialog covers both paths.
                    renrarex_scene.WarningDisp(true, "WarningRenrarexNoGem");
                }
            }
            /***** ジェムガシャ *****/
            else
            {
                /***** 消費ポイントを取得 *****/
                long inst_gem = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice;

                /***** 初回ガシャダイアログの情報があるとき *****/
                if (this._renrarexData.RenrarexInfoPreOne != null)
                {
                    /***** 表示しているガシャと消費ポイントが同じ *****/
                    inst_gem = _renrarexData.RenrarexInfoPreOne.Price;

                    /***** 初回ガシャだったら *****/
                    if (this._renrarexData.RenrarexInfoPreOne.IsFirstPrice)
                    {
                        // For example, Price 300 and FirstPrice 150 with IsFirstPrice true means
                        // 150 gems are compared with the player's gems.
                        inst_gem = this._renrarexData.RenrarexInfoPreOne.FirstPrice;			//!< 1回目のガシャの消費ポイントを代入
                    }
                }
                /***** 初回データがない場合 *****/
                else
                {
                    /***** チュートリアルガシャの情報があるとき *****/
                    if (this._renrarexData.RenrarexInfoPreTuOne != null)
                    {
                        /***** 表示しているガシャと消費ポイントが同じ *****/
                        inst_gem = _renrarexData.RenrarexInfoPreTuOne.Price;
                    }
                }


                /***** 現在のポイントがガシャ必要ポイント以上か *****/
                if (UniqueComponent<gv>.Instance.My.Gem >= inst_gem)
                {
                    /***** 確認用ダイアログを出す *****/
                    renrarex_scene.WarningDisp(true, "WarningRenrarexConfirm");
                }
                /***** ポイントが足りないというダイアログを表示する *****/
                else
                {
                    // The gem price comes from three sources in order: RenrarexInfoPreOne (its
                    // FirstPrice when IsFirstPrice is true), then only the Price of
                    // RenrarexInfoPreTuOne, then the config gem price. For example, with no PreOne
                    // and a PreTuOne Price of 50, a player with 40 gems lands here.
                    renrarex_scene.WarningDisp(true, "WarningRenrarexNoGem");
                }
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }

        /// <summary>
        /// フレンドガシャボタンがクリックされたときの処理
        /// </summary>
        public void OnFriendCatshaPullBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                // The friend single draw has no tutorial check, unlike the friend ten-draw button.
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }

            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, FriendCatshaPullBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the friend single draw. It compares against the FriendPoint balance and
        /// opens WarningFriendRenrarexConfirm, not the premium dialogs.
        /// </summary>
        void FriendCatshaPullBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);


            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 1回用のデータにする *****/
            g_data.PullTenFlag = false;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト


            /***** 消費ポイントを取得 *****/
            long inst_point = UniqueComponent<gv>.Instance.Config.FriendGachaPrice;

            /***** 初回ガシャの情報があるとき *****/
            if (this._renrarexData.RenrarexInfoFriOne != null)
            {
                /***** 表示しているガシャと消費ポイントが同じ *****/
                inst_point = this._renrarexData.RenrarexInfoFriOne.Price;

                /***** 初回ガシャだったら *****/
                if (this._renrarexData.RenrarexInfoFriOne.IsFirstPrice)
                {
                    // For example, with RenrarexInfoFriOne Price 200, FirstPrice 0 and
                    // IsFirstPrice true the cost becomes 0, so any non-negative FriendPoint opens
                    // the confirm dialog.
                    inst_point = this._renrarexData.RenrarexInfoFriOne.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                }
            }


            /***** 現在のポイントがガシャ必要ポイント以上か *****/
            if (UniqueComponent<gv>.Instance.My.FriendPoint >= inst_point)
            {
                /***** 確認用ダイアログを出す *****/
                renrarex_scene.WarningDisp(true, "WarningFriendRenrarexConfirm");
            }
            /***** ポイントが足りないというダイアログを表示する *****/
            else
            {
                // Too few friend points opens WarningRenrarexNoPoint, which is separate from the
                // gem and ticket shortage dialogs.
                renrarex_scene.WarningDisp(true, "WarningRenrarexNoPoint");
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }

        /// <summary>
        /// 期間限定ガシャボタンがクリックされたときの処理
        /// </summary>
        public void OnEventCatshaPullBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }

            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            // Unlike the tab buttons, this pull button checks neither UnderBtnId nor any info
            // here; the currency is chosen in the End method.
            EventDelegate.Add(trans.onFinished, this.EventCatshaPullBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the single event-kind draw. It branches on g_data.UnderBtnId: Pvp and
        /// Raid have their own cases, and every other id, Special included, takes the default
        /// ticket case.
        /// </summary>
        void EventCatshaPullBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();


            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 1回用のデータにする *****/
            g_data.PullTenFlag = false;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト



            /***** 消費ポイントを取得 *****/
            long inst_point = 0;

            /***** ガシャの種類ごとに処理を分ける *****/
            switch (g_data.UnderBtnId)
            {
                /***** 決闘メダル *****/
                case RenrarexData.UnderBtnIdType.Pvp:
                    {
                        /***** 消費ポイントを取得 *****/
                        inst_point = this._renrarexData.RenrarexInfoPvpOne.Price;

                        /***** 初回ガシャの情報があるとき *****/
                        if (this._renrarexData.RenrarexInfoPvpOne != null && this._renrarexData.RenrarexInfoPvpOne.IsFirstPrice)
                        {
                            // FirstPrice replaces Price when IsFirstPrice is true. For example,
                            // Price 10 and FirstPrice 5 means 5 PvP points are compared with the
                            // balance.
                            inst_point = this._renrarexData.RenrarexInfoPvpOne.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                        }

                        /***** 現在のポイントがガシャ必要ポイント以上か *****/
                        if (UniqueComponent<gv>.Instance.My.PvpPoint >= inst_point)
                        {
                            /***** 確認用ダイアログを出す *****/
                            renrarex_scene.WarningDisp(true, "WarningEventRenrarexConfirm");
                        }
                        /***** ポイントが足りないというダイアログを表示する *****/
                        else
                        {
                            // Too few PvP points gets its own shortage dialog,
                            // WarningRenrarexNoPvpPoint.
                            renrarex_scene.WarningDisp(true, "WarningRenrarexNoPvpPoint");
                        }
                    }
                    // Every case assigns inst_point before using it, so its starting 0 is never
                    // compared.
                    break;

                /***** 兵の証 *****/
                case RenrarexData.UnderBtnIdType.Raid:
                    {
                        /***** 消費ポイントを取得 *****/
                        inst_point = this._renrarexData.RenrarexInfoRaidOne.Price;

                        /***** 初回ガシャの情報があるとき *****/
                        if (this._renrarexData.RenrarexInfoRaidOne != null && this._renrarexData.RenrarexInfoRaidOne.IsFirstPrice)
                        {
                            // Same rule for raid. For example, RaidPoint 30 against Price 40 with
                            // IsFirstPrice false takes the shortage branch.
                            inst_point = this._renrarexData.RenrarexInfoRaidOne.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                        }

                        /***** 現在のポイントがガシャ必要ポイント以上か *****/
                        if (UniqueComponent<gv>.Instance.My.RaidPoint >= inst_point)
                        {
                            /***** 確認用ダイアログを出す *****/
                            renrarex_scene.WarningDisp(true, "WarningEventRenrarexConfirm");
                        }
                        /***** ポイントが足りないというダイアログを表示する *****/
                        else
                        {
                            renrarex_scene.WarningDisp(true, "WarningRenrarexNoRaidPoint");
                        }
                    }
                    break;

                /***** 期間限定ガシャチケット *****/
                default:
                    {
                        /***** 消費ポイントを取得 *****/
                        inst_point = this._renrarexData.RenrarexInfoSpOne.Price;

                        /***** 初回ガシャの情報があるとき *****/
                        if (this._renrarexData.RenrarexInfoSpOne != null && this._renrarexData.RenrarexInfoSpOne.IsFirstPrice)
                        {
                            // The default case reads RenrarexInfoSpOne for any UnderBtnId other
                            // than Pvp and Raid.
                            inst_point = this._renrarexData.RenrarexInfoSpOne.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                        }

                        /***** ガシャチケットの情報あり、かつ、ガシャチケットの個数がガシャ必要ガシャチケット以上か*****/
                        if (g_data.SpRenrarexTicketItem != null && g_data.SpRenrarexTicketItem.Count >= inst_point)
                        {
                            /***** 確認用ダイアログを出す *****/
                            renrarex_scene.WarningDisp(true, "WarningEventRenrarexConfirm");
                        }
                        /***** ポイントが足りないというダイアログを表示する *****/
                        else
                        {
                            // The ticket check fails both when SpRenrarexTicketItem is null and
                            // when its Count is below the price, and both cases open this dialog.
                            renrarex_scene.WarningDisp(true, "WarningRenrarexNoRaidPoint");
                        }
                    }
                    break;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }

        /// <summary>
        /// 期間限定ガシャボタンがクリックされたときの処理
        /// </summary>
        public void OnLimitCatshaPullBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                // The limited single draw has no tutorial check; only _btnOn and RequestEvent gate
                // it.
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, LimitCatshaPullBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }

        /// <summary>
        /// End method for the single limited draw. It never reads UnderBtnId; it always uses
        /// RenrarexInfoLimOne and LimitRenrarexTicketItem.
        /// </summary>
        void LimitCatshaPullBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);


            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 1回用のデータにする *****/
            g_data.PullTenFlag = false;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト


            /***** 消費ポイントを取得 *****/
            long inst_point = this._renrarexData.RenrarexInfoLimOne != null ? this._renrarexData.RenrarexInfoLimOne.Price : UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice;

            /***** 初回ガシャの情報があるとき *****/
            if (this._renrarexData.RenrarexInfoLimOne != null && this._renrarexData.RenrarexInfoLimOne.IsFirstPrice)
            {
                // For example, with no RenrarexInfoLimOne the config limited ticket price applies,
                // and with info whose IsFirstPrice is true its FirstPrice applies instead of its
                // Price.
                inst_point = this._renrarexData.RenrarexInfoLimOne.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
            }

            /***** ガシャチケットの情報あり、かつ、ガシャチケットの個数がガシャ必要ガシャチケット以上か*****/
            if (g_data.LimitRenrarexTicketItem != null && g_data.LimitRenrarexTicketItem.Count >= inst_point)
            {
                /***** 確認用ダイアログを出す *****/
                renrarex_scene.WarningDisp(true, "WarningLimitRenrarexConfirm");
            }
            /***** チケットが足りないというダイアログを表示する *****/
            else
            {
                // A null ticket list counts as not enough, so the && check ends at the null test
                // without reading Count and this dialog opens.
                renrarex_scene.WarningDisp(true, "WarningRenrarexNoTicket");
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// フレンド通常10回ガシャボタンがクリックされたときの処理
        /// </summary>
        public void OnFriendCatshaPullTenBtnClick()
        {
            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                // The friend ten-draw gates on TutorialFlag, while the friend single draw has no
                // tutorial check.
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, this.FriendCatshaPullTenBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the friend ten-draw. It has the same shape as the single version, but
        /// sets PullTenFlag true and uses the ten-draw info and price.
        /// </summary>
        void FriendCatshaPullTenBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);


            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 10回用のデータにする *****/
            g_data.PullTenFlag = true;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト


            /***** 消費ポイントを取得 *****/
            long inst_point = UniqueComponent<gv>.Instance.Config.FriendGachaPrice * 10L;

            /***** 初回ガシャの情報があるとき *****/
            if (this._renrarexData.RenrarexInfoFriTen != null)
            {
                /***** 表示しているガシャと消費ポイントが同じ *****/
                inst_point = _renrarexData.RenrarexInfoFriTen.Price;

                /***** 初回ガシャだったら *****/
                if (this._renrarexData.RenrarexInfoFriTen.IsFirstPrice)
                {
                    // Without RenrarexInfoFriTen, the cost is ten times the config friend price,
                    // so FriendGachaPrice 200 gives 2000. With info, its Price or FirstPrice is
                    // used as it is, not multiplied.
                    inst_point = this._renrarexData.RenrarexInfoFriTen.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                }
            }


            /***** 現在のポイントがガシャ必要ポイント以上か *****/
            if (UniqueComponent<gv>.Instance.My.FriendPoint >= inst_point)
            {
                /***** 確認用ダイアログを出す *****/
                renrarex_scene.WarningDisp(true, "WarningFriendRenrarexConfirm");
            }
            /***** ポイントが足りないというダイアログを表示する *****/
            else
            {
                renrarex_scene.WarningDisp(true, "WarningRenrarexNoPoint");
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// プレミアム通常10回ガシャボタンがクリックされたときの処理
        /// </summary>
        public void OnCatshaPullTenBtnClick()
        {

            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, CatshaPullTenBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the premium ten-draw. It takes only the gem path; RenrarexTicketItem is
        /// not checked here.
        /// </summary>
        void CatshaPullTenBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);

            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();         //!< ガシャのシーンを取得


            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 10回用のデータにする *****/
            g_data.PullTenFlag = true;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト


            /***** 消費ジェムを取得 *****/
            long inst_gem = UniqueComponent<gv>.Instance.Config.PremiumGachaGemPrice * 10L;

            /***** 初回ガシャダイアログの情報があるとき *****/
            if (this._renrarexData.RenrarexInfoPreTen != null)
            {
                /***** 表示しているガシャと消費ポイントが同じ *****/
                inst_gem = _renrarexData.RenrarexInfoPreTen.Price;

                /***** 初回ガシャだったら *****/
                if (this._renrarexData.RenrarexInfoPreTen.IsFirstPrice)
                {
                    // Without RenrarexInfoPreTen, the cost is ten times the config gem price, so
                    // 300 becomes 3000; the 10L literal makes the product a long.
                    inst_gem = this._renrarexData.RenrarexInfoPreTen.FirstPrice;			//!< 1回目のガシャの消費ポイントを代入
                }
            }


            /***** 現在のポイントがガシャ必要ポイント以上か *****/
            if (UniqueComponent<gv>.Instance.My.Gem >= inst_gem)
            {
                /***** 確認用ダイアログを出す *****/
                renrarex_scene.WarningDisp(true, "WarningRenrarexConfirm");
            }
            /***** ポイントが足りないというダイアログを表示する *****/
            else
            {
                // Uses the same dialog names as the single premium draw; only the PullTenFlag
                // value set earlier differs between the two requests.
                renrarex_scene.WarningDisp(true, "WarningRenrarexNoGem");
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// 期間限定ガシャ10回ボタンがクリックされたときの処理
        /// </summary>
        public void OnEventCatshaPullTenBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                // No tutorial check here either; the event-kind ten-draw is gated the same way as
                // the single event draw.
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, this.EventCatshaPullTenBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the event-kind ten-draw. The switch mirrors the single version but reads
        /// the Ten info, and each case falls back to a config price when that info is null.
        /// </summary>
        void EventCatshaPullTenBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);


            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 10回用のデータにする *****/
            g_data.PullTenFlag = true;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト


            /***** 消費ポイントを取得 *****/
            long inst_point = 0;

            /***** ガシャの種類ごとに処理を分ける *****/
            switch (g_data.UnderBtnId)
            {
                /***** 決闘メダル *****/
                case RenrarexData.UnderBtnIdType.Pvp:
                    {
                        /***** 消費ポイントを取得 *****/
                        inst_point = this._renrarexData.RenrarexInfoPvpTen != null ? this._renrarexData.RenrarexInfoPvpTen.Price : UniqueComponent<gv>.Instance.Config.PvpGachaPrice;

                        /***** 初回ガシャの情報があるとき *****/
                        if (this._renrarexData.RenrarexInfoPvpTen != null && this._renrarexData.RenrarexInfoPvpTen.IsFirstPrice)
                        {
                            // For example, when RenrarexInfoPvpTen is null the config
                            // PvpGachaPrice is the cost; with info, FirstPrice replaces Price when
                            // IsFirstPrice is true.
                            inst_point = this._renrarexData.RenrarexInfoPvpTen.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                        }

                        /***** 現在のポイントがガシャ必要ポイント以上か *****/
                        if (UniqueComponent<gv>.Instance.My.PvpPoint >= inst_point)
                        {
                            /***** 確認用ダイアログを出す *****/
                            renrarex_scene.WarningDisp(true, "WarningEventRenrarexConfirm");
                        }
                        /***** ポイントが足りないというダイアログを表示する *****/
                        else
                        {
                            renrarex_scene.WarningDisp(true, "WarningRenrarexNoPvpPoint");
                        }
                    }
                    break;

                /***** 兵の証 *****/
                case RenrarexData.UnderBtnIdType.Raid:
                    {
                        /***** 消費ポイントを取得 *****/
                        inst_point = this._renrarexData.RenrarexInfoRaidTen != null ? this._renrarexData.RenrarexInfoRaidTen.Price : UniqueComponent<gv>.Instance.Config.RaidGachaPrice;

                        /***** 初回ガシャの情報があるとき *****/
                        if (this._renrarexData.RenrarexInfoRaidTen != null && this._renrarexData.RenrarexInfoRaidTen.IsFirstPrice)
                        {
                            // Raid follows the same pattern, using RenrarexInfoRaidTen, the config
                            // RaidGachaPrice and the RaidPoint balance.
                            inst_point = this._renrarexData.RenrarexInfoRaidTen.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                        }

                        /***** 現在のポイントがガシャ必要ポイント以上か *****/
                        if (UniqueComponent<gv>.Instance.My.RaidPoint >= inst_point)
                        {
                            /***** 確認用ダイアログを出す *****/
                            renrarex_scene.WarningDisp(true, "WarningEventRenrarexConfirm");
                        }
                        /***** ポイントが足りないというダイアログを表示する *****/
                        else
                        {
                            renrarex_scene.WarningDisp(true, "WarningRenrarexNoRaidPoint");
                        }
                    }
                    break;

                /***** 期間限定ガシャチケット *****/
                default:
                    {
                        /***** 消費ポイントを取得 *****/
                        inst_point = this._renrarexData.RenrarexInfoSpTen != null ? this._renrarexData.RenrarexInfoSpTen.Price : UniqueComponent<gv>.Instance.Config.SpecialGachaPrice * 10;

                        /***** 初回ガシャの情報があるとき *****/
                        if (this._renrarexData.RenrarexInfoSpTen != null && this._renrarexData.RenrarexInfoSpTen.IsFirstPrice)
                        {
                            // Without RenrarexInfoSpTen, the cost is SpecialGachaPrice times 10,
                            // so a config value of 1 needs ten entries in SpRenrarexTicketItem.
                            inst_point = this._renrarexData.RenrarexInfoSpTen.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
                        }

                        /***** ガシャチケットの情報あり、かつ、ガシャチケットの個数がガシャ必要ガシャチケット以上か*****/
                        if (g_data.SpRenrarexTicketItem != null && g_data.SpRenrarexTicketItem.Count >= inst_point)
                        {
                            /***** 確認用ダイアログを出す *****/
                            renrarex_scene.WarningDisp(true, "WarningEventRenrarexConfirm");
                        }
                        /***** ポイントが足りないというダイアログを表示する *****/
                        else
                        {
                            // As in the single version, a null SpRenrarexTicketItem takes this
                            // branch.
                            renrarex_scene.WarningDisp(true, "WarningRenrarexNoRaidPoint");
                        }
                    }
                    break;
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// 期間限定ガシャチケット10回ボタンがクリックされたときの処理
        /// </summary>
        public void OnLimitCatshaPullTenBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, LimitCatshaPullTenBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the limited ten-draw. It uses RenrarexInfoLimTen and
        /// LimitRenrarexTicketItem whatever UnderBtnId holds.
        /// </summary>
        void LimitCatshaPullTenBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }
            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);


            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 10回用のデータにする *****/
            g_data.PullTenFlag = true;

            g_data.DialogUpdateFlag = true;		//!< 表示の更新のリクエスト


            /***** 消費ポイントを取得 *****/
            long inst_point = this._renrarexData.RenrarexInfoLimTen != null ? this._renrarexData.RenrarexInfoLimTen.Price : UniqueComponent<gv>.Instance.Config.PremiumLimitedGachaTicetPrice * 10;

            /***** 初回ガシャの情報があるとき *****/
            if (this._renrarexData.RenrarexInfoLimTen != null && this._renrarexData.RenrarexInfoLimTen.IsFirstPrice)
            {
                // Without RenrarexInfoLimTen, the cost is ten times PremiumLimitedGachaTicetPrice,
                // so 2 becomes 20. With info, its Price or FirstPrice is used without multiplying.
                inst_point = this._renrarexData.RenrarexInfoLimTen.FirstPrice;		//!< 1回目のガシャの消費ポイントを代入
            }

            /***** ガシャチケットの情報あり、かつ、ガシャチケットの個数がガシャ必要ガシャチケット以上か*****/
            if (g_data.LimitRenrarexTicketItem != null && g_data.LimitRenrarexTicketItem.Count >= inst_point)
            {
                /***** 確認用ダイアログを出す *****/
                renrarex_scene.WarningDisp(true, "WarningLimitRenrarexConfirm");
            }
            /***** チケットが足りないというダイアログを表示する *****/
            else
            {
                renrarex_scene.WarningDisp(true, "WarningRenrarexNoTicket");
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// ショップトップボタンがクリックされたときの処理
        /// </summary>
        public void OnShopTopBtnClick()
        {

            /***** もしチュートリアル中だったら何もしない *****/
            if (this._renrarexData.TutorialFlag)
            {
                return;
            }

            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            // As in every click handler, RequestEvent comes after the tutorial and busy checks, so
            // a tap refused by either never calls it.
            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();         //!< スケールアニメーション
            trans.ResetToBeginning();
            trans.Play();
            // As with the premium tab, the Shop tab id and UnderBtnUpdateFlag are written at tap
            // time, before the animation ends.
            EventDelegate.Add(trans.onFinished, this.ShopTopBtnClickEnd);


            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** ションの種類を取得 *****/
            g_data.UnderBtnId = RenrarexData.UnderBtnIdType.Shop;

            /***** 状態更新をリクエスト（表示更新・フッタ更新） *****/
            g_data.UnderBtnUpdateFlag = true;


            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the shop tab. Its test is the reverse of the draw tabs: it sends the
        /// scene to SHOP_TOP unless the scene is already there, and clears the mask only when it
        /// is.
        /// </summary>
        void ShopTopBtnClickEnd()
        {

            if (!_btnOn)
            {
                return;
            }
            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            if (renrarex_scene.root_now_id != SceneRenrarex.RENRAREX_ROOT_ID.SHOP_TOP)
            {
                renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.SHOP_TOP;
            }
            else
            {
                this._renrarexData.SetMaskDisp(false); 
            }

            /***** 非動作中にする *****/
            this._btnOn = false;
        }

        /// <summary>
        /// ジェムの交換ボタンがクリックされた時の処理
        /// </summary>
        public void OnGemExchangeBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, GemExchangeBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for gem exchange. It never clears the mask itself; apart from clearing
        /// _btnOn, its only effects are the change to GEM_EXCHANGE and the icon refresh request.
        /// </summary>
        void GemExchangeBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 画面を変更 *****/
            renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.GEM_EXCHANGE;

            /***** アイコンのディスプレイ状態をフラグでリスエスト *****/
            g_data.IconUpdateFlag = true;


            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// ギアの交換ボタンがクリックされた時の処理
        /// </summary>
        public void OnGearExchangeBtnClick()
        {
            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                // The gem and gear exchange buttons have no tutorial check either.
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, GearExchangeBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// Same as the gem exchange End method but targets GEAR_EXCHANGE; both fetch RenrarexData
        /// by name to set IconUpdateFlag.
        /// </summary>
        void GearExchangeBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** ガシャデータを取得 *****/
            var g_data = GameObject.Find("RenrarexData").GetComponent<RenrarexData>();

            /***** 画面を変更 *****/
            renrarex_scene.root_id = SceneRenrarex.RENRAREX_ROOT_ID.GEAR_EXCHANGE;

            /***** アイコンのディスプレイ状態をフラグでリスエスト *****/
            g_data.IconUpdateFlag = true;


            /***** 非動作中にする *****/
            this._btnOn = false;
        }


        /// <summary>
        /// ジェムショップを開くボタンがクリックされた時の処理
        /// </summary>
        public void OnCatshaGemShopBtnClick()
        {
            /***** チュートリアル中だったら強制終了 *****/
            if (Director.GameData.IsTutorial)
            {
                // Returning here shows no mask and leaves _btnOn as it was.
                return;
            }


            /***** 押した後に操作できないようにする *****/
            if (this._btnOn)
            {
                return;
            }

            if (!Director.RequestEvent(1))
            {
                return;
            }


            /***** ボタンタップアニメーションをする *****/
            TweenScale trans = this.SetBtnClickAnime();
            trans.ResetToBeginning();
            trans.Play();
            EventDelegate.Add(trans.onFinished, CatshaGemShopBtnClickEnd);

            _renrarexData.SePlay(_seName);

            /***** 動作中にする *****/
            this._btnOn = true;
        }
        /// <summary>
        /// End method for the gem shop. Unlike the exchange buttons, it clears the mask first and
        /// opens the shop as a WarningDisp dialog named GemShopDisp, so root_id is not changed.
        /// </summary>
        void CatshaGemShopBtnClickEnd()
        {
            if (!_btnOn)
            {
                return;
            }

            /***** ボタンの暗転・ブロックを解除する *****/
            this._renrarexData.SetMaskDisp(false);

            /***** ガシャのシーンを取得 *****/
            SceneRenrarex renrarex_scene = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();

            /***** 画面を変更 *****/
            renrarex_scene.WarningDisp(true, "GemShopDisp");

            /***** 非動作中にする *****/
            this._btnOn = false;
        }

        /// <summary>
        /// ボタンのアニメーションを設定する
        /// ボタンのブロック・暗転をする
        /// </summary>
        /// <returns>アニメーションコンポーネント</returns>
        private TweenScale SetBtnClickAnime()
        {
            /***** ボタンの暗転・ブロックをする *****/
            this._renrarexData.SetMaskDisp(true);

            /***** ボタンアニメーションを取得 *****/
            TweenScale trans = this.GetComponent<TapReaction>().ReleaseTween;

            /***** 情報を返す *****/
            return trans;
        }

        /// <summary>
        /// タップ中か、ドラッグ
        /// </summary>
        /// <param name="isPressed">タップ中か</param>
        public void OnNoTapCheck(bool isPressed)
        {
            // The TapReaction on this object handles the press visuals. GetComponent runs on each
            // call.
            TapReaction Reaction = this.GetComponent<TapReaction>();

            /***** チュートリアル中、または、ボタン操作禁止中 *****/
            if (this._renrarexData.TutorialFlag || this._btnOff)
            {
                // In the tutorial, or while buttons are disabled, the press visuals are reset with
                // SetAllEnable and the press is not tracked.
                Reaction.SetAllEnable();
                // This check comes before the _btnOn check, so the tutorial and disabled states
                // reset the visuals even while a sequence is running.
                return;
            }
            /***** ガシャ動作中だったらスルー *****/
            else if (this._btnOn)
            {
                // While a click sequence is running, presses are ignored so the running animation
                // is not disturbed.
                return;
            }

            // Reached only outside the tutorial, with buttons enabled and no sequence running;
            // isPressed is passed on unchanged.
            Reaction.SetPressCheck(isPressed);
        }

        /// <summary>
        /// ドラッグアウト・キャンセル
        /// </summary>
        public void OnNoGragOutCheck()
        {
            // Same gating as OnNoTapCheck, applied to drag-out and cancel.
            TapReaction Reaction = this.GetComponent<TapReaction>();

            /***** チュートリアル中、または、ボタン操作禁止中 *****/
            if (this._renrarexData.TutorialFlag || this._btnOff)
            {
                // The tutorial or disabled state resets the button visuals here too, even in the
                // middle of a drag.
                Reaction.SetAllEnable();
                return;
            }
            /***** ガシャ動作中だったらスルー *****/
            else if (this._btnOn)
            {
                return;
            }

            // A drag-out reaches TapReaction only in the normal idle state.
            Reaction.SetDragOut();
        }
    }
}
