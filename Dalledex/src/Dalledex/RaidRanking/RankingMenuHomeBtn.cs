/*
 * Home button of the ranking menu. A tap plays the shared bounce animation from RankingMenuData,
 * and when it finishes the sound plays, the mask is hidden and the RankingMenu scene's root_id is
 * set to 4.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.RaidRanking
{
	public class RankingMenuHomeBtn : MonoBehaviour
	{
		private RankingMenuData _rankingmenuData;
		[SerializeField] private string _seName;
		
		private void Awake() {
			// Looks up RankingMenuData by object name, so that object must be present when this
			// button wakes.
			_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
		}
		
		// Use this for initialization
		private void Start () {
		}
		
		// Update is called once per frame
		private void Update () {
		}
		
		public void BtnClickAnim() {
			TweenScale tween = _rankingmenuData.SetBtnClickAnime(gameObject);
			tween.ResetToBeginning();
			tween.Play();
			EventDelegate.Add(tween.onFinished,HomeBtnClick);
		}
		
		public void HomeBtnClick() {
			// The sound plays only after the animation has finished, not at the moment of the tap.
			_rankingmenuData.SePlay(_seName);
			_rankingmenuData.SetMaskDisp(false);
			SceneRankingMenu _RankingObj = GameObject.Find("RankingMenu").GetComponent<SceneRankingMenu>();
			
			_RankingObj.root_id = 4;
		}
	}
}
