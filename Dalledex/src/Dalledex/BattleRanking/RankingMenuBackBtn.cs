/*
 * Handles the ranking menu's back buttons. Each ...Anim method plays the shared button tween, and
 * when the tween ends it runs the matching click method. That method plays the sound, hides the
 * mask and sets the menu's root_id: 3 from BackRaidBtnClick, 1 from BackRankingBtnClick.
 */
using UnityEngine;

namespace Dalledex.BattleRanking{
	public class RankingMenuBackBtn : MonoBehaviour {

		private RankingMenuData _rankingmenuData;
		
		[SerializeField] private string _seName;

		void Awake () {
			_rankingmenuData = GameObject.Find ("RankingMenuData").GetComponent<RankingMenuData> ();			
		}
		void Start () {
		}
		void Update () {
		}

		public void BackRaidBtnClickAnim(){
			TweenScale ts = _rankingmenuData.SetBtnClickAnime (this.gameObject);
			ts.ResetToBeginning();
			ts.Play ();
			EventDelegate.Add (ts.onFinished, new EventDelegate.Callback (BackRaidBtnClick));
		}


		public void BackRaidBtnClick(){
			_rankingmenuData.SePlay(_seName);
			_rankingmenuData.SetMaskDisp(false);
			SceneRankingMenu sce = GameObject.Find ("RankingMenu").GetComponent<SceneRankingMenu> ();
			sce.root_id = 3;
		}


		public void BackRankingBtnClickAnim(){
			TweenScale ts = _rankingmenuData.SetBtnClickAnime (this.gameObject);
			ts.ResetToBeginning();
			ts.Play ();
			EventDelegate.Add (ts.onFinished, new EventDelegate.Callback (BackRankingBtnClick));
		}
		
		public void BackRankingBtnClick(){
			_rankingmenuData.SePlay(_seName);
			_rankingmenuData.SetMaskDisp(false);
			SceneRankingMenu sce = GameObject.Find ("RankingMenu").GetComponent<SceneRankingMenu> ();
			sce.root_id = 1;

			// Going back to the ranking also destroys any detail monster object, with asset
			// destruction allowed, and clears the reference so it is not destroyed twice.
			if(_rankingmenuData.DetaileMonsterObj != null){
				DestroyImmediate(_rankingmenuData.DetaileMonsterObj ,true);
				_rankingmenuData.DetaileMonsterObj = null;
			}

		}
	}
}
