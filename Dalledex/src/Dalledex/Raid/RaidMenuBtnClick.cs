/*
 * Handles two raid menu buttons. Each *Anim method plays the shared click scale tween on this
 * object and queues the matching click method to run when the tween finishes. That click method
 * hides the mask, plays the configured sound and writes a root_id to the SceneRaidMenu on the
 * "RaidMenu" object: 4 for the ranking button and 0 for the return button.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuBtnClick : MonoBehaviour 
	{
		#region member

		private RaidMenuData _raidmenuData = null;			//!< RaidMenuDateのインスタンス
		[SerializeField] private string	_seName;			//!< タップ時のSE

		#endregion

		#region Unity Event

		private void Awake()
		{
			// Looked up once in Awake so every click handler can use it; the scene must contain an
			// object named RaidMenuData, or GetComponent is called on null and this line throws.
			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();
		}

		// Use this for initialization
		private void Start () 
		{
		}
	
		// Update is called once per frame
		private void Update () 
		{
		}

		#endregion

		#region Event

		/**
		 *	レイドシーン遷移ボタンのクリック演出
		 */
		public void RaidMenuRankingBtnClickAnim()
		{
			TweenScale tweenscale = _raidmenuData.SetBtnClickAnime(this.gameObject);
			tweenscale.ResetToBeginning();
			tweenscale.Play();

			EventDelegate.Add(tweenscale.onFinished, RaidMenuRankingBtnClick);
		}

		/**
		 *	レイドシーン遷移ボタンのクリックイベント
		 */
		public void RaidMenuRankingBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay(_seName);

			//	オイゲーにシーン遷移を指示する
			var RaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
			RaidMenu.root_id = 4;
		}

		/**
		 *	レイドメニュー画面に戻るボタンのクリック演出
		 */
		public void ReturnRaidMenuBtnClickAnim()
		{
			TweenScale tweenscale = _raidmenuData.SetBtnClickAnime(this.gameObject);
			tweenscale.ResetToBeginning();
			tweenscale.Play();

			EventDelegate.Add( tweenscale.onFinished, ReturnRaidMenuBtnClick);
		}

		/**
		 *	レイドメニューに戻るボタンのクリックイベント
		 */
		public void ReturnRaidMenuBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay(_seName);

			//	オイゲーにシーン遷移を指示する
			var RaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
			RaidMenu.root_id = 0;
		}

		#endregion
	}
}
