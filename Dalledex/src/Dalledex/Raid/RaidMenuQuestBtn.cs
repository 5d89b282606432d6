/*
 * Same flow as the home button, except the root id recorded on the RaidMenu scene is QUEST. After
 * the click tween, it plays the sound, hides the mask and sets root_id.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuQuestBtn : MonoBehaviour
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
		
		// クエストPのクリック
		public void BtnClickAnim()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			
			EventDelegate.Add( tweenscale.onFinished, HomeBtnClick );
		}
		/// <summary>
		/// Despite its name, this handler selects the quest destination.
		/// </summary>
		public void HomeBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			_raidmenuData.SetMaskDisp(false);
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.root_id = (int)SceneRaidMenu.RaidMenu_ROOT_ID.QUEST;
		}
		//RaidMenuHomeBtnからコピペ
		
	}
}
