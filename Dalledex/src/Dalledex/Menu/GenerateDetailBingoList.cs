/*
 * Rebuilds the bingo plate list from BingoMenuData.BingoDetailList each time the object is
 * enabled. Existing plates are destroyed first, then one plate is instantiated per entry and named
 * with a running index. Each plate shows the localized name and the achievement count, marks a
 * count of 9 as complete, and passes the raw name to the plate's detail button.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class GenerateDetailBingoList : MonoBehaviour {

		// 生成するクエストカードのプレハブをセット
		public GameObject BingoPlateObj = null;

		private BingoMenuData _bingomenuData;

		private GameObject sv;
		private GameObject grid;

		private int nextId;

		void Awake()
		{
			sv = gameObject;
			grid = sv.transform.Find("BingoDetailListGrid").gameObject;
			_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
		}

		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		void OnEnable()
		{
			CreateCell();
		}

		public void CreateCell()
		{
			if (grid != null)
			{
                Transform self = grid.transform;
                
                // The loop ends only because each child destroyed through NGUITools.Destroy stops
                // counting under the grid at once.
                while (0 < self.childCount)
                {
                    NGUITools.Destroy(self.GetChild(0).gameObject);
                }

			}

			nextId = 0;






			foreach( var val in _bingomenuData.BingoDetailList )
			{
				GameObject BingoCell = (GameObject)Instantiate(BingoPlateObj, Vector3.zero, Quaternion.identity);
				BingoCell.transform.parent     = this.transform; // ボタンを表示するギャラリー
		        BingoCell.transform.localScale = Vector3.one;
		    
				BingoCell.transform.parent = grid.transform;
				// BingoMenuShowDetailBtn recovers this index by cutting the 14-character
				// "BingoPlateCell" prefix off the name, so the name's form must stay as it is.
				BingoCell.name = "BingoPlateCell" + nextId;
				nextId++;

				//Bingo難易度名を設定する
				UILabel bingodifficulty =  BingoCell.transform.Find("titlefont").GetComponent<UILabel>() as UILabel;;
				// The label shows the localized text, while the detail button below receives the
				// untranslated name.
				bingodifficulty.text = GameData.GetLocalizedText(val.Name, string.Empty);

				//Bingo進捗を描写する
				UILabel achievementcnt =  BingoCell.transform.Find("nowfont").GetComponent<UILabel>() as UILabel;;
				BingoMenuShowDetailBtn _bmsdb = BingoCell.GetComponent<BingoMenuShowDetailBtn> ();
				_bmsdb.BingoDifficultyName = val.Name;

				// A count of 9 also activates the Complete marker; both branches show the count
				// itself.
				if( val.AchievementCount == 9 )
				{
					//コンプリート済み表示
					achievementcnt.text = val.AchievementCount.ToString();

					GameObject compObj = BingoCell.transform.Find ("Complete").gameObject;
					compObj.SetActive (true);
				}else{
					achievementcnt.text = val.AchievementCount.ToString();
				}


			}
			//生成し終わったら順番を整列
			UIGrid sampleGrid = grid.GetComponent("UIGrid") as UIGrid;
			sampleGrid.Reposition ();
			// After the plates are laid out, the scroll view is reset so the list starts at its
			// first plate.
			sv.GetComponentInChildren<UIScrollView>().ResetPosition();
		
		}
	}
}
