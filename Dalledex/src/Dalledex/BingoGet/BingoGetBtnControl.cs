/*
 * Updates the card's detail area for one chosen square. TouchControl is the entry point: it
 * re-reads the card index from BingoGetData, moves the selection marker through SelectBtn, then
 * writes the square number and the mission text with its count/target progress from that card's
 * entry in BingoDetailList. BingoGetData is found once in Awake and is the only shared state
 * besides the cached index. CardInit blanks the labels and then routes through TouchControl with
 * square 5. Every label and marker is found by child path under this object each call, so
 * MissonMark1 and BingoSelectMark must be children of it.
 */
using UnityEngine;

namespace Dalledex.BingoGet{
	/// <summary>
	/// Handles tapping a square on the card: it moves the selection marker there and fills in that
	/// square's mission text and progress.
	/// </summary>
	public class BingoGetBtnControl : MonoBehaviour {
		/// <summary>
		/// Set once in Awake and never replaced, so every method reads the same BingoGetData
		/// instance.
		/// </summary>
		BingoGetData _bingoGetData;
		
		/// <summary>
		/// Card index into BingoDetailList, copied from BingoGetData; it must be a valid index by
		/// the time UpdateMission reads it.
		/// </summary>
		int SelectBingoNum;
		
		void Awake()
		{			
			// GameObject.Find skips inactive objects, so BingoGetData must exist and be active
			// here. Otherwise GetComponent is called on null and throws, and the field stays unset
			// for every later call.
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
		}
		
		void Start () {
			
		}
		
		void Update () {		
		}
		
		/// <summary>
		/// Clears the labels, then selects square 5 by default. The second UpdateMissionNumLabel(5)
		/// only repeats what TouchControl already set.
		/// </summary>
		public void CardInit(){
			var myself = this.gameObject;
			
			var detaildata = myself.transform.FindChild("MissonMark1").gameObject;
			
			UILabel MissonDetailFont = detaildata.transform.FindChild("MissionDetailFont").GetComponent<UILabel>();		
			
			UILabel MissionComplete = detaildata.transform.Find("MissionCompFont").GetComponent<UILabel>();
			
			UILabel MissonNumFont = detaildata.transform.Find("NumFont").GetComponent<UILabel>();	
			
			// Labels are blanked first so that, if the mission lookup below throws, they show
			// nothing rather than the previous card's text.
			MissonNumFont.text = string.Empty;
			
			MissonDetailFont.text = string.Empty;
			
			MissionComplete.text = string.Empty;
			
			SelectBingoNum = _bingoGetData.SelectBingoNum;

			// Square 5 is the default selection. TouchControl marks it and refills the three
			// labels that were just cleared.
			TouchControl(5);
			
			UpdateMissionNumLabel(5);			
		}
		
		/// <summary>
		/// Re-reads SelectBingoNum before any lookup, so taps always use the card currently
		/// selected in BingoGetData.
		/// </summary>
		public void TouchControl(int id){
			SelectBingoNum = _bingoGetData.SelectBingoNum;
			
			// id is passed on unchecked. SelectBtn and UpdateMission fall back to square 1 for
			// values outside 1-9, but UpdateMissionNumLabel prints the raw id, so id 12 shows "12"
			// beside square 1's marker and mission.
			SelectBtn(id);
			
			UpdateMissionNumLabel(id);
			
			UpdateMission(id);
		}
		
		/// <summary>
		/// Writes only the number label. NumFont is looked up by path on each call, so
		/// MissonMark1/NumFont must be present under this object.
		/// </summary>
		public void UpdateMissionNumLabel(int id){
			var myself = this.gameObject;
			
			var MissonMark1 = myself.transform.Find("MissonMark1").gameObject;
			
			UILabel MissonNumFont = MissonMark1.transform.Find("NumFont").GetComponent<UILabel>();
			
			MissonNumFont.text = id.ToString();	
		}
		
