/*
 * Builds the scrollable ranking table from the rows held by RankingMenuData and keeps its scroll
 * position in step with paged loads. Update watches RankingListUpdateFlag and, when it is raised
 * with a non-empty list, destroys the old cells and runs GenerateList. GenerateList creates one
 * named cell per row, lays out the grid, then places the view with one of three positioning
 * methods. When scrolling stops at the top or past the lower limit, PositionCheck records a
 * LivePosition, locks the view behind the mask and asks RankingMenuData for more rows. A rebuild
 * made while LiveUpdateFlag is still set recentres on that position, and SleepAnimation unlocks
 * the view a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Dalledex.Model;

using Model = Dalledex.Model;

namespace Dalledex.BattleRanking{
	public class GenerateRankingList : MonoBehaviour {
		public GameObject RankingObj;
		/// <summary>
		/// Index of the next cell to create. Each cell is named "RankingCell" plus this index, and
		/// the positioning methods and RankingHoldPressBtn use that name to find a cell or its row
		/// in RankingList.
		/// </summary>
		private	int nextId;
		private RankingMenuData _rankingmenuData;
		/// <summary>
		/// Per-row scroll limit computed after layout; PositionCheck treats a scroll past the row
		/// count times this value as reaching the bottom.
		/// </summary>
		private int maxHeight;
		private GameObject sc;
		private GameObject grd;
		/// <summary>
		/// Set when the built list holds the row whose Rank equals MaxRanking, which stops any
		/// further load at the bottom.
		/// </summary>
		private bool lastRanking;
		
		private UIScrollView scrollView;
		private GameObject EmptyCell;
		/// <summary>
		/// How far into a cell the view had scrolled when a bottom load began; SetMidPosition
		/// subtracts it so the view keeps that offset. It is zero for a top load.
		/// </summary>
		private float subYpos;

		private float gridCellHeight;

		private SceneRankingMenu sce;

		private void Awake(){

			sc = this.gameObject;
			grd = sc.transform.Find ("RankingGrid").gameObject;
			gridCellHeight = grd.GetComponent<UIGrid> ().cellHeight;

			nextId = 0;
			_rankingmenuData = GameObject.Find ("RankingMenuData").GetComponent<RankingMenuData> ();
			maxHeight = 0;
			scrollView = GetComponent<UIScrollView> ();
			// Every stop of the scroll view runs svOnStoppedMoving, and through it PositionCheck.
			scrollView.onStoppedMoving += svOnStoppedMoving;


		}

		public void GenerateList(){
			GameHelper.Log ("<color=yellow>GetRankingResponse.</color>");
			// The counter restarts on each build, so names run from RankingCell0 upward and match
			// indexes in RankingList; Update calls DeleteCell first, so old names do not clash.
			nextId = 0;

			lastRanking = false;

			// The view returns to its origin and the clip offset is cleared before cells are
			// added, so later positions are measured from a known start.
			Vector3 scPos = new Vector3( 0.0f, 0.0f, 0.0f);
			sc.transform.localPosition = scPos;

			UIPanel uip = sc.GetComponent<UIPanel> ();
			uip.clipOffset = new Vector2( 0.0f, scPos.y);

			foreach(Model.RankingInfo rank in _rankingmenuData.RankingList){

				GameObject rankingCell = (GameObject)Instantiate ( RankingObj, Vector3.zero, Quaternion.identity);
				rankingCell.transform.parent = transform;
				rankingCell.transform.localScale = Vector3.one;
				rankingCell.transform.parent = grd.transform;
				rankingCell.name = "RankingCell" + nextId;

				GameObject RankMedal1 = rankingCell.transform.Find("RankMedal1").gameObject;
				GameObject RankMedal2 = rankingCell.transform.Find("RankMedal2").gameObject;
				GameObject RankMedal3 = rankingCell.transform.Find("RankMedal3").gameObject;
				GameObject Medal = rankingCell.transform.Find("Medal").gameObject;
				UILabel MedalFont = Medal.transform.Find("MedalFont").GetComponent<UILabel> ();
				
				RankMedal1.SetActive(false);
				RankMedal2.SetActive(false);
				RankMedal3.SetActive(false);
				Medal.SetActive(false);
				
				// Ranks 1 to 3 show their own medal object; any other rank shows the generic medal
				// with the number written on it.
				int rankingNo = (int)rank.Rank;
				switch(rankingNo) {
				case 1:			// １位
					RankMedal1.SetActive(true);
					break;
					
				case 2:			// ２位
					RankMedal2.SetActive(true);
					break;
					
				case 3:			// ３位
					RankMedal3.SetActive(true);
					break;
				default:		// ４位以降。
					Medal.SetActive(true);
					UIRect rect2 = Medal.GetComponent<UIRect>();
					
					string rankingstr = rankingNo.ToString() ;
					int Count = rankingstr.Length;
					MedalFont.text = rankingstr;
					
					Vector3 worldPos;
					worldPos = rect2.transform.localPosition;
					// The medal widens by 22 for each extra digit: rank 4 gives 38, rank 12 gives
					// 60 and rank 123 gives 82. The local position is saved and restored around
					// SetRect.
					rect2.SetRect(0, 0, 38 + 22 * (Count - 1), 40);
					
					rect2.transform.localPosition = worldPos;
					break;
				}
				
				UILabel PlayerNameFont = rankingCell.transform.Find("PlayerNameFont").GetComponent<UILabel> ();
				PlayerNameFont.text = rank.Name;

				UILabel RankFont = rankingCell.transform.FindChild("RankFont").GetComponent<UILabel> ();
				RankFont.text = rank.Level.ToString();
				
				UILabel TotalPointFont = rankingCell.transform.Find("TotalPointFont").GetComponent<UILabel> ();
				long score = rank.Score ;
				// The "#,0" format groups thousands, so 1234567 shows as 1,234,567 in a culture
				// with comma separators.
				TotalPointFont.text = score.ToString("#,0");

				
				UILabel HighScorePointFont = rankingCell.transform.Find("HighScorePointFont").GetComponent<UILabel> ();
				long highScore = rank.HighScore ;
				HighScorePointFont.text = highScore.ToString("#,0");
				
				NumberOfSprites LeaderLevel = rankingCell.transform.FindChild("LeaderLevel").GetComponent<NumberOfSprites> ();
				// A leader at maximum level shows "M" in yellow; otherwise the label is "L" plus
				// the level, with every colour flag off.
				if(rank.IsLeaderMaxLevel)
				{
					LeaderLevel.text = "M";
					LeaderLevel.Yellow = true;
					LeaderLevel.Red = false;
					LeaderLevel.Green = false;
				}else
				{
					LeaderLevel.text = "L"+rank.LeaderLevel.ToString();
					LeaderLevel.Yellow = false;
					LeaderLevel.Red = false;
					LeaderLevel.Green = false;
				}
				
				GameObject LeaderICN = rankingCell.transform.Find("LeaderICN").gameObject;
				IconChange(rank.LeaderMonsterModelId, LeaderICN);
				UIButton uib = LeaderICN.GetComponent<UIButton>();
				uib.normalSprite = GameHelper.GenerateMonsterIconName(rank.LeaderMonsterModelId, true);
				
				nextId++;
				
				if(rank.Rank == _rankingmenuData.MaxRanking){
					lastRanking = true;
				}
			}
			
			UIGrid uig = grd.GetComponent("UIGrid") as UIGrid;
			// Reposition must run before any cell position is read, because the positioning
			// methods below use the laid-out positions.
			uig.Reposition();
			// The cast applies to the whole difference, and an integer division follows. With cell
			// height 100 and panel height 600, (2000 - 600) / 20 gives 70.
			maxHeight = (int)((uig.cellHeight * 20) - uip.height)/20;
			
			// A live load is centred at once and again after SleepAnimation's one-second wait.
			// Otherwise the view is reset and jumps to the player's own row when PositionOrderFlag
			// is false, or to the first row when it is true.
			if (_rankingmenuData.LiveUpdateFlag == true)
			{
				SetMidPosition();
				StartCoroutine("SleepAnimation");
			}
			else if(_rankingmenuData.PositionOrderFlag == false)
			{
				scrollView.ResetPosition();
				SetMyPosition();
			}else{
				scrollView.ResetPosition();
				ReSetMyPosition();
			}

		}

		/// <summary>
		/// Started by name from GenerateList. After one second it reapplies the centring,
		/// re-enables scrolling, hides the load indicator and mask, and clears LiveUpdateFlag so
		/// PositionCheck can run again.
		/// </summary>
		IEnumerator SleepAnimation()
		{
			float jikan = 1.0f;
			yield return new WaitForSeconds(jikan) ;
			SetMidPosition();

			scrollView.enabled = true;
			sce.SetLoadDeactivate();
			_rankingmenuData.LiveUpdateFlag = false;
			_rankingmenuData.SetMaskDisp(false);
			yield break;
		}
		
		/// <summary>
		/// Takes the index of the row whose Rank equals LivePosition, or the row count if none
		/// matches. It then targets two cells before it after a bottom load or one after it after a
		/// top load, so index 5 gives RankingCell3 or RankingCell6.
		/// </summary>
		private void SetMidPosition(){
			int chkCount = 0;
			foreach(Model.RankingInfo rank in _rankingmenuData.RankingList){
				if(rank.Rank == _rankingmenuData.LivePosition){
					break;
				}
				chkCount++;
			}

			if (_rankingmenuData.LivePositionOffsetFlag == true) {
								chkCount = chkCount - 2;
						} else {
								chkCount++;
						}

			GameObject mywindow = grd.transform.FindChild ("RankingCell" + chkCount).gameObject;
			Vector3 ChildPos = mywindow.transform.localPosition;
						
			Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f);
			// Moving the panel by the cell's negated y brings that cell to the top. Subtracting
			// subYpos keeps the partial offset, and the clip offset is set opposite the move so
			// the visible region follows.
			pos.y = ChildPos.y * -1 - subYpos;
			
			sc.transform.localPosition = pos;
			
			UIPanel uip = sc.GetComponent<UIPanel> ();
			uip.clipOffset = new Vector2( 0.0f, -pos.y);
		}

		private void SetMyPosition(){
			// MyRankPosition is used directly as a cell index, so it must fall within the rows
			// just built.
			GameObject mywindow = grd.transform.FindChild ("RankingCell"+_rankingmenuData.MyRankPosition).gameObject;
			Vector3 ChildPos = mywindow.transform.localPosition;
			
			Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f);
			pos.y = ChildPos.y * -1;
			
			sc.transform.localPosition = pos;
			
			UIPanel uip = sc.GetComponent<UIPanel> ();
			uip.clipOffset = new Vector2( 0.0f, -pos.y);
		}

		private void ReSetMyPosition(){
			GameObject mywindow = grd.transform.FindChild ("RankingCell0").gameObject;
			Vector3 ChildPos = mywindow.transform.localPosition;
			
			Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f);
			pos.y = ChildPos.y * -1;
			
			sc.transform.localPosition = pos;
			
			UIPanel uip = sc.GetComponent<UIPanel> ();
			// Unlike the other two positioning methods, this one sets the clip offset to zero
			// rather than opposite the move.
			uip.clipOffset = new Vector2( 0.0f, 0.0f);

		}

		void Start () {
			// SceneRankingMenu is looked up after every Awake has run; it shows and hides the load
			// indicator.
			sce = GameObject.Find ("RankingMenu").GetComponent<SceneRankingMenu> ();
		}
		
		void Update () {
			// The flag is cleared before rebuilding, so one request gives one rebuild. An empty
			// list leaves the old cells in place and only logs.
			if (_rankingmenuData.RankingListUpdateFlag == true) {
				_rankingmenuData.RankingListUpdateFlag = false;
				if(_rankingmenuData.RankingList.Count > 0){
					DeleteCell();
					GenerateList ();
				}else{
					GameHelper.Log ("ランキングがありません:"+_rankingmenuData.RankingList.Count);
				}
			}
		}
		public void svOnStoppedMoving()
		{
			// Stops are ignored during a live load and when the list has fewer than three rows.
			if(!_rankingmenuData.LiveUpdateFlag && _rankingmenuData.RankingList.Count >= 3)
			{
				PositionCheck();
			}
		}

		private void PositionCheck()
		{
			// A stop exactly at the top asks for the rows before the first one. If the first row
			// has rank 21, LivePosition becomes 20 and a load starts; at rank 1 it becomes 0 and
			// nothing is loaded.
			if(sc.transform.localPosition.y == 0)
			{
				subYpos = 0;
				_rankingmenuData.LivePosition = (int)_rankingmenuData.RankingList[0].Rank - 1;
				if(0 < _rankingmenuData.LivePosition)
				{
					_rankingmenuData.SetMaskDisp(true);
					scrollView.enabled = false;
					sce.SetLoadActive();
					
					_rankingmenuData.LiveUpdateFlag = true;
					_rankingmenuData.LivePositionFlag = true;
					_rankingmenuData.LivePositionOffsetFlag = false;
					_rankingmenuData.OnServerRankingListLiveConnector();
				}
			}
			if(!lastRanking)
			{
			// The bottom load needs a list without MaxRanking, a view past the row count times
			// maxHeight, and at least five rows. For example, 30 rows with maxHeight 70 need y
			// above 2100.
			if(sc.transform.localPosition.y > _rankingmenuData.RankingList.Count * maxHeight && (_rankingmenuData.RankingList.Count - 1) > 3)
			{
				// The remainder keeps how far into a cell the view is: y 2150 with cell height 100
				// gives 50.
				subYpos = sc.transform.localPosition.y % gridCellHeight;
				_rankingmenuData.LivePosition = (int)_rankingmenuData.RankingList[_rankingmenuData.RankingList.Count - 1].Rank;
				_rankingmenuData.SetMaskDisp(true);
				scrollView.enabled = false;
				sce.SetLoadActive();
				
				_rankingmenuData.LiveUpdateFlag = true;
				_rankingmenuData.LivePositionFlag = true;
				// With this flag set, SetMidPosition lands two cells before the previous last row
				// instead of one after.
				_rankingmenuData.LivePositionOffsetFlag = true;
				_rankingmenuData.OnServerRankingListLiveConnector();
			}
			}
		}


		/// <summary>
		/// Swaps in the model's atlas only when one is found, then sets the sprite name whenever
		/// the sprite has any atlas. An unknown model therefore keeps the old atlas with the new
		/// name.
		/// </summary>
		public  void IconChange(string modelID, GameObject icon)
		{
			UISprite uis = icon.GetComponent<UISprite>();
			GameObject mia = GameHelper.GetMonsetrIconAtlas(modelID);
			
			if(mia != null){
				uis.atlas = mia.GetComponent<UIAtlas>();
			}
			
			if(uis.atlas != null){
				uis.spriteName = GameHelper.GenerateMonsterIconName(modelID, true);
			}
		}



		public void DeleteCell(){

			if (grd != null) {
				Transform rankingTransform = grd.transform;

				// Child 0 is always removed; the loop ends only if NGUITools.Destroy takes each
				// child out of the grid at once.
				while( rankingTransform.childCount > 0 )
				{
					NGUITools.Destroy( rankingTransform.GetChild(0).gameObject );
				}
			}
			
		}


	}
}
