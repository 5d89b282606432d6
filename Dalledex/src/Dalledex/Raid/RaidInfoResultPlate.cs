/*
 * Shows a finished raid's result plate: an icon from raidStatus and either the smash or the
 * getaway marker from RaidAliveStatus. Whenever RaidMenuData.RaidResultInfoUpdateFlag is false,
 * Update sets it to true, hides both markers and runs SetInfo.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidInfoResultPlate : MonoBehaviour
	{
		//フラグ数値
		[SerializeField]
		public long raidStatus;
		[SerializeField]
		public long RaidAliveStatus;


		//残り時間
		[SerializeField]
		public long sec = 100;


		//インターバル取得用
		private float intervalTime;					//満たすべきインターバル時間

		private GameObject obj;
		//テキスト表示
		NumberOfSprites RestTitmer;
		GameObject smash;
		GameObject getaway;

		private RaidMenuData _raidmenuData;

		// Use this for initialization
		void Awake() {

			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

			obj = base.gameObject;
			infoLabel = obj.transform.FindChild("ReliefMark").GetComponent<UISprite>();
			smash = obj.transform.FindChild("smash").gameObject;
			getaway = obj.transform.FindChild("getaway").gameObject;
		
		}

		void Start()
		{
			
		}

		UISprite infoLabel;
		void SetInfo()
		{
			switch( raidStatus ){
			case 1:
				infoLabel.spriteName = "icon_self";
				break;
			case 2:
				infoLabel.spriteName = "icon_rescue";
				break;
			case 3:
				infoLabel.spriteName = "icon_enter";
				break;
			default:
				infoLabel.spriteName = "icon_self";
				break;
			}
			
			// Status 2 shows smash and status 3 shows getaway.
			switch( RaidAliveStatus ){
			case 2:
				smash.SetActive(true);
				break;
			case 3:
				getaway.SetActive(true);
				break;
			default:
				// Setting the flag back to false makes Update retry SetInfo on the next frame,
				// every frame, until RaidAliveStatus becomes 2 or 3.
				_raidmenuData.RaidResultInfoUpdateFlag = false;
				// 予期していなかった値が渡ってきた。
				break;
			}

		}

		// Update is called once per frame
		void Update ()
		{
			if (false == _raidmenuData.RaidResultInfoUpdateFlag) {
				_raidmenuData.RaidResultInfoUpdateFlag = true;
				// Both markers are hidden first so that only the one matching the current status
				// is visible.
				getaway.SetActive(false);
				smash.SetActive(false);
				
				SetInfo();
			}
	
		}

	}
}
