/*
 * Shows one of three title objects in the ranking navigation bar. Update treats NaviTitleUpDate
 * being false as a request and sets it back to true, so the choice runs once per request. During
 * an event it shows the friend title when SelectOrderFlag is set and the event title when it is
 * not; outside an event it shows the after-event title.
 */
using UnityEngine;

namespace Dalledex.BattleRanking{
	public class NaviTitleControl : MonoBehaviour {


		[SerializeField]
		public GameObject NowEventObj;
		[SerializeField]
		public GameObject NowFriendObj;
		[SerializeField]
		public GameObject AfterEventObj;


		private RankingMenuData _rankingmenuData;
		
		private bool updateFlag;
	

		void Awake () {
			_rankingmenuData = GameObject.Find ("RankingMenuData").GetComponent<RankingMenuData> ();			
		}
		
		void Start () {
		}
		
		void Update () {
			if(_rankingmenuData.NaviTitleUpDate == false){
				_rankingmenuData.NaviTitleUpDate = true;
				if(_rankingmenuData.IsEvent == true){
					if(_rankingmenuData.SelectOrderFlag == true){
						NowFriendObj.SetActive(true);
						NowEventObj.SetActive(false);
						AfterEventObj.SetActive(false);
					}else{
						NowFriendObj.SetActive(false);
						NowEventObj.SetActive(true);
						AfterEventObj.SetActive(false);
					}
				}else{
					NowFriendObj.SetActive(false);
					NowEventObj.SetActive(false);
					AfterEventObj.SetActive(true);
				}
			}

		}

	}
}
