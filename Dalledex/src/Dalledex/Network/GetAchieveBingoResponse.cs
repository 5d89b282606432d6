/*
 * Ignores the reply's contents and instead asks RequestHelper for the achieved bingo records. It
 * collects them through the IGetBingoListener callbacks before notifying the game-side listener.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;
using Dalledex.Network.DB;

namespace Dalledex.Network
{
	public class GetAchieveBingoResponse : IGetBingoListener
	{
		private GetAchieveBingoListener.IEventListener eventListener;
		private List<Bingo> achieveBingoList = new List<Bingo>();
		public GetAchieveBingoResponse(GetAchieveBingoListener.IEventListener listener, Dictionary<string, object> response)
		{
			// Stored before the lookup starts, so it is already set even if the callback arrives
			// during getAchieveBingoDB.
			eventListener = listener;
			RequestHelper.getAchieveBingoDB(this);
		}

		public List<Bingo> AchieveBingoList
		{
			get
			{
					return achieveBingoList;
			}
		}

		public void onGetBingo(Bingo result)
		{
			achieveBingoList.Add(result);
		}

		/// <summary>
		/// Appends every bingo and then calls onGetAchieveBingo, so the listener is notified once
		/// for each list delivered.
		/// </summary>
		public void onGetBingoList (List<Bingo> result)
		{
			foreach(Bingo bingo in result){
				onGetBingo(bingo);
			}
			
			eventListener.onGetAchieveBingo(this);
		}
	}
}
