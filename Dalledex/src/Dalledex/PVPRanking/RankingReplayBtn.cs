/*
 * Replay button: after the shared press tween it lowers the mask and writes a log line; no other
 * action runs.
 */
using UnityEngine;

namespace Dalledex.PVPRanking
{
	public class RankingReplayBtn : MonoBehaviour {

		RankingMenuData _rankingmenuData;

		// Use this for initialization
		void Awake () {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}

		public void BtnClickAnim(){
			TweenScale scAnim = _rankingmenuData.SetBtnClickAnime(this.gameObject);
			scAnim.ResetToBeginning();
			scAnim.Play();
			
			// The handler runs only when the tween finishes.
			EventDelegate.Add(scAnim.onFinished, HomeBtnClick);
		}
		
		public void HomeBtnClick(){
			// Lowers the mask that SetBtnClickAnime raised.
			_rankingmenuData.SetMaskDisp(false);

			GameHelper.Log ("リプレイ再生ですます");
		}
	
		void Start () {
			
		}
		
		void Update () {
			
		}
	}
}
