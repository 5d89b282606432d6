/*
 * Shows one of two ranking title objects, picking the current-event one when the shared
 * RankingMenuData reports an active event and the previous-event one otherwise, on the first
 * Update only.
 */
using Dalledex.Engine;
using UnityEngine;

namespace Dalledex.RaidRanking {
	/// <summary>
	/// ランキングのタイトル表記を操る
	/// </summary>
	public class RankingTitleControl : MonoBehaviour {

		// 出す表示
		[SerializeField]
		public GameObject NowEventObj;	// 現在のイベント

		[SerializeField]
		public GameObject AfterEventObj;	// 前回のイベント

		// ランキング画面で出すMenuScene21の情報を詰めたもの
		private RankingMenuData _rankingmenuData;

		// データ取得した後
		private bool updateFlag = false;

		/// <summary>
		/// The lookup runs in Awake, so the reference is ready before Start logs IsEvent.
		/// </summary>
		private void Awake() {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}

		// Use this for initialization
		void Start () {
			GameHelper.Log(_rankingmenuData.IsEvent);
		}

		// Update is called once per frame
		void Update () {
			// updateFlag makes the choice happen once, so later changes to IsEvent do not switch
			// the titles.
			if(!this.updateFlag)
            {
                this.updateFlag = true;
                // イベント開催中ならーーー
                if (_rankingmenuData.IsEvent)
                {
                    NowEventObj.SetActive(true);
                    AfterEventObj.SetActive(false);
                }
                else
                {
                    NowEventObj.SetActive(false);
                    AfterEventObj.SetActive(true);
                }
            }
		}
	}
}
