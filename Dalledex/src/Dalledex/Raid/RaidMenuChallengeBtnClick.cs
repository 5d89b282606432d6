/*
 * Drives the raid challenge buttons. Each click plays the shared scale tween, and when it finishes
 * it runs either a challenge handler or NoTicket; which one is chosen at the moment of the click.
 * The challenge handlers copy the selected boss from RaidMenuData.RaidInfo into
 * Director.GameData.RaidData, remove the detail monster object, hide the challenge warning and
 * point the SceneRaidMenu at "SortieMenu". NoTicket does the same cleanup but shows the no-ticket
 * warning and leaves the scene unchanged.
 */
using System;
using UnityEngine;
using Dalledex;

namespace Dalledex.Raid
{
	public class RaidMenuChallengeBtnClick : MonoBehaviour 
	{
		#region member

		private RaidMenuData _raidmenuData = null;			//!< RaidMenuDateのインスタンス
		/// <summary>
		/// Set per button. A value of 0 needs one ticket and clears IsFullAttack; any other value
		/// needs four tickets and sets IsFullAttack.
		/// </summary>
		public Int32	AttckType = 0;						//!< 	0:さくっとクリアモード用 　1：フルアタックモード用
		[SerializeField] private string	_seName;			//!< タップ時のSE

		#endregion

		#region Unity Event

