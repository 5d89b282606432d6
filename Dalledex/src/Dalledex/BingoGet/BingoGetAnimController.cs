/*
 * Plays a bingo result screen's animation steps one at a time and then shows a reward panel. A
 * caller fills AnimSeqData with step IDs and calls BingoSequencer once per step. BingoSequencer
 * plays the step at index PlaySeq but never advances that index itself. IDs 1–9 mark one mission
 * cell, 10–15 play a line effect and then show a check mark after a delay, and 16 plays the
 * completion effect. When the index passes the end of the list, the sequence is reset and a panel
 * matching the reward count in the shared BingoGetData is shown. Awake must run first, because it
 * caches every scene object the other methods use.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Dalledex.BingoGet{
	public class BingoGetAnimController : MonoBehaviour {
	
		/// <summary>
		/// Step IDs to play, in order; ResetAnimation empties this list once every step has been
		/// played.
		/// </summary>
		List<int> _animSeqData = new List<int>();
		
		/// <summary>
		/// Zero-based index into _animSeqData of the step that the next BingoSequencer call plays;
		/// it is only written through PlaySeq and by ResetAnimation.
		/// </summary>
		int _playSeq;
		
		/// <summary>
		/// Shared scene data found in Awake; it supplies the selected bingo index, the mission
		/// detail list, the reward list, the OK button and sound playback.
		/// </summary>
		BingoGetData _bingoGetData;
		
		/// <summary>
		/// Reward1check to Reward6check are check marks hidden in Awake and each shown by its own
		/// delayed coroutine after a line animation.
		/// </summary>
		GameObject Reward1check;
		
		GameObject Reward2check;
		
		GameObject Reward3check;
		
		GameObject Reward4check;
		
		GameObject Reward5check;
		
		GameObject Reward6check;
		
		/// <summary>
		/// Index into _bingoGetData.BingoDetailList; it is copied in Awake and read again in
		/// CreateBingoMissionDetail before each lookup.
		/// </summary>
		int SelectBingoNum;
		
		/// <summary>
		/// Get1 to Get6 are reward panels for one to six rewards; only the one matching the reward
		/// count is activated.
		/// </summary>
		GameObject Get1;
		
		GameObject Get2;
		
		GameObject Get3;
		
		GameObject Get4;
		
		GameObject Get5;
		
		GameObject Get6;

		#region publicプロパティ
		/// <summary>
		/// Because the getter returns the list itself, a caller that keeps this reference sees it
		/// emptied when ResetAnimation clears it, and an assigned list is the one that gets
		/// cleared.
		/// </summary>
		public List<int> AnimSeqData{
			get{
				return _animSeqData;
			}
			
			set{
				_animSeqData = value;
			}
		}
		
		public int PlaySeq{
			get{
				return _playSeq;
			}
			
			set{
				_playSeq = value;
			}
		}
		#endregion
		
		/// <summary>
		/// Sound name passed to _bingoGetData.SePlay each time an achieve mark is shown.
		/// </summary>
		[SerializeField]
		private string _seName;
		
		/// <summary>
		/// Caches scene objects by name; GameObject.Find returns null for a missing or inactive
		/// object, so any absent name throws here.
		/// </summary>
		void Awake()
		{
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
			
			Reward1check = GameObject.Find("Reward1check").gameObject;
			
			Reward2check = GameObject.Find("Reward2check").gameObject;
			
			Reward3check = GameObject.Find("Reward3check").gameObject;
			
			Reward4check = GameObject.Find("Reward4check").gameObject;
			
			Reward5check = GameObject.Find("Reward5check").gameObject;
			
			Reward6check = GameObject.Find("Reward6check").gameObject;
				
			// Must come after the six check marks are found, since it uses those fields.
			HideAllRewardcheck();	
			
			SelectBingoNum = _bingoGetData.SelectBingoNum;
			
			Get1 = GameObject.Find("Get1").gameObject;
			
			Get2 = GameObject.Find("Get2").gameObject;
			
			Get3 = GameObject.Find("Get3").gameObject;
			
			Get4 = GameObject.Find("Get4").gameObject;
			
			Get5 = GameObject.Find("Get5").gameObject;
			
			Get6 = GameObject.Find("Get6").gameObject;
			
			// The panels are hidden only after their references are stored, because
			// GameObject.Find would no longer locate them once they are inactive.
			Get1.SetActive(false);
			
			Get2.SetActive(false);
			
			Get3.SetActive(false);
			
			Get4.SetActive(false);
			
			Get5.SetActive(false);
			
			Get6.SetActive(false);
		}
		
		/// <summary>
		/// For example, with AnimSeqData {3, 12, 16} and PlaySeq 0, this plays cell 3; with PlaySeq
		/// 3, the test 3 &lt; 3 fails, so the sequence resets and the reward panel is shown. An
		/// empty list goes straight to the end branch.
		/// </summary>
		public void BingoSequencer(){
			var animMaxData = _animSeqData.Count;
			
			if(_playSeq < animMaxData){		
				var seqID = _animSeqData[_playSeq];
				
				BingoAnimationPlayer(seqID);		
			}else{
				// Resetting first clears the list and sets the index to 0, so a later
				// BingoSequencer call starts a fresh sequence rather than repeating the end branch
				// with stale steps.
				ResetAnimation();
				
				GameHelper.Log("アニメーション終了！:"+_playSeq);
				
				GameHelper.Log("報酬:"+_bingoGetData.GetRewardICN.Count);
				
				ShowRewordDlog();
			}
		}
		
		/// <summary>
		/// Chooses the panel by reward count, for example 2 rewards activates only Get2. A count of
		/// 0, or any count above 6, takes the default branch, which re-enables the bingo button
		/// flag and shows the OK button instead of a panel.
		/// </summary>
		public void ShowRewordDlog(){
			switch(_bingoGetData.GetRewardICN.Count){
				case 1:
					Get1.SetActive(true);
					
					break;
					
				case 2:
					Get2.SetActive(true);
					
					break;
					
				case 3:
					Get3.SetActive(true);
					
					break;
					
				case 4:
					Get4.SetActive(true);
					
					break;
					
				case 5:
					Get5.SetActive(true);
					
					break;
					
				case 6:
					Get6.SetActive(true);
					
					break;
					
				default:
					_bingoGetData.BingoBtnActiveFlag = true;
					
					_bingoGetData.ShowOKBtn();
					
					GameHelper.Log("報酬はありません");
					
					break;
			}
		}
		
		public void ResetAnimation(){
			_playSeq = 0;
			
			_animSeqData.Clear();
		}
		
		/// <summary>
		/// Maps a step ID to an animation: 1–9 go to MissionClearAnim with the same number, 10–12
		/// go to MissionClearLineWAnim 1–3, 13–15 go to MissionClearLineHAnim 1–3, and 16 goes to
		/// BingoCompleteAnim. Any other ID, such as 0 or 17, plays cell 1.
		/// </summary>
		public void BingoAnimationPlayer(int num){
			switch(num){
				case 1:
					MissionClearAnim(1);
					
					break;
				
				case 2:
					MissionClearAnim(2);
					
					break;
					
				case 3:
					MissionClearAnim(3);
					
					break;
		
				case 4:
					MissionClearAnim(4);
					
					break;
				
				case 5:
					MissionClearAnim(5);
					
					break;
					
				case 6:
					MissionClearAnim(6);
					
					break;
		
				case 7:
					MissionClearAnim(7);
					
					break;
				
				case 8:
					MissionClearAnim(8);
					
					break;
					
				case 9:
					MissionClearAnim(9);
					
					break;
					
				case 10:
					MissionClearLineWAnim(1);
					
					break;
			
				case 11:
					MissionClearLineWAnim(2);
					
					break;
					
				case 12:
					MissionClearLineWAnim(3);
					
					break;
					
				case 13:
					MissionClearLineHAnim(1);
					
					break;
			
				case 14:
					MissionClearLineHAnim(2);
					
					break;
					
				case 15:
					MissionClearLineHAnim(3);
					
					break;
					
				case 16:
					BingoCompleteAnim();
					
					break;
					
				default:
					MissionClearAnim(1);
					
					break;
			}
		}
		
		/// <summary>
		/// Deactivates all six check marks; the delayed coroutines are the only code here that
		/// turns them back on.
		/// </summary>
		public void HideAllRewardcheck(){
			Reward1check.SetActive(false);
			
			Reward2check.SetActive(false);
			
			Reward3check.SetActive(false);
			
			Reward4check.SetActive(false);
			
			Reward5check.SetActive(false);
			
			Reward6check.SetActive(false);
		}
		
		//ビンゴの詳細情報を画面上に表示
		public void CreateBingoMissionDetail(int num){
			// Writes cell num and its progress into the labels under the MissonMark1 child. The
			// cell number does not match the condition slot: 1→6, 2→4, 3→8, 4→2, 5→1, 6→3, 7→7,
			// 8→5, 9→9, and any other number uses slot 6.
			var myself = this.gameObject;
			
			var detaildata = myself.transform.FindChild("MissonMark1").gameObject;
			
			UILabel MissonDetailFont = detaildata.transform.FindChild("MissionDetailFont").GetComponent<UILabel>();

			UILabel MissionComplete = detaildata.transform.Find("MissionCompFont").GetComponent<UILabel>();

			UILabel MissonNumFont = detaildata.transform.Find("NumFont").GetComponent<UILabel>();
			
			// Read again here so that a selection changed after Awake picks the matching entry; an
			// index outside BingoDetailList throws.
			SelectBingoNum = _bingoGetData.SelectBingoNum;
		
			MissonNumFont.text = num.ToString();	
			
			// Every branch of the switch, the default included, assigns both strings, so neither
			// is still null when the progress text is built.
			string cond_count1 = null;
			
			string cond_target1 = null;
			
			switch(num){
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
			
			// With a count of 3 and a target of 5, the label reads "(3/5)".
			MissionComplete.text = "("+cond_count1+"/"+cond_target1+")";
		}
		
		/// <summary>
		/// All nine cell generators and the clear generator are looked up on every call, even
		/// though only one cell generator is used, so any one of them missing from the scene
		/// throws. Each branch plays the cell effect, then the shared clear effect, then fills the
		/// detail labels, then shows the mark and sound. Numbers outside 1–9 behave like 1.
		/// </summary>
		public void MissionClearAnim(int num){
			var GenerateMissionSSA1 = GameObject.Find("GenerateMissionSSA1").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA2 = GameObject.Find("GenerateMissionSSA2").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA3 = GameObject.Find("GenerateMissionSSA3").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA4 = GameObject.Find("GenerateMissionSSA4").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA5 = GameObject.Find("GenerateMissionSSA5").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA6 = GameObject.Find("GenerateMissionSSA6").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA7 = GameObject.Find("GenerateMissionSSA7").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA8 = GameObject.Find("GenerateMissionSSA8").GetComponent<GenerateMissionSSA>();
			var GenerateMissionSSA9 = GameObject.Find("GenerateMissionSSA9").GetComponent<GenerateMissionSSA>();
			
			var GenerateClearSSA1 = GameObject.Find("GenerateSSA").GetComponent<GenerateClearSSA>();

			switch(num){
				case 1:
					GenerateMissionSSA1.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(1);
					
					ShowAchieveMark(1);
				
					break;
					
				case 2:
					GenerateMissionSSA2.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(2);
					
					ShowAchieveMark(2);
					
					break;
			
				case 3:
					GenerateMissionSSA3.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(3);
					
					ShowAchieveMark(3);
					
					break;
					
				case 4:
					GenerateMissionSSA4.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(4);
					
					ShowAchieveMark(4);
					
					break;
			
				case 5:
					GenerateMissionSSA5.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(5);
					
					ShowAchieveMark(5);
					
					break;
					
				case 6:
					GenerateMissionSSA6.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(6);
					
					ShowAchieveMark(6);
					
					break;
			
				case 7:
					GenerateMissionSSA7.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(7);
					
					ShowAchieveMark(7);
					
					break;
					
				case 8:
					GenerateMissionSSA8.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(8);
					
					ShowAchieveMark(8);
					
					break;
			
				case 9:
					GenerateMissionSSA9.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(9);
					
					ShowAchieveMark(9);
					
					break;
					
				default:
					GenerateMissionSSA1.Generate();
		
					GenerateClearSSA1.Generate();
					
					CreateBingoMissionDetail(1);
					
					ShowAchieveMark(1);
					
					break;
			}
		}
		
		/// <summary>
		/// Activates the mark for cell num and plays _seName once. Nothing in this class
		/// deactivates the marks, so the marks shown by earlier steps stay visible. Numbers outside
		/// 1–9 show Achieve1.
		/// </summary>
		public void ShowAchieveMark(int num){
			var BingoAchieveMark = GameObject.Find("BingoAchieveMark").gameObject;
			
			var Achieve1 = BingoAchieveMark.transform.FindChild("Achieve1").gameObject;
			
			var Achieve2 = BingoAchieveMark.transform.FindChild("Achieve2").gameObject;
			
			var Achieve3 = BingoAchieveMark.transform.FindChild("Achieve3").gameObject;
			
			var Achieve4 = BingoAchieveMark.transform.FindChild("Achieve4").gameObject;
			
			var Achieve5 = BingoAchieveMark.transform.FindChild("Achieve5").gameObject;

			var Achieve6 = BingoAchieveMark.transform.FindChild("Achieve6").gameObject;

			var Achieve7 = BingoAchieveMark.transform.FindChild("Achieve7").gameObject;
			
			var Achieve8 = BingoAchieveMark.transform.FindChild("Achieve8").gameObject;
			
			var Achieve9 = BingoAchieveMark.transform.FindChild("Achieve9").gameObject;
			
			switch(num){
				case 1:
					Achieve1.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
					
				case 2:
					Achieve2.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
			
				case 3:
					Achieve3.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
					
				case 4:
					Achieve4.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
			
				case 5:
					Achieve5.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;

				case 6:
					Achieve6.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
					
				case 7:
					Achieve7.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
					
				case 8:
					Achieve8.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
					
				case 9:
					Achieve9.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
					
				default:
					Achieve1.SetActive(true);
					
					_bingoGetData.SePlay(_seName);
					
					break;
			}
		}
		
		/// <summary>
		/// Step 16 plays the completion and light effects only; it fills no detail label and shows
		/// no check mark.
		/// </summary>
		public void BingoCompleteAnim(){
			var GenerateCompMissionSSA1 = GameObject.Find("GenerateCompMissionSSA").GetComponent<GenerateCompMissionSSA>();
		
			var GenerateCompLightSSA1 = GameObject.Find("GenerateCompLightSSA").GetComponent<GenerateCompLightSSA>();
			
			GenerateCompMissionSSA1.Generate();
			
			GenerateCompLightSSA1.Generate();
		}
		
		/// <summary>
		/// Needs a BingoGetDetailControl on the same GameObject; without one, GetComponent returns
		/// null and the call below throws. The reward text is shown before the box effect is
		/// generated.
		/// </summary>
		public void BingoBox(){
			var BingoGetDetailControl = this.GetComponent<BingoGetDetailControl>();
			
			BingoGetDetailControl.ShowRewardText();
			
			var GenerateBingoBoxSSA = GameObject.Find("GenerateBingoBoxSSA").GetComponent<GenerateBingoBoxSSA>();
		
			GenerateBingoBoxSSA.Generate();
		}
		
		/// <summary>
		/// Plays horizontal-row effect num (steps 10–12) and schedules a check mark: row
		/// 1→Reward4check, row 2→Reward1check, row 3→Reward6check, and any other number behaves
		/// like row 1.
		/// </summary>
		public void MissionClearLineWAnim(int num){
			var GenerateLineWSSA1 = GameObject.Find("GenerateLineWSSA1").GetComponent<GenerateLineWSSA>();
			
			var GenerateLineWSSA2 = GameObject.Find("GenerateLineWSSA2").GetComponent<GenerateLineWSSA>();
			
			var GenerateLineWSSA3 = GameObject.Find("GenerateLineWSSA3").GetComponent<GenerateLineWSSA>();
			
			var GenerateLightWSSA1 = GameObject.Find("GenerateLightWSSA1").GetComponent<GenerateLightWSSA>();
			
			var GenerateLightWSSA2 = GameObject.Find("GenerateLightWSSA2").GetComponent<GenerateLightWSSA>();
			
			var GenerateLightWSSA3 = GameObject.Find("GenerateLightWSSA3").GetComponent<GenerateLightWSSA>();
			
			switch(num){
				case 1:
					GenerateLineWSSA1.Generate();
				
					GenerateLightWSSA1.Generate();
					
					SRC4();
					
					break;
					
				case 2:
					GenerateLineWSSA2.Generate();
				
					GenerateLightWSSA2.Generate();
					
					SRC1();
					
					break;
			
				case 3:
					GenerateLineWSSA3.Generate();
				
					GenerateLightWSSA3.Generate();
					
					SRC6();
					
					break;
					
				default:
					GenerateLineWSSA1.Generate();
				
					GenerateLightWSSA1.Generate();
					
					SRC4();
					
					break;
			}
		}
		
		/// <summary>
		/// SRC1 to SRC6 each start a coroutine that shows the check mark with the same number after
		/// 0.5 seconds; the effects above start at once, so the mark appears after them.
		/// </summary>
		public void SRC1(){
			StartCoroutine(ShowRewardcheck1(0.5f));
		}
		
		public void SRC2(){
			StartCoroutine(ShowRewardcheck2(0.5f));
		}
		
		public void SRC3(){
			StartCoroutine(ShowRewardcheck3(0.5f));
		}
		
		public void SRC4(){
			StartCoroutine(ShowRewardcheck4(0.5f));
		}
		
		public void SRC5(){
			StartCoroutine(ShowRewardcheck5(0.5f));
		}
		
		public void SRC6(){
			StartCoroutine(ShowRewardcheck6(0.5f));
		} 
		
		/// <summary>
		/// The mark appears only after the wait; Unity stops the coroutine if this GameObject is
		/// deactivated or destroyed first, and then the mark stays hidden.
		/// </summary>
		IEnumerator ShowRewardcheck1(float time){
			yield return new WaitForSeconds(time);
			
			Reward1check.SetActive(true);
		}
		
		IEnumerator ShowRewardcheck2(float time){
			yield return new WaitForSeconds(time);
		
			Reward2check.SetActive(true);
		}
		
		IEnumerator ShowRewardcheck3(float time){
			yield return new WaitForSeconds(time);
			
			Reward3check.SetActive(true);
		}
		
		IEnumerator ShowRewardcheck4(float time){
			yield return new WaitForSeconds(time);
			
			Reward4check.SetActive(true);
		}
		
		IEnumerator ShowRewardcheck5(float time){
			yield return new WaitForSeconds(time);
		
			Reward5check.SetActive(true);
		}
		
		IEnumerator ShowRewardcheck6(float time){
			yield return new WaitForSeconds(time);
		
			Reward6check.SetActive(true);
		}
		
		public void MissionClearLineHAnim(int num){
			var GenerateLineHSSA1 = GameObject.Find("GenerateLineHSSA1").GetComponent<GenerateLineHSSA>();
			
			var GenerateLineHSSA2 = GameObject.Find("GenerateLineHSSA2").GetComponent<GenerateLineHSSA>();
			
			var GenerateLineHSSA3 = GameObject.Find("GenerateLineHSSA3").GetComponent<GenerateLineHSSA>();
			
			var GenerateLightHSSA1 = GameObject.Find("GenerateLightHSSA1").GetComponent<GenerateLightHSSA>();
			
			var GenerateLightHSSA2 = GameObject.Find("GenerateLightHSSA2").GetComponent<GenerateLightHSSA>();
			
			var GenerateLightHSSA3 = GameObject.Find("GenerateLightHSSA3").GetComponent<GenerateLightHSSA>();
			
			switch(num){
				case 1:
					GenerateLineHSSA1.Generate();
					
					GenerateLightHSSA1.Generate();
					
					SRC3();
					
					break;
					
				case 2:
					GenerateLineHSSA2.Generate();
				
					GenerateLightHSSA2.Generate();
					
					SRC2();
					
					break;
			
				case 3:
					GenerateLineHSSA3.Generate();
				
					GenerateLightHSSA3.Generate();
					
					SRC5();
					
					break;
					
				default:
					GenerateLineHSSA1.Generate();
					
					GenerateLightHSSA1.Generate();
					
					SRC3();
					
					break;
			}
		}

		/// <summary>
		/// Start and Update are empty; setup happens in Awake and all other work happens in the
		/// public methods.
		/// </summary>
		void Start () {				
		}
		
		void Update () {		
		}
	}
}
