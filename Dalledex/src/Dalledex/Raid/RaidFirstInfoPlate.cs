/*
 * Runs the first-challenge raid plate: an icon chosen from raidStatus and a countdown of sec shown
 * as hh:mm:ss. Update sets the icon whenever RaidMenuData.RaidChallengeInfoUpdateFlag is false,
 * flipping the flag to true, and ticks RaidTimer once per accumulated second. When the count
 * reaches zero, the timer is parked at long.MinValue and the mask is cleared. The boss and
 * attack-list flags are reset, any detail monster object is destroyed, this plate's scene warning
 * is hidden and a server raid info update is requested.
 */
using UnityEngine;
using System;

namespace Dalledex.Raid
{
	public class RaidFirstInfoPlate : MonoBehaviour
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
			RestTitmer = obj.transform.FindChild("RestTitmer").GetComponent<NumberOfSprites>();
			infoLabel = obj.transform.FindChild("ReliefMark").GetComponent<UISprite>();
			smash = obj.transform.FindChild("smash").gameObject;
			getaway = obj.transform.FindChild("getaway").gameObject;
			RestTitle = obj.transform.FindChild ("RestTitle").GetComponent<UILabel> ();
		
		}

		void Start()
		{
			
		}

		UILabel RestTitle;
		UISprite infoLabel;
		void SetInfo()
		{
			// Statuses 1, 2 and 3 pick their own icon; any other value falls back to the same icon
			// as 1.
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
		}

		// Update is called once per frame
		void Update ()
		{
			// This flag is shared through RaidMenuData, and RaidInfoPlate uses it the same way; in
			// a given frame, only the first plate to run sees false and refreshes.
			if (false == _raidmenuData.RaidChallengeInfoUpdateFlag) {
				_raidmenuData.RaidChallengeInfoUpdateFlag = true;
				SetInfo();
			}
	
			//残り時間
			intervalTime += Time.deltaTime;
			if (intervalTime >= 1.0f) {
				RaidTimer ();
				intervalTime = 0.0f;
			}
		}

		public void RaidTimer(){
			
			//時刻を三角時計に適用

			if( sec == long.MinValue ){
				// long.MinValue marks a finished timer, so the end-of-timer work below runs only
				// once.
				return;
			}

			sec-- ;

			if( 0 < sec ){



				// Hours include whole days. For example, sec = 3725 shows "01:02:05" and sec =
				// 90000 shows "25:00:00". The int cast limits the usable range of sec.
				TimeSpan t = new TimeSpan(0,0,(int)sec);

				long hours = ( t.Days * 24 ) + t.Hours;
				long minutes = t.Minutes;
				long seconds = t.Seconds;

				string Sec = hours.ToString("00")+ ":" + minutes.ToString ("00") + ":" + seconds.ToString ("00");
				RestTitmer.text = Sec;
			}
			else
			{
				// タイマーを停止する
				RestTitmer.text = string.Empty;
				// Parking sec here makes every later tick return at the check above.
				sec = long.MinValue;

				_raidmenuData.SetMaskDisp(false);
				//討伐成否用フラグ
				_raidmenuData.ShowBossFlag = false;
				_raidmenuData.AttackListUpdateFlag = false;

				if( _raidmenuData.DetaileMonsterObj != null ){
					// The object is destroyed immediately with asset destruction allowed, and the
					// reference is cleared so later code does not see a destroyed object.
					GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj ,true );
					_raidmenuData.DetaileMonsterObj = null;
				}

				// 終了したことを通知する。
				SceneRaidMenu _script = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
				_script.WarningDisp( false, "WarningRaidMenuFirstChallenge", string.Empty );


				//0秒になったからサーバー更新しにいく
				_raidmenuData.OnServerRaidInfoUpdateConnector_();

			}

		}
	}
}
