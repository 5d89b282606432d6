/*
 * Drives the detail panel for the selected bingo card. Update polls the shared BingoGetData object
 * each frame; once its update flag is set and the selected entry has a name, the panel is rebuilt
 * in a fixed order. The rebuild first clears labels, marks, per-cell flags and the four shared
 * reward lists. It then fills the title, the completion reward text, seven reward icons and the
 * mission text, and finally classifies the nine cells and the six three-cell lines. Cells and
 * lines that still need animating are queued as numbers 1 to 15 on the plate's
 * BingoGetAnimController, whose sequencer starts two seconds later, while rewards for newly
 * finished lines are appended to the lists on BingoGetData.
 */
using UnityEngine;
using System.Collections;

namespace Dalledex.BingoGet
{
	public class BingoGetDetailControl : MonoBehaviour
	{
	/// <summary>
	/// Shared state object found by name in Awake. It holds the detail list, the selected index,
	/// the update flags and the reward lists this class fills.
	/// </summary>
	private BingoGetData _bingoGetData;
	
	private UILabel BingoTitleFont;					//ビンゴタイトルフォント
	private UILabel RewardDetailFont;				//ビンゴリワード名フォント
	
	/// <summary>
	/// Index into BingoDetailList, copied from BingoGetData in Update and again in resetData; every
	/// builder method reads the entry at this index.
	/// </summary>
	private int SelectBingoNum = 0;					//現在選択枠番号

	/// <summary>
	/// Achievement marks for cells 1 to 9 under BingoAchieveMark. resetData hides all of them, and
	/// CreateAnimSeq shows a cell's mark only when that cell's status is already Complete.
	/// </summary>
	private	GameObject	a1;
	private	GameObject	a2;
	private	GameObject	a3;
	private	GameObject	a4;
	private	GameObject	a5;
	private	GameObject	a6;
	private	GameObject	a7;
	private	GameObject	a8;
	private	GameObject	a9;

	/// <summary>
	/// Check marks for reward slots 1 to 7. Slots 1 to 6 are shown by CreateBingoIcn from
	/// RewardStatus1 to 6; slot 7 is shown only by ShowCompleteCheck.
	/// </summary>
	private	GameObject	rck1;
	private	GameObject	rck2;
	private	GameObject	rck3;
	private	GameObject	rck4;
	private	GameObject	rck5;
	private	GameObject	rck6;
	private	GameObject	rck7;

	private	UILabel		CompleteRewardFont;			//獲得報酬フォント
	/// <summary>
	/// Same GetRewardFont object as CompleteRewardFont, kept as a GameObject so its visibility can
	/// be toggled; CreateBingoReward hides it and ShowRewardText shows it.
	/// </summary>
	private	GameObject	CompRewardFont;	
	/// <summary>
	/// Large icon for the completion reward; CreateBingoIcn gives it slot 7's sprite and then hides
	/// it until ShowCompRewardIcon is called.
	/// </summary>
	private	GameObject	CompRewardIcon;

	//アニメーションシーケンスフラグ
	private	bool	c1;
	/// <summary>
	/// Together with c1, c2 to c9 are true when a cell's status is Complete or Clear, so the cell
	/// counts toward a line.
	/// </summary>
	private	bool	c2;
	private	bool	c3;
	private	bool	c4;
	private	bool	c5;
	private	bool	c6;
	private	bool	c7;
	private	bool	c8;
	private	bool	c9;

	//リワードチェック
	private	bool	r1;
	/// <summary>
	/// Together with r1, r2 to r9 are true only for cells already Complete; a line whose three
	/// cells are all Complete is treated as done and gets no animation or reward.
	/// </summary>
	private	bool	r2;
	private	bool	r3;
	private	bool	r4;
	private	bool	r5;
	private	bool	r6;
	private	bool	r7;
	private	bool	r8;
	private	bool	r9;

	/// <summary>
	/// Set when cells 1-3, 4-6 or 7-9 respectively are all Complete; cleared in resetData.
	/// </summary>
	private	bool	clw1;
	private	bool	clw2;
	private	bool	clw3;

	/// <summary>
	/// Set when cells 1-4-7, 2-5-8 or 3-6-9 respectively are all Complete; cleared in resetData.
	/// </summary>
	private	bool	clh1;
	private	bool	clh2;
	private	bool	clh3;

