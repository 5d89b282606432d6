/*
 * Boot scene that chooses its flow from the director's reboot reason. A normal boot runs the
 * launch state, may open an external URL when no URL scheme is set, and then loads the title
 * scene. App update and maintenance show web pages, and an account lock shows an error dialog. For
 * those three reasons, a 0.5 real-second wait is pushed after the reason's state. The maintenance
 * flow returns to the normal boot once its page is closed and the screen is tapped.
 */
using UnityEngine;
using Dalledex.Network;

namespace Dalledex.Menu
{
    public class SceneBoot : SceneDalledexBase
    {
        [SerializeField] UIRoot _uiRoot;
        [SerializeField] BootWebView _webView;

		/// <summary>
		/// Default address opened at boot when no URL scheme is set; the serialized inspector value
		/// takes its place.
		/// </summary>
		[SerializeField] string _openUrl = "http://www.game-portal.example/code_receive/receive.php";

        protected override void Awake()
        {
            base.Awake();

            // Fixes the UI root to the director's UI height before any state runs.
            if (_uiRoot != null)
            {
                _uiRoot.fitHeight = true;
                _uiRoot.manualHeight = Director.UIHeight;
            }
        }

        protected override void Start()
        {
            base.Start();

            //-----------BGM
            Director.MusicManager.SetThemeBGM();

            switch (Director.RebootReason)
            {
            case Director.RebootReasons.None:
                State.Push(StateBoot_);
                break;

            case Director.RebootReasons.AppUpdate:
                State.Push(StateAppUpdate_);
                // The wait is pushed after the update state, so it sits above it on the stack.
                PushStateWaitForRealSeconds(0.5f);
                break;

            case Director.RebootReasons.AccountLock:
                State.Push(StateAccountLock_);
                PushStateWaitForRealSeconds(0.5f);
                break;

            case Director.RebootReasons.Maintenamce:
                State.Push(StateMaintenance_);
                PushStateWaitForRealSeconds(0.5f);
                break;

            default:
                State.Push(StateBoot_);
                break;
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        StateStack.Result StateToTitle_()
        {
            // Requests the title scene on the first call only and then yields while the transition
            // runs.
            var res = StateStack.Result.Yield;

            if (State.Begin)
            {
                Director.LoadLevel("TitleMenu", Director.TransitionModes.Transparent,0.0f,true);
            }

            return res;
        }

        StateStack.Result StateBoot_()
        {
            var res = StateStack.Result.Yield;

            // On the first call it pushes the launch state; the phase switch runs once that state
            // returns.
            if (State.Begin)
            {
                State.Push(StateLaunch);
            }
            else
            {
                switch (State.Phase)
                {
                case 0:
					// The phase is set before any wait is pushed, so when the one-second wait
					// returns, phase 1 moves on to the title.
					State.Phase = 1;

					// Opens the external page only when no URL scheme was received and the game
					// data does not skip the scheme.
					if (string.IsNullOrEmpty(Director.URLScheme) && !Director.GameData.IsSchemeSkip) {
						Application.OpenURL(_openUrl);
						PushStateWaitForRealSeconds(1.0f);
					}
                    break;

                case 1:
                    State.Swap(StateToTitle_);
                    break;
                }
            }

            return res;
        }

        StateStack.Result StateAppUpdate_()
        {
            var res = StateStack.Result.Yield;

            if (State.Begin)
            {
                Director.TransitionBase.WakeUpFlag = true;

                GameHelper.Error("Needs application update!");
                Director.MusicManager.Play("bgm_theme", true);
                // Hides the web view's exit button before showing the update page. This state has
                // no branch after Begin, so it keeps yielding.
                _webView.ExitButton.SetActive(false);
                _webView.Show(BootWebView.WebPages.AppUpdate);
            }

            return res;
        }

        StateStack.Result StateAccountLock_()
        {
            var res = StateStack.Result.Yield;

            if (State.Begin)
            {
                Director.TransitionBase.WakeUpFlag = true;

                // Without a dialog it logs, pulls itself and returns Continue instead of yielding.
                if (_dialog == null)
                {
                    GameHelper.Error("Missing dialog in StateConnectionError.");
                    State.Pull();

                    return StateStack.Result.Continue;
                }

                GameHelper.Error("Accout lock!");
                Director.MusicManager.Play("bgm_theme", true);

                // Formats the last server error as eight zero-padded digits, so a code of 123
                // becomes "00000123".
                _dialog.SetMessageArgs(new string[]{ string.Format("{0:D8}",(int)_lastServerError) });
                _dialog.Id = "ErrorAccountLock";
                _dialog.YesBtnDisp = false;
                _dialog.NoBtnDisp = false;

                // Replaces this state with the dialog state; the dialog has no yes or no button.
                State.Swap(StateDialog);
            }

            return res;
        }

        StateStack.Result StateMaintenance_()
        {
            var res = StateStack.Result.Yield;

            if (State.Begin)
            {
                Director.TransitionBase.WakeUpFlag = true;

                GameHelper.Error("Needs application update!");
                Director.MusicManager.Play("bgm_theme", true);
                _webView.Show(BootWebView.WebPages.Maintenance);
            }
            else
            {
                // Phase 0 waits until the maintenance page's window is no longer visible. Phase 1
                // then waits for a mouse press and restarts the normal boot.
                switch (State.Phase)
                {
                case 0:
                    if (_webView.IsVisible == false)
                        State.Phase = 1;
                    break;

                case 1:
                    if(IsMouseDown)
                        State.Swap(StateBoot_);
                    break;
                }
            }

            return res;
        }
    }
}
