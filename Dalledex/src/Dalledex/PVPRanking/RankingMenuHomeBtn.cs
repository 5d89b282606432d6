/*
 * Home button for the ranking menu. A press plays the shared bounce tween, which raises the mask;
 * when the tween finishes, HomeBtnClick plays the sound, lowers the mask and sets the scene's
 * root_id to HOME.
 */
using UnityEngine;

namespace Dalledex.PVPRanking
{
	public class RankingMenuHomeBtn : MonoBehaviour {
		
		RankingMenuData _rankingmenuData;

		[SerializeField] string _seName;

		// Use this for initialization
		void Awake () {
			// Looks up the shared ranking data by object name.
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}
		
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}

		public void BtnClickAnim(){
			TweenScale scAnim = _rankingmenuData.SetBtnClickAnime(this.gameObject);
			scAnim.ResetToBeginning();
			scAnim.Play();
			
			// The navigation runs only after the tween finishes.
			EventDelegate.Add(scAnim.onFinished, HomeBtnClick);
		}

		public void HomeBtnClick(){

			//SE
			_rankingmenuData.SePlay(_seName);
			
			_rankingmenuData.SetMaskDisp(false);

			SceneRankingMenu sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
			sce.root_id = (int)SceneRankingMenu.Ranking_ROOT_ID.HOME;
		}
	}
}
