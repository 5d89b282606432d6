/*
 * Drives the bingo plate's nine-cell display: a select mark, an achieve mark per cell, and a
 * mission label with the condition text and (count/target) progress for the selected cell. All
 * data is read from BingoMenuData.BingoDetailList at the index given by SelectCardDifficultyID.
 * Awake caches the achieve marks and the BingoMenuData reference, so it must have run before any
 * public method is called; select marks and labels are instead looked up by child name on every
 * call. CardInit sets up a freshly shown card, and TouchControl, called from BIngoNumBtn, handles
 * later cell presses.
 */
using UnityEngine;

namespace Dalledex.Menu
{
    /// <summary>
    /// Bingoボタン共通
    /// </summary>
    public class BingoBtnControl : MonoBehaviour
    {
        /// <summary>
        /// Found by name in Awake; UpdateMission and UpdateAchieve use it for the detail list and
        /// the difficulty index.
        /// </summary>
        private BingoMenuData _bingomenuData;

        /// <summary>
        /// Achieve marks for cells 1 to 9, taken in Awake from the BingoAchieveMark children
        /// Achieve1 to Achieve9. UpdateAchieve and AchieveActive only switch them on, and
        /// AchieveClear only switches them off.
        /// </summary>
        private GameObject _achieve1;
        private GameObject _achieve2;
        private GameObject _achieve3;
        private GameObject _achieve4;
        private GameObject _achieve5;
        private GameObject _achieve6;
        private GameObject _achieve7;
        private GameObject _achieve8;
        private GameObject _achieve9;

