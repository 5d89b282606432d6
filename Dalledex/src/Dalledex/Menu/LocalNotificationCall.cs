/*
 * Schedules an Android local notification for stamina recovery when the app is paused, and cancels
 * it when the app resumes or a new instance wakes. All instances share one static plugin handle.
 * NotificationMessage creates it on demand, sets the ticker, the title, an empty body and the
 * delay, then starts the service. StopService stops that service and clears the handle, so the
 * next request builds a fresh object.
 */
using System ;
using UnityEngine ;

namespace Dalledex.Menu
{
	public class LocalNotificationCall : MonoBehaviour
	{
		/// <summary>
		/// m_plugin is static, so it can still hold a service started before this instance existed;
		/// Awake stops it.
		/// </summary>
		public void Awake()
		{
			// 前回起動時のサービスを破棄する
			ResetService() ;
		}
		
		// Use this for initialization
		void Start ()
		{
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		/**
		 * API呼び出し
		 * 通知サービスを開始する
		 *   message : 通知メッセージ
		 *   sec     : 表示までのディレイ(秒)
		 */
		public static void NotificationMessage( string message, float sec )
		{
			if (m_plugin == null)
			{
				m_plugin = new AndroidJavaObject("info.mongeki.notify.Notify");
			}
			
			m_plugin.Call( "setTicker", message );
			m_plugin.Call( "setContentTitle", message );
			m_plugin.Call( "setContentText", "" );
			m_plugin.Call( "setDelaySecond", sec );
			
			m_plugin.Call("startService") ;
		}
		
		private void ResetService()
		{
			if(m_plugin != null)
			{
				StopService() ;
			}
		}
		
		private void OnApplicationPause(bool pauseStatus)
		{
			if ( pauseStatus )
			{
				if ( Director.GameData.StaminaNotify )
				{
					GameHelper.Log( "applicationWillResignActive or onPause" );
					if ( Director.IsLoggedIn )
					{
						gv.User user = UniqueComponent<gv>.Instance.My;
						// Remaining time is RecoveryTime minus UTC shifted forward nine hours. For
						// example, a recovery 20 minutes past that shifted time gives delaySec
						// 1200, which passes the 300-second check below.
						TimeSpan timer = user.RecoveryTime - System.DateTime.UtcNow.AddHours(9);
						int delaySec = (int)timer.TotalSeconds;
						GameHelper.Log("Notification time = " + delaySec + " second(s).");
						// 5分未満の場合は通知しない
						if ( delaySec >= 300 )
						{
							// スタミナ回復通知
							NotificationMessage( GameData.GetLocalizedText( "UI_Notify", "UI_Notify_StaminaUpdate" ), delaySec );
						}
					}
				}
			}
			else
			{
				GameHelper.Log( "applicationDidBecomeActive or onResume" );
				// 通知への対応として古い通知サービスを破棄する
				StopService();
			}
		}
		
		/**
		 * 通知サービスを中止する
		 */
		private void StopService()
		{
			if(m_plugin != null)
			{
				m_plugin.Call("stopService") ;
				m_plugin = null;
			}
		}
		
		// サービスのプラグイン
		static private AndroidJavaObject m_plugin = null ;
	}
}
