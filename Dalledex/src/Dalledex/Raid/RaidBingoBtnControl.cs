/*
 * Drives a nine-cell bingo panel whose data comes from the first entry of RaidMenuData's
 * BingoDetailList. Awake finds the shared data component and caches the nine achievement marks.
 * Start then shows the center cell 5 with its mission, clears the achievement marks and re-shows
 * them from the data. TouchControl is the entry point for a cell press: it moves the highlight,
 * sets the number label and fills in the mission text and progress. Cell numbers map to condition
 * slots in a fixed order that UpdateMission and UpdateAchieve share.
 */
using UnityEngine;

namespace Dalledex.Raid{
	public class RaidBingoBtnControl : MonoBehaviour {

		/// <summary>
		/// Shared data source, found by name in Awake; UpdateMission and UpdateAchieve read only
		/// its first BingoDetailList entry.
		/// </summary>
		private RaidMenuData _raidmenuData;

        /// <summary>
        /// Achievement marks for cells 1 through 9, cached once in Awake so AchieveClear,
        /// UpdateAchieve and AchieveActive can toggle them without searching the hierarchy.
        /// </summary>
        private GameObject a1;
        private GameObject a2;
        private GameObject a3;
        private GameObject a4;
        private GameObject a5;
        private GameObject a6;
        private GameObject a7;
        private GameObject a8;
        private GameObject a9;

		void Awake () {

			// Find searches the scene by exact name; if no object called "RaidMenuData" exists,
			// GetComponent is called on null and Awake throws, leaving the marks uncached.
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

           GameObject mthis = this.gameObject;
           // The marks must be children named Achieve1 to Achieve9 under BingoAchieveMark; a
           // missing child makes transform.Find return null and the .gameObject access throw.
           GameObject obj1 = mthis.transform.Find("BingoAchieveMark").gameObject;
           a1 = obj1.transform.Find("Achieve1").gameObject;
           a2 = obj1.transform.Find("Achieve2").gameObject;
           a3 = obj1.transform.Find("Achieve3").gameObject;
           a4 = obj1.transform.Find("Achieve4").gameObject;
           a5 = obj1.transform.Find("Achieve5").gameObject;
           a6 = obj1.transform.Find("Achieve6").gameObject;
           a7 = obj1.transform.Find("Achieve7").gameObject;
           a8 = obj1.transform.Find("Achieve8").gameObject;
           a9 = obj1.transform.Find("Achieve9").gameObject;

		}

		/// <summary>
		/// Runs after every Awake in the scene has finished, so the cached marks and the data
		/// component are ready before the board is first drawn.
		/// </summary>
		void Start () {

            // カード初期化
            CardInit();
		
		}
		
		void Update () {
		
		}

		/// <summary>
		/// Resets the panel to its starting state: center cell 5 selected with its mission shown,
		/// then all marks hidden and re-shown from the data. Clearing first matters because
		/// UpdateAchieve only turns marks on, so a mark left from an earlier status would otherwise
		/// stay lit.
		/// </summary>
		public void CardInit()
		{
			// 初期値はセンター
			TouchControl(5);
			// 整合性の観点からナンバーも一緒にセット
			UpdateMissionNumLabel(5);

            //clear
            AchieveClear();
            UpdateAchieve();
		}

		/// <summary>
		/// id is the cell number 1 to 9. Out-of-range values light Select1 and show the condition
		/// for cell 1, while the number label still shows the raw id, for example 12.
		/// </summary>
		public void TouchControl(int id)
		{
           SelectBtn(id);
            // 整合性の観点からナンバーも一緒にセット
           UpdateMissionNumLabel(id);
			// ミッション反映
			UpdateMission(id);
		}


		//ミッション番号ラベル
		public void UpdateMissionNumLabel(int id)
		{
            // Looks up the child path MissonMark1/NumFont on every call, so that path must exist
            // under this object as written.
            GameObject mthis = this.gameObject;
            GameObject obj1 = mthis.transform.Find("MissonMark1").gameObject;
            UILabel label = obj1.transform.Find("NumFont").GetComponent<UILabel>();
            label.text = id.ToString();
            
		}