        // Use this for initialization
        void Awake()
        {
            // GameObject.Find returns only an active object with that name; if none exists the
            // result is null and GetComponent throws, so BingoMenuData must be active when this
            // plate wakes.
            _bingomenuData = GameObject.Find(@"BingoMenuData").GetComponent<BingoMenuData>();

            GameObject _gameObjct;
            _gameObjct = this.gameObject;
            // Transform.Find without a slash looks only at direct children, and a missing name
            // returns null so the .gameObject access throws; the child names here and in the other
            // lookups must match the hierarchy exactly.
            var _gameObjct1 = _gameObjct.transform.Find("BingoAchieveMark");
            var _bingoAchieveMark = _gameObjct1.gameObject;

            var _gameObjct2 = _bingoAchieveMark.transform.Find("Achieve1");
            _achieve1 = _gameObjct2.gameObject;
            var _gameObjct3 = _bingoAchieveMark.transform.Find("Achieve2");
            _achieve2 = _gameObjct3.gameObject;
            var _gameObjct4 = _bingoAchieveMark.transform.Find("Achieve3");
            _achieve3 = _gameObjct4.gameObject;
            var _gameObjct5 = _bingoAchieveMark.transform.Find("Achieve4");
            _achieve4 = _gameObjct5.gameObject;
            var _gameObjct6 = _bingoAchieveMark.transform.Find("Achieve5");
            _achieve5 = _gameObjct6.gameObject;
            var _gameObjct7 = _bingoAchieveMark.transform.Find("Achieve6");
            _achieve6 = _gameObjct7.gameObject;
            var _gameObjct8 = _bingoAchieveMark.transform.Find("Achieve7");
            _achieve7 = _gameObjct8.gameObject;
            var _gameObjct9 = _bingoAchieveMark.transform.Find("Achieve8");
            _achieve8 = _gameObjct9.gameObject;
            var _gameObjct10 = _bingoAchieveMark.transform.Find("Achieve9");
            _achieve9 = _gameObjct10.gameObject;
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Prepares the plate for a newly shown card: cell 5 is selected with its mission shown,
        /// then every achieve mark is hidden before the ones with a non-zero status are shown
        /// again. The clear has to come first because UpdateAchieve never hides a mark, so marks
        /// left from a previous card or difficulty would otherwise stay on.
        /// </summary>
        public void CardInit()
        {
            TouchControl(5);
            UpdateMissionNumLabel(5);
            AchieveClear();
            UpdateAchieve();
        }

        /// <summary>
        /// Handles a cell press: moves the select mark, writes the cell number, then fills the
        /// mission text and progress. Achieve marks are not touched here.
        /// </summary>
        public void TouchControl(int id)
        {
            SelectBtn(id);
            UpdateMissionNumLabel(id);
            UpdateMission(id);
        }


        /// <summary>
        /// Writes the id as is into MissonMark1/NumFont; unlike SelectBtn and UpdateMission there
        /// is no fallback, so an id outside 1 to 9 is shown unchanged.
        /// </summary>
        public void UpdateMissionNumLabel(int id)
        {
            GameObject _gameObjct;
            _gameObjct = this.gameObject;
            var _gameObjct1 = _gameObjct.transform.Find("MissonMark1");
            var _missonMark1 = _gameObjct1.gameObject;

            var _gameObjct2 = _missonMark1.transform.Find("NumFont");
            GameObject _numFont = _gameObjct2.gameObject;
            UILabel _NumFont = _numFont.GetComponent<UILabel>();
            //番号欄制御
            _NumFont.text = id.ToString();
        }

        /// <summary>
        /// Shows the localized condition text and a "(count/target)" progress string for one cell.
        /// The cast difficulty id is used directly as the list index, so BingoDetailList must hold
        /// an entry at that index or the indexer throws.
        /// </summary>
        public void UpdateMission(int id)
        {
            int _init = (int)_bingomenuData.SelectCardDifficultyID;

            GameObject _gameObjct;
            _gameObjct = this.gameObject;
            var _gameObjct1 = _gameObjct.transform.Find("MissonMark1");
            var _missonMark1 = _gameObjct1.gameObject;

            var _gameObjct2 = _missonMark1.transform.Find("MissionDetailFont");
            var _missionDetailFont = _gameObjct2.gameObject;
            var _gameObjct3 = _missonMark1.transform.Find("MissionCompFont");
            var _missionCompFont = _gameObjct3.gameObject;
            UILabel _MissionDetailFont = _missionDetailFont.GetComponent<UILabel>();
            UILabel _MissionCompFont = _missionCompFont.GetComponent<UILabel>();
            string _complete = null;
            string _complete_max = null;
            _MissionDetailFont.text = "Bingo";
            _MissionCompFont.text = "(0/0)";
            // Cells map to condition numbers out of order: 1→6, 2→4, 3→8, 4→2, 5→1, 6→3, 7→7, 8→5,
            // 9→9, and any other id uses condition 6 like cell 1. UpdateAchieve uses the same
            // mapping, so a change here must be made there too.
            switch (id)
            {
                case 1:
                    // The condition text is passed through GameData.GetLocalizedText before
                    // display, while count and target are shown as their plain ToString values.
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText6, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount6.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget6.ToString();
                    break;
                case 2:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText4, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount4.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget4.ToString();
                    break;
                case 3:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText8, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount8.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget8.ToString();
                    break;
                case 4:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText2, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount2.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget2.ToString();
                    break;
                case 5:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText1, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount1.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget1.ToString();
                    break;
                case 6:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText3, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount3.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget3.ToString();
                    break;
                case 7:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText7, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount7.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget7.ToString();
                    break;
                case 8:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText5, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount5.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget5.ToString();
                    break;
                case 9:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText9, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount9.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget9.ToString();
                    break;
                default:
                    _MissionDetailFont.text = GameData.GetLocalizedText(_bingomenuData.BingoDetailList[_init].ConditionText6, string.Empty);
                    _complete = _bingomenuData.BingoDetailList[_init].ConditionCount6.ToString();
                    _complete_max = _bingomenuData.BingoDetailList[_init].ConditionTarget6.ToString();
                    break;
            }

            // Example: count 3 and target 10 give "(3/10)"; this always replaces the "(0/0)" set
            // above, since every branch assigns both strings.
            _MissionCompFont.text = "(" + _complete + "/" + _complete_max + ")";

        }

        /// <summary>
        /// Switches on the achieve mark of each cell whose mapped ConditionStatus is non-zero,
        /// using the same cell-to-condition mapping as UpdateMission; for example a non-zero
        /// ConditionStatus1 lights _achieve5. It never switches a mark off, so callers changing
        /// card or difficulty need AchieveClear first, as CardInit does.
        /// </summary>
        public void UpdateAchieve()
        {
            int _init = (int)_bingomenuData.SelectCardDifficultyID;

            // Each status is cast to int, and any non-zero value counts as achieved.
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus6 != 0)
            {
                _achieve1.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus4 != 0)
            {
                _achieve2.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus8 != 0)
            {
                _achieve3.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus2 != 0)
            {
                _achieve4.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus1 != 0)
            {
                _achieve5.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus3 != 0)
            {
                _achieve6.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus7 != 0)
            {
                _achieve7.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus5 != 0)
            {
                _achieve8.SetActive(true);
            }
            if ((int)_bingomenuData.BingoDetailList[_init].ConditionStatus9 != 0)
            {
                _achieve9.SetActive(true);
            }
        }


