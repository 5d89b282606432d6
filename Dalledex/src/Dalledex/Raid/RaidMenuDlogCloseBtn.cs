/*
 * Closes the raid menu's confirmation dialogs. Each dialog has a pair of public methods: one plays
 * the button's click tween, and the other runs when that tween finishes. The finishing handler
 * hides the input mask, plays the sound named by _seName, clears display flags on the shared
 * RaidMenuData found in Awake, destroys the detail monster object if there is one, and hides that
 * dialog's warning on the RaidMenu scene. The first-challenge handler then asks RaidMenuData to
 * refresh raid info, and the two result handlers end by deleting the raid boss.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuDlogCloseBtn : MonoBehaviour
	{
		/// <summary>
		/// Looked up by object name in Awake, so a GameObject named RaidMenuData with this
		/// component must exist before this button wakes, or every handler fails.
		/// </summary>
		private RaidMenuData _raidmenuData;
		
		/// <summary>
		/// Name of the sound effect passed to RaidMenuData.SePlay when a dialog closes; set in the
		/// Inspector.
		/// </summary>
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
		
		// リチャレンジ確認ダイアログ
		public void ReChallengeCloseBtnClickAnim()
		{
			// The tween comes from RaidMenuData for this button. It is rewound before playing so a
			// repeated click replays the whole animation, and the close handler is attached to
			// onFinished so the dialog closes only after the animation ends.
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, ReChallengeCloseBtnClick );
		}
		/// <summary>
		/// Closes the rechallenge dialog, clearing the attack list update flag along with the boss
		/// flag.
		/// </summary>
		public void ReChallengeCloseBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.AttackListUpdateFlag = false;
			// DestroyImmediate removes the object in this frame, and the field is nulled right
			// after so later checks in this or other handlers see no detail object.
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			// The scene component is looked up by name on every call rather than cached.
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuReChallenge", string.Empty);
		}
		
		// チャレンジ確認ダイアログ
		public void ChallengeCloseBtnClickAnim()
		{
			// Same click sequence as the rechallenge button, ending in ChallengeCloseBtnClick.
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, ChallengeCloseBtnClick );
		}
		public void ChallengeCloseBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.AttackListUpdateFlag = false;
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuChallenge", string.Empty);
		}
		
		// 初挑戦確認ダイアログ
		public void FirstChallengeCloseBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, FirstChallengeCloseBtnClick );
		}
		public void FirstChallengeCloseBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.AttackListUpdateFlag = false;
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuFirstChallenge", string.Empty);
			// Runs after the warning is hidden, so the raid info refresh starts with the dialog
			// already closed.
			_raidmenuData.OnServerRaidInfoUpdateConnector_();
		}
		
		// 召喚確認ダイアログ
		public void SummonsCloseBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, SummonsCloseBtnClick );
		}
		/// <summary>
		/// Differs from the other handlers in two ways: it clears RaidChallengeInfoUpdateFlag
		/// instead of AttackListUpdateFlag, and it plays the sound before hiding the mask.
		/// </summary>
		public void SummonsCloseBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.RaidChallengeInfoUpdateFlag = false;
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuSummons", string.Empty);
		}
		
		// リザルト確認ダイアログ
		public void ResultCloseBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, ResultCloseBtnClick );
		}
		/// <summary>
		/// Clears both the raid result and attack result list flags, and after hiding the warning
		/// tells RaidMenuData to delete the raid boss.
		/// </summary>
		public void ResultCloseBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.RaidResultInfoUpdateFlag = false;
			_raidmenuData.AttackResultListUpdateFlag = false;
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuResult", string.Empty);
			_raidmenuData.DeleteRaidBoss();
		}
		
		// 次戦確認ダイアログ
		public void AfterResultCloseBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, AfterResultCloseBtnClick );
		}
		/// <summary>
		/// Same steps as ResultCloseBtnClick, but for the after-result warning.
		/// </summary>
		public void AfterResultCloseBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.ShowBossFlag = false;
			_raidmenuData.RaidResultInfoUpdateFlag = false;
			_raidmenuData.AttackResultListUpdateFlag = false;
			if (_raidmenuData.DetaileMonsterObj != null)
			{
				GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj , true );
				_raidmenuData.DetaileMonsterObj = null;
			}
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuAfterResult", string.Empty);
			_raidmenuData.DeleteRaidBoss();
		}
	}
}
