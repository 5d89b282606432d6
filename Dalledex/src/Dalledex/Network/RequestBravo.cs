/*
 * Fetches and assembles raid status. CheckInfoRaidRequest sends the session id and a server time
 * string. On success, CheckInfoRaidListener builds a CheckInfoRaidResponse, which parses bravo
 * logs, ticket, rate, rank and campaign fields from the reply, applies "tables", then loads
 * non-deleted RaidInfo rows from the local Database. Inside that callback it resolves the result
 * and retry bosses against the global Raid state, notifies the listener, and then resets that
 * shared Raid state.
 */
using MiniJSON;
using Dalledex.Model;
using System;
using System.Collections.Generic;
using UnityLibs;

namespace Dalledex.Network
{
	public class CheckInfoRaidListener : DefaultRequestListener
	{
		private CheckInfoRaidListener.IEventListener EventListener
		{
			get;
			set;
		}

		public CheckInfoRaidListener(CheckInfoRaidListener.IEventListener listener)
		{
			this.EventListener = listener;
		}

		public override void onSuccess(DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			CheckInfoRaidResponse response = new CheckInfoRaidResponse(this.EventListener, result);
		}

		public override void onError(UnityLibs.Network.HttpResponse response)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultHttpRequest.DefaultField errorField = new DefaultHttpRequest.DefaultField(dictionary);
			// As with the other listeners, only the error code from the parsed JSON body is
			// forwarded.
			this.EventListener.onCheckInfoRaidFailed(errorField.Code);
		}

		public interface IEventListener
		{
			void onCheckInfoRaid(CheckInfoRaidResponse response);

			void onCheckInfoRaidFailed(int errorCode);
		}
	}

	public class CheckInfoRaidRequest : ContainerHttpRequest
	{
		public CheckInfoRaidRequest(string serverTime) : base(GameConfig.Game_Server_Url + "/check_info_raid")
		{
			base.Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
			// server_time is written straight into Body, not into Data, so it sits beside
			// session_id rather than under "data".
			base.Body["server_time"] = serverTime;
			Logger.info("<color=white>CheckInfoRaidRequest:" + serverTime + "</color>");
		}

		public static void send(DefaultHttpRequest.IEventListener target, string serverTime)
		{
			CipherHttpRequest.send(new CheckInfoRaidRequest(serverTime), target);
		}
	}

	public class CheckInfoRaidResponse
	{
		public RaidInfo Result
		{
			get;
			set;
		}

		public BravoLog[] BravoLog
		{
			get;
			set;
		}

		public bool CanBravo
		{
			get;
			set;
		}

		public bool IsRequestRescue
		{
			get;
			set;
		}

		public gv.RaidEndStatus EndStatus
		{
			get;
			set;
		}

		public string RetryBossId
		{
			get;
			set;
		}

		public long TicketNum
		{
			get;
			set;
		}

		public long BingoRate
		{
			get;
			set;
		}

		public long Rank
		{
			get;
			set;
		}

		public string EventInfoURL
		{
			get;
			set;
		}

		public string CampaignInfo
		{
			get;
			set;
		}

		public DateTime CampaignLastTime
		{
			get;
			set;
		}

		public CheckInfoRaidResponse(CheckInfoRaidListener.IEventListener listener, Dictionary<string, object> response)
		{
			// Each bravo_log entry becomes one BravoLog model; an empty list gives an empty array.
			List<object> list = response["bravo_log"] as List<object>;
			this.BravoLog = new Dalledex.Model.BravoLog[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				this.BravoLog[i] = this.createBravoLog(list[i] as Dictionary<string, object>);
			}
			// A missing "can_bravo" key means false; a present value must parse as a boolean.
			this.CanBravo = (response.ContainsKey("can_bravo") && bool.Parse(response["can_bravo"].ToString()));
			// The value read here is overwritten with string.Empty below, so the final RetryBossId
			// comes only from the database match.
			this.RetryBossId = ((!response.ContainsKey("retry_boss_id")) ? string.Empty : response["retry_boss_id"].ToString());
			// long.Parse and DateTime.Parse throw if these fields are missing or not in a
			// parseable form.
			this.TicketNum = long.Parse(response["ticket_num"].ToString());
			this.BingoRate = long.Parse(response["bingo_rate"].ToString());
			this.Rank = long.Parse(response["rank"].ToString());
			this.EventInfoURL = response["event_info_url"].ToString();
			this.CampaignInfo = response["campaign_info"].ToString();
			this.CampaignLastTime = DateTime.Parse(response["campaign_last_time"].ToString());
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			// EndStatus is copied now, because the database callback resets the shared
			// Raid.EndStatus to None after the listener is called.
			this.EndStatus = UniqueComponent<gv>.Instance.Raid.EndStatus;
			this.Result = null;
			this.IsRequestRescue = false;
			this.RetryBossId = string.Empty;
			// Only rows whose delete_flag equals 0 are passed to the callback, and the listener is
			// notified from inside it, whenever it runs.
			Database.Instance.getList<RaidInfo>(delegate(List<RaidInfo> result)
			{
				foreach (RaidInfo current in result)
				{
					// "0" marks no boss. If ResultBossId is "12" and the rows have ids "7" and
					// "12", Result becomes the "12" row; if several rows matched, the last one
					// would win.
					if (UniqueComponent<gv>.Instance.Raid.ResultBossId != "0" && UniqueComponent<gv>.Instance.Raid.ResultBossId == current.Id)
					{
						this.Result = current;
					}
					// IsRequestRescue is copied from the shared state only when the retry boss is
					// found among the rows; otherwise it stays false.
					if (UniqueComponent<gv>.Instance.Raid.RetryBossId != "0" && UniqueComponent<gv>.Instance.Raid.RetryBossId == current.Id)
					{
						this.RetryBossId = current.Id;
						this.IsRequestRescue = UniqueComponent<gv>.Instance.Raid.IsRequestRescue;
					}
				}
				// The listener runs before the reset below, so while handling the callback it can
				// still read the shared Raid values.
				listener.onCheckInfoRaid(this);
				// The shared raid markers are cleared after each check, so a later check sees
				// "0"/None unless something sets them again.
				UniqueComponent<gv>.Instance.Raid.ResultBossId = "0";
				UniqueComponent<gv>.Instance.Raid.RetryBossId = "0";
				UniqueComponent<gv>.Instance.Raid.IsRequestRescue = false;
				UniqueComponent<gv>.Instance.Raid.EndStatus = gv.RaidEndStatus.None;
			}, new Column[]
			{
				new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And)
			});
		}

		public RaidInfo createRaidInfo(Dictionary<string, object> node)
		{
			RaidInfo raidInfo = new RaidInfo();
			raidInfo.parse(node);
			return raidInfo;
		}

		public Dalledex.Model.BravoLog createBravoLog(Dictionary<string, object> node)
		{
			Dalledex.Model.BravoLog bravoLog = new Dalledex.Model.BravoLog();
			bravoLog.parse(node);
			return bravoLog;
		}
	}
}