		private void Awake()
		{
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
		 *	レイド挑戦のクリック演出（初回ボス用）
		 */
		public void FirstBtnClickAnim()
		{
			TweenScale tweenscale = _raidmenuData.SetBtnClickAnime(this.gameObject);
			tweenscale.ResetToBeginning();
			tweenscale.Play();

			// This path checks no tickets: only the IsFirstRaid flag picks between the first-raid
			// handler and NoTicket.
			if(Director.GameData.RaidData.IsFirstRaid == true)
			{
				EventDelegate.Add( tweenscale.onFinished, FirstReliefBtnClick);
			}
			else
			{
				EventDelegate.Add( tweenscale.onFinished, NoTicket);
			}

		}

		/**
		 *	レイド挑戦ボタン（初回ボス戦用）
		 */
		public void FirstReliefBtnClick()
		{
			
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay(_seName);

			//	前回選択したモンスター情報の削除
			_raidmenuData.AttackListUpdateFlag = false;
			
			// 渡すレイドデータを変数に格納
			Int32 selectmonsterID = _raidmenuData.SelectRaidMonster;
			// SelectRaidMonster is used directly as an index, so it must lie within RaidInfo or
			// this line throws.
			Director.GameData.RaidData.RaidID = _raidmenuData.RaidInfo[selectmonsterID].Id;
			GameHelper.Log("<color=yellow>Select RaidID:" + Director.GameData.RaidData.RaidID + "</color>");
			
			Director.GameData.RaidData.IsFirstRaid = true;
			
			// 「ろくに」なしフルアタック無しで遷移する場合
			if (AttckType == 0)
			{
				
				Director.GameData.RaidData.IsFullAttack = false;
			}
			// 「ろくに」を押下してフルアタックモード
			else
			{
				Director.GameData.RaidData.IsFullAttack = true;
			}
			
			// 渡すレイドモンスターボスの名称・レベルを変数に格納
			Director.GameData.RaidData.BossName = _raidmenuData.RaidInfo[selectmonsterID].Name;
			// BossName and BossLevel come from the same RaidInfo entry as RaidID, with Level
			// stored as its string form.
			Director.GameData.RaidData.BossLevel = _raidmenuData.RaidInfo[selectmonsterID].Level.ToString();
			
			//詳細モンスターの削除
			if( _raidmenuData.DetaileMonsterObj != null )
			{
				// Destroyed immediately with asset destruction allowed, then the reference is
				// cleared so the null check here and in NoTicket skips it next time.
				GameObject.DestroyImmediate(_raidmenuData.DetaileMonsterObj,true);
				_raidmenuData.DetaileMonsterObj = null;
			}

			var RaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();

			// レイド警告ウィンドウ挑戦メッセージを非表示にする
			RaidMenu.WarningDisp(false,"WarningRaidMenuChallenge",string.Empty);

			//	オイゲーにシーン遷移を指示する
			RaidMenu.ChangeSceneName = "SortieMenu";
			RaidMenu.root_id = 1;

		}
		
		
		/**
		 *	レイド挑戦のクリック演出
		 */
		public void BtnClickAnim()
		{
			TweenScale tweenscale = _raidmenuData.SetBtnClickAnime(this.gameObject);
			tweenscale.ResetToBeginning();
			tweenscale.Play();

			
			
			// Example: with TicketNum 3, AttckType 0 queues ReliefBtnClick, while AttckType 1
			// needs 4 tickets and so queues NoTicket.
			if(AttckType == 0)
			{
				//	チケットが１枚以上ある
				if(1 <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
				{
					EventDelegate.Add( tweenscale.onFinished, ReliefBtnClick);
				}
				else
				{
					EventDelegate.Add( tweenscale.onFinished, NoTicket);
				}
				
			}
			else
			{
				//	チケットが４枚以上ある
				
				if(4 <= _raidmenuData.CheckInfoRaidResponse.TicketNum)
				{
					EventDelegate.Add( tweenscale.onFinished, ReliefBtnClick);
				}
				else
				{
					EventDelegate.Add( tweenscale.onFinished, NoTicket);
				}
				
			}
			
		}
		
		/**
		 *	チケット不足時の処理
		 */
		public void NoTicket()
		{
			_raidmenuData.SetMaskDisp(false);
			
			// Clears ShowBossFlag and AttackListUpdateFlag but, unlike the challenge handlers,
			// writes nothing to RaidData.
			_raidmenuData.ShowBossFlag = false;

			//	前回選択したモンスター情報の削除
			_raidmenuData.AttackListUpdateFlag = false;

			//詳細モンスターの削除
			if( _raidmenuData.DetaileMonsterObj != null )
			{
				GameObject.DestroyImmediate(_raidmenuData.DetaileMonsterObj,true);
				_raidmenuData.DetaileMonsterObj = null;
			}
			
			var RaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
			
			//	レイド警告ウィンドウ挑戦メッセージを非表示にする
			RaidMenu.WarningDisp(false,"WarningRaidMenuChallenge",string.Empty);

			//	レイド警告ウィンドウチケット不足メッセージを表示する
			RaidMenu.WarningDisp(true,"WarningNoTicket",string.Empty);

			//	タップ時のSEを再生する
			_raidmenuData.SePlay(_seName);
			
		}
		
		/**
		 *	レイド挑戦ボタン
		 */
		public void ReliefBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay(_seName);

			//	前回選択したモンスター情報の削除
			_raidmenuData.AttackListUpdateFlag = false;

			// 渡すレイドデータを変数に格納
			Int32 selectmonsterID = _raidmenuData.SelectRaidMonster;
			Director.GameData.RaidData.RaidID = _raidmenuData.RaidInfo[selectmonsterID].Id;
			GameHelper.Log("<color=yellow>Select RaidID:" + Director.GameData.RaidData.RaidID + "</color>");

			// Unlike FirstReliefBtnClick, this marks the raid as not the first one; the rest of
			// the handover is the same.
			Director.GameData.RaidData.IsFirstRaid = false;
			
			// 「ろくに」なしフルアタック無しで遷移する場合
			if (AttckType == 0)
			{

				Director.GameData.RaidData.IsFullAttack = false;
			}
			// 「ろくに」を押下してフルアタックモード
			else
			{
				Director.GameData.RaidData.IsFullAttack = true;
			}
			
			// 渡すレイドモンスターボスの名称・レベルを変数に格納
			Director.GameData.RaidData.BossName = _raidmenuData.RaidInfo[selectmonsterID].Name;
			Director.GameData.RaidData.BossLevel = _raidmenuData.RaidInfo[selectmonsterID].Level.ToString();
			
			//詳細モンスターの削除
			if( _raidmenuData.DetaileMonsterObj != null )
			{
				GameObject.DestroyImmediate(_raidmenuData.DetaileMonsterObj,true);
				_raidmenuData.DetaileMonsterObj = null;
			}

			var RaidMenu = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
			
			// レイド警告ウィンドウ挑戦メッセージを非表示にする
			RaidMenu.WarningDisp(false,"WarningRaidMenuChallenge",string.Empty);

			//	オイゲーにシーン遷移を指示する
			RaidMenu.ChangeSceneName = "SortieMenu";
			RaidMenu.root_id = 1;

		}

		#endregion
	}
}
