/*
 * Builds the scrolling list of bingo cells from BingoMenuData.SortBingoList. It builds once on
 * Start, and again in LateUpdate whenever SortBingo raises CardSortUpdateFlag after emptying the
 * grid. Each cell's prefab is chosen by catalog type, and the cell receives that entry's rates,
 * area ID and localized name. After building, the grid is laid out and the view is shifted so the
 * first cell sits at the left of the clip region.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class GenerateBingoList : MonoBehaviour {

	private BingoMenuData _bingomenuData;

	// 生成するクエストカードのプレハブをセット
	public GameObject QuestObj = null;
	// 生成する記録カードのプレハブをセット
	public GameObject RecordObj = null;
	// 生成するイベントカードのプレハブをセット
	public GameObject EventObj = null;
	// 生成するレイドBOSSカードのプレハブをセット
	public GameObject RBossObj = null;
	// 生成するPVPカードのプレハブをセット
	public GameObject PVPObj = null;

	private GameObject BingoCell;
	private GameObject sv;
	private GameObject grid;
	private BingoCard _bingocard = null; 

	private int nextId;

	void Awake()
	{
		sv = gameObject;
		_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();

		grid = sv.transform.Find("BingoListGrid").gameObject;

		UIPanel panel = (UIPanel)gameObject.GetComponent ("UIPanel");
		// Clips the scroll view to a 1280×640 region centred on the panel.
		panel.baseClipRegion = new Vector4 (0f, 0, 1280.0f,640f);
	}

	// Use this for initialization
	void Start () {

		CreateCell ();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate()
	{
		// The flag is cleared before rebuilding so the rebuild runs once per SortBingo call.
		if( _bingomenuData.CardSortUpdateFlag )
		{
			_bingomenuData.CardSortUpdateFlag = false;
			
			CreateCell();
		}
	}

	//自動でCellを生成する処理
	public void CreateCell()
	{

		// Counting restarts at 0, so the first cell is always named BingoCell0, the name ResetPos
		// looks up.
		nextId = 0;

		

		foreach( var val in _bingomenuData.SortBingoList )
		{
			// 	1 -> クエスト
			// 	2 -> タワー
			// 	3 -> デイリー
			// 	4 -> レイドBOSS
			// 	5 -> PVP

			//Cellの生成処理
			
			switch( (int)val.Type )
			{
				// Types 1 to 5 use the quest, record, event, raid boss and PvP prefabs in that
				// order.
				case 1:
					BingoCell = NGUITools.AddChild(grid , QuestObj);
				break;
				case 2:
					BingoCell = NGUITools.AddChild(grid , RecordObj);
				break;
				case 3:
					BingoCell = NGUITools.AddChild(grid , EventObj);
				break;
				case 4:
					BingoCell = NGUITools.AddChild(grid , RBossObj);
				break;
				case 5:
					BingoCell = NGUITools.AddChild(grid , PVPObj);
				break;
			}
			
			//Cellの設定
			BingoCell.name = "BingoCell" + nextId;
			nextId++;
		
			
			//受け取ったデータで情報書き換え
			_bingocard	= BingoCell.GetComponent<BingoCard> ();

			// All five types copy the same fields; only the prefab chosen above differs.
			switch( (int)val.Type )
			{
				case 1:
					_bingocard.Easy = (int)val.AchievementRateEasy;
					_bingocard.Normal = (int)val.AchievementRateNormal;
					_bingocard.Hard = (int)val.AchievementRateHard;
					_bingocard.AreaID = val.AreaId;
				string name = GameData.GetLocalizedText(val.Name, string.Empty);
				// Line breaks are removed so the area name fits on one line of the cell.
				name = name.Replace( "\n" , string.Empty  );
				_bingocard.AreaName = name;
				break;
				case 2:
					_bingocard.Easy = (int)val.AchievementRateEasy;
					_bingocard.Normal = (int)val.AchievementRateNormal;
					_bingocard.Hard = (int)val.AchievementRateHard;
					_bingocard.AreaID = val.AreaId;
				 name = GameData.GetLocalizedText(val.Name, string.Empty);
				name = name.Replace( "\n" , string.Empty  );
				_bingocard.AreaName = name;
				break;
				case 3:
					_bingocard.Easy = (int)val.AchievementRateEasy;
					_bingocard.Normal = (int)val.AchievementRateNormal;
					_bingocard.Hard = (int)val.AchievementRateHard;
					_bingocard.AreaID = val.AreaId;
				 name = GameData.GetLocalizedText(val.Name, string.Empty);
				name = name.Replace( "\n" , string.Empty  );
				_bingocard.AreaName = name;
				break;
				case 4:
					_bingocard.Easy = (int)val.AchievementRateEasy;
					_bingocard.Normal = (int)val.AchievementRateNormal;
					_bingocard.Hard = (int)val.AchievementRateHard;
					_bingocard.AreaID = val.AreaId;
				 name = GameData.GetLocalizedText(val.Name, string.Empty);
				name = name.Replace( "\n" , string.Empty  );
				_bingocard.AreaName = name;
				break;
				case 5:
					_bingocard.Easy = (int)val.AchievementRateEasy;
					_bingocard.Normal = (int)val.AchievementRateNormal;
					_bingocard.Hard = (int)val.AchievementRateHard;
					_bingocard.AreaID = val.AreaId;
				 name = GameData.GetLocalizedText(val.Name, string.Empty);
				name = name.Replace( "\n" , string.Empty  );
				_bingocard.AreaName = name;
				break;
			}
		}

		//生成し終わったら順番を整列
		UIGrid sampleGrid = grid.GetComponent("UIGrid") as UIGrid;
		// Reposition lays the new children out in the grid before ResetPos reads the first cell's
		// position.
		sampleGrid.Reposition ();
		ResetPos ();
	}

	//対象のListをソートし終わったら、座標をリセットする
	public void ResetPos()
	{
		// Skipped when the list is empty, since there would be no BingoCell0 to find.
		if( 0 < _bingomenuData.SortBingoList.Count )
		{
			UIScrollView uis = GetComponent<UIScrollView>();

			uis.ResetPosition();

			grid.transform.localPosition = new Vector3( 0.0f , 0.0f , 0.0f );

			GameObject Cell0 = grid.transform.FindChild("BingoCell0").gameObject;

			Vector3 pos = Cell0.transform.localPosition;

			Vector3 Opos = new Vector3( 0.0f , 0.0f , 0.0f );

			// The scroll view moves by the opposite of the first cell's x and the clip offset
			// moves back by the same amount. For example, a cell at x = -500 puts the view at x =
			// 500 with clipOffset.x = -500.
			Opos.x = pos.x * -1.0f;

			sv.transform.localPosition = Opos;

			UIPanel panel = sv.GetComponent<UIPanel>();

			panel.clipOffset = new Vector2( - Opos.x, 0f);
		}
	}
}
}
