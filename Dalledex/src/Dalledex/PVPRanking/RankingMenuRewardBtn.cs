/*
 * Reward button that opens the scene's web view after its press tween. The _btnOn flag stops
 * repeat presses from stacking tweens until the click has been handled.
 */
using UnityEngine;

namespace Dalledex.PVPRanking {
	public class RankingMenuRewardBtn : MonoBehaviour {	
		
		RankingMenuData _rankingmenuData;
		Dalledex.Webview.WindowAnimation wa;
		
		[SerializeField] string _seName;
		
		private bool _btnOn = false;
		
		void Awake () {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}
		
		public void BtnClickAnim(){
			
			// While a press is pending, further presses are ignored.
			if(_btnOn){
				return;
			}
			
			TweenScale scAnim = _rankingmenuData.SetBtnClickAnime(this.gameObject);
			scAnim.ResetToBeginning();
			scAnim.Play();
			
			EventDelegate.Add(scAnim.onFinished, BtnClick);
			_btnOn = true;
		}
		
		public void BtnClick(){
			
			// The mask raised by the tween is lowered even when the click is not armed.
			_rankingmenuData.SetMaskDisp(false);
			
			// Runs the action only for a press that BtnClickAnim armed.
			if(!_btnOn){
				return;
			}
			
			//SE
			_rankingmenuData.SePlay(_seName);

			SceneRankingMenu sce = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
						
			sce.ShowWebView_ ();

			// Disarms the button so the next press is accepted.
			_btnOn = false;
		}
		
		void Start () {
			
		}
		
		void Update () {
			
		}
	}
}
