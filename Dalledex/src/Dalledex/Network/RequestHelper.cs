/*
 * Static facade between game screens, the local database and the server API. Table maintenance
 * methods create or drop one table per model, and updateTables hands lists of rows received from
 * the server to a committer chosen by table name. API wrappers wrap the caller's listener in the
 * request-specific listener type and pass their arguments on to that request's send method. Local
 * query methods build a sequence of Column conditions, where the first carries ConjuctionType.NONE
 * and later ones And or Or, and pass a callback to Database.Instance.get or getList. That callback
 * forwards the result to the listener, sometimes after sorting it or writing changed flags back to
 * the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityLibs;
using MiniJSON;
using Dalledex.Network.DB;
using Dalledex.Model;

namespace Dalledex.Network
{
	/// <summary>
	/// Every member is static and the class keeps no fields, so all shared state lives in
	/// Database.Instance and in whatever the committers write.
	/// </summary>
	public class RequestHelper
	{
		#region "Database"
		// テーブルをリセットする
		public static void resetTable()
		{
			// Drops a model's table only when it exists, so resetTable does not try to drop a
			// table that was never created.
			Action<IModel> resetTableAction = delegate(IModel model)
			{
				if (Database.Instance.exists(model.TableName)) {
					Database.Instance.drop(model.TableName);
				}
			};
			// Each model is instantiated only to read its TableName; the same 23 models appear in
			// createDefaultTable, so a new model has to be added to both lists to be reset and
			// created.
			resetTableAction(new UpdateTime());
			resetTableAction(new Monster());
			resetTableAction(new Party());
			resetTableAction(new PartyRank());
			resetTableAction(new Item());
			resetTableAction(new Gift());
			resetTableAction(new RequestFriend());
			resetTableAction(new Friend());
			resetTableAction(new MyRanking());
			resetTableAction(new StageProgress());
			resetTableAction(new FriendMessage());
			resetTableAction(new MessageBox());
			resetTableAction(new EventInfo());
			resetTableAction(new GachaInfo());
			resetTableAction(new GachaMonster());
			resetTableAction(new ShopLineup());
			resetTableAction(new BingoCatalog());
			resetTableAction(new Bingo());
			resetTableAction(new MonsterExperience());
			resetTableAction(new RaidInfo());
			resetTableAction(new RaidAttackerInfo());
			resetTableAction(new RankingInfo());
			resetTableAction(new TurnInterruption());

			// Logged once, after every drop above has been issued.
			Logger.info("<color=green>resetTable.</color>");
		}
		// デフォルトのテーブルを作る
		public static void createDefaultTable()
		{
			// Creates the table from the model's Schemas only when it is missing, so an existing
			// table and its rows are left as they are and a changed schema is not applied to it
			// here.
			Action<IModel> createDefaultAction = delegate(IModel model)
			{
				if (!Database.Instance.exists(model.TableName)) {
					Database.Instance.create(model.TableName, model.Schemas.ToArray());
				}
			};
			createDefaultAction(new UpdateTime());
			createDefaultAction(new Monster());
			createDefaultAction(new Party());
			createDefaultAction(new PartyRank());
			createDefaultAction(new Item());
			createDefaultAction(new Gift());
			createDefaultAction(new RequestFriend());
			createDefaultAction(new Friend());
			createDefaultAction(new MyRanking());
			createDefaultAction(new StageProgress());
			createDefaultAction(new FriendMessage());
			createDefaultAction(new MessageBox());
			createDefaultAction(new EventInfo());
			createDefaultAction(new GachaInfo());
			createDefaultAction(new GachaMonster());
			createDefaultAction(new ShopLineup());
			createDefaultAction(new BingoCatalog());
			createDefaultAction(new Bingo());
			createDefaultAction(new MonsterExperience());
			createDefaultAction(new RaidInfo());
			createDefaultAction(new RaidAttackerInfo());
			createDefaultAction(new RankingInfo());
			createDefaultAction(new TurnInterruption());

			Logger.info("<color=green>createDefaultTable.</color>");
		}
		/// <summary>
		/// Pairs a table name with its rows; the as cast leaves Data null when the value is
		/// anything other than a List&lt;object&gt;, which updateTables then treats the same as an
		/// empty table.
		/// </summary>
		private class Table
		{
			public Table(KeyValuePair<string, object> entry)
			{
				this.Name = entry.Key;
				this.Data = entry.Value as List<object>;
			}

			public string Name { get; set; }
			public List<object> Data { get; set;}
		}
		/// <summary>
		/// For each entry it skips a null value, skips a value that is not a non-empty list, and
		/// otherwise commits the rows through the committer for that key. For example, a key mapped
		/// to a list of three row dictionaries is committed with three rows, while a key mapped to
		/// an empty list is only logged as data.Count = 0.
		/// </summary>
		public static void updateTables(Dictionary<string, object> tables)
		{
			foreach (var item in tables)
			{
				if (item.Value == null) {
					Logger.info(item.Key + " is null");
					continue;
				}
				// GetType is safe to call here only because null values were skipped just above.
				Logger.info(item.Key + " Types : " + item.Value.GetType().ToString());
				var table = new RequestHelper.Table(item);
				if (table.Data == null || table.Data.Count == 0) {
					Logger.info(item.Key + " data.Count = 0");
					continue;
				}
				Logger.info(item.Key + " data.Count = " + table.Data.Count);
				// The factory may return null for a name it does not handle; such tables are
				// skipped without an error.
				var committer = CommitterFactory.create(table.Name);
				if (committer != null) {
					committer.commit(table.Data);
				}
			}
		}
		#endregion

		#region "Start"
		// ログイン(api_name = login_api)
		public static void login(LoginListener.IEventListener listener)
		{
			// Ensures the UpdateTime table exists before it is read, so the lookup below has a
			// table to query even if createDefaultTable has not run yet.
			UpdateTime updateTime = new UpdateTime();
			if (!Database.Instance.exists(updateTime.TableName)) {
				Database.Instance.create(updateTime.TableName, updateTime.Schemas.ToArray());
			}
			// Looks up the UpdateTime row named server_time and sends its Time with the login
			// request; when no row is found, an empty string is sent instead.
			Database.Instance.get<UpdateTime>((UpdateTime result) =>
			{
				LoginRequest.send(new LoginListener(listener), result != null ? result.Time : string.Empty);
			}, new Column("name", "server_time", Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
		}
		// 起動処理(api_name = launch_api)
		public static void launch(LaunchListener.IEventListener listener)
		{
			// Launch needs no stored state, so the request is sent directly.
			LaunchRequest.send(new LaunchListener(listener));
		}
		// キープアライブ
		public static void keepAlive(KeepAliveListener.IEventListener listener)
		{
			// Uses the same server_time lookup as login but does not create the UpdateTime table
			// first, so it relies on login or createDefaultTable having created it.
			Database.Instance.get<UpdateTime>((UpdateTime result) =>
			{
				KeepAliveRequest.send(new KeepAliveListener(listener), result != null ? result.Time : string.Empty);
			}, new Column("name", "server_time", Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
		}
		#endregion

		#region "Mission"
		// ミッションの中断を取得(api_name = LoadMissionInterruption_api)
		public static void loadMissionInterruption(LoadMissionInterruptionListener.IEventListener listener)
		{
			// Like the other one-line wrappers, it only wraps the listener and sends; any database
			// update from the response happens outside this class.
			LoadMissionInterruptionRequest.send(new LoadMissionInterruptionListener(listener));
		}
		#endregion

		#region "Action"
		// 仲間承認(api_name = AcceptRequestFriend_api)
		public static void acceptRequestFriend(AcceptRequestFriendListener.IEventListener listener, Int64 userId)
		{
			// The friend's user id is passed as an Int64, while cancelRequestFriend and
			// deniedRequestFriend below take lists of string ids.
			AcceptRequestFriendRequest.send(new AcceptRequestFriendListener(listener), userId);
		}
		// ギアを交換する
		public static void exchangeGear(ExchangeGearListener.IEventListener listener, string masterId)
		{
			// masterId is passed through unchanged to identify the exchange entry.
			ExchangeGearRequest.send(new ExchangeGearListener(listener), masterId);
		}
		// ジェムを他の通貨と交換する
		public static void exchangeGem(ExchangeGemListener.IEventListener listener, string masterId)
		{
			ExchangeGemRequest.send(new ExchangeGemListener(listener), masterId);
		}
		// ジェムを購入する
		public static void buyGem(BuyGemListener.IEventListener listener, string masterId, string purchase_info, string signature)
		{
			// The purchase_info and signature strings are forwarded exactly as given, together
			// with the master id of the product.
			BuyGemRequest.send(new BuyGemListener(listener), masterId, purchase_info, signature);
		}
		// 申請中断(api_name = CancelRequestFriend_api)
		public static void cancelRequestFriend(CancelRequestFriendListener.IEventListener listener, List<string> userId)
		{
			// Takes a list of user ids, so several pending requests can be cancelled in one call.
			CancelRequestFriendRequest.send(new CancelRequestFriendListener(listener), userId);
		}
		// コメント変更(api_name = ChangeComment_api)
		public static void changeComment(ChangeCommentListener.IEventListener listener, string message)
		{
			ChangeCommentRequest.send(new ChangeCommentListener(listener), message);
		}
		// 名前変更(api_name = ChangeName_api)
		public static void changeName(ChangeNameListener.IEventListener listener, string name)
		{
			ChangeNameRequest.send(new ChangeNameListener(listener), name);
		}
		// ミッション継続
		public static void continueMission(ContinueMissionListener.IEventListener listener)
		{
			ContinueMissionRequest.send(new ContinueMissionListener(listener));
		}
		// 引き継ぎID、パスワード登録(api_name = InputTakeover_api)
		public static void inputTakeover(InputTakeoverListener.IEventListener listener, string takeoverId, string password)
		{
			// The takeover id and password are sent as given; this method does not validate them.
			InputTakeoverRequest.send(new InputTakeoverListener(listener), takeoverId, password);
		}
		// 申請を拒否(api_name = DeniedRequestFriend_api)
		public static void deniedRequestFriend(DeniedRequestFriendListener.IEventListener listener, List<string> userId)
		{
			DeniedRequestFriendRequest.send(new DeniedRequestFriendListener(listener), userId);
		}
		// ガチャ(api_name = DrawGacha_api)
		public static void drawGacha(DrawGachaListener.IEventListener listener, gv.GachaType type)
		{
			// Only the gacha type is sent; the draw result reaches the caller through the wrapped
			// listener.
			DrawGachaRequest.send(new DrawGachaListener(listener), type);
		}
		// シェイク開始(api_name = StartShakeGacha_api)
		public static void startShakeGacha(StartShakeGachaListener.IEventListener listener, string userId)
		{
			// The shake flow uses two requests: this one starts the shake and drawShakeGacha
			// performs the draw.
			StartShakeGachaRequest.send(new StartShakeGachaListener(listener), userId);
		}
		// シェイクガチャ(api_name = DrawShakeGacha_api)
		public static void drawShakeGacha(DrawShakeGachaListener.IEventListener listener, string userId)
		{
			DrawShakeGachaRequest.send(new DrawShakeGachaListener(listener), userId);
		}
		// シェイク開始(api_name = StartShakeFriend_api)
		public static void startShakeFriend(StartShakeFriendListener.IEventListener listener, string userId)
		{
			StartShakeFriendRequest.send(new StartShakeFriendListener(listener), userId);
		}
		// シェイク友達獲得(api_name = ShakeFriend_api)
		public static void shakeFriend(ShakeFriendListener.IEventListener listener, string userId)
		{
			ShakeFriendRequest.send(new ShakeFriendListener(listener), userId);
		}
		// ミッション終了(api_name = EndMission_api)
		public static void endMission(EndMissionListener.IEventListener listener, EndMissionRequest.Result result, List<EndMissionRequest.Wave> wave, List<EndMissionRequest.Item> item, List<EndMissionRequest.KillEnemy> killEnemy)
		{
			// The mission result, waves, items and killed enemies are forwarded in that order,
			// matching the order of the send parameters.
			EndMissionRequest.send(new EndMissionListener(listener), result, wave, item, killEnemy);
		}
		// 助っ人再取得(api_name = GetAssistant_api)
		public static void getAssistant(GetAssistantListener.IEventListener listener)
		{
			GetAssistantRequest.send(new GetAssistantListener(listener));
		}
		// ペイロードの取得(api_name = GetDeveloperPayload_api)
		public static void getDeveloperPayload(GetDeveloperPayloadListener.IEventListener listener, string productId)
		{
			GetDeveloperPayloadRequest.send(new GetDeveloperPayloadListener(listener), productId);
		}
		// モンスター図鑑データ獲得(api_name = GetMonsterLibrary_api)
		public static void getMonsterLibrary(GetMonsterLibraryListener.IEventListener listener, Int64 index, Int64 count)
		{
			// index and count select a slice of the library, passed unchanged to the request.
			GetMonsterLibraryRequest.send(new GetMonsterLibraryListener(listener), index, count);
		}
		// モンスター簡易図鑑データ獲得(api_name = QuickMonsterLibrary_api)
		public static void quickMonsterLibrary(QuickMonsterLibraryListener.IEventListener listener, Int64 index, Int64 count)
		{
			QuickMonsterLibraryRequest.send(new QuickMonsterLibraryListener(listener), index, count);
		}
		// ギフト受け取り(api_name = ReceiveGift_api)
		public static void receiveGift(ReceiveGiftListener.IEventListener listener, List<Int64> ids)
		{
			// Takes the list of gift ids to receive in one request.
			ReceiveGiftRequest.send(new ReceiveGiftListener(listener), ids);
		}
		// メッセージボックス受け取り(api_name = ReceiveMessage_api)
		public static void receiveMessage(ReceiveMessageListener.IEventListener listener)
		{
			ReceiveMessageRequest.send(new ReceiveMessageListener(listener));
		}
		// 仲間拒否(api_name = RejectFriend_api)
		public static void rejectFriend(RejectFriendListener.IEventListener listener, Int64 userId)
		{
			RejectFriendRequest.send(new RejectFriendListener(listener), userId);
		}
		// 仲間申請
		public static void requestFriend(RequestFriendListener.IEventListener listener, Int64 userId)
		{
			RequestFriendRequest.send(new RequestFriendListener(listener), userId);
		}
		// リプレイデータ保存(api_name = SaveReplay_api)
		public static void saveReplay(SaveReplayListener.IEventListener listener)
		{
			SaveReplayRequest.send(new SaveReplayListener(listener));
		}
		// 引き継ぎ(api_name = Takeover_api)
		public static void takeover(TakeoverListener.IEventListener listener, string password1 = "", string password2 = "")
		{
			// Both passwords default to empty strings when the caller omits them.
			TakeoverRequest.send(new TakeoverListener(listener), password1, password2);
		}
		// 友達検索(api_name = SearchFriend_api)
		public static void searchFriend(SearchFriendListener.IEventListener listener, string friendId)
		{
			SearchFriendRequest.send(new SearchFriendListener(listener), friendId);
		}
		// 仲間へのメッセージ送信(api_name = SendFriendMessage_api)
		public static void sendFriendMessage(SendFriendMessageListener.IEventListener listener, Int64 userId, string message)
		{
			SendFriendMessageRequest.send(new SendFriendMessageListener(listener), userId, message);
		}
		// ミッション開始(api_name = StartMission_api)
		public static void startMission(StartMissionListener.IEventListener listener, string areaId, string stageId, Int64 Difficulty, Int64 partyNo, string FriendId)
		{
			// The arguments are forwarded in the same order; partyNo selects the party and
			// FriendId the helper.
			StartMissionRequest.send(new StartMissionListener(listener), areaId, stageId, Difficulty, partyNo, FriendId);
		}
		// スキル合体(api_name = StrengthenSkill_api)
		public static void strengthenSkill(StrengthenSkillListener.IEventListener listener, Monster baseMonster, 
			List<Monster> materialMonsters)
		{
			// The base monster and the material monsters are passed as model objects; the request
			// decides which of their fields are sent.
			StrengthenSkillRequest.send(new StrengthenSkillListener(listener), baseMonster, materialMonsters);
		}
		// 譲渡開始(api_name = StartTrade_api)
		public static void startTrade(StartTradeListener.IEventListener listener, string userMonsterId, string tradeUserId)
		{
			StartTradeRequest.send(new StartTradeListener(listener), userMonsterId, tradeUserId);
		}
		// 譲渡受取(api_name = EndTrade_api)
		public static void endTrade(EndTradeListener.IEventListener listener, string userTradeId, string tradeUserId)
		{
			EndTradeRequest.send(new EndTradeListener(listener), userTradeId, tradeUserId);
		}
		// チュートリアル(api_name = Tutorial_api)
		public static void tutorial(TutorialListener.IEventListener listener, Int64 flagNo)
		{
			TutorialRequest.send(new TutorialListener(listener), flagNo);
		}
		// キャラクター作成(api_name = CreateCharacter_api)
		public static void createCharacter(CreateCharacterListener.IEventListener listener, string name)
		{
			CreateCharacterRequest.send(new CreateCharacterListener(listener), name);
		}
		// モンスターフラグ変更(api_name = ChangeMonsterFlag_api)
		public static void changeMonsterFlag(ChangeMonsterFlagListener.IEventListener listener, List<Monster> monsters, gv.MonsterFlag flag)
		{
			// The same flag value is applied to every monster in the list by a single request.
			ChangeMonsterFlagRequest.send(new ChangeMonsterFlagListener(listener), monsters, flag);
		}
		// レイドボス召喚
		public static void summonRaid(SummonRaidListener.IEventListener listener)
		{
			SummonRaidRequest.send(new SummonRaidListener(listener));
		}
		// レイド開始(api_name = StartRaid_api)
		public static void startRaid(StartRaidListener.IEventListener listener, string bossId, gv.RaidAttackType attackType, Int64 partyNo, string friendId)
		{
			// Same order as startMission: boss, attack type, party number, then helper id.
			StartRaidRequest.send(new StartRaidListener(listener), bossId, attackType, partyNo, friendId);
		}
		// レイド終了(api_name = EndRaid_api)
		public static void endRaid(EndRaidListener.IEventListener listener, string bossId, Int64 damage, 
			EndRaidRequest.Result result, List<EndRaidRequest.Wave> wave, 
			List<EndRaidRequest.Item> item, List<EndRaidRequest.KillEnemy> killEnemy)
		{
			// Damage is sent alongside the battle result, waves, items and killed enemies, so a
			// raid end reports both the damage dealt and the mission outcome.
			EndRaidRequest.send(new EndRaidListener(listener), bossId, damage, result, wave, item, killEnemy);
		}
		// 自分のランキングデータ取得 (api_name = None)
		public static void getMyRanking(IGetMyRankingListener listener, gv.RankingType type, string rankingId)
		{
			// Reads the row matching all three conditions: the ranking type cast to Int64 and
			// turned into a string, the ranking id, and delete_flag 0. The result is passed to the
			// listener without a null check.
			Database.Instance.get<MyRanking>((result) => {
				listener.onGetMyRanking(result);
			},
			new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
			new Column("ranking_id", rankingId, Column.ConditionType.EQUAL, Column.ConjuctionType.And),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// 自分の全てランキングデータ取得 (api_name = None)
		public static void getMyRankingList(IGetMyRankingListener listener)
		{
			// The two-argument Column form is used here as the single condition, so it carries no
			// conjunction with a previous column.
			Database.Instance.getList<MyRanking>((result) => {
				listener.onGetMyRankingList(result);
			},
			new Column("delete_flag", 0));
		}
		// バトルランキングデータ取得 (api_name = None)
		public static void getBattleRankingList(IGetBattleRankingListener listener)
		{
			// Returns every non-deleted RankingInfo row unsorted.
			Database.Instance.getList<RankingInfo>((result) => {
				listener.onGetBattleRankingList(result);
			},
			new Column("delete_flag", 0));
		}
		// ランキング取得(api_name = GetRanking_api)
		public static void getRanking(GetRankingListener.IEventListener listener, gv.RankingType type, 
			int index, int count, gv.RankingSearchType searchType, gv.RankingRangeType rangeType)
		{
			// Paging and search options are forwarded unchanged to the ranking request.
			GetRankingRequest.send(new GetRankingListener(listener), type, index, count, searchType, rangeType);
		}
		// 救助者取得(api_name = GetRescuer_api)
		public static void getRescuer(GetRescuerListener.IEventListener listener)
		{
			GetRescuerRequest.send(new GetRescuerListener(listener));
		}
		// 救助要請(api_name = RequestRescue_api)
		public static void requestRescue(RequestRescueListener.IEventListener listener, List<Dalledex.Model.OtherUser> rescuers)
		{
			RequestRescueRequest.send(new RequestRescueListener(listener), rescuers);
		}
		// 定期レイド情報取得(api_name = CheckInfoRaid_api)
		public static void checkInfoRaid(CheckInfoRaidListener.IEventListener listener)
		{
			Database.Instance.get<UpdateTime>((UpdateTime result) =>
			{
				// Uses the separate raid_server_time row, so the raid check keeps its own
				// timestamp apart from the server_time used by login and keepAlive.
				CheckInfoRaidRequest.send(new CheckInfoRaidListener(listener), result != null ? result.Time : string.Empty);
			}, new Column("name", "raid_server_time", Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
		}
		// ブラボー送信(api_name = PushBravo_api)
		public static void pushBravo(PushBravoListener.IEventListener listener)
		{
			PushBravoRequest.send(new PushBravoListener(listener));
		}
		#endregion

		#region "Monster"
		// モンスター取得
		public static void getMonster(IGetMonsterListener listener, string userMonsterId)
		{
			// Finds one monster by its user monster id among rows not marked deleted.
			Database.Instance.get<Monster>((result) => {
				listener.onGetMonster(result);
			},
			new Column("id", userMonsterId),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// モンスター一覧取得
		public static void getMonsterListAndRsertNewFlag(IGetMonsterListListener listener, List<string> userMonsterIds)
		{
			// Same as getMonsterList with the id list but with resetNewFlag set to true.
			getMonsterList(listener, userMonsterIds, true);
		}
		public static void getMonsterList(IGetMonsterListListener listener, List<string> userMonsterIds, Boolean resetNewFlag = false)
		{
			// Builds delete_flag = 0 followed by one id condition per requested id, joined by And
			// for the first id and Or for the rest. For ids x, y and z the sequence is
			// delete_flag=0 And id=x Or id=y Or id=z. With an empty list only the delete_flag
			// condition is passed.
			int len = userMonsterIds.Count;
			Column[] columns = new Column[len + 1];
			columns[0] = new Column("delete_flag", 0);
			for (int i = 0; i < len; i++) {
				columns[i + 1] = new Column("id", userMonsterIds[i], Column.ConditionType.EQUAL, (i == 0 ? Column.ConjuctionType.And : Column.ConjuctionType.Or));
			}
			Database.Instance.getList<Monster>((List<Monster> result) =>
			{
				// For each monster flagged new, it stores IsNew false in the database and then
				// sets the in-memory flag back to true. The listener still sees which monsters
				// were new on this read, while later queries return them as not new.
				if (resetNewFlag) {
					// NEWの解除
					foreach (var monster in result) {
						if (monster.IsNew) {
							monster.IsNew = false;
							Database.Instance.replace(monster.TableName, monster.serialize().ToArray());
							monster.IsNew = true;
						}
					}
				}
				listener.onGetMonsterList(result);
			}, columns);
		}
		public static void getMonsterListAndRsertNewFlag(IGetMonsterListListener listener)
		{
			// Same as the unfiltered getMonsterList with resetNewFlag set to true.
			getMonsterList(listener, true);
		}
		public static void getMonsterList(IGetMonsterListListener listener, Boolean resetNewFlag = false)
		{
			// Reads every non-deleted monster and applies the same persist-then-restore handling
			// of IsNew as the id-filtered overload.
			Database.Instance.getList<Monster>((List<Monster> result) =>
			{
				if (resetNewFlag) {
					// NEWの解除
					foreach (var monster in result) {
						if (monster.IsNew) {
							monster.IsNew = false;
							Database.Instance.replace(monster.TableName, monster.serialize().ToArray());
							monster.IsNew = true;
						}
					}
				}
				listener.onGetMonsterList(result);
			},
			new Column("delete_flag", 0));
		}
		// モンスター一覧取得
		public static void getMonsterList(IGetMonsterListListener listener, List<Party> party)
		{
			// Builds the id conditions from each party slot's UserMonsterId in the same way as the
			// id-list overload. It never resets any NEW flag.
			int len = party.Count;
			Column[] columns = new Column[len + 1];
			columns[0] = new Column("delete_flag", 0);
			for (int i = 0; i < len; i++) {
				columns[i + 1] = new Column("id", party[i].UserMonsterId, Column.ConditionType.EQUAL, (i == 0 ? Column.ConjuctionType.And : Column.ConjuctionType.Or));
			}
			Database.Instance.getList<Monster>((List<Monster> result) =>
			{
				listener.onGetMonsterList(result);
			}, columns);
		}
		// レベルごとの必要経験値＆累計経験値の取得
		public static void getMonsterExperience(IGetMonsterExperienceListener listener, Int64 level, Int64 expRate = 10000)
		{
			// expRate is a factor out of 10000, so 10000 leaves NeedExperience unchanged. With
			// NeedExperience 1200 and expRate 15000 the value becomes 1200 * 15000 / 10000 = 1800.
			// Integer division drops remainders, so 1001 with rate 3333 gives 333.
			Database.Instance.get<MonsterExperience>((result) => {
				result.NeedExperience = result.NeedExperience * expRate / 10000;
				listener.onGetMonsterExperience(result);
			},
			new Column("level", level.ToString()),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		/// <summary>
		/// Applies the same out-of-10000 scaling to every row of the experience table before
		/// handing the list over.
		/// </summary>
		public static void getMonsterExperienceList(IGetMonsterExperienceListener listener, Int64 expRate = 10000)
		{
			Database.Instance.getList<MonsterExperience>((List<MonsterExperience> result) =>
			{
				foreach (var item in result)
				{
					item.NeedExperience = item.NeedExperience * expRate / 10000;
				}
				listener.onGetMonsterExperienceList(result);
			},
			new Column("delete_flag", 0));
		}
		// モンスターの次のレベルに必要な経験値を計算
		public static void calcMonsterExperience(IGetMonsterExperienceListener listener, Monster monster)
		{
			// A monster at or above MaxLevel needs no further experience, so NextExperience is set
			// to 0 and no query is made.
			if (monster.Level >= monster.MaxLevel)
			{
				monster.NextExperience =0;
				return;
			}
			
			// Reads the row for Level + 1 and scales it by the monster's own ExperienceRate out of
			// 10000. For a level 9 monster it reads row 10. The value is written into
			// monster.NextExperience instead of being passed to a listener.
			Database.Instance.get<MonsterExperience>((result) => {
				monster.NextExperience = result.NeedExperience * monster.ExperienceRate / 10000;
			},
			new Column("level", (monster.Level+1).ToString()),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}

		// モンスター育成(api_name = GetMonsterGrowth_api)
		public static void getMonsterGrowth(GetMonsterGrowthListener.IEventListener listener, Monster monster)
		{
			// Forwards the monster's Id to the overload that takes a user monster id.
			getMonsterGrowth(listener, monster.Id);
		}
		public static void getMonsterGrowth(GetMonsterGrowthListener.IEventListener listener, string userMonsterId)
		{
			GetMonsterGrowthRequest.send(new GetMonsterGrowthListener(listener), userMonsterId);
		}
		// モンスター強化(api_name = StrengthenMonster_api)
		public static void strengthenMonster(StrengthenMonsterListener.IEventListener listener, Monster baseMonster,
			List<Monster> materialMonsters)
		{
			StrengthenMonsterRequest.send(new StrengthenMonsterListener(listener), baseMonster, materialMonsters);
		}
		// モンスター進化(api_name = EvolveMonster_api)
		public static void evolveMonster(EvolveMonsterListener.IEventListener listener, Monster baseMonster)
		{
			EvolveMonsterRequest.send(new EvolveMonsterListener(listener), baseMonster);
		}
		// モンスター売却(api_name = SellMonster_api)
		public static void sellMonster(SellMonsterListener.IEventListener listener, List<Monster> sellMonsters)
		{
			SellMonsterRequest.send(new SellMonsterListener(listener), sellMonsters);
		}
		#endregion

		#region "Party"
		// パーティー取得
		public static void getParty(IGetPartyListener listener, Int64 partyNumber)
		{
			// Returns every non-deleted slot row for the given party number as a list.
			Database.Instance.getList<Party>((List<Party> result) =>
			{
				listener.onGetParty(result);
			},
			new Column("party_no", partyNumber.ToString()),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// パーティーランク情報取得
		public static void getPartyRank(IGetPartyRankListener listener)
		{
			Database.Instance.getList<PartyRank>((result) => {
				listener.onGetPartyRank(result);
			},
			new Column("delete_flag", 0));
		}
		// パーティー編成(api_name = ChangeParty_api)
		public static void changeParty(ChangePartyListener.IEventListener listener, Int64 partyNumber, List<Party> parties)
		{
			// Sends the party number together with the full list of party slot rows to be saved.
			ChangePartyRequest.send(new ChangePartyListener(listener), partyNumber, parties);
		}
		// MODELID, Levelからモンスターを取得する (api_name = GetTestMonster_api)
		public static void getTestMonster(GetTestMonsterListener.IEventListener listener, string modelId, Int64 level)
		{
			GetTestMonsterRequest.send(new GetTestMonsterListener(listener), modelId, level);
		}
		#endregion

		#region "Item"
		// アイテム取得
		public static void getItem(IGetItemListener listener, string itemId)
		{
			// Looks the item up by its item_id column, not by a row id.
			Database.Instance.get<Item>((result) => {
				listener.onGetItem(result);
			},
			new Column("item_id", itemId),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// アイテム一覧取得
		public static void getItemList(IGetItemListListener listener, gv.ItemType type)
		{
			// The conditions are Count != 0, then the item type unless type is ItemType.All, then
			// delete_flag = 0, so items with a zero count are left out. Only the first condition
			// uses ConjuctionType.NONE, and each one added after it uses And.
			List<Column> columnList = new List<Column>();
			columnList.Add(new Column("Count", "0", Column.ConditionType.NotEqual, Column.ConjuctionType.NONE));
			if (type != gv.ItemType.All) {
				columnList.Add(new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			columnList.Add(new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<Item>((List<Item> result) => {
				listener.onGetItemList(result);
			},
			columns);
		}
		// SKILLクリエ消費アイテム一覧取得
		public static void getConsumeItemList(IGetItemListListener listener)
		{
			// Lists owned evolve-material items, excluding the item ids equal to the numeric
			// values of gv.Reward.Gold and gv.Reward.Suberi.
			Database.Instance.getList<Item>((result) => {
				listener.onGetItemList(result);
			},
			new Column("type", ((Int64)gv.ItemType.Evolve_Material).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
			new Column("Count", "0", Column.ConditionType.NotEqual, Column.ConjuctionType.And),
			new Column("item_id", ((Int64)gv.Reward.Gold).ToString(), Column.ConditionType.NotEqual, Column.ConjuctionType.And),
			new Column("item_id", ((Int64)gv.Reward.Suberi).ToString(), Column.ConditionType.NotEqual, Column.ConjuctionType.And),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// 全アイテム一覧取得
		public static void getAllItemList(IGetItemListListener listener, gv.ItemType type)
		{
			// Unlike getItemList there is no Count condition, so zero-count items are included.
			// Whichever column comes first gets ConjuctionType.NONE.
			List<Column> columnList = new List<Column>();
			if (type == gv.ItemType.All) {
				columnList.Add(new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
			}
			else {
				columnList.Add(new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
				columnList.Add(new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<Item>((List<Item> result) => {
				listener.onGetItemList(result);
			},
			columns);
		}
		// 経験値アイテム使用(api_name = UseItem_api)
		public static void useItem(UseItemListener.IEventListener listener, string itemId)
		{
			UseItemRequest.send(new UseItemListener(listener), itemId);
		}
		#endregion

		#region "StageProgress"
		// 全てのステージ進捗取得
		public static void getStageProgressList(IGetStageProgressListListener listener, Boolean resetOpenFlag = false)
		{
			// With resetOpenFlag false the rows reach the listener as stored; with true they are
			// adjusted and rewritten first.
			Logger.info("<color=green>getStageProgressList</color>");
			Database.Instance.getList<StageProgress>((result) => {
				if (resetOpenFlag) {
					// OpenFlagの解除
					var sumBingoAchievementRateMap = new Dictionary<string, Int64>();
					var sumBingoAchievementEasyRateMap = new Dictionary<string, Int64>();
					var sumBingoAchievementNormalRateMap = new Dictionary<string, Int64>();
					var sumBingoAchievementHardRateMap = new Dictionary<string, Int64>();
					foreach (var stageProgress in result) {
						if (!sumBingoAchievementRateMap.ContainsKey(stageProgress.AreaId)) {
							sumBingoAchievementRateMap.Add(stageProgress.AreaId, stageProgress.BingoAchievementRate);
							sumBingoAchievementEasyRateMap.Add(stageProgress.AreaId, stageProgress.BingoAchievementEasyRate);
							sumBingoAchievementNormalRateMap.Add(stageProgress.AreaId, stageProgress.BingoAchievementNormalRate);
							sumBingoAchievementHardRateMap.Add(stageProgress.AreaId, stageProgress.BingoAchievementHardRate);
						}
						else {
							if (sumBingoAchievementRateMap[stageProgress.AreaId] < stageProgress.BingoAchievementRate) {
								sumBingoAchievementRateMap[stageProgress.AreaId] = stageProgress.BingoAchievementRate;
							}
							if (sumBingoAchievementEasyRateMap[stageProgress.AreaId] < stageProgress.BingoAchievementEasyRate) {
								sumBingoAchievementEasyRateMap[stageProgress.AreaId] = stageProgress.BingoAchievementEasyRate;
							}
							if (sumBingoAchievementNormalRateMap[stageProgress.AreaId] < stageProgress.BingoAchievementNormalRate) {
								sumBingoAchievementNormalRateMap[stageProgress.AreaId] = stageProgress.BingoAchievementNormalRate;
							}
							if (sumBingoAchievementHardRateMap[stageProgress.AreaId] < stageProgress.BingoAchievementHardRate) {
								sumBingoAchievementHardRateMap[stageProgress.AreaId] = stageProgress.BingoAchievementHardRate;
							}
						}
					}

					// The second pass copies the area maximums onto every stage of the area and
					// rewrites every row, so the maximums are also stored. An open stage is stored
					// with IsOpen false and then set back to true in memory, so the listener still
					// sees which stages were open.
					foreach (var stageProgress in result)
					{
						Logger.info(string.Format("{0}-{1}:{2}", stageProgress.AreaId, stageProgress.StageId, stageProgress.IsOpen));
						stageProgress.BingoAchievementRate = sumBingoAchievementRateMap[stageProgress.AreaId];
						stageProgress.BingoAchievementEasyRate = sumBingoAchievementEasyRateMap[stageProgress.AreaId];
						stageProgress.BingoAchievementNormalRate = sumBingoAchievementNormalRateMap[stageProgress.AreaId];
						stageProgress.BingoAchievementHardRate = sumBingoAchievementHardRateMap[stageProgress.AreaId];
						if (stageProgress.IsOpen) {
							stageProgress.IsOpen = false;
							Database.Instance.replace(stageProgress.TableName, stageProgress.serialize().ToArray());
							stageProgress.IsOpen = true;
						}
						else {
							Database.Instance.replace(stageProgress.TableName, stageProgress.serialize().ToArray());
						}
					}
				}
				// Called in both modes, after the rewrite loop when resetOpenFlag is true.
				listener.onGetStageProgressList(result);
			},
			new Column("delete_flag", 0));
		}
		#endregion

		#region "RequestFriend"
		// 申請中の仲間情報の取得
		public static void getRequestFriendList(IGetRequestFriendListListener listener)
		{
			// Returns every pending friend request not marked deleted, unsorted.
			Database.Instance.getList<RequestFriend>((result) => {
				listener.onGetRequestFriendList(result);
			},
			new Column("delete_flag", 0));
		}
		#endregion

		#region "Friend"
		// 取得
		public static void getFriendList(IGetFriendListListener listener)
		{
			// Returns every friend row not marked deleted, unsorted.
			Database.Instance.getList<Friend>((result) => {
				listener.onGetFriendList(result);
			},
			new Column("delete_flag", 0));
		}
		#endregion

		#region "Gift"
		// 全てのギフト取得
		public static void getGiftList(IGetGiftListListener listener)
		{
			// Returns every gift row not marked deleted, unsorted.
			Database.Instance.getList<Gift>((result) => {
				listener.onGetGiftList(result);
			},
			new Column("delete_flag", 0));
		}
		#endregion

		#region "MessageBox"
		// 未受け取りのメッセージボックスを全取得
		public static void getMessageBoxList(IGetMessageBoxListListener listener)
		{
			Database.Instance.getList<MessageBox>((result) => {
				// ソートする。日時が大きい順になります。
				result.Sort(delegate(MessageBox a, MessageBox b) {
					// Comparing b with a sorts by Date in descending order, so the newest message
					// comes first.
					return b.Date.CompareTo(a.Date);
				});

				// 最大サイズ以上ある場合に対応(本来あってはいけません)
				if (result.Count > UniqueComponent<gv>.Instance.Config.MaxMessageBoxCount) {
					for (int i = result.Count - 1; i >= 50; i--) {
						// 削除する
						result[i].DeleteFlag = true;
						Database.Instance.replace(result[i].TableName, result[i].serialize().ToArray());
						// リストからも削除する
						result.Remove(result[i]);
					}
				}
				listener.onGetMessageBoxList(result);
			},
			new Column("delete_flag", 0));
		}
		#endregion

		#region "Resetになる前のフラグ"
		// Resetになる前の設定
		public static void resetMessageBoxList(IResetMessageBoxFlag listener, string messageId)
		{
			// Every non-deleted row with this message id is marked open and not new, stored, and
			// the updated list is passed to the listener.
			Database.Instance.getList<MessageBox>((result) => {
				for (int i = 0; i < result.Count; i++) {
					result[i].IsOpen = true;
					result[i].IsNew = false;
					Database.Instance.replace(result[i].TableName, result[i].serialize().ToArray());
				}
				listener.onResetMessageBoxFlag(result);
			},
			new Column("message_id", messageId),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		#endregion

		#region "EventInfo"
		// IDでイベント情報を取得
		public static void getEventInfo(IGetEventInfoListener listener, string eventId)
		{
			// Finds one event by id among rows not marked deleted.
			Database.Instance.get<EventInfo>((result) => {
				listener.onGetEventInfo(result);
			},
			new Column("id", eventId),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// 開催しているイベント情報を取得
		public static void getEventInfo(IGetEventInfoListener listener, gv.EventType type)
		{
			// Sorts the events of the requested type by LastTime ascending and reports the
			// earliest one, or null when there is none.
			Database.Instance.getList<EventInfo>((result) => {
				result.Sort(delegate(EventInfo a, EventInfo b) {
					return a.LastTime.CompareTo(b.LastTime);
				});
				if (result.Count > 0) {
					listener.onGetEventInfo(result[0]);
				}
				else {
					listener.onGetEventInfo(null);
				}
			},
			new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// 全てのイベント情報を取得
		public static void getEventInfoList(IGetEventInfoListener listener)
		{
			// Same ascending LastTime order, for all non-deleted events.
			Database.Instance.getList<EventInfo>((result) => {
				result.Sort(delegate(EventInfo a, EventInfo b) {
					return a.LastTime.CompareTo(b.LastTime);
				});
				listener.onGetEventInfoList(result);
			},
			new Column("delete_flag", 0));
		}
		// TypeでイベントInfoを取得
		public static void getEventInfoList(IGetEventInfoListener listener, gv.EventType type)
		{
			// Same as the overload above but returns the whole sorted list instead of only the
			// first event.
			Database.Instance.getList<EventInfo>((result) => {
				result.Sort(delegate(EventInfo a, EventInfo b) {
					return a.LastTime.CompareTo(b.LastTime);
				});
				listener.onGetEventInfoList(result);
			},
			new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		#endregion
		
		#region "GachaInfo"
		// ガチャ情報Listを取得
		public static void getGachaList(IGetGachaListListener listener)
		{
			// The list is sorted in place before the listener receives it.
			Database.Instance.getList<GachaInfo>((result) => {
				sortGacha(result);
				listener.onGetGachaList(result);
			},
			new Column("delete_flag", 0));
		}
		/// <summary>
		/// Orders gachas by Priority descending, then by EndDate ascending so that the one ending
		/// sooner comes first, then by Id ascending. DateTime.Parse throws on an EndDate it cannot
		/// parse, so every EndDate has to be parseable for the sort to complete.
		/// </summary>
		private static void sortGacha(List<GachaInfo> result)
		{
			result.Sort(delegate(GachaInfo a, GachaInfo b) {
				int value;
				// 表示優先順
				value = b.Priority.CompareTo (a.Priority);
				if (value != 0) {
					return value;
				}
				// 残り時間順
				DateTime dateA = DateTime.Parse(a.EndDate);
				DateTime dateB = DateTime.Parse(b.EndDate);
				TimeSpan timeSpan = dateA - dateB;
				// Maps the sign of the time difference to -1, 0 or 1 because the comparison must
				// return an int while TotalSeconds is a double. An end time one hour earlier gives
				// -3600 seconds and therefore -1.
				value = timeSpan.TotalSeconds < 0 ? -1: (timeSpan.TotalSeconds == 0 ? 0 : 1);
				if (value != 0) {
					return value;
				}
				// ID
				value = a.Id.CompareTo (b.Id);
				// 最後
				return value;
			});
		}
		#endregion

		#region "GachaMonster"
		// ガチャ情報の排出モンスターListを取得
		public static void getGachaMonsterList(IGetGachaMonsterListListener listener, string gachaId)
		{
			// Each drop row for the gacha becomes a new Monster object, so the listener receives
			// Monster objects rather than GachaMonster rows.
			Database.Instance.getList<GachaMonster>((result) => {
				// paramがないのでここで生成する
				List<Monster> monsters = new List<Monster>();

				// 変換
				convertGachaMonster(result, monsters);

				listener.onGetGachaMonsterList(monsters);
			},
			new Column("gacha_id", gachaId),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		/// <summary>
		/// Appends to dstList without clearing it, so the caller passes an empty list to get
		/// exactly one Monster per row.
		/// </summary>
		private static void convertGachaMonster(List<GachaMonster> srcList, List<Monster> dstList)
		{
			foreach (var item in srcList)
			{
				// paramが必要なので生成しておき
				Monster dstItem = new Monster();
				// toMonster fills the freshly created Monster from the GachaMonster row.
				item.toMonster(dstItem);

				dstList.Add(dstItem);
			}
		}
		#endregion

		#region "ShopLineup"
		// ショップの品書きを取得
		public static void getShopLineupList(IGetShopLineupListListener listener, gv.ShopType type)
		{
			// The shop type is cast to Int64 and turned into a string to match the stored type
			// column.
			Database.Instance.getList<ShopLineup>((result) => {
				listener.onGetShopLineupList(result);
			},
			new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		#endregion

		#region "BingoCatalog"
		// ビンゴ情報のカタログを取得
		public static void getBingoCatalog(IGetBingoCatalogListener listener)
		{
			Database.Instance.getList<BingoCatalog>((result) => {
				sortBingoCatalog(result);
				listener.onGetBingoCatalog(result);
			},
			new Column("delete_flag", 0));
		}
		/// <summary>
		/// Sorts ascending by Type, then AreaId, then Id.
		/// </summary>
		private static void sortBingoCatalog(List<BingoCatalog> result)
		{
			result.Sort(delegate(BingoCatalog a, BingoCatalog b) {
				int value;
				// ビンゴタイプ
				value = a.Type.CompareTo(b.Type);
				if (value != 0) {
					return value;
				}
				// エリアID
				value = a.AreaId.CompareTo (b.AreaId);
				if (value != 0) {
					return value;
				}
				// ID
				value = a.Id.CompareTo (b.Id);
				// 最後
				return value;
			});
		}
		#endregion
		
		#region "Bingo"
		// ビンゴ情報を取得
		public static void getBingo(IGetBingoListener listener, string id)
		{
			// Finds one bingo by id among rows not marked deleted.
			Database.Instance.get<Bingo>((result) => {
				listener.onGetBingo(result);
			},
			new Column("id", id),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// ビンゴ情報Listを取得
		public static void getBingoList(IGetBingoListener listener, gv.BingoType type = gv.BingoType.All, 
			string areaId = "0", QuestMenu.DifficultType difficult = QuestMenu.DifficultType.NONE)
		{
			// The defaults mean no filtering: BingoType.All skips the type, an areaId of "0" skips
			// the area, and DifficultType.NONE skips the difficulty. delete_flag is always the
			// first condition, so each optional one joins with And.
			List<Column> columnList = new List<Column>();
			columnList.Add(new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
			if (type != gv.BingoType.All) {
				columnList.Add(new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			if (areaId != "0") {
				columnList.Add(new Column("area_id", areaId, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			if (difficult != QuestMenu.DifficultType.NONE) {
				columnList.Add(new Column("difficult", ((Int64)difficult).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<Bingo>((result) => {
				// The list is sorted only when it has rows; an empty list reaches the listener as
				// it is.
				if (result.Count > 0) {
					sortBingo(result);
				}
				listener.onGetBingoList(result);
			},
			columns);
		}
		/// <summary>
		/// Sorts ascending by Type, then AreaId, Difficult, Index and finally Id; getAchieveBingoDB
		/// uses the same order.
		/// </summary>
		private static void sortBingo(List<Bingo> result)
		{
			result.Sort(delegate(Bingo a, Bingo b) {
				int value;
				// ビンゴタイプ
				value = a.Type.CompareTo(b.Type);
				if (value != 0) {
					return value;
				}
				// エリアID
				value = a.AreaId.CompareTo (b.AreaId);
				if (value != 0) {
					return value;
				}
				// 難易度
				value = a.Difficult.CompareTo(b.Difficult);
				if (value != 0) {
					return value;
				}
				// 表示箇所の番号
				value = a.Index.CompareTo (b.Index);
				if (value != 0) {
					return value;
				}
				// ID
				value = a.Id.CompareTo (b.Id);
				// 最後
				return value;
			});
		}
		// 優先順に最も高い1件を返す
		public static void getCurrentBingo(IGetBingoListener listener, gv.BingoType type = gv.BingoType.All, string areaId = "0", 
			QuestMenu.DifficultType difficult = QuestMenu.DifficultType.NONE)
		{
			// Builds the same optional filters as getBingoList.
			List<Column> columnList = new List<Column>();
			columnList.Add(new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
			if (type != gv.BingoType.All) {
				columnList.Add(new Column("type", ((Int64)type).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			if (areaId != "0") {
				columnList.Add(new Column("area_id", areaId, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			if (difficult != QuestMenu.DifficultType.NONE) {
				columnList.Add(new Column("difficult", ((Int64)difficult).ToString(), Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<Bingo>((result) => {
				if (result.Count > 0) {
					// 達成～エリアID～難易度～表示番号～IDの順に並び替え
					result.Sort(delegate(Bingo a, Bingo b) {
						int value;
						// 達成
						value = a.RewardStatus7.CompareTo(b.RewardStatus7);
						if (value != 0) {
							return value;
						}
						// エリアID
						value = b.AreaId.CompareTo (a.AreaId);
						if (value != 0) {
							return value;
						}
						// 難易度
						value = b.Difficult.CompareTo(a.Difficult);
						if (value != 0) {
							return value;
						}
						// 表示箇所の番号
						value = b.Index.CompareTo (a.Index);
						if (value != 0) {
							return value;
						}
						// ID
						value = b.Id.CompareTo (a.Id);
						// 最後
						return value;
					});
					// 先頭だけ返す
					listener.onGetBingo(result[0]);
				}
				else {
					listener.onGetBingo(null);
				}
			},
			columns);
		}

		// API実行
		// 達成を確認して結果はDBから取得
		public static void getAchieveBingoList(GetAchieveBingoListener.IEventListener listener)
		{
			// 達成条件のビンゴがあるか確認する
			// 条件の確認
			List<Column> columnList = new List<Column>();
			// Matches rows where any of condition_status1 to condition_status9 or reward_status1
			// to reward_status7 equals 1, which makes 16 conditions joined by Or. delete_flag is
			// not part of this query, so deleted rows are filtered out in code below.
			columnList.Add(new Column("condition_status1", "1", Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
			for (int i = 2; i <= 9; i++)
			{
				columnList.Add(new Column(string.Format("condition_status{0}", i), "1", Column.ConditionType.EQUAL, Column.ConjuctionType.Or));
			}
			for (int i = 1; i <= 7; i++)
			{
				columnList.Add(new Column(string.Format("reward_status{0}", i), "1", Column.ConditionType.EQUAL, Column.ConjuctionType.Or));
			}
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<Bingo>((result) => {
				if (result.Count > 0) {
					// 削除されていない達成可能なビンゴを取得
					List<Bingo> list = new List<Bingo>();
					foreach (var item in result)
					{
						if (!item.DeleteFlag) {
							list.Add(item);
						}
					}
					
					// The request goes to the server only when at least one non-deleted bingo
					// matched. Otherwise the failure callback receives MissingBingoAchievement and
					// no request is sent.
					if (list.Count > 0) {
						GetAchieveBingoRequest.send(new GetAchieveBingoListener(listener));
					}
					else {
						listener.onGetAchieveBingoFailed((int)Error.MissingBingoAchievement);
					}
				}
				else {
					listener.onGetAchieveBingoFailed((int)Error.MissingBingoAchievement);
				}
			},
			columns);
		}
		// DBから取得するだけ
		public static void getAchieveBingoDB(IGetBingoListener listener)
		{
			// 達成条件のビンゴがあるか確認する
			// 条件の確認
			List<Column> columnList = new List<Column>();
			// Uses the same 16 Or conditions as getAchieveBingoList, with deleted rows again
			// filtered in code.
			columnList.Add(new Column("condition_status1", "1", Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
			for (int i = 2; i <= 9; i++)
			{
				columnList.Add(new Column(string.Format("condition_status{0}", i), "1", Column.ConditionType.EQUAL, Column.ConjuctionType.Or));
			}
			for (int i = 1; i <= 7; i++)
			{
				columnList.Add(new Column(string.Format("reward_status{0}", i), "1", Column.ConditionType.EQUAL, Column.ConjuctionType.Or));
			}
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<Bingo>((result) => {
				if (result.Count > 0) {
					// 再度更新する前に達成可能かチェック
					List<Bingo> list = new List<Bingo>();
					foreach (var item in result)
					{
						if (!item.DeleteFlag) {
							list.Add(item);
						}
					}

					// The sorted list reaches the listener before the loop below updates it. When
					// no non-deleted row matched, the listener is not called.
					if (list.Count > 0) {
						// ソート
						sortBingo(list);
						// 返却
						listener.onGetBingoList(list);

						// 達成されてたらclear_statusを上げる
						foreach (var item in list) {
							// updateClearStatus returns the prior status. The row is stored with
							// the raised status, and rewindCompleteStatus then restores the
							// in-memory object, the same persist-then-restore approach used for
							// the NEW and open flags.
							var beforeStatus = item.updateClearStatus();
							Database.Instance.replace(item.TableName, item.serialize().ToArray());
							// リワインド
							item.rewindCompleteStatus(beforeStatus);
						}
					}
				}
			},
			columns);
		}
		// Seenのフラグ変更(api_name = ChangeBingoFlag_api)
		public static void changeBingoFlag(ChangeBingoFlagListener.IEventListener listener)
		{
			// Takes no arguments; which bingos change their Seen flag is left to the request.
			ChangeBingoFlagRequest.send(new ChangeBingoFlagListener(listener));
		}
		#endregion

		#region "RaidInfo"
		// レイド情報を取得
		public static void getRaidInfo(IGetRaidInfoListener listener, string id)
		{
			// Finds one raid by id among rows not marked deleted.
			Database.Instance.get<RaidInfo>((result) => {
				listener.onGetRaidInfo(result);
			},
			new Column("id", id),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// レイド情報Listを取得
		public static void getRaidInfoList(IGetRaidInfoListener listener)
		{
			// Sorts raids by AliveStatus ascending before handing them over.
			Database.Instance.getList<RaidInfo>((result) => {
				result.Sort(delegate(RaidInfo a, RaidInfo b) {
					return a.AliveStatus.CompareTo(b.AliveStatus);
				});
				listener.onGetRaidInfoList(result);
			},
			new Column("delete_flag", 0));
		}
		// レイド攻撃者情報を取得
		public static void getRaidAttackerInfo(IGetRaidInfoListener listener, string id)
		{
			Database.Instance.get<RaidAttackerInfo>((result) => {
				listener.onGetRaidAttackerInfo(result);
			},
			new Column("id", id),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		// レイド攻撃者情報Listを取得
		public static void getRaidAttackerInfoList(IGetRaidInfoListener listener, string bossId = "")
		{
			// An empty bossId lists attackers of every boss; otherwise only that boss's attackers
			// are returned. In both cases they are sorted by Damage descending.
			List<Column> columnList = new List<Column>();
			columnList.Add(new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE));
			if (bossId != string.Empty) {
				columnList.Add(new Column("boss_id", bossId, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			}
			Column[] columns = columnList.ToArray();
			Database.Instance.getList<RaidAttackerInfo>((result) => {
				result.Sort(delegate(RaidAttackerInfo a, RaidAttackerInfo b) {
					return b.Damage.CompareTo(a.Damage);
				});
				listener.onGetRaidAttackerInfoList(result);
			},
			columns);
		}
		// レイド情報を削除
		public static void deleteRaidInfo(string bossId)
		{
			// Deletes by setting DeleteFlag and replacing the row instead of removing it. The
			// attacker rows for this boss are looked up and flagged only inside the callback, so
			// they stay unchanged when no non-deleted RaidInfo with this id is found.
			Logger.info("<color=green>" + string.Format("deleteRaidInfo:{0}", bossId) + "</color>");
			Database.Instance.get<RaidInfo>((result) => {
				if (result == null) {
					Logger.info("<color=yellow>" + string.Format("RaidInfoNotFound:{0}", bossId) + "</color>");
					return;
				}
				Logger.info(string.Format("delete:{0}", result.Id));
				// 削除フラグを立てる
				result.DeleteFlag = true;
				Database.Instance.replace(result.TableName, result.serialize().ToArray());
				// BossIdを参照している場合はそちらも削除
				Database.Instance.getList<RaidAttackerInfo>((resultList) => {
					foreach (var item in resultList)
					{
						Logger.info(string.Format("delete:{0}-{1}", item.BossId, item.UserId));
						// 削除フラグを立てる
						item.DeleteFlag = true;
						Database.Instance.replace(item.TableName, item.serialize().ToArray());
					}
				},
				new Column("boss_id", bossId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
				new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
			},
			new Column("id", bossId, Column.ConditionType.EQUAL, Column.ConjuctionType.NONE),
			new Column("delete_flag", 0, Column.ConditionType.EQUAL, Column.ConjuctionType.And));
		}
		#endregion

		#region "TurnInterruption"
		// 中断データをDBに保存
		public static void saveTurnInterruption(System.Collections.Generic.Dictionary<string,object> data)
		{
			// Serializes the dictionary to a JSON string and wraps it in a single row with
			// delete_flag 0, the current server time and the JSON as data. The row is then
			// committed through the turn_interruption committer, the same path updateTables uses
			// for server data.
			List<object> list = new List<object>();
			string json = Json.Serialize(data);
			string date = UniqueComponent<gv>.Instance.Now.ServerTime.ToString();
			Dictionary<string, object> table = new Dictionary<string, object>{
				{"delete_flag",0},
				{"update_date",date},
				{"data",json}
			};
			list.Add(table);
			// turn_interruption保存
			ICommitter committer1 = CommitterFactory.create ("turn_interruption");
			if (committer1 != null) {
				committer1.commit (list);
			}
		}
		// 中断データを読み込む(API実行はしない)
		public static void loadTurnInterruption(ILoadTurnInterruptionListener listener)
		{
			// Passes null instead of conditions. A found row's Data reaches the success callback;
			// a null result reports SaveDataNotFound instead.
			Database.Instance.get<TurnInterruption>((result) =>
			{
				if (result != null) {
					listener.onLoadTurnInterruption(result.Data);
				}
				else {
					listener.onLoadTurnInterruptionFailed((int)Error.SaveDataNotFound);
				}
			}, null);
		}
		// 中断データをDBから削除
		public static void deleteTurnInterruption()
		{
			Logger.info("<color=green>deleteTurnInterruption</color>");
			// Truncates the whole table, unlike the flag-based deletes elsewhere in this class, so
			// every saved interruption row is removed.
			Database.Instance.truncate(new TurnInterruption().TableName);
		}
		#endregion

		#region ResetModels
		// 定義しておくと何かと便利
		public static void resetMonsterNewFlag(Monster monster)
		{
			// NEWの解除
			monster.IsNew = false;
			// Unlike the list methods, the in-memory IsNew is not restored, so the passed monster
			// stays false after the call.
			Database.Instance.replace(monster.TableName, monster.serialize().ToArray());
		}

		/// <summary>
		/// Marks a single message open and stores it immediately; IsNew is not changed here.
		/// </summary>
		public static void openMessage(MessageBox message)
		{
			message.IsOpen = true;
			Database.Instance.replace(message.TableName, message.serialize().ToArray());
		}
		#endregion

		#region "InviteUrl"
		// InviteUrl取得API
		public static void getInviteUrl(GetInviteUrlListener.IEventListener listener)
		{
			// Takes only the listener; the URL reaches the caller through the wrapped listener.
			GetInviteUrlRequest.send(new GetInviteUrlListener(listener));
		}
		#endregion

		#region "SendInviteCode"
		// InviteCode送信API
		public static void sendInviteCode(SendInviteCodeListener.IEventListener listener,string invite_code)
		{
			// The invite code is sent unchanged.
			SendInviteCodeRequest.send(new SendInviteCodeListener(listener),invite_code);
		}
		#endregion
		#region "PreregisterGift"
		// ギフト取得API
		public static void getPreregisterGift(GetPreregisterGiftListener.IEventListener listener)
		{
			// Takes only the listener and sends the request as it is.
			GetPreregisterGiftRequest.send(new GetPreregisterGiftListener(listener));
		}
		#endregion
		#region "InputCode"
		// コード入力API
		public static void inputCode(InputCodeListener.IEventListener listener,string code)
		{
			// Same wrapper pattern as inputCampaignCode below but with a different request type.
			InputCodeRequest.send(new InputCodeListener(listener),code);
		}
		#endregion
		#region "InputCampaignCode"
		// コード入力API
		public static void inputCampaignCode(InputCampaignCodeListener.IEventListener listener,string code)
		{
			// The code is passed to the campaign-code request as it is.
			InputCampaignCodeRequest.send(new InputCampaignCodeListener(listener),code);
		}
		#endregion
	}
}
