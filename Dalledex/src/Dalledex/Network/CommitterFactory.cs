namespace Dalledex.Network
{
	/// <summary>
	/// Maps a table name from the server to a new committer for that table, and logs the name on
	/// every call. Names must match exactly, including case. A null name goes to the default
	/// branch. An unknown or null name is logged a second time and returns null, so a caller must
	/// check for null before calling commit. A new table needs its own case here, or its rows are
	/// skipped with only a log line.
	/// </summary>
	public class CommitterFactory
	{
		//#(line:90)
		public static ICommitter create(string name)
		{
			//#(line:91)	Logger.info( "[Committer] Table => " + name);
			Logger.info(("[Committer] Table => " + name));
			//#(line:93)	switch( name)
			switch (name)
			{
				//#(line:95)		case "user":
				case "user":
					//#(line:96)	return new UserCommitter();
					return (new UserCommitter());
				//#(line:99)		case "user_status":
				case "user_status":
					//#(line:100)	return new StatusCommitter();
					return (new StatusCommitter());
				//#(line:103)		case "user_raid":
				case "user_raid":
					//#(line:104)	return new RaidCommitter();
					return (new RaidCommitter());
				//#(line:107)		case "user_monster":
				case "user_monster":
					//#(line:108)	return new MonsterCommitter();
					return (new MonsterCommitter());
				//#(line:110)		case "user_party":
				case "user_party":
					//#(line:111)	return new PartyCommitter();
					return (new PartyCommitter());
				//#(line:114)		case "user_item":
				case "user_item":
					//#(line:115)	return new ItemCommitter();
					return (new ItemCommitter());
				//#(line:118)		case "user_gift_box":
				case "user_gift_box":
					//#(line:119)	return new GiftCommitter();
					return (new GiftCommitter());
				//#(line:122)		case "user_request_friend":
				case "user_request_friend":
					//#(line:123)	return new RequestFriendCommitter();
					return (new RequestFriendCommitter());
				//#(line:126)		case "user_friend":
				case "user_friend":
					//#(line:127)	return new FriendCommitter();
					return (new FriendCommitter());
				//#(line:130)		case "user_ranking":
				case "user_ranking":
					//#(line:131)	return new MyRankingCommitter();
					return (new MyRankingCommitter());
				//#(line:134)		case "user_stage_progress":
				case "user_stage_progress":
					//#(line:135)	return new StageProgressCommitter();
					return (new StageProgressCommitter());
				//#(line:138)		case "user_friend_message":
				case "user_friend_message":
					//#(line:139)	return new MessageCommitter();
					return (new MessageCommitter());
				//#(line:142)		case "user_message_box":
				case "user_message_box":
					//#(line:143)	return new MessageBoxCommitter();
					return (new MessageBoxCommitter());
				//#(line:146)		case "event_info":
				case "event_info":
					//#(line:147)	return new EventInfoCommitter();
					return (new EventInfoCommitter());
				//#(line:150)		case "gacha":
				case "gacha":
					//#(line:151)	return new GachaCommitter();
					return (new GachaCommitter());
				//#(line:154)		case "gacha_monster":
				case "gacha_monster":
					//#(line:155)	return new GachaMonsterCommitter();
					return (new GachaMonsterCommitter());
				//#(line:158)		case "shop_lineup":
				case "shop_lineup":
					//#(line:159)	return new ShopLineupCommitter();
					return (new ShopLineupCommitter());
				//#(line:162)		case "bingo_catalog":
				case "bingo_catalog":
					//#(line:163)	return new BingoCatalogCommitter();
					return (new BingoCatalogCommitter());
				//#(line:166)		case "bingo":
				case "bingo":
					//#(line:167)	return new BingoCommitter();
					return (new BingoCommitter());
				//#(line:170)		case "monster_experience":
				case "monster_experience":
					//#(line:171)	return new MonsterExperienceCommitter();
					return (new MonsterExperienceCommitter());
				//#(line:174)		case "raid_info":
				case "raid_info":
					//#(line:175)	return new RaidInfoCommitter();
					return (new RaidInfoCommitter());
				//#(line:178)		case "raid_attacker_info":
				case "raid_attacker_info":
					//#(line:179)	return new RaidAttackerInfoCommitter();
					return (new RaidAttackerInfoCommitter());
				//#(line:183)		case "ranking_info":
				case "ranking_info":
					//#(line:184)	return new RankingInfoCommitter();
					return (new RankingInfoCommitter());
				//#(line:188)		case "turn_interruption":
				case "turn_interruption":
					//#(line:189)	return new TurnInterruptionCommitter();
					return (new TurnInterruptionCommitter());
				//#(line:193)		case "update_time":
				case "update_time":
					//#(line:194)	return new UpdateTimeCommitter();
					return (new UpdateTimeCommitter());
				//#(line:197)		case "party_rank":
				case "party_rank":
					//#(line:198)	return new PartyRankCommitter();
					return (new PartyRankCommitter());
				//#(line:201)	default:
				default:
					//#(line:202)	Logger.info( "no commit table. name => " + name);
					Logger.info(("no commit table. name => " + name));
					//#(line:203)	break;
					break;
			}
			//#(line:205)	return null;
			return default(ICommitter);
		}

	}
}
