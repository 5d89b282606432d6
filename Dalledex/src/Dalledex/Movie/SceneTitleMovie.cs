/*
 * Hosts the title movie scene: the movie panel stays open until TitleMovie writes a destination
 * into root_id, then this scene loads TitleMenu or HomeMenu. Start pushes StateTitleMenu_, which
 * at once swaps itself for StateTitleMovie_. That state shows the panel, waits for root_id to
 * leave NONE, then hides the panel, loads the scene and pulls itself. The error recording and
 * dialog helpers match those in SceneTransferMenu.
 */
using UnityEngine;
using Dalledex.Menu;
using Dalledex.Network;

namespace Dalledex.Movie
{
    public class SceneTitleMovie : SceneDalledexBase
    {
        public enum SCENE_MODE : int
        {
            FadeIn = 0,

            MainLoop,

            FadeOut,
        }

        /// <summary>
        /// Values written to root_id; TitleMovie sets Title_HOME (2) or Title_TITLE (3), and NONE
        /// (4) means no request.
        /// </summary>
        public enum TitleMenu_ROOT_ID : int
        {
            Title_ROOT = 0,
            Title_MOVIE,
            Title_HOME,
            Title_TITLE,
            NONE,
        }

        GameObject _titlermenu_root;
        GameObject _titlemenu_movie;
        int _title_next_root_id;
        int _title_bef_root_id;

        public UIRoot _uiRoot;

        public int root_id
        {
            get { return _title_next_root_id; }
            set
            {
                if (_title_next_root_id == value) return;
                _title_next_root_id = value;
            }
        }

        // エラーコード
        ErrorCode _severErrorCode;

        protected override void Awake()
        {
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
            // Panels are found before they are deactivated, since GameObject.Find skips inactive
            // objects.
            _titlermenu_root = GameObject.Find("TitleMenuRoot");
            _titlemenu_movie = GameObject.Find("TitleMenuMovie");

            _titlermenu_root.SetActive(false);
            _titlemenu_movie.SetActive(false);

            root_id = (int)TitleMenu_ROOT_ID.NONE;
            _title_bef_root_id = (int)TitleMenu_ROOT_ID.Title_ROOT;

        }

        protected override void Start()
        {
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
            State.Push(StateTitleMenu_);
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// エラーコードの記録
        /// </summary>
        /// <param name="code"></param>
        public void SetErrorCode(ErrorCode code)
        {
            _severErrorCode = code;
        }

        /// <summary>
        /// 記録した情報から、アラートを呼び出す
        /// </summary>
        public void SetErrorCodeDialog()
        {
            // Phase is reset to 0 before StateConnectionError is pushed, with the recorded code
            // passed to SetServerError.
            State.Phase = 0;
            SetServerError(_severErrorCode);
            State.Push(StateConnectionError);
        }

        /// <summary>
        /// True when there is no dialog or it holds any result other than None.
        /// </summary>
        public bool GetDialogEnd()
        {
            if (_dialog == null) return true;	// ダイアログがなければ強制終了
            if (_dialog.Result != DialogCommon.Results.None) return true;
            return false;
        }

        StateStack.Result StateTitleMenu_()
        {
            StateStack.Result result = StateStack.Result.Yield;

            // Swaps at once, so this entry state lasts a single run.
            State.Swap(StateTitleMovie_);

            return result;
        }

        /// <summary>
        /// 動画再生
        /// </summary>
        /// <returns></returns>
        StateStack.Result StateTitleMovie_()
        {
            // Phase 0 shows the movie panel, phase 1 waits for a request, and phase 2 acts on it.
            // Example: TitleMovie sets Title_TITLE after playback; the next run moves to phase 2,
            // and the one after hides the panel, loads TitleMenu and pulls this state.
            StateStack.Result result = StateStack.Result.Yield;

            if (_stateStack.Phase == 0)
            {
                _titlemenu_movie.SetActive(true);
                _stateStack.Phase++;
            }
            else if (_stateStack.Phase == 1)
            {
                if (root_id != (int)TitleMenu_ROOT_ID.NONE)
                {
                    _stateStack.Phase++;
                }
            }
            else
            {
                _titlemenu_movie.SetActive(false);
                // Only Title_TITLE and Title_HOME change scenes; any other value is cleared and
                // the state stays in phase 2.
                switch (root_id)
                {
                    case (int)TitleMenu_ROOT_ID.Title_TITLE:
                        //わかりにくいがしょうがない
                        Director.TransitionBase.LoadLevel("TitleMenu", 0.5f, 1.0f, true);
                        _stateStack.Pull();
                        break;
                    case (int)TitleMenu_ROOT_ID.Title_HOME:
                        Director.TransitionBase.LoadLevel("HomeMenu", 0.5f, 1.0f, true);
                        _stateStack.Pull();
                        break;
                }
                result = StateStack.Result.Continue;
                root_id = (int)TitleMenu_ROOT_ID.NONE;
            }

            return result;
        }

    }
}
