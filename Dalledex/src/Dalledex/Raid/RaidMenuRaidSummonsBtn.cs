/*
 * Starts a boss summon. After the click tween, it plays the sound, resets
 * RaidMenuData.SelectRaidMonster to 0 and asks the RaidMenu scene to run its boss summons request.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuRaidSummonsBtn : MonoBehaviour
	{
		[SerializeField]
		string _seName;
		
		private RaidMenuData _raidmenuData;
		private GameObject obj;
		// Use this for initialization
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
			obj = this.gameObject;
		}
		
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		public void RaidListBtnClick()
		{
			var tweenscale = _raidmenuData.SetBtnClickAnime( this.gameObject );
			tweenscale.ResetToBeginning();
			tweenscale.Play();
			EventDelegate.Add( tweenscale.onFinished, ChallengeBtnClick );
		}
		
		public void ChallengeBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			// Always 0 here, whereas the raid list buttons parse the position from their object
			// name.
			_raidmenuData.SelectRaidMonster = 0;
			
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.OnServerBossSummonsConnector_();
		}
	}
}
