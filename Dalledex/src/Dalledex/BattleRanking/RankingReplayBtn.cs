using UnityEngine;

namespace Dalledex
{
	namespace BattleRanking
	{
		/// <summary>
		/// クエーかんすウインドウの一番外のコントール.
		/// </summary>
		public class RankingReplayBtn : MonoBehaviour {
			private RankingMenuData _rankingmenuData;

			void Awake()
			{
				_rankingmenuData = GameObject.Find("RankingMenuData").GetComponent<RankingMenuData>();
			}
			/// <summary>
			/// ホームボタンのアニメを再生する
			/// </summary>
			public void BtnClickAnim()
			{
				// The tween comes from RankingMenuData; it is rewound before playing so a repeated
				// click restarts the scale from its first frame.
				TweenScale myTween = _rankingmenuData.SetBtnClickAnime(this.gameObject);
				myTween.ResetToBeginning();
				myTween.Play();
				// The handler is added on every click, so it is only run when the tween finishes,
				// after the scale animation.
				EventDelegate.Add (myTween.onFinished, HomeBtnClick);
			}

			/// <summary>
			/// ホームボタンを押した時の処理
			/// </summary>
			public void HomeBtnClick()
			{
				_rankingmenuData.SetMaskDisp(false);
				GameHelper.Log("ランキングリプレイ");
			}
			// Use this for initialization
			void Start () {
			
			}
			
			// Update is called once per frame
			void Update () {
			
			}
		}
	}
}
