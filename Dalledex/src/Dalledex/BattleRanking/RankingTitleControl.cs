/*
 * Shows one of three title objects for the ranking window, chosen from RankingMenuData. When
 * TitleUpDate is false, Update sets it back to true and shows one title. A live event (IsEvent)
 * shows NowFriendObj if SelectOrderFlag is set and NowEventObj if not. A finished event shows
 * AfterEventObj.
 */
using UnityEngine;

namespace Dalledex
{
	namespace BattleRanking
	{
		/// <summary>
		/// クエーかんすウインドウの一番外のコントール.
		/// </summary>
		public class RankingTitleControl : MonoBehaviour {
			[SerializeField]
			public GameObject NowEventObj;							//フォントのゲームオブジェクト
			[SerializeField]
			public GameObject NowFriendObj;							//フォントのゲームオブジェクト
			[SerializeField]
			public GameObject AfterEventObj;							//フォントのゲームオブジェクト
			private RankingMenuData _rankingmenuData;
			private bool updateFlag;
			void Awake()
			{
				_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			}
			// Use this for initialization
			void Start () {
				
			}
			
			// Update is called once per frame
			void Update () {
				// Other code requests a refresh by setting TitleUpDate to false. Resetting it here
				// makes each request apply once.
				if (!_rankingmenuData.TitleUpDate) {
					//更新終了
					_rankingmenuData.TitleUpDate = true;
					if(_rankingmenuData.IsEvent)
					{
						//生きているイベント
						if(_rankingmenuData.SelectOrderFlag)
						{
							//フレンド
							NowFriendObj.SetActive(true);
							NowEventObj.SetActive(false);
							AfterEventObj.SetActive(false);
						}
						else
						{
							//ランキング
							NowFriendObj.SetActive(false);
							NowEventObj.SetActive(true);
							AfterEventObj.SetActive(false);
						}
					}
					else
					{
						//終わったイベント
						NowFriendObj.SetActive(false);
						NowEventObj.SetActive(false);
						AfterEventObj.SetActive(true);
					}
				}
			}
		}
	}
}
