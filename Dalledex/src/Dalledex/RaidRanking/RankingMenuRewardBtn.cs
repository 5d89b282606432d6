/*
 * Reward button. A tap plays the bounce animation, and when it finishes the sound plays and the
 * RankingMenu scene opens its web view. _btnOn is set on the first tap and cleared after the web
 * view call, so extra taps during the animation are ignored.
 */
using UnityEngine;
using Dalledex.Webview;

namespace Dalledex.RaidRanking
{
	public class RankingMenuRewardBtn : MonoBehaviour
	{
		private RankingMenuData _rankingmenuData;
		private WindowAnimation wa;
		[SerializeField] private string _seName;
		
		private bool _btnOn;
		
		private void Awake() {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}
		
		public void BtnClickAnim() {
			// Ignores taps while a previous tap's animation is still pending.
			if (_btnOn == true)
				return;
			
			TweenScale tween = _rankingmenuData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			EventDelegate.Add(tween.onFinished, BtnClick);
			
			_btnOn = true;
		}
		
		public void BtnClick() {
			// The mask is hidden before the _btnOn check, so it comes off even when the handler
			// returns early.
			_rankingmenuData.SetMaskDisp(false);
			if (_btnOn == false)
				return;
			_rankingmenuData.SePlay(_seName);
			SceneRankingMenu _RankingObj = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
			_RankingObj.ShowWebView_();
			_btnOn = false;
		}
		
		// Use this for initialization
		private void Start () {
		}
		
		// Update is called once per frame
		private void Update () {
		}
	}
}
