// Stands in for the game's server: the result codes it answers with (numbers of Dalledex.Network.ErrorCode).
namespace DalledexServer
{
	public static class ServerError
	{
		public const long None = 0, InvalidArgument = 3, InvalidParams = 4, SessionTimeOut = 6, Parse = 7, LockedPlayerId = 10, Maintenance = 11, UserNotExist = 15,
			InternalServerError = 17, CoinNotEnough = 23, GemNotEnough = 24, GearNotEnough = 25, BravoNotEnough = 26, RaidTicketNotEnough = 28,
			StaminaNotEnough = 29, StaminaAlreadyFill = 30, UserAlreadyCreated = 32, BoxNotExist = 34, MonsterNotExist = 35, MonsterLocked = 36,
			ChangePartyDuplicate = 37, ChangePartyCostOver = 38, ChangePartyMaxCountOver = 39, StrengthenMaxMaterialCountOver = 40,
			StrengthenMaterialDuplicate = 41, StrengthenMaxLv = 42, EvolveMaterialNotEnough = 43, EvolveMonsterNotExist = 44, EvolveNotMaxLevel = 45,
			SellMaxCountOver = 46, NotSameMonsterType = 47, MaxSkillUpOver = 48, HeHasBeenSelected = 50, AlreadyFriends = 51,
			OpponentFriendsFull = 52, MyFriendsFull = 53, NotBeenRequestFriend = 54, NotAFriend = 55, EmptyString = 56, BannedWord = 57,
			ShopNotExist = 59, InvalidReceipt = 60, MonsterInParty = 62, GachaNumberInvalid = 64, NotEnoughGachaMaterial = 65,
			ShakeGachaNotStarted = 66, AlreadyReceiving = 67, ShakeWithUserOncePerDay = 68, ShakeFiveTimesADay = 69, TradeSameUser = 70,
			PartyMainAllRemove = 71, PartyLeaderRemove = 72, RaidAlreadySummon = 74, RaidAlreadyDead = 75, RaidAlreadyEscape = 76,
			RaidAlreadyRequestRescue = 77, RaidNotFound = 78, TradeNotExist = 81, TradeAlready = 82, EventNotOpen = 83,
			ItemNotEnough = 87, ItemUnavailable = 88, InviteCodeInvalid = 89, NotSamePasswd = 90, ShopOverUsed = 91, NeedUpdate = 92, FriendRequestToOpponentFull = 93;
	}
}