        /// <summary>
        /// Shows the select mark for one cell and hides the other eight, so exactly one mark is
        /// active afterwards. The nine Select children of BingoSelectMark are found by name on each
        /// call rather than cached, and ids outside 1 to 9 select cell 1, matching UpdateMission's
        /// fallback.
        /// </summary>
        public void SelectBtn(int id)
        {

            GameObject _gameObjct;
            _gameObjct = this.gameObject;
            var _gameObjct1 = _gameObjct.transform.Find("BingoSelectMark");
            var _bingoSelectMark = _gameObjct1.gameObject;
            var _gameObjct2 = _bingoSelectMark.transform.Find("Select1");
            var _select1 = _gameObjct2.gameObject;
            var _gameObjct3 = _bingoSelectMark.transform.Find("Select2");
            var _select2 = _gameObjct3.gameObject;
            var _gameObjct4 = _bingoSelectMark.transform.Find("Select3");
            var _select3 = _gameObjct4.gameObject;
            var _gameObjct5 = _bingoSelectMark.transform.Find("Select4");
            var _select4 = _gameObjct5.gameObject;
            var _gameObjct6 = _bingoSelectMark.transform.Find("Select5");
            var _select5 = _gameObjct6.gameObject;
            var _gameObjct7 = _bingoSelectMark.transform.Find("Select6");
            var _select6 = _gameObjct7.gameObject;
            var _gameObjct8 = _bingoSelectMark.transform.Find("Select7");
            var _select7 = _gameObjct8.gameObject;
            var _gameObjct9 = _bingoSelectMark.transform.Find("Select8");
            var _select8 = _gameObjct9.gameObject;
            var _gameObjct10 = _bingoSelectMark.transform.Find("Select9");
            var _select9 = _gameObjct10.gameObject;

            // Hiding all nine first clears the previous selection without having to know which
            // cell it was.
            _select1.SetActive(false);
            _select2.SetActive(false);
            _select3.SetActive(false);
            _select4.SetActive(false);
            _select5.SetActive(false);
            _select6.SetActive(false);
            _select7.SetActive(false);
            _select8.SetActive(false);
            _select9.SetActive(false);

            switch (id)
            {
                case 1:
                    _select1.SetActive(true);
                    break;
                case 2:
                    _select2.SetActive(true);
                    break;
                case 3:
                    _select3.SetActive(true);
                    break;
                case 4:
                    _select4.SetActive(true);
                    break;
                case 5:
                    _select5.SetActive(true);
                    break;
                case 6:
                    _select6.SetActive(true);
                    break;
                case 7:
                    _select7.SetActive(true);
                    break;
                case 8:
                    _select8.SetActive(true);
                    break;
                case 9:
                    _select9.SetActive(true);
                    break;
                default:
                    _select1.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Hides all nine achieve marks through the references cached in Awake; CardInit calls it
        /// before UpdateAchieve shows the achieved ones again.
        /// </summary>
        public void AchieveClear()
        {
            _achieve1.SetActive(false);
            _achieve2.SetActive(false);
            _achieve3.SetActive(false);
            _achieve4.SetActive(false);
            _achieve5.SetActive(false);
            _achieve6.SetActive(false);
            _achieve7.SetActive(false);
            _achieve8.SetActive(false);
            _achieve9.SetActive(false);
        }

        /// <summary>
        /// Shows one achieve mark by cell id, leaving the others as they are; ids outside 1 to 9
        /// light cell 1. The id is a cell number, not a condition number, so cell 5 here is the
        /// mark UpdateAchieve drives from ConditionStatus1.
        /// </summary>
        public void AchieveActive(int id)
        {
            switch (id)
            {
                case 1:
                    _achieve1.SetActive(true);
                    break;
                case 2:
                    _achieve2.SetActive(true);
                    break;
                case 3:
                    _achieve3.SetActive(true);
                    break;
                case 4:
                    _achieve4.SetActive(true);
                    break;
                case 5:
                    _achieve5.SetActive(true);
                    break;
                case 6:
                    _achieve6.SetActive(true);
                    break;
                case 7:
                    _achieve7.SetActive(true);
                    break;
                case 8:
                    _achieve8.SetActive(true);
                    break;
                case 9:
                    _achieve9.SetActive(true);
                    break;
                default:
                    _achieve1.SetActive(true);
                    break;
            }
        }

    }
}
