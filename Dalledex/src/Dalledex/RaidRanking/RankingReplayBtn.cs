/*
 * Replay button. The tap plays the shared bounce animation, and when it finishes the mask is
 * hidden and a log line is written. It sends no request and changes no ranking state.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.RaidRanking
{	
	public class RankingReplayBtn : MonoBehaviour
	{
		private RankingMenuData _rankingmenuData;
		
		private void Awake() {
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}

		public void BtnClickAnim() {
			TweenScale tween = _rankingmenuData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			EventDelegate.Add(tween.onFinished,HomeBtnClick);
		}
		
		public void HomeBtnClick() {
			// Hiding the mask here undoes the SetMaskDisp(true) done by SetBtnClickAnime.
			_rankingmenuData.SetMaskDisp(false);
			GameHelper.Log("ランキングリプレイ");
		}
		
		// Use this for initialization
		private void Start () {
		}
		
		// Update is called once per frame
		private void Update () {
		}
	}
}