	/// <summary>
	/// Caches every scene object the panel touches. GameObject.Find only returns active objects, so
	/// BingoGetData, GetRewardFont and CompRewardIcon must be active when this runs; caching here
	/// matters because CreateBingoReward and CreateBingoIcn later deactivate the last two.
	/// </summary>
	private void Awake()
		{
			_bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
			
			var _effectRoot = this.gameObject;
			var _titleRoot = _effectRoot.transform.FindChild("BingoTitleFrame").gameObject;
			var _missionRoot1 = _effectRoot.transform.FindChild("MissonMark2").gameObject;
			
			var _missionRoot2 = _effectRoot.transform.FindChild("BingoAchieveMark").gameObject;
			var _rewardICNRoot = _effectRoot.transform.FindChild("RewardIcn").gameObject;
	
			BingoTitleFont = _titleRoot.transform.FindChild("BingoTitleFont").GetComponent<UILabel>();
			RewardDetailFont = _missionRoot1.transform.FindChild("RewardDetailFont").GetComponent<UILabel>();
			// Shown until CreateBingoReward writes the completion reward name.
			RewardDetailFont.text = "Item";

			// Achieve1 to Achieve9 belong to cells 1 to 9 as numbered in CreateAnimSeq, not to
			// ConditionStatus1 to 9.
			a1 = _missionRoot2.transform.Find("Achieve1").gameObject;
			a2 = _missionRoot2.transform.Find("Achieve2").gameObject;
			a3 = _missionRoot2.transform.Find("Achieve3").gameObject;
			a4 = _missionRoot2.transform.Find("Achieve4").gameObject;
			a5 = _missionRoot2.transform.Find("Achieve5").gameObject;
			a6 = _missionRoot2.transform.Find("Achieve6").gameObject;
			a7 = _missionRoot2.transform.Find("Achieve7").gameObject;
			a8 = _missionRoot2.transform.Find("Achieve8").gameObject;
			a9 = _missionRoot2.transform.Find("Achieve9").gameObject;

			// Each path goes one level down, into the matching RewardN object, to reach its check
			// mark.
			rck1 = _rewardICNRoot.transform.FindChild("Reward1/Reward1check").gameObject;
			rck2 = _rewardICNRoot.transform.FindChild("Reward2/Reward2check").gameObject;
			rck3 = _rewardICNRoot.transform.FindChild("Reward3/Reward3check").gameObject;
			rck4 = _rewardICNRoot.transform.FindChild("Reward4/Reward4check").gameObject;
			rck5 = _rewardICNRoot.transform.FindChild("Reward5/Reward5check").gameObject;
			rck6 = _rewardICNRoot.transform.FindChild("Reward6/Reward6check").gameObject;
			rck7 = _rewardICNRoot.transform.FindChild("Reward7/Reward7check").gameObject;

			// Both fields refer to one object: the label component for its text, and the
			// GameObject for showing or hiding it.
			CompleteRewardFont = GameObject.Find("GetRewardFont").GetComponent<UILabel>();
			CompRewardFont = GameObject.Find("GetRewardFont").gameObject;
			CompRewardIcon = GameObject.Find("CompRewardIcon").gameObject;
		}
		
		/// <summary>
		/// CreateBingoIcn never sets slot 7's check, so after a reset this is the only way it
		/// appears.
		/// </summary>
		public void ShowCompleteCheck()
		{
			rck7.SetActive(true);
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Both flags must be set. If the selected entry has no Name yet, the flag is left set,
			// so the check repeats on the next frame until the data arrives.
			if(_bingoGetData.BingoInfoUpdateFlag&&_bingoGetData.IsBingoLoad )
			{	
				SelectBingoNum = _bingoGetData.SelectBingoNum;
				
				if(_bingoGetData.BingoDetailList[SelectBingoNum].Name != null)
				{
					// Cleared before the rebuild so the panel is rebuilt once per raise of the
					// flag rather than on every frame.
					_bingoGetData.BingoInfoUpdateFlag = false;
					ShowInformation();
				}
			} 

		}
		
