/*
 * Runs the ongoing raid challenge plate: a raidStatus icon plus a one-second countdown of sec
 * shown as hh:mm:ss. The icon is set when the shared RaidChallengeInfoUpdateFlag is false, and the
 * flag is then set to true. When sec runs out, the timer stops at long.MinValue and the mask and
 * boss/attack flags are cleared. The cached detail monster is destroyed, the
 * "WarningRaidMenuChallenge" warning is hidden and the server raid info is refreshed.
 */
using UnityEngine;
using System;

namespace Dalledex.Raid
{
	public class RaidInfoPlate : MonoBehaviour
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
			// Values other than 1, 2 or 3 show the same icon as 1.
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
			// RaidFirstInfoPlate shares this flag, so when both plates are active, only the first
			// to update in a frame refreshes its icon.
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
				// long.MinValue means the timer has already finished, so the cleanup below never
				// repeats.
				return;
			}

			sec-- ;

			if( 0 < sec ){


				// For example, sec = 3725 gives "01:02:05"; days are folded into hours, so hours
				// can exceed 23.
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
				sec = long.MinValue;

				_raidmenuData.SetMaskDisp(false);
				//討伐成否用フラグ
				_raidmenuData.ShowBossFlag = false;
				_raidmenuData.AttackListUpdateFlag = false;

				if( _raidmenuData.DetaileMonsterObj != null ){
					// The shared reference is cleared after destroying the object, so other code
					// sees null rather than a destroyed object.
					GameObject.DestroyImmediate( _raidmenuData.DetaileMonsterObj ,true );
					_raidmenuData.DetaileMonsterObj = null;
				}

				// 終了したことを通知する。
				SceneRaidMenu _script = GameObject.Find("RaidMenu").GetComponent<SceneRaidMenu>();
				_script.WarningDisp( false, "WarningRaidMenuChallenge", string.Empty );


				//0秒になったからサーバー更新しにいく
				_raidmenuData.OnServerRaidInfoUpdateConnector_();

			}

		}
	}
}
