/*
 * Creates the single selected bingo card under this object. The prefab is chosen from
 * BingoMenuData.BingoCardType. The card's SelectBingoCard receives the easy, normal and hard
 * achievement rates and the area name stored in BingoMenuData. DeleteCard destroys the card
 * created last.
 */
using UnityEngine;

namespace Dalledex.Menu
{
public class GenerateBingoCard : MonoBehaviour {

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

		//生成したBINGOカードの登録
		private GameObject MainContents		= null;
		private GameObject BingoCard		= null;

		private SelectBingoCard 	_selectBingoCard	= null;

		private BingoMenuData _bingomenuData;

		private long				cardtype;				// BINGOカードのタイプを取得する	

		void Awake()
		{
			MainContents = gameObject;

			_bingomenuData = GameObject.Find("BingoMenuData").GetComponent<BingoMenuData>();
		}


		public void DeleteCard()
		{
			NGUITools.Destroy(BingoCard);
		}

		public void CreateCard()
		{
			// Type 1 to 5 chooses the quest, record, event, raid boss or PvP prefab.
			this.cardtype = this._bingomenuData.BingoCardType ;
			
			//
			// タイプ別に生成するカードを分ける
			//
		
			// 1 -> クエスト
			// 2 -> タワー
			// 3 -> デイリー
			// 4 -> レイドBOSS
			// 5 -> PVP
		

			switch ( ( int )this.cardtype )
			{
			case 1 :         
				BingoCard = NGUITools.AddChild(MainContents, QuestObj);
				break;
			case 2 :   
				BingoCard = NGUITools.AddChild(MainContents, RecordObj);
				break; 
			case 3 :         
				BingoCard = NGUITools.AddChild(MainContents, EventObj);
				break;
			case 4 :  
				BingoCard = NGUITools.AddChild(MainContents, RBossObj);
				break;
			case 5 :   
				BingoCard = NGUITools.AddChild(MainContents, PVPObj);
				break;
			default :
				break;
			}

			// The child is always renamed "BingoCard", whichever prefab was used.
			BingoCard.name = "BingoCard";

			//カードのスクリプト系がActiveじゃないので代入できないため
			//カード生成と同時に代入することで一時しのぎ
			_selectBingoCard	= BingoCard.GetComponent<SelectBingoCard> ();

			// The rates are stored as long in BingoMenuData and cast to int for the card.
			_selectBingoCard.Easy = (int)_bingomenuData.AchievementRateEasy;
			_selectBingoCard.Normal = (int)_bingomenuData.AchievementRateNormal;
			_selectBingoCard.Hard = (int)_bingomenuData.AchievementRateHard;

			_selectBingoCard.AreaName = _bingomenuData.BingoAreaNeme;
		}


		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
