/*
 * Parses a gift-receive reply. It first applies the returned tables through RequestHelper, then
 * collects the received gifts and any first-time monsters into lists, and finally calls
 * onReceiveGift with itself.
 */
using System.Collections.Generic;

namespace Dalledex.Network
{
	public class ReceiveGiftResponse {
		public ReceiveGiftResponse(ReceiveGiftListener.IEventListener listener, Dictionary<string, object> response){
			// Unlike gift and is_first_monster, the tables key is read without a ContainsKey
			// check, so it must be present in every reply.
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			// Both lists are created before parsing, so listeners get empty lists rather than null
			// when the reply leaves a key out.
			IsFirstMonster = new List<Model.Monster>();
			GetGift = new List<Model.Gift>();
			// A missing key and a non-list value both give null, which skips the loop.
			List<object> isFirstMonsterRaw = response.ContainsKey("is_first_monster") ? response["is_first_monster"] as List<object> : null;
			if( isFirstMonsterRaw != null )
			{
				for( int i = 0; i < isFirstMonsterRaw.Count; i++ ){
					IsFirstMonster.Add(createMonster(isFirstMonsterRaw[i] as Dictionary<string, object>));
				}
			}
			List<object> getGiftRaw = response.ContainsKey("gift") ? response["gift"] as List<object> : null;
			if (getGiftRaw != null )
			{
				for( int i = 0; i < getGiftRaw.Count; i++ ){
					GetGift.Add(createGift(getGiftRaw[i] as Dictionary<string, object>));
				}
			}
			
			listener.onReceiveGift(this);
		}
		
		// 受け取ったギフトと初モンスター
		public List<Model.Gift> GetGift {get;set;}
		public List<Model.Monster> IsFirstMonster {get;set;}

		// モンスター処理
		public Model.Monster createMonster(Dictionary<string, object> node)
		{
			var monster = new Model.Monster ();
			monster.parse (node);
			return monster;
		}

		// ギフト処理
		public Model.Gift createGift(Dictionary<string, object> node)
		{
			var gift = new Model.Gift ();
			gift.parse (node);
			return gift;
		}
	}
}
