/*
 * Fills the bingo rate and rank labels on the raid menu's root buttons once at Start, from
 * RaidMenuData.CheckInfoRaidResponse. Both methods look up their labels by global object name each
 * time they run. A null response is logged instead of read.
 */
using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuRootBtnInfo : MonoBehaviour
	{
		private RaidMenuData _raidmenuData;
		
		void Awake()
		{
			_raidmenuData = GameObject.Find ("RaidMenuData").GetComponent<RaidMenuData>();
		}
		
		void Start()
		{
			BingoFontUpdate();
			RankingFontUpdate();
		}
		
		// Update is called once per frame
		void Update()
		{
		}
		
		//BingoRate
		public void BingoFontUpdate()
		{
			// Objects named BINGOinfoBtn, with children BingoNowFont and PercentFont, must exist
			// in the scene.
			var _obj = GameObject.Find ("BINGOinfoBtn").gameObject;
			var _BingoNum = _obj.transform.Find( "BingoNowFont" ).GetComponent<UILabel>();
			var _percent = _obj.transform.Find( "PercentFont" ).GetComponent<UILabel>();
			
			if (_raidmenuData.CheckInfoRaidResponse == null)
			{
				GameHelper.Log( "<color=red>CheckInfoRaidResponseがNULL</color>" );
				// The bracketed hex codes are NGUI color tags: white for a missing response or any
				// rate other than 100, yellow only when the rate is exactly 100.
				_BingoNum.text = "[FFFFFF]" + 0;
				_percent.text = "[FFFFFF]" + "%";
			}
			else
			{
				long val = _raidmenuData.CheckInfoRaidResponse.BingoRate;
				if( val == 100  )
				{
					_BingoNum.text = "[FFFF00]" + val;
					_percent.text = "[FFFF00]" + "%";
				}
				else
				{
					_BingoNum.text = "[FFFFFF]" + val;
					_percent.text = "[FFFFFF]" + "%";
				}
			}
		}
		
		//Rank
		public void RankingFontUpdate()
		{
			var _obj = GameObject.Find ("RankinginfoBtn").gameObject;
			var _RankingNum = _obj.transform.Find( "NowRankingFont" ).GetComponent<UILabel>();
			
			if (_raidmenuData.CheckInfoRaidResponse == null)
			{
				// With no response, the rank label keeps whatever text it already had.
				GameHelper.Log( "CheckInfoRaidResponseがNULL" );
			}
			else
			{
				// Appending an empty string converts the rank to its text form.
				_RankingNum.text = _raidmenuData.CheckInfoRaidResponse.Rank+"";
			}
		}
	}
}