		/// <summary>
		/// Returns the panel and the shared reward state to empty before a rebuild. Texts are
		/// blanked, all per-cell and per-line flags are set false, and marks and checks are hidden.
		/// The four parallel reward lists on BingoGetData are emptied, and the plate's card and
		/// reward checks are reset through its two components.
		/// </summary>
		private void resetData()
		{
			SelectBingoNum = _bingoGetData.SelectBingoNum;
			
			CompleteRewardFont.text = string.Empty;

			var _effectRoot = this.gameObject;
			// MissonMark1 holds the mission labels that CreateBingoMissionDefault fills later in
			// the same rebuild.
			var _missionRoot = _effectRoot.transform.FindChild("MissonMark1").gameObject;

			UILabel MissionDetailFont			= _missionRoot.transform.FindChild("MissionDetailFont").GetComponent<UILabel>();
			UILabel MissionCompFont			= _missionRoot.transform.Find("MissionCompFont").GetComponent<UILabel>();
			UILabel NumberFont			= _missionRoot.transform.Find("NumFont").GetComponent<UILabel>();

			NumberFont.text = string.Empty;
			MissionDetailFont.text = string.Empty;
			MissionCompFont.text = string.Empty;
			
			c1 = false;
			c2 = false;
			c3 = false;
			c4 = false;
			c5 = false;
			c6 = false;
			c7 = false;
			c8 = false;
			c9 = false;
			
			r1 = false;
			r2 = false;
			r3 = false;
			r4 = false;
			r5 = false;
			r6 = false;
			r7 = false;
			r8 = false;
			r9 = false;

			clw1 = false;
			clw2 = false;
			clw3 = false;

			clh1 = false;
			clh2 = false;
			clh3 = false;

			// Every mark is hidden here and CreateAnimSeq shows only Complete cells again, so a
			// mark never carries over from the previously shown card.
			a1.SetActive(false);
			a2.SetActive(false);
			a3.SetActive(false);
			a4.SetActive(false);
			a5.SetActive(false);
			a6.SetActive(false);
			a7.SetActive(false);
			a8.SetActive(false);
			a9.SetActive(false);

			rck1.SetActive(false);
			rck2.SetActive(false);
			rck3.SetActive(false);
			rck4.SetActive(false);
			rck5.SetActive(false);
			rck6.SetActive(false);
			rck7.SetActive(false);
		
			// These four lists grow in step, one entry per newly finished line in CreateAnimSeq,
			// so they must be cleared together to keep their indexes aligned.
			_bingoGetData.GetRewardICN.Clear();
			_bingoGetData.GetRewardInfo.Clear();
			_bingoGetData.GetRewardName.Clear();
			_bingoGetData.GetRewardKind.Clear();

			_bingoGetData.RewardInfoUpdateFlag = false;
			// CreateAnimSeq sets BingoCompleteFlg again from AchievementCount, so it starts false
			// for each rebuild.
			_bingoGetData.BingoCompleteFlg = false;
			
			
			// BingoPlate is looked up by name on each call, so it must be active whenever a
			// rebuild runs.
			BingoGetBtnControl _bingoControl = GameObject.Find("BingoPlate").GetComponent<BingoGetBtnControl>();
			
			_bingoControl.CardInit();

			BingoGetAnimController _bgac = GameObject.Find("BingoPlate").GetComponent<BingoGetAnimController>();
			
			_bgac.HideAllRewardcheck();
		}
		
		
		/// <summary>
		/// Order matters. resetData must run first because the builders only show marks and append
		/// to lists. CreateAnimSeq runs last, so its queued animations and appended rewards start
		/// from the cleared state.
		/// </summary>
		private void ShowInformation()
		{
			resetData();
			CreateBingoTitle();
			CreateBingoReward();
			CreateBingoIcn();
			
			CreateBingoMissionDefault();

			CreateAnimSeq();
		}