		/// <summary>
		/// "Bingo" and "(0/0)" are placeholders. Every branch of the switch overwrites both,
		/// including the default branch, which uses square 1's slot.
		/// </summary>
		public void UpdateMission(int id){
			var myself = this.gameObject;
			
			var detaildata = myself.transform.Find("MissonMark1").gameObject;
			
			UILabel MissonDetailFont = detaildata.transform.Find("MissionDetailFont").GetComponent<UILabel>();
			
			UILabel MissionComplete = detaildata.transform.Find("MissionCompFont").GetComponent<UILabel>();
			
			string cond_count1 = null;
			
			string cond_target1 = null;
			
			MissonDetailFont.text = "Bingo";
			
			MissionComplete.text = "(0/0)";
			
			// Same square-to-slot mapping as BingoGetAnimController.CreateBingoMissionDetail: 1
			// uses 6, 2 uses 4, 3 uses 8, 4 uses 2, 5 uses 1, 6 uses 3, 7 uses 7, 8 uses 5 and 9
			// uses 9.
			switch(id){
				case 1:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText6, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount6.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget6.ToString();
				
					break;
					
				case 2:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText4, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount4.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget4.ToString();
				
					break;
				
				case 3:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText8, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount8.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget8.ToString();	
				
					break;
			
				case 4:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText2, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount2.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget2.ToString();
				
					break;
					
				case 5:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText1, string.Empty);
			
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount1.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget1.ToString();
				
					break;
				
				case 6:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText3, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount3.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget3.ToString();
				
					break;
					
				case 7:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText7, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount7.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget7.ToString();
				
					break;
				
				case 8:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText5, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount5.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget5.ToString();
				
					break;
				
				case 9:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText9, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount9.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget9.ToString();
				
					break;
				
				default:
					MissonDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText6, string.Empty);
					
					cond_count1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount6.ToString();
							
					cond_target1 = _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget6.ToString();
				
					break;
			}	
			
			// Both strings are always assigned before this line because the default branch sets
			// them too. A count of 0 with a target of 4 reads "(0/4)".
			MissionComplete.text = "("+cond_count1+"/"+cond_target1+")";
		}
		
		/// <summary>
		/// Turns every marker off before turning one on, so only one square is ever shown selected.
		/// An ID outside 1-9 selects square 1.
		/// </summary>
		public void SelectBtn(int id){
			var myself = this.gameObject;
			
			// Transform.Find searches this object's children by name and, unlike GameObject.Find,
			// also returns inactive ones. That is what lets hidden markers be found and switched
			// back on.
			var BingoSelectMark = myself.transform.Find("BingoSelectMark").gameObject;
			
			var Select1 = BingoSelectMark.transform.Find("Select1").gameObject;
			
			var Select2 = BingoSelectMark.transform.Find("Select2").gameObject;
			
			var Select3 = BingoSelectMark.transform.Find("Select3").gameObject;
			
			var Select4 = BingoSelectMark.transform.Find("Select4").gameObject;
			
			var Select5 = BingoSelectMark.transform.Find("Select5").gameObject;
			
			var Select6 = BingoSelectMark.transform.Find("Select6").gameObject;
			
			var Select7 = BingoSelectMark.transform.Find("Select7").gameObject;
			
			var Select8 = BingoSelectMark.transform.Find("Select8").gameObject;
			
			var Select9 = BingoSelectMark.transform.Find("Select9").gameObject;
			
			Select1.SetActive(false);
			
			Select2.SetActive(false);
			
			Select3.SetActive(false);
			
			Select4.SetActive(false);
			
			Select5.SetActive(false);
			
			Select6.SetActive(false);
			
			Select7.SetActive(false);
			
			Select8.SetActive(false);
			
			Select9.SetActive(false);
			
			
			// Only the matching marker is switched back on. For example, id 7 ends with Select7 as
			// the only active marker.
			switch(id){
				case 1:
					Select1.SetActive(true);
					
					break;
					
				case 2:
					Select2.SetActive(true);
					
					break;
					
				case 3:
					Select3.SetActive(true);
					
					break;
					
				case 4:
					Select4.SetActive(true);
					
					break;
					
				case 5:
					Select5.SetActive(true);
					
					break;
					
				case 6:
					Select6.SetActive(true);
					
					break;
					
				case 7:
					Select7.SetActive(true);	
					
					break;
					
				case 8:
					Select8.SetActive(true);	
					
					break;
					
				case 9:
					Select9.SetActive(true);	
					
					break;
					
				default:
					Select1.SetActive(true);
					
					break;
			}
		}
	}
}
