using UnityEngine;

namespace Dalledex.Raid
{
	/// <summary>
	/// After the click tween finishes, plays the button sound, hides the mask and sets the RaidMenu
	/// scene's root_id to HOME. This class only records that choice; it changes no scene itself.
	/// </summary>
	public class RaidMenuHomeBtn : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		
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
		
		// ホームクリック
		public void BtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			
			// The handler runs from the tween's onFinished, so the home choice is recorded only
			// after the click animation ends.
			EventDelegate.Add( tweenscale.onFinished, HomeBtnClick );
		}
		public void HomeBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			_raidmenuData.SetMaskDisp(false);
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.root_id = (int)SceneRaidMenu.RaidMenu_ROOT_ID.HOME;
		}
	}
}
