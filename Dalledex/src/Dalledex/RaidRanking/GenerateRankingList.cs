/*
 * Builds one grid cell per entry of the shared RankingMenuData list, scrolls the clipped panel to
 * a cell chosen by that data's flags, and asks for more rankings when scrolling stops at either
 * end. Update polls RankingListUpdateFlag, destroys the old cells and rebuilds. Cells are named
 * "RankingCell" plus their list index, so the positioning methods here and the hold-press button
 * find them by that name. While a live fetch runs, scrolling is disabled and loading is shown
 * until SleepAnimation restores it a second after the rebuild.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using Dalledex;
namespace Dalledex.RaidRanking
{
	public class GenerateRankingList : MonoBehaviour
	{
		public GameObject	RankingObj;	// ランキングプレハブ

		/// <summary>
		/// Index of the next cell to create; it is the cell-name suffix, so it restarts at 0 on
		/// each rebuild to match list indices.
		/// </summary>
		private int			nextId;
		private RankingMenuData	_rankingmenuData;
		/// <summary>
		/// Per-entry scroll threshold set in GenerateList; PositionCheck treats a scroll y above
		/// Count times this value as reaching the bottom.
		/// </summary>
		private int			maxHeight;
		private GameObject	sc;
		private GameObject	grd;

		/// <summary>
		/// True when the current list holds the entry whose Rank equals MaxRanking, which stops
		/// PositionCheck from fetching past the bottom.
		/// </summary>
		private bool		lastRanking;

//-----　スクロール用LOADINGバー ここから	-----
		private GameObject	LodingInfo;
		/// <summary>
		/// Its onStoppedMoving event is what drives PositionCheck.
		/// </summary>
		private UIScrollView scrollView;
		//-----　スクロール用LOADINGバー ここまで	-----

		//-----　空きセル挿入用 ここから	-----
		private GameObject	EmptyCell;
		//-----　空きセル挿入用 ここまで	-----

		private float		subYpos;					// マスク用の開始Y座標
		/// <summary>
		/// Cached in Awake; PositionCheck uses it to keep the partial-cell offset when fetching at
		/// the bottom.
		/// </summary>
		private float		gridCellHeight;				// Gridの縦幅

		/// <summary>
		/// Looked up in Start, so SleepAnimation and PositionCheck depend on Start having run
		/// first.
		/// </summary>
		private SceneRankingMenu sce;	// 背景

		//---------------------------
		// ランキングリストが完成したらランキングリストを生成します
		//---------------------------

		void Awake()
		{
			// 全体の親はUIGridのScrollViewオブジェクト
			sc = gameObject;
			// 内部的にリスト要素を管理しているUIGridコンポーネントがついたオブジェクト
			grd = sc.transform.Find("RankingGrid").gameObject;		// 親が要素をセットする場所
			gridCellHeight = grd.GetComponent<UIGrid>().cellHeight;

			nextId = 0;

			// Found by object name; Awake throws if no such object or component exists.
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();

			maxHeight = 0;

//-----　スクロール用LOADINGバー ここから	-----
			GameObject		NowLoadingPanel;			// LOADING用パネル
			NowLoadingPanel  = GameObject.Find("NowLoadingPanel").gameObject;
			LodingInfo = NowLoadingPanel.transform.FindChild("NowLoadingPlate").gameObject;

			scrollView = GetComponent<UIScrollView>();
			// Subscribed once here, so every stop of the scroll view runs the fetch check.
			scrollView.onStoppedMoving += svOnStoppedMoving;
//-----　スクロール用LOADINGバー ここまで	-----
		}

		// リスト生成関数
		public void GenerateList()
		{
			GameHelper.Log( "<color=yellow>GetRankingResponse.</color>" );

			// The counter must restart at 0 so cell names again equal indices into RankingList.
			nextId = 0;
			lastRanking = false;

			Vector3 zeropos = new Vector3(0.0f, 0.0f, 0.0f);	// 原点
			// The panel position and its clip offset are both reset to the origin before new cells
			// are added, so positioning starts from an unscrolled view.
			sc.transform.localPosition = zeropos;					// 全体の親を原点にセット

			UIPanel up = sc.GetComponent<UIPanel>();
			up.clipOffset = new Vector2(0.0f, zeropos.y);					// マスクの表示領域の原点を設定

			foreach (Dalledex.Model.RankingInfo WS in _rankingmenuData.RankingList)
			{
				GameObject cl = (GameObject)Instantiate(RankingObj, Vector3.zero, Quaternion.identity);
				cl.transform.parent = transform;								// 親を設定
				cl.transform.localScale = Vector3.one;							// 親以外のスケールを1.0f
				cl.transform.parent = grd.transform;

				// The hold-press button parses the number after "RankingCell" back into a
				// RankingList index, so this naming must stay in step with list order.
				cl.name = "RankingCell" + nextId;

				GameObject		RankMedal1;			// 1位
				GameObject		RankMedal2;			// 2位
				GameObject		RankMedal3;			// 3位
				GameObject		RankMedal;			// 4位以下
				UILabel			RankingMedalFont;			// メダルフォント
				RankMedal1		= cl.transform.Find("RankMedal1").gameObject;
				RankMedal2		= cl.transform.Find("RankMedal2").gameObject;
				RankMedal3		= cl.transform.Find("RankMedal3").gameObject;
				RankMedal		= cl.transform.Find("Medal").gameObject;
				RankingMedalFont = RankMedal.transform.Find("MedalFont").GetComponent<UILabel>();				// 順位

				RankMedal1.SetActive(false);
				RankMedal2.SetActive(false);
				RankMedal3.SetActive(false);
				RankMedal.SetActive(false);

				// Ranks 1 to 3 show their own medal objects; any other rank shows the generic
				// medal with the rank number written on it.
				int rank = (int)WS.Rank;

				switch(rank)
				{
				case 1:
					RankMedal1.SetActive(true);
					break;
				case 2:
					RankMedal2.SetActive(true);
					break;
				case 3:
					RankMedal3.SetActive(true);
					break;
				default:
					RankMedal.SetActive(true);

					UIRect widget;
					widget = RankMedal.GetComponent<UIRect>();

					string strRank = rank.ToString();
					int length = strRank.Length;

					RankingMedalFont.text = strRank;
					Vector3 backupVector = widget.transform.localPosition;
					// The width grows 22 per extra digit from a base of 38, e.g. rank 125 has 3
					// digits and gets 38+44 = 82; SetRect also sets the position, so the saved
					// localPosition is put back and only the size changes.
					widget.SetRect(0.0f, 0.0f, (38+(22*(length-1))), 40.0f);
					widget.transform.localPosition = backupVector;
					break;
				}

				UILabel PlayerNameFont;			// プレイヤー名
				PlayerNameFont = cl.transform.Find("PlayerNameFont").GetComponent<UILabel>();
				PlayerNameFont.text = WS.Name;

				UILabel RankFont;					// 表示順位ものはとからいらないかも・・・※それゆえのmax25字
				RankFont = cl.transform.FindChild("RankFont").GetComponent<UILabel>();
				// The label named RankFont is filled with the entry's Level, not its rank.
				RankFont.text = WS.Level.ToString();

				UILabel TotalPointFont;			// トータルポイント
				TotalPointFont = cl.transform.Find("TotalPointFont").GetComponent<UILabel>();
				long total = WS.Score;
				// "#,0" groups thousands and drops decimals, e.g. 1234567 becomes "1,234,567"
				// under a culture that uses commas.
				TotalPointFont.text = total.ToString("#,0");

				UILabel HighScorePointFont;		// ハイスコアポイント
				HighScorePointFont = cl.transform.Find("HighScorePointFont").GetComponent<UILabel>();
				long HS = WS.HighScore;
				HighScorePointFont.text = HS.ToString("#,0");

				NumberOfSprites TrainerLevelFont;
				TrainerLevelFont = cl.transform.FindChild("LeaderLevel").GetComponent<NumberOfSprites>();

				// A maxed leader shows "M" in yellow; otherwise "L" plus the level with every
				// colour flag off, e.g. level 35 gives "L35".
				if(WS.IsLeaderMaxLevel)
				{
					TrainerLevelFont.text = "M";
					TrainerLevelFont.Yellow = true;
					TrainerLevelFont.Red = false;
					TrainerLevelFont.Green = false;
				}
				else
				{
					TrainerLevelFont.text = "L" + WS.LeaderLevel.ToString();
					TrainerLevelFont.Yellow = false;
					TrainerLevelFont.Red = false;
					TrainerLevelFont.Green = false;
				}

				// LeaderMonster表示
				GameObject LeaderICN;
				LeaderICN = cl.transform.Find("LeaderICN").gameObject;

				IconChange(WS.LeaderMonsterModelId, LeaderICN);
				// The button's normalSprite gets the same icon name so the button does not swap
				// back to its prefab sprite on state changes.
				LeaderICN.GetComponent<UIButton>().normalSprite = GameHelper.GenerateMonsterIconName(WS.LeaderMonsterModelId, true);

				nextId++;							// 次ランキング用プレハブNoを+1

				// Reaching the final rank here blocks bottom fetches in PositionCheck.
				if(WS.Rank == _rankingmenuData.MaxRanking)
				{
					lastRanking = true;
				}
			}

			UIGrid grdComp;
			grdComp = (UIGrid)grd.GetComponent("UIGrid");					// Gridコンポーネントをセット
			// Reposition lays the cells out before the positioning methods below read cell
			// localPositions.
			grdComp.Reposition();

			// Computes (cellHeight*20 - panel height)/20 truncated to an int, e.g. cell 100 and
			// panel 500 give 75, so with 20 entries the threshold 20*75 = 1500 equals the content
			// height minus the visible height, i.e. the bottom.
			maxHeight = (int)((grdComp.cellHeight*20)-up.height)/20;

			// A live fetch re-centres on the fetched boundary, a normal load jumps to the player's
			// own rank, and an ordered load shows the first cell.
			if(_rankingmenuData.LiveUpdateFlag == true)
			{
				SetMidPosition();
				StartCoroutine("SleepAnimation");
			}
			else if(_rankingmenuData.PositionOrderFlag == false)
			{
				scrollView.ResetPosition();		// スクロールポジションのリセット
				SetMyPosition();
			}
			else
			{
				scrollView.ResetPosition();		// スクロールポジションのリセット
				ReSetMyPosition();
			}
		}

		/// <summary>
		/// アニメーション待機用
		/// </summary>
		private IEnumerator SleepAnimation()
		{
			// The one-second wait lets the rebuild settle before the view is re-centred and
			// scrolling is re-enabled.
			yield return new WaitForSeconds(1.0f);

			SetMidPosition();

			scrollView.enabled = true;
			sce.SetLoadDeactivate();

			// Clearing LiveUpdateFlag lets svOnStoppedMoving trigger fetches again.
			_rankingmenuData.LiveUpdateFlag = false;
			_rankingmenuData.SetMaskDisp(false);
		}

		/// <summary>
		/// ランキング追加位置設定
		/// </summary>
		void SetMidPosition()
		{
			// Index of the entry whose Rank equals LivePosition; if none matches, the count ends
			// at the list length.
			int rankingnum = 0;
			foreach (Dalledex.Model.RankingInfo WS in _rankingmenuData.RankingList)
			{
				if(WS.Rank == _rankingmenuData.LivePosition)
				{
					break;
				}
				rankingnum++;
			}

			// A bottom fetch steps back two cells and a top fetch forward one, e.g. a match at
			// index 5 shows RankingCell3 or RankingCell6.
			if(_rankingmenuData.LivePositionOffsetFlag)
			{
				rankingnum -= 2;
			}
			else
			{
				rankingnum += 1;
			}

			// 引いた位置のオブジェクト取得
			GameObject cell = grd.transform.FindChild("RankingCell" + rankingnum).gameObject;

			Vector3 cellPos = cell.transform.localPosition;

			// マスク座標調整
			Vector3 zeropos = new Vector3(0f, 0f, 0f);	// 原点
			// Subtracting subYpos keeps the same partial-cell offset the user had when the bottom
			// fetch began; it is 0 after a top fetch.
			zeropos.y = (cellPos.y * -1f) - subYpos;
			sc.transform.localPosition = zeropos;					// 全体の親を原点にセット

			UIPanel up = sc.GetComponent<UIPanel>();
			// Moving the panel by y and its clip offset by the opposite amount keeps the clipped
			// window fixed on screen while the content shifts under it.
			up.clipOffset = new Vector2(0.0f, -zeropos.y);					// マスクの表示領域の原点を設定
		}

		/// <summary>
		/// 自分の順位位置設定
		/// </summary>
		void SetMyPosition()
		{
			// MyRankPosition is used directly as a cell index.
			int rankingnum = _rankingmenuData.MyRankPosition;

			// 引いた位置のオブジェクト取得
			GameObject cell = grd.transform.FindChild("RankingCell" + rankingnum).gameObject;

			Vector3 cellPos = cell.transform.localPosition;

			// マスク座標調整
			Vector3 zeropos = new Vector3(0f, 0f, 0f);	// 原点
			zeropos.y = (cellPos.y * -1f);
			sc.transform.localPosition = zeropos;					// 全体の親を原点にセット

			UIPanel up = sc.GetComponent<UIPanel>();
			up.clipOffset = new Vector2(0.0f, -zeropos.y);					// マスクの表示領域の原点を設定
		}

		/// <summary>
		/// ランキング更新時の一番上座標設定
		/// </summary>
		void ReSetMyPosition()
		{
			// 引いた位置のオブジェクト取得
			GameObject cell = grd.transform.FindChild("RankingCell0").gameObject;

			Vector3 cellPos = cell.transform.localPosition;

			// マスク座標調整
			Vector3 zeropos = new Vector3(0f, 0f, 0f);	// 原点
			zeropos.y = cellPos.y * -1f;
			sc.transform.localPosition = zeropos;					// 全体の親を原点にセット

			UIPanel up = sc.GetComponent<UIPanel>();
			up.clipOffset = new Vector2(0.0f, 0.0f);					// マスクの表示領域の原点を設定
		}
		// スタート処理
		void Start()
		{
			sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
		}

		// 更新処理
		void Update()
		{
			if(_rankingmenuData.RankingListUpdateFlag == true)
			{
				// The flag is cleared first so one request causes exactly one rebuild.
				_rankingmenuData.RankingListUpdateFlag = false;

				// With an empty list the old cells are kept and only a log line is written.
				if (0 < _rankingmenuData.RankingList.Count)
				{
					DeleteCell();			// 前表示の削除
					GenerateList ();		// 更新
				}
				else
				{
					GameHelper.Log( "ランキングがありません:" + _rankingmenuData.RankingList.Count );
				}
			}
		}

		/// <summary>
		/// スクロール検知
		/// </summary>
		public void svOnStoppedMoving()
		{
			// LiveFlagならば実行しない
			if(_rankingmenuData.LiveUpdateFlag == false)
			{
				// Fewer than 3 entries never trigger a fetch.
				if(3 <= _rankingmenuData.RankingList.Count)
				{
					PositionCheck();
				}
			}
		}

		void PositionCheck()
		{
			// 最初か最後の要素でなければ

			if(sc.transform.localPosition.y == 0.0f)
			{
				// Only a scroll position of exactly 0, the top, counts as the top edge.
				subYpos = 0f;

				// The rank just above the first shown one, e.g. first rank 21 gives 20; first rank
				// 1 gives 0 and no fetch.
				_rankingmenuData.LivePosition = (int)_rankingmenuData.RankingList[0].Rank - 1;

				// 1位だったら外部接続しない
				if(0 < _rankingmenuData.LivePosition)
				{
					// Shows the mask, locks scrolling and shows loading until SleepAnimation
					// undoes them after the new list is built.
					_rankingmenuData.SetMaskDisp(true);
					scrollView.enabled = false;
					sce.SetLoadActive();

					_rankingmenuData.LiveUpdateFlag = true;
					_rankingmenuData.LivePositionFlag = true;
					_rankingmenuData.LivePositionOffsetFlag = false;
					_rankingmenuData.OnServerRankingListLiveConnector();
				}
			}

			if(lastRanking == false)
			{
				// Also needs more than 4 entries, since Count - 1 must exceed 3.
				if(sc.transform.localPosition.y > _rankingmenuData.RankingList.Count * maxHeight && 3 < _rankingmenuData.RankingList.Count -1)
				{
					// The remainder of the scroll y over the cell height, e.g. 1530 with cells of
					// 100 gives 30, later subtracted in SetMidPosition.
					subYpos = sc.transform.localPosition.y % gridCellHeight;
					// The fetch is centred on the last shown rank; the offset flag makes
					// SetMidPosition step back two cells.
					_rankingmenuData.LivePosition = (int)_rankingmenuData.RankingList[_rankingmenuData.RankingList.Count-1].Rank;

					{
						_rankingmenuData.SetMaskDisp(true);
						scrollView.enabled = false;
						sce.SetLoadActive();

						_rankingmenuData.LiveUpdateFlag = true;
						_rankingmenuData.LivePositionFlag = true;
						_rankingmenuData.LivePositionOffsetFlag = true;
						_rankingmenuData.OnServerRankingListLiveConnector();
					}
				}
			}
		}

		//---------------------------
		// アイコン差し替え
		//---------------------------
		public void IconChange(string modelID, GameObject icon)
		{
			// UIImageButton画像を切り替える
			UISprite sprite = icon.GetComponent<UISprite>();

			// モンスターをもとにaltasを取得して割り当てる
			GameObject	atlasObj = GameHelper.GetMonsetrIconAtlas(modelID);

			// The atlas is replaced only when one exists for the model id.
			if(atlasObj != null)
			{
				sprite.atlas = atlasObj.GetComponent<UIAtlas>();
			}

			// The sprite name is set whenever the sprite has any atlas, including one it already
			// had.
			if(sprite.atlas != null)
			{
				sprite.spriteName = GameHelper.GenerateMonsterIconName(modelID, true);
			}
		}

		/// <summary>
		/// ランキングリスト内の配置済み要素の削除
		/// </summary>
		public void DeleteCell()
		{
			if(grd != null)
			{
				Transform gridObj = grd.transform;

				// NGUITools.Destroy detaches the child from its parent, so childCount falls each
				// pass and the loop ends.
				while( gridObj.childCount > 0 )
				{
					NGUITools.Destroy( gridObj.GetChild(0).gameObject );
				}
			}
		}
	}
}