		//ミッションラベル更新
		public void UpdateMission(int id)
		{
			// Always 0, so only the first bingo entry is shown; BingoDetailList must hold at least
			// one entry or indexing throws.
			int i = 0;          

           GameObject mthis = this.gameObject;
           GameObject obj1 = mthis.transform.Find("MissonMark1").gameObject;
		   UILabel mission_label = obj1.transform.Find("MissionDetailFont").GetComponent<UILabel>();
           UILabel comp_label = obj1.transform.Find("MissionCompFont").GetComponent<UILabel>();
           string count = null;
           string target = null;

           // Placeholder text set before the lookup; every branch below overwrites both labels, so
           // these stay visible only if a lookup throws.
           mission_label.text = "Bingo";
           comp_label.text = "(0/0)";

			// Cells map to condition slots out of order: 1→6, 2→4, 3→8, 4→2, 5→1, 6→3, 7→7, 8→5,
			// 9→9, so the center cell shows condition 1. UpdateAchieve uses the same mapping, and
			// a change here must be mirrored there.
			switch(id)
			{
			case 1:
			    mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText6);
                count = _raidmenuData.BingoDetailList[i].ConditionCount6.ToString();
                target = _raidmenuData.BingoDetailList[i].ConditionTarget6.ToString();
				break;
			case 2:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText4);
				count = _raidmenuData.BingoDetailList[i].ConditionCount4.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget4.ToString();
				break;
			case 3:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText8);
				count = _raidmenuData.BingoDetailList[i].ConditionCount8.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget8.ToString();
				break;
			case 4:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText2);
				count = _raidmenuData.BingoDetailList[i].ConditionCount2.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget2.ToString();
				break;
			case 5:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText1);
				count = _raidmenuData.BingoDetailList[i].ConditionCount1.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget1.ToString();
				break;
			case 6:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText3);
				count = _raidmenuData.BingoDetailList[i].ConditionCount3.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget3.ToString();
				break;
			case 7:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText7);
				count = _raidmenuData.BingoDetailList[i].ConditionCount7.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget7.ToString();
				break;
			case 8:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText5);
				count = _raidmenuData.BingoDetailList[i].ConditionCount5.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget5.ToString();
				break;
			case 9:
				mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText9);
				count = _raidmenuData.BingoDetailList[i].ConditionCount9.ToString();
				target = _raidmenuData.BingoDetailList[i].ConditionTarget9.ToString();
				break;
            // Any id outside 1 to 9 falls back to the same slot as cell 1.
            default:
                mission_label.text = GameData.GetLocalizedText(_raidmenuData.BingoDetailList[i].ConditionText6);
                count = _raidmenuData.BingoDetailList[i].ConditionCount6.ToString();
                target = _raidmenuData.BingoDetailList[i].ConditionTarget6.ToString();
                break;
			}
            // Formats progress as "(count/target)"; count 3 and target 10 give "(3/10)".
            comp_label.text = "(" + count + "/" + target + ")";
		}
	
        //ミッション達成マーク表示
        public void UpdateAchieve()
        {
            // Same single-entry index as UpdateMission.
            int i = 0;

            // A nonzero status turns the mark on, while zero leaves it unchanged and never turns
            // it off, which is why CardInit calls AchieveClear first. The cell-to-slot order
            // matches UpdateMission.
            if (_raidmenuData.BingoDetailList[i].ConditionStatus6 != 0)
            {
                a1.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus4 != 0)
            {
                a2.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus8 != 0)
            {
                a3.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus2 != 0)
            {
                a4.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus1 != 0)
            {
                a5.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus3 != 0)
            {
                a6.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus7 != 0)
            {
                a7.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus5 != 0)
            {
                a8.SetActive(true);
            }
            if (_raidmenuData.BingoDetailList[i].ConditionStatus9 != 0)
            {
                a9.SetActive(true);
            }
        }

		//押したボタンの点灯制御
		public void SelectBtn(int id)
		{
			// Finds all nine Select children on every call, hides them all and then shows only the
			// one for id, so exactly one highlight is visible afterwards.
			GameObject mthis = this.gameObject;
			GameObject obj1 = mthis.transform.Find("BingoSelectMark").gameObject;
			GameObject obj2 = obj1.transform.Find("Select1").gameObject;
			GameObject obj3 = obj1.transform.Find("Select2").gameObject;
			GameObject obj4 = obj1.transform.Find("Select3").gameObject;
			GameObject obj5 = obj1.transform.Find("Select4").gameObject;
			GameObject obj6 = obj1.transform.Find("Select5").gameObject;
			GameObject obj7 = obj1.transform.Find("Select6").gameObject;
			GameObject obj8 = obj1.transform.Find("Select7").gameObject;
			GameObject obj9 = obj1.transform.Find("Select8").gameObject;
			GameObject obj10 = obj1.transform.Find("Select9").gameObject;
			obj2.SetActive(false);
			obj3.SetActive(false);
			obj4.SetActive(false);
			obj5.SetActive(false);
			obj6.SetActive(false);
			obj7.SetActive(false);
			obj8.SetActive(false);
			obj9.SetActive(false);
			obj10.SetActive(false);

			switch(id)
			{
			case 1:
				obj2.SetActive(true);
				break;
			case 2:
				obj3.SetActive(true);
				break;
			case 3:
				obj4.SetActive(true);
				break;
			case 4:
				obj5.SetActive(true);
				break;
			case 5:
				obj6.SetActive(true);
				break;
			case 6:
				obj7.SetActive(true);
				break;
			case 7:
				obj8.SetActive(true);
				break;
			case 8:
				obj9.SetActive(true);
				break;
			case 9:
				obj10.SetActive(true);
				break;
            // Ids outside 1 to 9 light the first cell's highlight.
            default:
                    obj2.SetActive(true);
                    break;
			}
		}

        //ランク達成マーク制御
        public void AchieveClear()
        {
            // Hides all nine marks; AchieveActive and UpdateAchieve only ever switch marks on.
            a1.SetActive(false);
            a2.SetActive(false);
            a3.SetActive(false);
            a4.SetActive(false);
            a5.SetActive(false);
            a6.SetActive(false);
            a7.SetActive(false);
            a8.SetActive(false);
            a9.SetActive(false);
        }

        //ランク達成マーク表示
        public void AchieveActive(int id)
        {
            // Turns on one mark by cell number without clearing the others, so calls accumulate;
            // ids outside 1 to 9 light the first mark.
            switch (id)
            {
                case 1:
                    a1.SetActive(true);
                    break;
                case 2:
                    a2.SetActive(true);
                    break;
                case 3:
                    a3.SetActive(true);
                    break;
                case 4:
                    a4.SetActive(true);
                    break;
                case 5:
                    a5.SetActive(true);
                    break;
                case 6:
                    a6.SetActive(true);
                    break;
                case 7:
                    a7.SetActive(true);
                    break;
                case 8:
                    a8.SetActive(true);
                    break;
                case 9:
                    a9.SetActive(true);
                    break;
                default:
                        a1.SetActive(true);
                        break;
            }
        }

    }
}
