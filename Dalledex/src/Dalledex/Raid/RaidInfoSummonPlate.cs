/*
 * Displays sec as hh:mm:ss in the RestTitmer sprite number every frame. sec is never changed here,
 * so the shown time changes only when other code or the inspector changes sec.
 */
using UnityEngine;
using System;

namespace Dalledex.Raid
{
	public class RaidInfoSummonPlate : MonoBehaviour
	{

		NumberOfSprites RestTitmer;

		private RaidMenuData _raidmenuData;
		private GameObject obj;

		//残り時間
		[SerializeField]
		public long sec = 100;

		// Use this for initialization
		void Awake() {

			_raidmenuData = GameObject.Find("RaidMenuData").GetComponent<RaidMenuData>();

			obj = base.gameObject;
			RestTitmer = obj.transform.FindChild("RestTitmer").GetComponent<NumberOfSprites>();
		}

		void Start()
		{
		
		}
		
		// Update is called once per frame
		void Update ()
		{
			// 残り時間の表示処理
			TimeSpan t = new TimeSpan(0,0,(int)sec);
			long hours = ( t.Days * 24 ) + t.Hours;
			long minutes = t.Minutes;
			long seconds = t.Seconds;
			
			string Sec = hours.ToString("00")+ ":" + minutes.ToString ("00") + ":" + seconds.ToString ("00");
			RestTitmer.text = Sec;
			RestTitmer.text = Sec;
		}

	}
}