		/// <summary>
		/// Maps each of the nine conditions to a cell, marks cells already Complete, queues Clear
		/// cells for animation, then checks six cell triples. A triple whose cells are all Complete
		/// or Clear, but not all Complete, queues its line animation and appends that line's reward
		/// to the shared lists. Example: cells 1 and 2 Complete and cell 3 Clear give c1 to c3 true
		/// but r3 false, so 3 and 10 are queued and reward slot 4 is appended.
		/// </summary>
		public void CreateAnimSeq()
		{
			// Logs in cell order, so the entry labelled N shows the status that drives cell N.
			GameHelper.Log("SelectBingoNum:" + SelectBingoNum);
			
			GameHelper.Log("1:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus6);
			GameHelper.Log("2:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus4);
			GameHelper.Log("3:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus8);
			
			GameHelper.Log("4:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus2);
			GameHelper.Log("5:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus1);
			GameHelper.Log("6:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus3);
		
			GameHelper.Log("7:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus7);
			GameHelper.Log("8:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus5);
			GameHelper.Log("9:" + _bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus9);
			
			BingoGetAnimController _bgac = GameObject.Find("BingoPlate").GetComponent<BingoGetAnimController>();
			
			// Cell mapping used below: cell 1 from ConditionStatus6, 2 from 4, 3 from 8, 4 from 2,
			// 5 from 1, 6 from 3, 7 from 7, 8 from 5 and 9 from 9. Complete shows the mark at once
			// and sets both flags; Clear queues the cell number for animation and sets only c; any
			// other status sets neither.
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus6 == gv.BingoStatus.Complete)
			{
				a1.SetActive(true);
				c1= true;
				r1= true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus6 == gv.BingoStatus.Clear)
			{
				// In AnimSeqData, numbers 1 to 9 name cells and 10 to 15 name the six triples.
				_bgac.AnimSeqData.Add(1);
				c1 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus4 == gv.BingoStatus.Complete)
			{
				a2.SetActive(true);
				c2 = true;
				r2 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus4 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(2);
				c2 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus8 == gv.BingoStatus.Complete)
			{
				a3.SetActive(true);
				c3 = true;
				r3 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus8 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(3);
				c3 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus2 == gv.BingoStatus.Complete)
			{
				a4.SetActive(true);
				c4 = true;
				r4 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus2 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(4);
				c4 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus1 == gv.BingoStatus.Complete)
			{
				a5.SetActive(true);
				c5 = true;
				r5 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus1 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(5);
				c5 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus3 == gv.BingoStatus.Complete)
			{
				a6.SetActive(true);
				c6 = true;
				r6 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus3 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(6);
				c6 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus7 == gv.BingoStatus.Complete)
			{
				a7.SetActive(true);
				c7 = true;
				r7 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus7 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(7);
				c7 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus5 == gv.BingoStatus.Complete)
			{
				a8.SetActive(true);
				c8 = true;
				r8 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus5 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(8);
				c8 = true;
			}
			
			if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus9 == gv.BingoStatus.Complete)
			{
				a9.SetActive(true);
				c9 = true;
				r9 = true;
			}
			else if(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionStatus9 == gv.BingoStatus.Clear)
			{
				_bgac.AnimSeqData.Add(9);
				c9 = true;
			}

			//Complete Tate,Yoko

			if(c1 && c2 && c3 )
			{
				// All three cells are already Complete, so the line was finished before and
				// nothing is queued or rewarded for it.
				if(r1 && r2 && r3 )
				{
					clw1 = true;
				}
				
				if(!clw1)
				{
					// Sequence 10 pays reward slot 4. The pairs below are 11 with slot 1, 12 with
					// slot 6, 13 with slot 3, 14 with slot 2 and 15 with slot 5.
					_bgac.AnimSeqData.Add(10);
					
					string RewardIcon = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId4;
					
					string RewardName = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].RewardName4);
					string RewardInfo = null;
					
					// Kinds 1 and 2 read the count as an amount, and 3 or any other kind read it
					// as a level. Kind 1 with count 5 gives "x5"; kind 3 with count 20 gives
					// "Lv.20".
					switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind4)
					{
					case 1:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
						break;
					case 2:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
						break;
					case 3:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
						break;
					
					default:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
						break;					
					}
					
					// Appended in the same order to all four lists, so one index describes one
					// reward.
					_bingoGetData.GetRewardICN.Add(RewardIcon);
					_bingoGetData.GetRewardName.Add(RewardName);
					_bingoGetData.GetRewardInfo.Add(RewardInfo);
					_bingoGetData.GetRewardKind.Add((int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind4);					
				}
			}
			
			// Cells 4, 5 and 6 pay reward slot 1.
			if(c4 && c5 && c6 )
			{
				if(r4 && r5 && r6 )
				{
					clw2 = true;
				}
				
				if(!clw2)
				{
					_bgac.AnimSeqData.Add(11);
					
					string RewardIcon = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId1;
					
					string RewardName = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].RewardName1);
					string RewardInfo = null;
					
					switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind1)
					{
					case 1:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
						break;
					case 2:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
						break;
					case 3:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
						break;
					
					default:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
						break;					
					}
					
					_bingoGetData.GetRewardICN.Add(RewardIcon);
					_bingoGetData.GetRewardName.Add(RewardName);
					_bingoGetData.GetRewardInfo.Add(RewardInfo);
					_bingoGetData.GetRewardKind.Add((int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind1);						
				}
			}
			
			// Cells 7, 8 and 9 pay reward slot 6.
			if(c7 && c8 && c9)
			{
				if(r7 && r8 && r9)
				{
					clw3 =true;
				}
				
				if(!clw3)
				{
					_bgac.AnimSeqData.Add(12);
					
					string RewardIcon = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId6;
					
					string RewardName = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].RewardName6);
					string RewardInfo = null;
					
					switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind6)
					{
					case 1:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
						break;
					case 2:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
						break;
					case 3:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
						break;
					
					default:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
						break;					
					}
					
					_bingoGetData.GetRewardICN.Add(RewardIcon);
					_bingoGetData.GetRewardName.Add(RewardName);
					_bingoGetData.GetRewardInfo.Add(RewardInfo);
					_bingoGetData.GetRewardKind.Add((int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind6);						
				}
			}
			
			// Cells 1, 4 and 7 pay reward slot 3.
			if(c1 && c4 && c7)
			{
				if(r1 && r4 && r7)
				{
					clh1 =true;
				}
				
				if(!clh1)
				{
					_bgac.AnimSeqData.Add(13);
					
					string RewardIcon = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId3;
					
					string RewardName = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].RewardName3);
					string RewardInfo = null;
					
					switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind3)
					{
					case 1:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
						break;
					case 2:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
						break;
					case 3:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
						break;
					
					default:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
						break;					
					}
					
