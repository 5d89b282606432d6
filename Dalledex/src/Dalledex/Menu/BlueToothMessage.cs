using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Menu
{
	/// <summary>
	/// Bluetooth link of the shake screens over the phone's radio (BluetoothPeer). A search
	/// advertises the kind and this player's info, one field a line, and lists the partners of the
	/// same kind in range. Each message is one text whose first line names it; a message that
	/// arrives sets the flag or data the screens poll and clear.
	/// </summary>
	public class BlueToothMessage : MonoBehaviour
	{
		public enum BTM_KIND
		{
			GACHA,
			TRADE,
			FRIEND,
			// The trade search advertises the monster put up for trade.
			TRADE_START = TRADE,
		}

		public class BTMMyInfo
		{
			public string userid = string.Empty;
			public string leader_model_id = string.Empty;
			public string leader_level = string.Empty;
			public string name = string.Empty;
			public string level = string.Empty;
			public string message = string.Empty;
			public string partyRank = string.Empty;
			public string loginTime = string.Empty;
		}

		private const string MsgConnect = "CONNECT";
		private const string MsgInviteFriend = "INVITE_FRIEND";
		private const string MsgInviteGacha = "INVITE_GACHA";
		private const string MsgInviteTrade = "INVITE_TRADE";
		private const string MsgRequestStartFriend = "REQUEST_START_FRIEND";
		private const string MsgRequestStartGacha = "REQUEST_START_GACHA";
		private const string MsgStartFriendEnd = "START_FRIEND_END";
		private const string MsgStartGachaEnd = "START_GACHA_END";
		private const string MsgTradeMonster = "TRADE_MONSTER";
		private const string MsgStartTradeConnect = "START_TRADE_CONNECT";
		private const string MsgStartTradeSuccess = "START_TRADE_SUCCESS";
		private const string MsgError = "ERROR";

		private BTM_KIND _kind;
		private BTMMyInfo _myInfo = new BTMMyInfo();
		private List<string> _foundAdvertised = new List<string>();

		public bool isSearchOn;
		public bool isConnect;
		public bool isConnectFriend;
		public int connectNo = -1;
		public int recvErrorCode;
		/// <summary>Partners found: [0] kind number, then userid, leader_model_id, leader_level, name, level, message, partyRank, loginTime.</summary>
		public List<string[]> foundList = new List<string[]>();
		/// <summary>Goes up whenever foundList changes.</summary>
		public int foundCount;
		/// <summary>Linked partner, laid out as a foundList entry.</summary>
		public string[] partnerData;
		public bool isInviteFriend;
		public bool isInviteGacha;
		public bool isInviteTrade;
		public bool isRecvRequestStartShakeFriend;
		public bool isRecvRequestStartShakeGacha;
		public bool isRecvStartShakeFriendEnd;
		public bool isRecvStartShakeGachaEnd;
		public bool isRecvStartTradeConnect;
		public bool isRecvStartTradeSuccess;
		public bool isSetTradeMonsterData;
		/// <summary>[1] on: the partner's monster, in ShakeTradeConnect.MakeStrMonster order.</summary>
		public string[] tradeMonsterData;
		/// <summary>[1]: the partner's user trade id.</summary>
		public string[] startTradeData;

		/// <summary>
		/// Starts a search of this kind; a null info keeps the info sent last time. Whatever the
		/// last session found or received is dropped.
		/// </summary>
		public void StartBlueTooth(BTM_KIND kind, BTMMyInfo info)
		{
			if (info != null)
			{
				_myInfo = info;
			}
			_kind = kind;
			_foundAdvertised.Clear();
			foundList.Clear();
			foundCount++;
			isConnect = isConnectFriend = false;
			connectNo = -1;
			recvErrorCode = 0;
			partnerData = tradeMonsterData = startTradeData = null;
			isInviteFriend = isInviteGacha = isInviteTrade = false;
			isRecvRequestStartShakeFriend = isRecvRequestStartShakeGacha = false;
			isRecvStartShakeFriendEnd = isRecvStartShakeGachaEnd = false;
			isRecvStartTradeConnect = isRecvStartTradeSuccess = isSetTradeMonsterData = false;
			isSearchOn = true;
			BluetoothPeer.StartSearch((int)_kind + "\n" + MyInfoText());
		}

		/// <summary>
		/// Stops searching and clears the partner's error; a link already made stays.
		/// </summary>
		public void SendStopSearch()
		{
			isSearchOn = false;
			recvErrorCode = 0;
			BluetoothPeer.StopSearch();
		}

		public void SendErrorMessage(int code)
		{
			Send(MsgError, code.ToString());
		}

		/// <summary>Links with found partner no; both sides then see isConnect and isConnectFriend.</summary>
		public void SendConnectRequestGacha(int no)
		{
			if (Link(no))
			{
				isConnectFriend = true;
				Send(MsgConnect, MyInfoText());
			}
		}

		/// <summary>Invites the linked partner no to trade.</summary>
		public void SendConnectRequestTrade(int no)
		{
			if (Link(no))
			{
				Send(MsgInviteTrade, MyInfoText());
			}
		}

		public void SendShakeFriendInvite() { Send(MsgInviteFriend, MyInfoText()); }
		public void SendShakeGachaInvite() { Send(MsgInviteGacha, MyInfoText()); }
		public void SendRequestStartShakeFriend() { Send(MsgRequestStartFriend); }
		public void SendRequestStartShakeGacha() { Send(MsgRequestStartGacha); }
		public void SendStartShakeFriendEnd() { Send(MsgStartFriendEnd); }
		public void SendStartShakeGachaEnd() { Send(MsgStartGachaEnd); }
		public void SendTradeMonsterData(string monster) { Send(MsgTradeMonster, monster); }
		public void SendStartTradeConnect() { Send(MsgStartTradeConnect); }
		public void SendStartTradeSuccess(string userTradeId) { Send(MsgStartTradeSuccess, userTradeId); }

		public void SetPartnerData(int no)
		{
			partnerData = (no >= 0 && no < foundList.Count) ? foundList[no] : null;
		}

		public void clearPartnerData()
		{
			partnerData = null;
		}

		void Update()
		{
			if (isSearchOn)
			{
				foreach (string advertised in BluetoothPeer.Found())
				{
					string[] data = advertised.Split('\n');
					if (data[0] == ((int)_kind).ToString() && FoundNo(data[1]) < 0)
					{
						_foundAdvertised.Add(advertised);
						foundList.Add(data);
						foundCount++;
					}
				}
			}
			string message;
			while (BluetoothPeer.Receive(out message))
			{
				Receive(message.Split('\n'));
			}
		}

		private void Receive(string[] data)
		{
			switch (data[0])
			{
				case MsgConnect:
					// The partner linked with us: it is found under its user id, or added.
					connectNo = FoundNo(data[1]);
					if (connectNo < 0)
					{
						_foundAdvertised.Add(string.Join("\n", data));
						foundList.Add(data);
						foundCount++;
						connectNo = foundList.Count - 1;
					}
					isConnect = isConnectFriend = true;
					break;
				case MsgInviteFriend: partnerData = data; isInviteFriend = true; break;
				case MsgInviteGacha: partnerData = data; isInviteGacha = true; break;
				case MsgInviteTrade: partnerData = data; isInviteTrade = true; break;
				case MsgRequestStartFriend: isRecvRequestStartShakeFriend = true; break;
				case MsgRequestStartGacha: isRecvRequestStartShakeGacha = true; break;
				case MsgStartFriendEnd: isRecvStartShakeFriendEnd = true; break;
				case MsgStartGachaEnd: isRecvStartShakeGachaEnd = true; break;
				case MsgTradeMonster: tradeMonsterData = data; isSetTradeMonsterData = true; break;
				case MsgStartTradeConnect: isRecvStartTradeConnect = true; break;
				case MsgStartTradeSuccess: startTradeData = data; isRecvStartTradeSuccess = true; break;
				case MsgError: recvErrorCode = int.Parse(data[1]); break;
			}
		}

		private bool Link(int no)
		{
			if (isConnect && connectNo == no)
			{
				return true;
			}
			if (no < 0 || no >= _foundAdvertised.Count || !BluetoothPeer.Connect(_foundAdvertised[no]))
			{
				return false;
			}
			connectNo = no;
			isConnect = true;
			return true;
		}

		private int FoundNo(string userid)
		{
			return foundList.FindIndex(found => found[1] == userid);
		}

		private string MyInfoText()
		{
			return string.Join("\n", new string[] { _myInfo.userid, _myInfo.leader_model_id, _myInfo.leader_level,
				_myInfo.name, _myInfo.level, _myInfo.message, _myInfo.partyRank, _myInfo.loginTime });
		}

		private void Send(params string[] fields)
		{
			BluetoothPeer.Send(string.Join("\n", fields));
		}
	}
}
