/*
 * Builds the rows of the PVP ranking list from RankingMenuData.RankingList and fetches more ranks
 * when the player scrolls past either end. Update polls RankingListUpdateFlag. When it is set,
 * DeleteCell clears the grid and GenerateList makes one cell per entry, named RankingCell plus its
 * list index, then repositions the grid and scrolls to a chosen row. When scrolling stops,
 * PositionCheck looks for the top or a point past the bottom, locks the view and asks
 * RankingMenuData for a live update. The new list returns through the same flag, and
 * SleepAnimation releases the lock one second after it is drawn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.PVPRanking
{
	public class GenerateRankingList : MonoBehaviour {
		public GameObject RankingObj;

		private GameObject sc;
		private GameObject grd;
		/// <summary>
		/// Set when a row's rank equals MaxRanking; while it is true, PositionCheck makes no
		/// request at the bottom end.
		/// </summary>
		private bool lastRanking;
		private GameObject LodingInfo;
		private UIScrollView scrollView;
		private GameObject EmptyCell;
		private int maxHeight;
		private int nextId; // RankingCellのID
		/// <summary>
		/// The part of a row left over when a bottom-end request was made; SetMidPosition subtracts
		/// it so the view does not jump by that amount.
		/// </summary>
		private float subYpos;
		private float gridCellHeight;
		private RankingMenuData _rankingmenuData;
		private SceneRankingMenu sce;

		//ゲーム開始時のイベント
		void Awake () {
			sc  = this.gameObject;
			grd  = sc.transform.Find("RankingGrid").gameObject;

			gridCellHeight = grd.GetComponent<UIGrid>().cellHeight;
			nextId = 0;
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData> ();
			maxHeight = 0;
			GameObject go =  GameObject.Find("NowLoadingPanel").gameObject;
			LodingInfo = go.transform.FindChild ("NowLoadingPlate").gameObject;

			scrollView = GetComponent<UIScrollView>();
			scrollView.onStoppedMoving += svOnStoppedMoving;
		}

		//実際にランキング一覧を作成
		public void GenerateList()
		{
			GameHelper.Log("<color=yellow>GetRankingResponse.</color>");
			nextId = 0;
			lastRanking = false;

			Vector3 pos = new Vector3( 0.0f, 0.0f, 0.0f );
			// Panel position and clip offset are kept as negatives of each other, so both are set
			// to start at the top.
			sc.transform.localPosition = pos;
			UIPanel myPanel = sc.GetComponent<UIPanel>();
			myPanel.clipOffset = new Vector2(0,pos.y);

			foreach( RankingInfo cellData in _rankingmenuData.RankingList ) {

				GameObject newCell = (GameObject)UnityEngine.Object.Instantiate(RankingObj, Vector3.zero, Quaternion.identity);

				// GameObjectのTransformを、親GameObjectのTransformにする
				newCell.transform.parent = this.transform;
				
				// 元のオブジェクトから変化がないように、Scaleを１にする
				newCell.transform.localScale = Vector3.one;

				//位置調整のためかぶせる
				newCell.transform.parent = grd.transform;

				// The suffix is the entry's index in RankingList; SetMidPosition, SetMyPosition
				// and RankingHoldPressBtn find cells by it.
				newCell.name = "RankingCell" + nextId;

				GameObject Rank1st = newCell.transform.Find("RankMedal1").gameObject;
				GameObject Rank2nd = newCell.transform.Find("RankMedal2").gameObject;
				GameObject Rank3rd = newCell.transform.Find("RankMedal3").gameObject;
				GameObject ManyRank = newCell.transform.Find("Medal").gameObject;
				UILabel fontRank = ManyRank.transform.Find("MedalFont").GetComponent<UILabel>();

				Rank1st.SetActive(false);
				Rank2nd.SetActive(false);
				Rank3rd.SetActive(false);
				ManyRank.SetActive(false);

				int rankNum = (int)cellData.Rank;
				switch (rankNum)
				{
					case 1:
						Rank1st.SetActive(true);
						break;
					case 2:
						Rank2nd.SetActive(true);
						break;
					case 3:
						Rank3rd.SetActive(true);
						break;
					default:
						ManyRank.SetActive(true);
						UIRect rect = ManyRank.GetComponent<UIRect>();
						// Example: rank 125 has three digits, so the badge is 38 + 22 × 2 = 82
						// wide.
						string sRankNum = rankNum.ToString();
						int numCount = sRankNum.Length;
						fontRank.text = sRankNum;
						// SetRect also places the rect, so the saved local position is written
						// back afterwards.
						Vector3 rectPos = rect.transform.localPosition;
						// 最初1桁サイズ38、それ以降は22伸ばす
						rect.SetRect(0, 0, 38 + 22 * (numCount-1), 40);
						rect.transform.localPosition = rectPos;
						break;
				}

				UILabel fontName = newCell.transform.Find("PlayerNameFont").GetComponent<UILabel>();
				fontName.text = cellData.Name;

				UILabel fontRnk = newCell.transform.FindChild("RankFont").GetComponent<UILabel>();
				fontRnk.text = cellData.Level.ToString();

				UILabel fontToPoint	= newCell.transform.Find("TotalPointFont").GetComponent<UILabel>();
				long ToPoint = cellData.Score;
				fontToPoint.text = ToPoint.ToString("#,0");

				UILabel fontHightPoint = newCell.transform.Find("HighScorePointFont").GetComponent<UILabel>();
				long HighPoint = cellData.HighScore;
				fontHightPoint.text = HighPoint.ToString("#,0");

				//リーダーモンスターの表示
				NumberOfSprites leader = newCell.transform.FindChild("LeaderLevel").GetComponent<NumberOfSprites>();
				if( cellData.IsLeaderMaxLevel == true ) {
					leader.text = "M";
					leader.Yellow = true;
					leader.Red = false;
					leader.Green = false;
				} else {
					leader.text = "L"+ cellData.LeaderLevel.ToString();
					leader.Yellow = false;
					leader.Red = false;
					leader.Green = false;
				}

				GameObject icon = newCell.transform.Find("LeaderICN").gameObject;
				IconChange(cellData.LeaderMonsterModelId, icon);
				UIButton LeaderButton = icon.GetComponent<UIButton>();
				LeaderButton.normalSprite = GameHelper.GenerateMonsterIconName( cellData.LeaderMonsterModelId, true);

				nextId ++;
				//以下を入手した場合最後のランキング
				if (cellData.Rank == _rankingmenuData.MaxRanking) {
					lastRanking = true;
				}

			}
			UIGrid gr = grd.GetComponent ("UIGrid") as UIGrid;
			gr.Reposition();

			// Integer result of (cellHeight × 20 − panel height) / 20. For example, cellHeight 110
			// and height 613 give 1587 / 20 = 79. PositionCheck compares the scroll y with row
			// count × this value.
			maxHeight=(int)(gr.cellHeight * (20) - myPanel.height)/20;
			// 表示位置の再設定
			if(_rankingmenuData.LiveUpdateFlag == true) {
				// After a live update the target row is set now and again when SleepAnimation
				// ends. Otherwise the view starts at the player's own row, or at the top when
				// PositionOrderFlag is set.
				SetMidPosition();
				StartCoroutine ("SleepAnimation");
			} else if(_rankingmenuData.PositionOrderFlag == false) {
				scrollView.ResetPosition();
				SetMyPosition();
			} else {
				scrollView.ResetPosition();
				ReSetMyPosition();
			}
		}

		private IEnumerator SleepAnimation()
		{
			yield return new WaitForSeconds( 1.0f );

			// After one second and a second placement of the row, this re-enables the scrolling,
			// loading screen and mask that PositionCheck locked.
			SetMidPosition();
			scrollView.enabled = true;
			sce.SetLoadDeactivate();
			_rankingmenuData.LiveUpdateFlag = false;
			_rankingmenuData.SetMaskDisp (false);
		}

		// 有効範囲の真ん中らへんにセットする
		private void SetMidPosition() {
			// i ends at the index of the entry whose rank equals LivePosition, or at the list
			// count if none matches.
			int i = 0;
			foreach( RankingInfo cellData in _rankingmenuData.RankingList )
			{
				if( cellData.Rank == _rankingmenuData.LivePosition ) {
					break;
				}
				i++;
			}

			//表示位置を4番目から表示（ただし、最初は２番目から表示）
			if( _rankingmenuData.LivePositionOffsetFlag == true )
 			{
				// Bottom-end fetch: LivePosition is the old last rank, so the row two above it is
				// used; for example, rank 40 at index 5 targets RankingCell3.
				i -= 2;
			}
			else
			{
				// Top-end fetch: LivePosition is one above the old first rank, so the next row is
				// the old first row; for example, rank 20 at index 19 targets RankingCell20.
				i += 1;
			}
			GameObject targetCell = grd.transform.FindChild("RankingCell"+ i).gameObject;
			
			Vector3 pos = targetCell.transform.localPosition;
			Vector3 pos2 = new Vector3( 0.0f, 0.0f, 0.0f );
			// Negating the row's y moves the panel so that row reaches the panel origin, less the
			// saved partial-row offset.
			pos2.y = (pos.y * -1) - subYpos;
			sc.transform.localPosition = pos2;
			UIPanel myPanel = sc.GetComponent<UIPanel>();
			myPanel.clipOffset = new Vector2(0,-pos2.y);
		}

		// 自分で引いた時に表示する場所をセットする
		private void SetMyPosition() {
			GameObject targetCell = grd.transform.FindChild("RankingCell"+ _rankingmenuData.MyRankPosition).gameObject;
			
			Vector3 pos = targetCell.transform.localPosition;
			Vector3 pos2 = new Vector3( 0.0f, 0.0f, 0.0f );
			pos2.y = (pos.y * -1);
			sc.transform.localPosition = pos2;
			UIPanel myPanel = sc.GetComponent<UIPanel>();
			myPanel.clipOffset = new Vector2(0,-pos2.y);
		}

		// Lv順での再設定
		private void ReSetMyPosition() {
			GameObject targetCell = grd.transform.FindChild("RankingCell0").gameObject;
			
			Vector3 pos = targetCell.transform.localPosition;
			Vector3 pos2 = new Vector3( 0.0f, 0.0f, 0.0f );
			pos2.y = (pos.y * -1);
			sc.transform.localPosition = pos2;
			UIPanel myPanel = sc.GetComponent<UIPanel>();
			myPanel.clipOffset = new Vector2(0,0);
		}


		void Start () {
			// Looked up in Start, so SleepAnimation and PositionCheck need Start to have run
			// first.
			sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
		}

		// 最初はこちら
		void Update () {
			if (_rankingmenuData.RankingListUpdateFlag == true ) {
				// The flag is cleared before rebuilding, so one set gives one rebuild; an empty
				// list leaves the old rows in place.
				_rankingmenuData.RankingListUpdateFlag = false;
				if(0 < _rankingmenuData.RankingList.Count )
				{
					DeleteCell ();
					GenerateList();
				} else {
					GameHelper.Log("ランキングがありません:" + _rankingmenuData.RankingList.Count );
				}
			}
		}

		public void svOnStoppedMoving()
		{
			// Ignored while a live update is running or when the list has fewer than three
			// entries.
			if ((_rankingmenuData.LiveUpdateFlag == false) && (3 <= _rankingmenuData.RankingList.Count)) {
				PositionCheck ();
			}
		}

		private void PositionCheck()
		{
			// Exactly at the top, this asks for the ranks above when the first row is not rank 1;
			// for example, first rank 21 makes LivePosition 20.
			if (sc.transform.localPosition.y == 0) {
				subYpos = 0.0f;
				_rankingmenuData.LivePosition = (int)_rankingmenuData.RankingList[0].Rank - 1;
				if (0 <_rankingmenuData.LivePosition)
				{
					_rankingmenuData.SetMaskDisp (true);
					scrollView.enabled = false;
					sce.SetLoadActive();
					_rankingmenuData.LiveUpdateFlag = true;
					_rankingmenuData.LivePositionFlag = true;
					_rankingmenuData.LivePositionOffsetFlag = false;
					_rankingmenuData.OnServerRankingListLiveConnector ();
				}
			}

			if( lastRanking == false ) {
				// Needs at least five entries and a y beyond count × maxHeight. For example, 20
				// rows with maxHeight 70 need y over 1400, and y 1430 with cellHeight 100 leaves
				// subYpos 30.
				if ((sc.transform.localPosition.y > _rankingmenuData.RankingList.Count * maxHeight) && (3 < _rankingmenuData.RankingList.Count - 1)) {
					subYpos=sc.transform.localPosition.y % gridCellHeight;
					_rankingmenuData.LivePosition = (int)_rankingmenuData.RankingList [_rankingmenuData.RankingList.Count - 1].Rank;
					_rankingmenuData.SetMaskDisp (true);
					scrollView.enabled = false;
					sce.SetLoadActive();
					_rankingmenuData.LiveUpdateFlag = true;
					_rankingmenuData.LivePositionFlag = true;
					_rankingmenuData.LivePositionOffsetFlag = true;
					_rankingmenuData.OnServerRankingListLiveConnector ();
				}
			}
		}

		/**
		 * Iconを変更
		 */
		public void IconChange(string modelID, GameObject icon) {
			UISprite targetSprite = icon.GetComponent<UISprite>();
			GameObject iconObj = GameHelper.GetMonsetrIconAtlas(modelID);

			// SpriteのAtlasを差し替えて
			if(iconObj != null) {
				targetSprite.atlas = iconObj.GetComponent<UIAtlas>();
			}
			// The sprite name is set whenever the sprite has an atlas, which may be its previous
			// one if none was found for the model.
			if(targetSprite.atlas != null) {
				// Spriteの名前をセット
				targetSprite.spriteName = GameHelper.GenerateMonsterIconName(modelID, true);
			}
		}

		/**
		 * 現在のランキングを削除する
		 */
		public void DeleteCell() {
			if (grd != null) {
				Transform items = grd.transform;
				// Each pass removes child 0, so the loop ends only because NGUITools.Destroy takes
				// the child off the grid at once; Object.Destroy alone is deferred to the end of
				// the frame.
				while (items.childCount > 0) {
					NGUITools.Destroy (items.GetChild (0).gameObject);
				}
			}
		}
	}

}
