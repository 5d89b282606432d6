using UnityEngine;

namespace Dalledex.Raid
{
	/// <summary>
	/// Two buttons on the monster-box-full warning. Each plays the click tween, then hides the
	/// mask, plays the sound, closes the WarningRaidMenuMonsterMax warning and sets the RaidMenu
	/// scene's root_id: MONSTERBOX for the monster box button, RENRAREX for the shop button.
	/// </summary>
	public class RaidMenuMaxMonsterBtn : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		[SerializeField]
		string _seName;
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
		
		// モンスターボックスクリック
		public void MonterBoxBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			// The handler is attached to onFinished, so the warning closes only after the click
			// animation completes.
			EventDelegate.Add( tweenscale.onFinished, MonterBoxBtnClick );
		}
		public void MonterBoxBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuMonsterMax", string.Empty);
			_scene.root_id = (int)SceneRaidMenu.RaidMenu_ROOT_ID.MONSTERBOX;
		}
		
		// ショップクリック
		public void ShopBtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, ShopBtnClick );
		}
		public void ShopBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.WarningDisp( false, "WarningRaidMenuMonsterMax", string.Empty);
			// The shop button differs from the monster box button only in this root id.
			_scene.root_id = (int)SceneRaidMenu.RaidMenu_ROOT_ID.RENRAREX;
		}
	}
}
