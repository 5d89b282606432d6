/*
 * Drives one button in the raid list. Start picks the owner icon from raidStatus, and the title,
 * result badge and timer text from raidAliveStatus. While raidAliveStatus is 1, Update counts sec
 * down once a second and shows it as hours, minutes and seconds; when it runs out, it asks
 * RaidMenuData to refresh raid info. After the click tween, a click requests boss data from the
 * RaidMenu scene if the raid can be challenged, or results if it was beaten or escaped; status 0
 * ignores clicks.
 */
using System;
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuRaidListBtn : MonoBehaviour
	{
		[SerializeField]
		public
		long raidStatus;
		
		[SerializeField]
		public
		long raidAliveStatus;
		
		[SerializeField]
		public
		long sec = 100L;
		
		[SerializeField]
		public
		string raidID;
		
		[SerializeField]
		string _seName;
		
		/// <summary>
		/// Time gathered since the last timer tick. It resets to 0 at each tick, so any excess over
		/// one second is dropped.
		/// </summary>
		float intervalTime;
		private GameObject obj;
		private NumberOfSprites RestTitmer;
		private GameObject smash;
		private GameObject getaway;
		
		private RaidMenuData _raidmenuData;
		
		private UISprite infoLabel;
		private UILabel RestTitle;
		
		// Use this for initialization
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
			
			obj = this.gameObject;
			RestTitmer = obj.transform.FindChild( "RestTitmer" ).GetComponent<NumberOfSprites>();
			infoLabel  = obj.transform.FindChild( "infoLabel" ).GetComponent<UISprite>();
			
			//打倒済み
			smash      = obj.transform.FindChild( "smash" ).gameObject;
			//敗退済み
			getaway    = obj.transform.FindChild( "getaway" ).gameObject;
			
			//残り時間
			RestTitle = obj.transform.FindChild( "RestTitle" ).GetComponent<UILabel>();
			
		}
		
		// Use this for initialization
		void Start()
		{
			// 1, 2 and 3 pick different icons; any other value falls back to the same icon as 1.
			switch( raidStatus )
			{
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
			
			switch( raidAliveStatus )
			{
			case 0://無敵
				RestTitle.text = "残り時間";
				break;
				
			case 1://挑戦できる
				RestTitle.text = "残り時間";
				break;
				
			case 2://倒した
				RestTitle.text = "結果";
				smash.SetActive( true );
			// Finished raids get empty timer text, and Update never ticks them because the status
			// is not 1.
			RestTitmer.text = string.Empty;
				break;
				
			case 3://逃げられた
				RestTitle.text = "結果";
				getaway.SetActive( true );
				RestTitmer.text = string.Empty;
				break;
				
			default:
				RestTitle.text = "残り時間";
				break;
			}
		}
		
		// Update is called once per frame
		void Update()
		{
			//ボタンが挑戦できる時は、１秒ごとにタイマーを減らす。
			if( raidAliveStatus == 1 )
			{
				intervalTime += Time.deltaTime;
				
				if( intervalTime >= 1.0f )
				{
					RaidTimer();
					intervalTime = 0.0f;
				}
			}
		}
		
		// レイドのクリック
		public void RaidListBtnClick()
		{
			switch( raidAliveStatus )
			{
			case 0://無敵
				         
			break;
				
			case 1://挑戦できる
				var tweenscale1 = _raidmenuData.SetBtnClickAnime( this.gameObject );
				tweenscale1.ResetToBeginning();
				tweenscale1.Play();
				EventDelegate.Add( tweenscale1.onFinished, ChallengeBtnClick );
			break;
				
			case 2://撃破済み
				var tweenscale2 = _raidmenuData.SetBtnClickAnime( this.gameObject );
				tweenscale2.ResetToBeginning();
				tweenscale2.Play();
				EventDelegate.Add( tweenscale2.onFinished, ResultBtnClick );
			break;
				
			case 3://倒せなかった
				var tweenscale3 = _raidmenuData.SetBtnClickAnime( this.gameObject );
				tweenscale3.ResetToBeginning();
				tweenscale3.Play();
				EventDelegate.Add( tweenscale3.onFinished, ResultBtnClick );
			break;
				
			default:
				
			break;
			}
		}
		
		public void ResultBtnClick()
		{
			_raidmenuData.SetMaskDisp(false);
			_raidmenuData.SePlay( _seName );
			// The list index is whatever follows the object name's first 9 characters; a name of 9
			// leading characters followed by 4 gives index 4. Int32.Parse throws if that remainder
			// is not a number.
			string name = obj.name.Substring( 9 );
			int index = Int32.Parse( name );
			_raidmenuData.SelectRaidMonster = index;
			// Unlike ChallengeBtnClick, this also stores raidID in DeleteRaidMonster before
			// requesting results.
			_raidmenuData.DeleteRaidMonster = raidID;
			
			GameHelper.Log( "Select Position"+index );
			GameHelper.Log( "raidID"+raidID );
			
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.OnServerResultConnector_();
		}
		
		/// <summary>
		/// Does not hide the mask, unlike ResultBtnClick; it only records the list index and
		/// requests boss data.
		/// </summary>
		public void ChallengeBtnClick()
		{
			_raidmenuData.SePlay( _seName );
			string name = obj.name.Substring( 9 );
			int index = Int32.Parse( name );
			_raidmenuData.SelectRaidMonster = index;
			
			var _scene = GameObject.Find ("RaidMenu").GetComponent<SceneRaidMenu>();
			_scene.OnServerBossConnector_();
		}
		
		
		public void RaidTimer()
		{
			sec -= 1;
			if( 0 < sec )
			{
				TimeSpan timeSpan = new TimeSpan( 0, 0, (int)sec );
				// Example: sec 3725 drops to 3724 and shows 01:02:04. Hours add days times 24, so
				// 90000 shows 25:00:00 instead of wrapping.
				long hour = timeSpan.Days * 24 + timeSpan.Hours;
				long minute = timeSpan.Minutes;
				long second = timeSpan.Seconds;
				string str = hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00");
				RestTitmer.text = str;
			}
			else
			{
				// At zero or below, this refresh request repeats on every later tick while
				// raidAliveStatus stays 1.
				_raidmenuData.OnServerRaidInfoUpdateConnector_();
			}
		}
	}
}
