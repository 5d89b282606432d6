/*
 * Handles the confirm button on the sortie screen. A tap counts only while the party scroll view
 * exists and is not springing into place. An accepted tap plays the shared click tween and sound
 * through SortieData. When the tween finishes, the chosen party and assistant are written into the
 * mission info and the sortie menu's route is set to the battle check. _btnOn is set from the
 * accepted tap until the tween-end handler runs, so repeated taps in between are ignored.
 */
namespace Dalledex.Sortie
{
    using UnityEngine;

    /// <summary>
    /// ゲームヘンショウボタン
    /// </summary>
    public class SortieEnterBtn : MonoBehaviour
    {
        /// <summary>
        /// Looked up in Start and again on every tap; if no object named SortieData exists,
        /// GetComponent on the null result throws.
        /// </summary>
        SortieData _sortieData;
        /// <summary>
        /// True from an accepted tap until OnEnterBtnEnd finishes; it blocks further taps in that
        /// window.
        /// </summary>
        bool _btnOn = false;
        GameObject _scrollViewObj;
        /// <summary>
        /// Optional; when set, its NaviIconCreate is told the navigation icon is finished once the
        /// tween ends.
        /// </summary>
        [SerializeField]
        GameObject _naviIconObj;

        [SerializeField]
        string _seName;

        void Start()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();
        }

        public void OnEnterBtn()
        {
            _sortieData = GameObject.Find("SortieData").GetComponent<SortieData>();

            _scrollViewObj = GameObject.Find("PartyScrollView");
			// Without the party scroll view the tap is dropped and _btnOn stays as it was.
			if( _scrollViewObj == null ) {
				return;
			}
            if (_btnOn == true)
            {
                return;
            }
            // A tap is accepted only if the scroll view has no SpringPanel, or its SpringPanel is
            // disabled, that is, when the list is not being sprung into position.
            if (_scrollViewObj.GetComponent<SpringPanel>() == null || _scrollViewObj.GetComponent<SpringPanel>().enabled == false)
            {
                TweenScale btn_tween = _sortieData.SetBtnClickAnime(gameObject);
                btn_tween.ResetToBeginning();
                btn_tween.Play();
                // Navigation waits for the tween's onFinished callback rather than happening here,
                // so the click animation always plays out first.
                EventDelegate.Add(btn_tween.onFinished, this.OnEnterBtnEnd);

                _sortieData.SePlay(this._seName);

                _btnOn = true;
            }
        }

        /// <summary>
        /// アニメ後
        /// </summary>
        private void OnEnterBtnEnd()
        {
            // Ignores an onFinished callback that arrives when no tap is pending.
            if (_btnOn == false)
            {
                return;
            }

            if (_naviIconObj != null)
            {
                NaviIconCreate naviIconCreate = _naviIconObj.GetComponent<NaviIconCreate>();
                naviIconCreate.SetNaviIconEnd();
            }

            if (Director.PrevScene == "RaidMenu")
            {
                // SelectAssistant must be non-null here, because its UserId is read directly.
                Director.GameData.MissionInfo.PartyNo = _sortieData.SelectPartyId;
                Director.GameData.MissionInfo.FriendUserId = _sortieData.SelectAssistant.UserId;
                SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
				// Setting root_id is how this button hands control back to SceneSortieMenu.
				sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.BATTLE_CHECK; 
            }
            else
            {
                Director.GameData.MissionInfo.PartyNo = _sortieData.SelectPartyId;
                Director.GameData.MissionInfo.FriendUserId = _sortieData.SelectAssistant.UserId;
                SceneSortieMenu sortie = GameObject.Find("SortieMain").GetComponent<SceneSortieMenu>();
				sortie.root_id = SceneSortieMenu.SORTIE_ROOT_ID.BATTLE_CHECK; 
            }
			
			// Cleared last, so the button accepts taps again only after the route is set.
			_btnOn = false;
        }

        /// <summary>
        /// タップ・タップ解除判定。
        /// </summary>
        /// <param name="isPressed">タップ中かどうか</param>
        public void OnNoTapCheck(bool isPressed)
        {
            TapReaction reaction = GetComponent<TapReaction>();

            _scrollViewObj = GameObject.Find("PartyScrollView");
            if (_scrollViewObj == null)
            {
                return;
            }
            // Press feedback is suppressed while the list springs, matching the condition
            // OnEnterBtn uses for taps.
            if (_scrollViewObj.GetComponent<SpringPanel>() != null && _scrollViewObj.GetComponent<SpringPanel>().enabled == true)
            {
                return;
            }

            reaction.SetPressCheck(isPressed);
        }

        public void OnNoGragOutCheck()
        {
            TapReaction reaction = GetComponent<TapReaction>();

            _scrollViewObj = GameObject.Find("PartyScrollView");
            if (_scrollViewObj == null)
            {
                return;
            }
            if (_scrollViewObj.GetComponent<SpringPanel>() != null && _scrollViewObj.GetComponent<SpringPanel>().enabled == true)
            {
                return;
            }

            // Uses the same scroll-view checks as OnNoTapCheck before forwarding the drag-out to
            // TapReaction.
            reaction.SetDragOut();
        }
    }
}
