/*
 * Handles the first-challenge confirm button. After the click tween, it either starts the raid or,
 * when a full attack lacks tickets, replaces the dialog with a no-ticket warning. Starting the
 * raid copies the selected entry of RaidMenuData.RaidInfo into Director.GameData.RaidData, then
 * sets the RaidMenu scene's next scene name and root id.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuFirstChallengeBtnClick : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		/// <summary>
		/// 0 selects the normal attack, which skips the ticket check; any other value is treated as
		/// a full attack.
		/// </summary>
		public int AttckType;
		
		[SerializeField]
		string _seName;
		
		
		// Use this for initialization
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		// 初攻略クリック
		public void FirstBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			
			// Example: AttckType 1 with TicketNum 2 goes to NoTicket, while TicketNum 3 or more,
			// or AttckType 0 with any ticket count, goes to FirstReliefBtnClick.
			if (AttckType == 0)
			{
				EventDelegate.Add( tweenscale.onFinished, FirstReliefBtnClick );
			}
			else if(_raidmenuData.CheckInfoRaidResponse.TicketNum >= 3)
			{
				EventDelegate.Add( tweenscale.onFinished, FirstReliefBtnClick );
			}
			else
			{
				EventDelegate.Add( tweenscale.onFinished, NoTicket );
			}
		}
		
		
		/// <summary>
		/// Closes the first-challenge dialog and opens the no-ticket warning in its place; the
		/// sound plays last.
		/// </summary>
		public void NoTicket()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.AttackListUpdateFlag = false;
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuFirstChallenge", string.Empty);
			_scene.WarningDisp( true, "WarningNoTicket", string.Empty);
			_raidmenuData.SePlay( _seName );
		}
		
		public void FirstReliefBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			_raidmenuData.AttackListUpdateFlag = false;
			// SelectRaidMonster indexes RaidInfo, so it must be a valid position in that list when
			// this runs.
			int num = _raidmenuData.SelectRaidMonster;
			Director.GameData.RaidData.RaidID = _raidmenuData.RaidInfo[num].Id;
			GameHelper.Log( "<color=yellow>Select RaidID:" + Director.GameData.RaidData.RaidID + "</color>" );
			Director.GameData.RaidData.IsFirstRaid = true;
			// IsFullAttack follows the same split as FirstBtnClickAnim: false only for AttckType
			// 0.
			if (AttckType == 0)
			{
				Director.GameData.RaidData.IsFullAttack = false;
			}
			else
			{
				Director.GameData.RaidData.IsFullAttack = true;
			}
			Director.GameData.RaidData.BossName = _raidmenuData.RaidInfo[num].Name;
			Director.GameData.RaidData.BossLevel = _raidmenuData.RaidInfo[num].Level.ToString();
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuFirstChallenge", string.Empty);
			// Only the scene name and the FOREIGN root id are set on the scene component; this
			// class does not load the scene itself.
			_scene.ChangeSceneName = "SortieMenu";
			_scene.root_id = (int)SceneRaidMenu.RaidMenu_ROOT_ID.FOREIGN;
		}
	}
}
