/*
 * Back buttons for the ranking screens. Each Anim method plays the shared button tween; when the
 * tween ends, the matching handler plays the sound, hides the mask and sets
 * SceneRankingMenu.root_id to RAID or RANKING.
 */
using UnityEngine;

namespace Dalledex.PVPRanking
{
	public class RankingMenuBackBtn : MonoBehaviour {
		private RankingMenuData _rankingmenuData;
		[SerializeField] private string _seName;

		private void Awake() {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData> ();
		}

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		/**
		 * ◀前へボタン
		 */
		public void BackRaidBtnClickAnim() {
			// タップしたアニメーションを始める
			var tween = _rankingmenuData.SetBtnClickAnime (gameObject);
			tween.ResetToBeginning ();
			tween.Play ();
			
			// アニメーションが終わったらイベントを受ける処理を追加する
			EventDelegate.Add (tween.onFinished, BackRaidBtnClick);
		}

		public void BackRaidBtnClick() {
			_rankingmenuData.SePlay (_seName);
			_rankingmenuData.SetMaskDisp (false);
			var sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
			sce.root_id = (int)SceneRankingMenu.Ranking_ROOT_ID.RAID;
		}

		/**
		 * ◀前へボタン
		 */
		public void BackRankingBtnClickAnim() {
			// タップしたアニメーションを始める
			var tween = _rankingmenuData.SetBtnClickAnime (gameObject);
			tween.ResetToBeginning ();
			tween.Play ();
			
			// アニメーションが終わったらイベントを受ける処理を追加する
			EventDelegate.Add (tween.onFinished, BackRankingBtnClick);
		}

		public void BackRankingBtnClick() {
			_rankingmenuData.SePlay (_seName);
			_rankingmenuData.SetMaskDisp (false);
			var sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
			sce.root_id = (int)SceneRankingMenu.Ranking_ROOT_ID.RANKING;
			// Going back to the list also destroys the detail monster object at once, even if it
			// is an asset, and clears the reference so a repeat call skips this.
			if(_rankingmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate(_rankingmenuData.DetaileMonsterObj, true);
				_rankingmenuData.DetaileMonsterObj = null;
			}
		}

	}
}