					_bingoGetData.GetRewardICN.Add(RewardIcon);
					_bingoGetData.GetRewardName.Add(RewardName);
					_bingoGetData.GetRewardInfo.Add(RewardInfo);
					_bingoGetData.GetRewardKind.Add((int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind3);							
				}
			}
			// Cells 2, 5 and 8 pay reward slot 2.
			if(c2 && c5 && c8)
			{
				if(r2 && r5 && r8)
				{
					clh2 =true;
				}
				
				if(!clh2)
				{
					_bgac.AnimSeqData.Add(14);
					
					string RewardIcon = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId2;
					
					string RewardName = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].RewardName2);
					string RewardInfo = null;
					
					switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind2)
					{
					case 1:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
						break;
					case 2:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
						break;
					case 3:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
						break;
					
					default:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
						break;					
					}
					
					_bingoGetData.GetRewardICN.Add(RewardIcon);
					_bingoGetData.GetRewardName.Add(RewardName);
					_bingoGetData.GetRewardInfo.Add(RewardInfo);
					_bingoGetData.GetRewardKind.Add((int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind2);								
				}
			}
			
			// Cells 3, 6 and 9 pay reward slot 5.
			if(c3 && c6 && c9)
			{
				if(r3 && r6 && r9)
				{
					clh3 =true;
				}
				
				if(!clh3)
				{
					_bgac.AnimSeqData.Add(15);
					
					string RewardIcon = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId5;
					
					string RewardName = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].RewardName5);
					string RewardInfo = null;
					
					switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind5)
					{
					case 1:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
						break;
					case 2:
						RewardInfo = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
						break;
					case 3:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
						break;
					
					default:
						RewardInfo = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
						break;					
					}
					
					_bingoGetData.GetRewardICN.Add(RewardIcon);
					_bingoGetData.GetRewardName.Add(RewardName);
					_bingoGetData.GetRewardInfo.Add(RewardInfo);
					_bingoGetData.GetRewardKind.Add((int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind5);					
				}
			}


			// Only an AchievementCount of exactly 9 sets the flag; resetData cleared it, so any
			// lower count leaves it false.
			if(_bingoGetData.BingoDetailList[SelectBingoNum].AchievementCount == 9)
			{
				_bingoGetData.BingoCompleteFlg = true;
			}			

			// The sequencer starts two seconds later and reads the numbers queued above.
			StartCoroutine(StartSeq(2.0f));
		}
		
		/// <summary>
		/// Waits the given number of seconds, then looks up the plate and runs its sequencer. The
		/// lookup happens after the wait, so the plate must still be active then.
		/// </summary>
		private IEnumerator StartSeq(float time)
		{
			yield return new WaitForSeconds(time);
			BingoGetAnimController _bgac = GameObject.Find("BingoPlate").GetComponent<BingoGetAnimController>();
			
			_bgac.BingoSequencer();
		}
		
		/// <summary>
		/// Fills the mission labels from condition 1 only. The number shown is 5 because
		/// CreateAnimSeq drives cell 5 from ConditionStatus1.
		/// </summary>
		public void CreateBingoMissionDefault()
		{
			var _effectRoot = this.gameObject;
			
			var _missionRoot = _effectRoot.transform.FindChild("MissonMark1").gameObject;
			
			UILabel MissionDetailFont			= _missionRoot.transform.FindChild("MissionDetailFont").GetComponent<UILabel>();
			UILabel MissionCompFont			= _missionRoot.transform.Find("MissionCompFont").GetComponent<UILabel>();
			UILabel NumberFont			= _missionRoot.transform.Find("NumFont").GetComponent<UILabel>();
			
			NumberFont.text = "5";
			
			MissionDetailFont.text 	= GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].ConditionText1);
			
			string _countText 	= _bingoGetData.BingoDetailList[SelectBingoNum].ConditionCount1.ToString();
			string _targetText 	= _bingoGetData.BingoDetailList[SelectBingoNum].ConditionTarget1.ToString();
			
			// A count of 3 and a target of 10 give "(3/10)".
			MissionCompFont.text 	= "(" + _countText + "/" + _targetText + ")";
		}
		
		/// <summary>
		/// Builds the title as the localized area name, a space, then the localized mission name.
		/// </summary>
		public void CreateBingoTitle()
		{
			string _area = _bingoGetData.BingoDetailList[SelectBingoNum].AreaName;
			string _areaName = GameData.GetLocalizedText(_area);
			
			// Newlines are removed so the area name puts no line break into the title.
			_areaName = _areaName.Replace("\n",System.String.Empty);
			
			string _missionName ;
			string _missionLocalizedName;
			
			_missionName = _bingoGetData.BingoDetailList[SelectBingoNum].Name;
			_missionLocalizedName = GameData.GetLocalizedText(_missionName);
			
			// The check is on the raw name. Update only rebuilds when the entry's Name is
			// non-null, so "Error" can appear only through other callers of this public method.
			if(_missionName != null)
			{
				BingoTitleFont.text = _areaName + " " + _missionLocalizedName;
			}
			else
			{
				BingoTitleFont.text = "Error";
			}
		}
		
		/// <summary>
		/// Writes the completion reward, from slot 7, to two labels: the detail label gets the name
		/// plus any amount, and the completion label also gets the localized BI_04 text appended.
		/// Kinds 1 and 2 add "x" and the count, so a count of 3 gives the name followed by "x3";
		/// kind 3 and any other kind show the name alone.
		/// </summary>
		public void CreateBingoReward()
		{
			string info = null;
			
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind7)
			{
			case 1:
				
				info = "x"+_bingoGetData.BingoDetailList[SelectBingoNum].RewardCount7.ToString();
				RewardDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName) + info;
				
				CompleteRewardFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName) + info +GameData.GetLocalizedText("BI_04");

				break;
			case 2:
				info = "x"+_bingoGetData.BingoDetailList[SelectBingoNum].RewardCount7.ToString();
				RewardDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName) + info;
				
				CompleteRewardFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName) + info +GameData.GetLocalizedText("BI_04");

				break;
			case 3:
				RewardDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName);
				CompleteRewardFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName) +GameData.GetLocalizedText("BI_04");

				break;
			
			default:
				RewardDetailFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName);
				CompleteRewardFont.text = GameData.GetLocalizedText(_bingoGetData.BingoDetailList[SelectBingoNum].CompleteItemName) +GameData.GetLocalizedText("BI_04");

				break;			
			}
			
			// Hidden until ShowRewardText is called; the label text is already set for when it
			// appears.
			CompRewardFont.SetActive(false);
		}
		
		/// <summary>
		/// ShowRewardText, HideRewardText and the icon pair below only toggle objects cached in
		/// Awake; their callers decide the timing.
		/// </summary>
		public void ShowRewardText(){
			CompRewardFont.SetActive(true);
		}
		
		public void HideRewardText()
		{
			CompRewardFont.SetActive(false);
		}
		
		public void ShowCompRewardIcon()
		{
			CompRewardIcon.SetActive(true);
		}
		
		public void HideCompRewardIcon()
		{
			CompRewardIcon.SetActive(false);
		}
			
		/// <summary>
		/// Sets the sprite and amount label of each of the seven reward slots from RewardKind1 to 7
		/// and RewardModelId1 to 7. Kinds 1 and 2 use the item atlas and kind 3 the monster atlas;
		/// kind 0 or any other kind leaves the sprite as it was. Slots 1 to 6 also get a label in
		/// the same "x" or "Lv." form as CreateAnimSeq.
		/// </summary>
		public void CreateBingoIcn()
		{
			var _effectRoot = this.gameObject;
			
			var _icnRoot		= _effectRoot.transform.Find("RewardIcn").gameObject;
			
			var _rewardICN1	= _icnRoot.transform.Find("Reward1").gameObject;
			var _rewardICN2	= _icnRoot.transform.Find("Reward2").gameObject;
			var _rewardICN3	= _icnRoot.transform.Find("Reward3").gameObject;
			var _rewardICN4	= _icnRoot.transform.Find("Reward4").gameObject;
			var _rewardICN5	= _icnRoot.transform.Find("Reward5").gameObject;
			var _rewardICN6	= _icnRoot.transform.Find("Reward6").gameObject;
			var _rewardICN7	= _icnRoot.transform.Find("Reward7").gameObject;
			
			// Amount labels exist for slots 1 to 6 only; slot 7's text is written by
			// CreateBingoReward.
			UILabel _rewardFont1 = _rewardICN1.transform.FindChild("Reward1Font").GetComponent<UILabel>();
			UILabel _rewardFont2 = _rewardICN2.transform.FindChild("Reward2Font").GetComponent<UILabel>();
			UILabel _rewardFont3 = _rewardICN3.transform.FindChild("Reward3Font").GetComponent<UILabel>();
			UILabel _rewardFont4 = _rewardICN4.transform.FindChild("Reward4Font").GetComponent<UILabel>();
			UILabel _rewardFont5 = _rewardICN5.transform.FindChild("Reward5Font").GetComponent<UILabel>();
			UILabel _rewardFont6 = _rewardICN6.transform.FindChild("Reward6Font").GetComponent<UILabel>();
			
			GameHelper.Log("RewardKind1:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind1);
			GameHelper.Log("RewardKind2:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind2);
			GameHelper.Log("RewardKind3:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind3);
			GameHelper.Log("RewardKind4:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind4);
			GameHelper.Log("RewardKind5:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind5);
			GameHelper.Log("RewardKind6:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind6);
			GameHelper.Log("RewardKind7:" + (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind7);
			
			int RewardKind1 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind1;
			int RewardKind2 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind2;
			int RewardKind3 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind3;
			int RewardKind4 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind4;
			int RewardKind5 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind5;
			int RewardKind6 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind6;
			int RewardKind7 = (int)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind7;
			
			string ICN1 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId1;
			// Kind 0 and unknown kinds keep whatever sprite the slot already had.
			switch (RewardKind1)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN1,_rewardICN1);
				break;
			case 2:
				ItemIconChange(ICN1,_rewardICN1);		
				break;
			case 3:
				IconChange(ICN1,_rewardICN1);
				break;
			default:
				break;
			}
			
			string _rf1 = null;
			// The label switch is separate from the icon switch, so kind 0 keeps its old icon but
			// still gets the "Lv." text; for example, a count of 1 gives "Lv.1".
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind1)
			{
			case 1:
				_rf1 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
				break;
			case 2:
				_rf1 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
				break;
			case 3:
				_rf1 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
				break;
				
			default:
				_rf1 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount1.ToString();
				break;
			}
			_rewardFont1.text = _rf1;
			
			string ICN2 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId2;
			switch (RewardKind2)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN2,_rewardICN2);
				break;
			case 2:
				ItemIconChange(ICN2,_rewardICN2);		
				break;
			case 3:
				IconChange(ICN2,_rewardICN2);
				break;
			default:
				break;
			}
			
			string _rf2 = null;
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind2)
			{
			case 1:
				_rf2 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
				break;
			case 2:
				_rf2 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
				break;
			case 3:
				_rf2 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
				break;
				
			default:
				_rf2 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount2.ToString();
				break;
			}
			_rewardFont2.text = _rf2;
			
			string ICN3 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId3;
			switch (RewardKind3)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN3,_rewardICN3);
				break;
			case 2:
				ItemIconChange(ICN3,_rewardICN3);		
				break;
			case 3:
				IconChange(ICN3,_rewardICN3);
				break;
			default:
				break;
			}
			
			string _rf3 = null;
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind3)
			{
			case 1:
				_rf3 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
				break;
			case 2:
				_rf3 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
				break;
			case 3:
				_rf3 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
				break;
				
			default:
				_rf3 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount3.ToString();
				break;
			}
			_rewardFont3.text = _rf3;			
			
			string ICN4 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId4;
			switch (RewardKind4)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN4,_rewardICN4);
				break;
			case 2:
				ItemIconChange(ICN4,_rewardICN4);		
				break;
			case 3:
				IconChange(ICN4,_rewardICN4);
				break;
			default:
				break;
			}
			
			string _rf4 = null;
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind4)
			{
			case 1:
				_rf4 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
				break;
			case 2:
				_rf4 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
				break;
			case 3:
				_rf4 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
				break;
				
			default:
				_rf4 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount4.ToString();
				break;
			}
			_rewardFont4.text = _rf4;
			
			
			string ICN5 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId5;
			switch (RewardKind5)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN5,_rewardICN5);
				break;
			case 2:
				ItemIconChange(ICN5,_rewardICN5);		
				break;
			case 3:
				IconChange(ICN5,_rewardICN5);
				break;
			default:
				break;
			}
			
			string _rf5 = null;
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind5)
			{
			case 1:
				_rf5 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
				break;
			case 2:
				_rf5 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
				break;
			case 3:
				_rf5 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
				break;
				
			default:
				_rf5 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount5.ToString();
				break;
			}
			_rewardFont5.text = _rf5;
			
			string ICN6 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId6;
			switch (RewardKind6)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN6,_rewardICN6);
				break;
			case 2:
				ItemIconChange(ICN6,_rewardICN6);		
				break;
			case 3:
				IconChange(ICN6,_rewardICN6);
				break;
			default:
				break;
			}
			
			string _rf6 = null;
			switch((long)_bingoGetData.BingoDetailList[SelectBingoNum].RewardKind6)
			{
			case 1:
				_rf6 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
				break;
			case 2:
				_rf6 = "x" + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
				break;
			case 3:
				_rf6 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
				break;
				
			default:
				_rf6 = "Lv." + _bingoGetData.BingoDetailList[SelectBingoNum].RewardCount6.ToString();
				break;
			}
			_rewardFont6.text = _rf6;
			
			// Slot 7 is the completion reward, and its sprite is also copied to CompRewardIcon so
			// both show the same reward.
			string ICN7 = _bingoGetData.BingoDetailList[SelectBingoNum].RewardModelId7;
			switch (RewardKind7)
			{
			case 0:				
				break;
			case 1:
				ItemIconChange(ICN7,_rewardICN7);
				ItemIconChange(ICN7,CompRewardIcon);
				break;
			case 2:
				ItemIconChange(ICN7,_rewardICN7);		
				ItemIconChange(ICN7,CompRewardIcon);
				break;
			case 3:
				IconChange(ICN7,_rewardICN7);
				IconChange(ICN7,CompRewardIcon);
				break;
			default:
				break;
			}
			
			GameHelper.Log("A:" + ICN1);
			GameHelper.Log("A:" + ICN2);
			GameHelper.Log("A:" + ICN3);
			GameHelper.Log("A:" + ICN4);
			GameHelper.Log("A:" + ICN5);
			GameHelper.Log("A:" + ICN6);
			GameHelper.Log("A:" + ICN7);
			
			// Hidden after its sprite is set; ShowCompRewardIcon reveals it.
			CompRewardIcon.SetActive(false);

			// Checks for slots 1 to 6 appear only when the matching RewardStatus is Complete;
			// otherwise they stay hidden from resetData. Slot 7 is left to ShowCompleteCheck.
			if(_bingoGetData.BingoDetailList[SelectBingoNum].RewardStatus1 == gv.BingoStatus.Complete)
			{
				rck1.SetActive(true);
			}
			if(_bingoGetData.BingoDetailList[SelectBingoNum].RewardStatus2 == gv.BingoStatus.Complete)
			{
				rck2.SetActive(true);
			}
			if(_bingoGetData.BingoDetailList[SelectBingoNum].RewardStatus3 == gv.BingoStatus.Complete)
			{
				rck3.SetActive(true);
			}
			if(_bingoGetData.BingoDetailList[SelectBingoNum].RewardStatus4 == gv.BingoStatus.Complete)
			{
				rck4.SetActive(true);
			}
			if(_bingoGetData.BingoDetailList[SelectBingoNum].RewardStatus5 == gv.BingoStatus.Complete)
			{
				rck5.SetActive(true);
			}

			if(_bingoGetData.BingoDetailList[SelectBingoNum].RewardStatus6 == gv.BingoStatus.Complete)
			{
				rck6.SetActive(true);
			}
		}
		
		/// <summary>
		/// Points the sprite at the monster icon atlas for modelID when GameHelper finds one. If no
		/// atlas is found, the sprite keeps its current atlas and the name is still set against it
		/// whenever that atlas is not null; with no atlas at all, nothing changes.
		/// </summary>
		public void IconChange(string modelID, GameObject icon)
		{
			UISprite _sprite = icon.GetComponent <UISprite> ();
			GameObject _atlas = GameHelper.GetMonsetrIconAtlas(modelID);
			if (_atlas != null) {
				_sprite.atlas = _atlas.GetComponent <UIAtlas> ();
			}
			if (_sprite.atlas != null) {
				_sprite.spriteName = GameHelper.GenerateMonsterIconName (modelID, true);
			}
		}
		
		/// <summary>
		/// Same steps as IconChange, but with the item icon atlas and item icon name for modelID.
		/// </summary>
		public void ItemIconChange(string modelID, GameObject icon)
		{
			UISprite _sprite = icon.GetComponent<UISprite> ();
			GameObject _atlas = GameHelper.GetItemIconAtlas (modelID);
			if (_atlas != null) {
				_sprite.atlas = _atlas.GetComponent<UIAtlas> ();
			}
			if (_sprite.atlas != null) {
				_sprite.spriteName = GameHelper.GenerateItemIconName (modelID, true);
			}
		}
	}
}
