/*
 * Builds an on-screen debug panel whose buttons send the game's server and local-database requests
 * and log what comes back. OnGUI lays out one text field and a grid of buttons on every GUI pass,
 * and each button runs a click handler that calls a RequestHelper method with this object as the
 * listener. The class implements the matching listener interfaces, so replies and failures come
 * back to the on... methods below, which mostly write colored log lines. A few replies store
 * values that later buttons read: raid ids, the rescue flag, the rescuer list, the selected
 * monsters and the party list. Some buttons therefore only work after an earlier one has run, and
 * some replies chain a further request on their own.
 */
using UnityEngine;

using System.Collections.Generic;

using Dalledex.Network;
using Dalledex.Network.DB;
using Dalledex.Model;



/// <summary>
/// Implementing every interface lets RequestHelper call straight back into this component for any
/// request the panel sends. The ...Listener.IEventListener handlers below come as a success method
/// and a matching ...Failed method that takes the integer error code. The I...Listener interfaces
/// cover lookups whose results arrive as model objects or lists.
/// </summary>
public class UI_RequestTest : MyMonoBehaviour
		,AcceptRequestFriendListener.IEventListener
		,BuyGemListener.IEventListener
		,CancelRequestFriendListener.IEventListener
		,ChangeBingoFlagListener.IEventListener
		,ChangeCommentListener.IEventListener
		,ChangeMonsterFlagListener.IEventListener
		,ChangeNameListener.IEventListener
		,ChangePartyListener.IEventListener
		,CheckInfoRaidListener.IEventListener
		,ContinueMissionListener.IEventListener
		,CreateCharacterListener.IEventListener
		,DeniedRequestFriendListener.IEventListener
		,DrawGachaListener.IEventListener
		,DrawShakeGachaListener.IEventListener
		,EndMissionListener.IEventListener
		,EndRaidListener.IEventListener
		,EndTradeListener.IEventListener
		,EvolveMonsterListener.IEventListener
		,ExchangeGearListener.IEventListener
		,ExchangeGemListener.IEventListener
		,GetAchieveBingoListener.IEventListener
		,GetAssistantListener.IEventListener
		,GetDeveloperPayloadListener.IEventListener
		,GetInviteUrlListener.IEventListener
		,GetMonsterGrowthListener.IEventListener
		,GetMonsterLibraryListener.IEventListener
		,GetPreregisterGiftListener.IEventListener
		,GetRankingListener.IEventListener
		,GetRescuerListener.IEventListener
		,GetTestMonsterListener.IEventListener
		,InputCampaignCodeListener.IEventListener
		,InputCodeListener.IEventListener
		,InputTakeoverListener.IEventListener
		,LaunchListener.IEventListener
		,LoadMissionInterruptionListener.IEventListener
		,LoginListener.IEventListener
		,PushBravoListener.IEventListener
		,QuickMonsterLibraryListener.IEventListener
		,ReceiveGiftListener.IEventListener
		,ReceiveMessageListener.IEventListener
		,RejectFriendListener.IEventListener
		,RequestFriendListener.IEventListener
		,RequestRescueListener.IEventListener
		,SaveReplayListener.IEventListener
		,SearchFriendListener.IEventListener
		,SellMonsterListener.IEventListener
		,SendFriendMessageListener.IEventListener
		,SendInviteCodeListener.IEventListener
		,ShakeFriendListener.IEventListener
		,StartMissionListener.IEventListener
		,StartRaidListener.IEventListener
		,StartShakeFriendListener.IEventListener
		,StartShakeGachaListener.IEventListener
		,StartTradeListener.IEventListener
		,StrengthenMonsterListener.IEventListener
		,StrengthenSkillListener.IEventListener
		,SummonRaidListener.IEventListener
		,TakeoverListener.IEventListener
		,TutorialListener.IEventListener
		,UseItemListener.IEventListener

		,IGetMonsterListener
		,IGetMonsterListListener
		,IGetMonsterExperienceListener
		,IGetPartyListener
		,IGetPartyRankListener
		,IGetItemListener
		,IGetItemListListener
		,IGetStageProgressListListener
		,IGetRequestFriendListListener
		,IGetFriendListListener
		,IGetMyRankingListener
		,IGetGiftListListener
		,IGetMessageBoxListListener
		,IGetEventInfoListener
		,IGetGachaListListener
		,IGetGachaMonsterListListener
		,IGetShopLineupListListener
		,IGetBingoCatalogListener
		,IGetBingoListener
		,IGetRaidInfoListener
		,IGetBattleRankingListener
		,ILoadTurnInterruptionListener
	{

	// Size in pixels of one grid cell; createButton and createTextField both place their control
	// with these values.
	const int ButtonWidth = 160;
	const int ButtonHeight = 60;
	// Pixel gap placed before each cell, so neighbouring controls do not touch.
	const int ButtonMarginX = 10;
	const int ButtonMarginY = 10;

	// Controls per column. With the text field in the first cell, the tenth button still fits in
	// column 1 and the eleventh control placed in a pass starts column 2 at the top.
	const int RowNum = 10;

	// Shared input typed into the panel's first cell. Many click handlers read it as a name, an
	// id, a comma-separated id list or a number. The numeric ones use long.Parse, so the field
	// must hold only digits (optionally signed); empty or other text makes long.Parse throw
	// FormatException inside the click.
	string requestText;

	// Id of the raid to start or end. onGetRaidInfo fills it with the last raid reported as Alive.
	// Empty means no such raid has been seen yet, which onClickStartRaid and onClickEndRaid test
	// before sending.
	string startRaidId = string.Empty;
	// User id sent with startTrade. onStartTrade reuses it for the matching endTrade call, so it
	// is set just before the trade request goes out.
	private string tradeUserId;

	// Id of a raid whose alive status is ordered after Alive. onGetRaidInfo sets it and
	// onClickDeleteRaidInfo consumes it; empty means none has been seen.
	private string deleteRaidId = string.Empty;

	// Copied from the last CheckInfoRaid reply. onClickGetRescuer only sends its request while
	// this is true, and onRequestRescue sets it back to false after a successful rescue request.
	private bool        isRequestRescue;

	// Column, counted from 1, of the control being placed. OnGUI resets it at the start of every
	// pass.
	private int Col
	{
		get;
		set;
	}

	// Row of the last control placed in the current column. 0 means the column is still empty; the
	// layout helpers advance it before drawing.
	private int Row
	{
		get;
		set;
	}

	// Users from the last GetRescuer reply, sent back by onClickRequestRescue. It stays null until
	// the first reply arrives, which is why that handler checks for null as well as for a count of
	// zero.
	private List<OtherUser> RequestRescuers
	{
		get;
		set;
	}
	
	// Last monster returned by onGetMonster. onClickEvolveMonsterAPI sends it, so GetMonster has
	// to run first for the evolve request to carry a monster.
	private Monster SelectMonster
	{
		get;
		set;
	}

	// Last list from onGetMonsterList. The growth and trade buttons both take element 0 from it.
	private List<Monster> SelectMonsters
	{
		get;
		set;
	}

	// Party rows from the last GetParty reply. onClickGetPartyMonster passes this list to
	// getMonsterList.
	private List<Party> PartyList
	{
		get;
		set;
	}
	
	// Holds the same monster as SelectMonster, set together in onGetMonster.
	// onClickResetMonsterNewFlag passes it to resetMonsterNewFlag.
	private Monster		isNewTestMonster
	{
		get;
		set;
	}

	void Start ()
	{
		// Starts the shared input empty so the text field and the handlers that read it see a
		// string rather than null.
		requestText = string.Empty;
	}

	void OnGUI()
	{
		// Unity can call OnGUI several times per frame, once for layout and once for repaint plus
		// once per input event, so the placement cursor is reset on each call. Without the reset
		// every pass would continue from where the last one stopped and the controls would move.
		// Col starts at 1 because the position formula subtracts 1 from it.
		Col = 1;
		Row = 0;

		// The text field always takes the first cell, column 1 row 1. Its text survives between
		// passes only because it is passed by ref and written back each time.
		createTextField(ref requestText);

		// Server selection buttons come first in the grid, so a target can be chosen before any
		// request is sent.
		createButton("----LOCAL----", onSelectChangeLOCAL );
		createButton("----DEVELOPMENT----", onSelectChangeDEVELOPMENT);
		createButton("----TEST----", onSelectChangeTEST);
		createButton("----STAGING----", onSelectChangeSTAGING);
		createButton("DB Reset", onClickReset);

		// Toggles the background request component between sleeping and running; see
		// onSwitchHttpRequest.
		createButton("RegularHttpRequest", onSwitchHttpRequest);
		createButton("LaunchAPI", onClickLaunchAPI);

		createButton("LoginAPI", onClickLoginAPI);
		createButton("InputCodeAPI", onClickInputCodeAPI);
		createButton("InputCampaignCodeAPI", onClickInputCampaignCodeAPI);
		createButton("LoadMissionInterruption", onClickloadMissionInterruption);
		createButton("SaveTurnInterruption", onClickSaveTurnInterruption);
		createButton("LoadTurnInterruption", onClickLoadTurnInterruption);
		createButton("DeleteTurnInterruption", onClickDeleteTurnInterruption);

		createButton("CreateCharacterAPI", onClickCreateCharacterAPI);
		createButton("ChangeBingoFlagAPI", onClickChangeBingoFlag);
		createButton("ChangePartyAPI", onClickChangePartyAPI);
		createButton("StrengthenMonsterAPI", onClickStrengthenMonsterAPI);
		createButton("EvolveMonsterAPI", onClickEvolveMonsterAPI);
		createButton("SellMonsterAPI", onClickSellMonsterAPI);

		createButton("AceptRequestFriendAPI", onClickAceptRequestFriendAPI);
		createButton("ExchangeGearAPI", onClickExchangeGearAPI);
		createButton("ExchangeGemAPI", onClickExchangeGemAPI);
		createButton("BuyGemAPI", onClickBuyGemAPI);
		createButton("CancelRequestFriendAPI", onClickCancelRequestFriendAPI);
		createButton("ChangeCommentAPI", onClickChangeCommentAPI);
		createButton("TakeoverAPI", onClickChangeCommentAPI);
		createButton("ChangeNameAPI", onClickChangeNameAPI);
		createButton("ContinueMissionAPI", onClickContinueMissionAPI);
		createButton("InputTakeoverAPI", onClickInputTakeoverAPI);
		createButton("DeniedRequestFriendAPI", onClickDeniedRequestFriendAPI);

		createButton("DrawGachaAPI", onClickDrawGachaAPI);
		createButton("StartShakeGachaAPI", onClickStartShakeGachaAPI);
		createButton("DrawShakeGachaAPI", onClickDrawShakeGachaAPI);

		createButton("StartShakeFiendAPI", onClickStartShakeFriendAPI);
		createButton("ShakeFriendAPI", onClickShakeFriendAPI);

		createButton("EndMissionAPI", onClickEndMissionAPI);
		createButton("GetAssistantAPI", onClickGetAssistantAPI);
		createButton("GetDeveloperPayloadAPI", onClickGetDeveloperPayloadAPI);
		createButton("GetMonsterLibraryAPI", onClickGetMonsterLibraryAPI);
		createButton("GetMonsterExperienceAPI", onClickGetMonsterExperienceAPI);
		createButton("GetMonsterGrowthAPI", onClickGetMonsterGrowthAPI);
		createButton("ReceiveGiftAPI", onClickReceiveGiftAPI);
		createButton("ReceiveMessageAPI", onClickReceiveMessageAPI);
		createButton("RejectFriendAPI", onClickRejectFriendAPI);
		createButton("RequestFriendAPI", onClickRequestFriendAPI);

		createButton("SaveReplayAPI", onClickSaveReplayAPI);
		createButton("SearchFriendAPI", onClickSearchFriendAPI);
		createButton("SendFriendMessageAPI", onClickSendFriendMessageAPI);
		createButton("StartMissionAPI", onClickStartMissionAPI);
		createButton("StrengthenSkillAPI", onClickStrengthenSkillAPI);
		createButton("ShakeTradeAPI", onClickShakeTradeAPI);

		createButton("TutorialReset", onClickTutorialReset);
		createButton("Tutorial", onClickTutorial);
		createButton("GetParty", onClickGetParty);
		createButton("GetPartyRank", onClickGetPartyRank);
		createButton("GetMonster", onClickGetMonster);
		createButton("GetMonsterListFromId", onClickGetMonsterListFromId);
		createButton("GetMonsterList", onClickGetMonsterList);
		createButton("GetMonsterListListAndRsertNewFlag", onClickGetMonsterListListAndRsertNewFlag);
		createButton("GetPartyMonster", onClickGetPartyMonster);
		createButton("GetTestMonster", onClickGetTestMonster);
		createButton("GetStageProgressList", onClickGetStageProgressList);
		createButton("GetRequestFriendList", onClickGetRequestFriendList);
		createButton("GetFriendList", onClickGetFriendList);
		createButton("GetGiftList", onClickGetGiftList);
		createButton("GetMessageBoxList", onClickGetMessageBoxList);
		createButton("GetGachaList", onClickGetGachaList);
		createButton("GetGachaMonsterList", onClickGetGachaMonsterList);
		createButton("GetShopLineup", onClickGetShopLineup);
		createButton("GetBingoCatalog", onClickGetBingoCatalog);
		createButton("GetBingoList", onClickGetBingoList);

		createButton("GetCurrentBingo", onClickGetCurrentBingo);
		createButton("GetAchieveBingoList", onClickGetAchieveBingoList);
		createButton("GetItemList", onClickGetItemList);
		createButton("GetConsumeItemList", onClickGetConsumeItemList);
		createButton("GetEvolveItemList", onClickGetEvolveItemList);
		createButton("GetAllItemList", onClickGetAllItemList);
		createButton("GetItemContinueDrink", onClickGetItemContinueDrink);
		createButton("GetItemStaminaDrink", onClickGetItemStaminaDrink);
		createButton("UseItemStaminaDrink", onClickGetUseItemStaminaDrink);
		// The raid buttons depend on one another. SummonRaid, CheckInfoRaid or GetRaidInfo fill
		// startRaidId and deleteRaidId; CheckInfoRaid sets the flag GetRescuer needs; GetRescuer
		// fills the list RequestRescue sends.
		createButton("SummonRaid", onClickSummonRaid);
		createButton("StartRaid", onClickStartRaid);
		createButton("EndRaid", onClickEndRaid);
		createButton("DeleteRaidInfo", onClickDeleteRaidInfo);
		createButton("CheckInfoRaid", onClickCheckInfoRaid);
		createButton("GetRaidInfo", onClickGetRaidInfo);
		createButton("GetRescuer", onClickGetRescuer);
		createButton("RequestRescue", onClickRequestRescue);
		createButton("PushBravo", onClickPushBravo);

		// These ranking buttons differ only in the arguments passed to getRanking, except
		// GetBattleRankingDB, which reads the list through getBattleRankingList. Their replies
		// arrive in onGetRanking or onGetBattleRankingList.
		createButton("GetBattleScoreRanking", onClickGetBattleScoreRanking);
		createButton("GetBattleScoreRankingSelf", onClickGetBattleScoreRankingSelf);
		createButton("GetBattleScoreFriendRanking", onClickGetBattleScoreFriendRanking);
		createButton("GetBattleRankingDB", onClickGetBattleRankingDB);
		createButton("GetBattleRankingAPI", onClickGetBattleRankingAPI);
		createButton("GetRaidRanking", onClickGetRaidRanking);
		createButton("GetRaidRankingSelf", onClickGetRaidRankingSelf);
		createButton("GetRaidFriendRanking", onClickGetRaidFriendRanking);

		createButton("ResetMonsterNewFlag", onClickResetMonsterNewFlag);
		createButton("ChangeMonsterFlag", onClickChangeMonsterFlag);
		createButton("Takeover", onClickTakeover);
		createButton("GetOpenLevel", onClickGetOpenLevel);
		createButton("GetInviteUrl", onClickGetInviteUrl);
		createButton("SendInviteCode", onClickSendInviteCode);
		createButton("GetPreregisterGift", onClickGetPreregisterGift);

		createButton("GetEventInfo", onClickGetEventInfo);
	}


	//	---- Button畫面生成用 ----

	private void createButton(string buttonLabel , OnClickCallback onClick)
	{
		// Wrap to the next column once this one holds RowNum controls. Row is advanced before
		// drawing, so the first control of every column sits at row 1.
		if (Row >= RowNum)
		{
			Row = 0;
			Col++;
		}
		Row ++;
		
		// x = 10*Col + 160*(Col-1) and y = 10*Row + 60*(Row-1). Column 1 row 1 lands at (10,10),
		// column 1 row 2 at (10,80), and column 2 row 1 at (180,10). Every cell is 160 by 60 with
		// a 10-pixel gap before it.
		if (GUI.Button(new Rect ((ButtonMarginX * Col) + (ButtonWidth * (Col - 1)) , (ButtonMarginX * Row) + (ButtonHeight * (Row - 1)) , ButtonWidth , ButtonHeight) , buttonLabel ) )
		{
			// GUI.Button returns true only in the event pass where the click is handled, so one
			// click runs its handler once even though OnGUI runs several times per frame.
			onClick();
		}		
	}

	
	private void createTextField( ref string updateText )
	{
		// Same wrapping as createButton, so the text field and the buttons share one grid and one
		// cursor.
		if (Row >= RowNum)
		{
			Row = 0;
			Col++;
		}
		Row ++;

		
		Rect rect = new Rect ((ButtonMarginX * Col) + (ButtonWidth * (Col - 1)) , (ButtonMarginX * Row) + (ButtonHeight * (Row - 1)) , ButtonWidth , ButtonHeight);
		// GUI.TextField returns the edited text, limited here to 16 characters. Writing that
		// result back through ref is what keeps typed input from being lost on the next pass.
		updateText = GUI.TextField ( rect , updateText, 16);
	}


	//	---- Listener ----


	public void onLaunch(LaunchResponse response)
	{
		Logger.info("<color=green>onLaunch</color>");

		// One log line per asset bundle entry in the launch reply, with its name, version, CRC,
		// load timing and type.
		foreach(AssetBundleCatalog catalog in response.AssetBundle)
		{
			Logger.info("<color=yellow>" + string.Format("Name : {0} Version : {1} Crc : {2} LoadTiming : {3} Type : {4}",catalog.Name,catalog.Version,catalog.Crc,catalog.LoadTiming,catalog.Type) + "</color>");
		}
	}
	public void onLaunchFailed(int errorCode)
	{
		// The error code is also cast to ErrorCode so the log shows the member name next to the
		// number. An int with no matching member prints as the number itself, so unknown codes
		// still log. The other ...Failed handlers log in the same way.
		Logger.info("<color=yellow>" + string.Format ("onLaunchFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onLogin (LoginResponse response)
	{
		// Logs the two flags from the login reply: whether the user is new and whether a mission
		// interruption is pending.
		Logger.info("<color=green>onLaunch" + string.Format(" IsNewUser:{0} IsMI:{1}" , response.IsNewUser ,response.IsMissionInterruption ) + "</color>");
	}
	public void onLoginFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onLoginFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}


	public void onLoadMissionInterruption(LoadMissionInterruptionResponse response)
	{
		Logger.info("<color=green>onLoadMissionInterruption</color>");
		// Dumps every saved key and value. A null value is printed as null instead of calling
		// ToString on it, which would throw NullReferenceException.
		foreach(KeyValuePair<string,object> kvp in response.MissionInterruptionData )
		{
			if( kvp.Value != null )
			{
				Logger.info( kvp.Key + ":" + kvp.Value.ToString() );
			}
			else
			{
				Logger.info( kvp.Key + ":null" );
			}
		}
	}
	public void onLoadMissionInterruptionFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onLoadMissionInterruptionFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");

	}

	public void onLoadTurnInterruption (Dictionary<string,object> data)
	{
		Logger.info("<color=green>onLoadTurnInterruption</color>");
		// Same dump as onLoadMissionInterruption, for the dictionary that loadTurnInterruption
		// hands over directly.
		foreach(KeyValuePair<string,object> kvp in data )
		{
			if( kvp.Value != null )
			{
				Logger.info( kvp.Key + ":" + kvp.Value.ToString() );
			}
			else
			{
				Logger.info( kvp.Key + ":null" );
			}
		}
	}
	public void onLoadTurnInterruptionFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onLoadTurnInterruptionFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
		
	}

	// Neither the success nor the failure of a bingo flag change writes anything to the log.
	public void onChangeBingoFlag (ChangeBingoFlagResponse response)
	{}
	public void onChangeBingoFlagFailed(int errorCode)
	{	}

	public void onCreateCharacter (CreateCharacterResponse response)
	{
	}
	public void onCreateCharacterFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onCreateCharacterFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	
	// Success produces no log line here; only the paired failure handler logs the error code.
	// Several handlers below follow this pattern.
	public void onTakeover (TakeoverResponse response)
	{}
	public void onTakeoverFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onTakeoverFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	
	public void onChangeParty(ChangePartyResponse response)
	{}
	public void onChangePartyFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onChangePartyFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	
	public void onEvolveMonster(EvolveMonsterResponse response)
	{}
	public void onEvolveMonsterFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onEvolveMonsterFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onSellMonster(SellMonsterResponse response)
	{}
	public void onSellMonsterFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onSellMonsterFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	
	public void onSummonRaid(SummonRaidResponse response)
	{
		// Logs the summoned raid id, plus a highlighted line when IsAwake is true. It then asks
		// for CheckInfoRaid, whose handler requests the raid list and so refreshes startRaidId and
		// deleteRaidId.
		Logger.info("<color=green>onSummonRaid:" + string.Format("{0}", response.SummonRaid.Id) + "</color>");
		if (response.IsAwake == true)
		{
			Logger.info("<color=gold>!! Raid Awaked !!</color>");
		}

		RequestHelper.checkInfoRaid(this);
	}
	public void onSummonRaidFailed(int errorCode)
	{

		Logger.info("<color=yellow>" + string.Format ("onSummonRaidFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");

		// The raid state is read again even after a failed summon, so the stored raid ids still
		// follow what the server reports.
		RequestHelper.checkInfoRaid (this);
	}

	public void onStartRaid( StartRaidResponse response)
	{
		Logger.info("<color=green>onStartRaid</color>");

		// Logs the stage, then the wave groups, party monsters and enemies, each group preceded by
		// its count.
		Logger.info("<color=green>" + string.Format("AreaId : {0} StageId : {1}" , response.StageData.AreaId , response.StageData.StageId ) + "</color>");

		Logger.info("<color=green>" + string.Format("WaveData : {0} " , response.WaveData.Length) + "</color>");
		foreach( WaveGroup waveGroup in response.WaveData )
		{
			Logger.info("<color=yellow>" + string.Format("Id : {0} Index : {1} Type : {2}" , waveGroup.WaveGroupId , waveGroup.Index, waveGroup.Type.ToString()) + "</color>");
		}

		Logger.info("<color=green>" + string.Format("PartyMonsters : {0} " , response.PartyMonsters.Length) + "</color>");
		foreach( Monster monster in response.PartyMonsters )
		{
			Logger.info("<color=yellow>" + string.Format("Id : {0} Model : {1} Name : {2}" , monster.Id , monster.MonsterModelId, monster.Name) + "</color>");
		}

		Logger.info("<color=green>" + string.Format("EnemyMonsters : {0} " , response.EnemyMonsters.Length) + "</color>");
		// EnemyMonsters is an array of arrays, one inner array per group. Each inner array is
		// copied into a List only to print its Count before listing its enemies.
		foreach( Enemy[] enes in response.EnemyMonsters )
		{
			List<Enemy> enemys = new List<Enemy>(enes);

			Logger.info("<color=green>" + string.Format("enemys : {0} " , enemys.Count) + "</color>");
			foreach (Enemy enemy in enemys)
			{
				Logger.info("<color=yellow>" + string.Format("Id : {0} Model : {1} Name : {2}" , enemy.Id , enemy.MonsterModelId, enemy.Name) + "</color>");
			}
		}
	}
	public void onStartRaidFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onStartRaidFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onEndRaid(EndRaidResponse response)
	{
		// Logs the raid's end status, then every monster in the new party.
		Logger.info("<color=green>onEndRaid:" + response.EndStatus.ToString() + "</color>");

		foreach (Monster monster in response.NewPartyMonster)
		{
			Logger.info("<color=yellow>" + string.Format("Id : {0} Model : {1} Name : {2}" , monster.Id , monster.MonsterModelId, monster.Name) + "</color>");
		}

		Logger.info("<color=green>before.</color>");
		// Ranking rows from before and after the raid, printed in yellow and cyan so the two lists
		// can be told apart. When IsLeaderMaxLevel is true a fixed label replaces the numeric
		// leader level.
		foreach (RankingInfo ranking in response.BeforeRanking)
		{
			string lvMsg = (ranking.IsLeaderMaxLevel == true) ? "最大" : ranking.LeaderLevel.ToString();
			Logger.info("<color=yellow>" + string.Format("Rank : {0} score : {1}/{2} Name : {3} Lv : {4}" , ranking.Rank , ranking.Score , ranking.HighScore, ranking.Name , lvMsg) + "</color>");
		}
		Logger.info("<color=green>after.</color>");
		foreach (RankingInfo ranking in response.AfterRanking)
		{
			string lvMsg = (ranking.IsLeaderMaxLevel == true) ? "最大" : ranking.LeaderLevel.ToString();
			Logger.info("<color=cyan>" + string.Format("Rank : {0} score : {1}/{2} Name : {3} Lv : {4}" , ranking.Rank , ranking.Score , ranking.HighScore, ranking.Name , lvMsg) + "</color>");
		}
	}
	public void onEndRaidFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onEndRaidFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetBattleRankingList( List<RankingInfo> result )
	{
		Logger.info("<color=green>onGetBattleRankingList</color>");

		// Rows read back through getBattleRankingList, in the same format onGetRanking uses,
		// including the fixed label for a leader at max level.
		foreach (RankingInfo ranking in result)
		{
			string msg = (ranking.IsLeaderMaxLevel == true) ? "最大" : ranking.LeaderLevel.ToString();
			Logger.info("<color=yellow>" + string.Format("Rank : {0} score : {1}/{2} Id : {3} Name : {4} Rank : {5} Lv : {6}" , ranking.Rank , ranking.Score, ranking.HighScore , ranking.Id , ranking.Name , ranking.Level , msg ) + "</color>");
		}
	}

	public void onGetRanking( GetRankingResponse response )
	{
		// Logs MyIndex and RankingCount joined by a slash, then IsEvent and GiftURL, then one line
		// per ranking entry.
		Logger.info("<color=green>onGetRanking:" + response.MyIndex + "/" + response.RankingCount + "</color>");
		Logger.info(string.Format("IsEvent:{0} GiftURL:{1}",response.IsEvent.ToString(),response.GiftURL));

		foreach (RankingInfo ranking in response.Ranking)
		{
			string msg = (ranking.IsLeaderMaxLevel == true) ? "最大" : ranking.LeaderLevel.ToString();
			Logger.info("<color=yellow>" + string.Format("Rank : {0} score : {1}/{2} Id : {3} Name : {4} Rank : {5} Lv : {6}" , ranking.Rank , ranking.Score , ranking.HighScore, ranking.Id , ranking.Name , ranking.Level , msg ) + "</color>");
		}
	}
	public void onGetRankingFailed( int errorCode )
	{
		Logger.info("<color=yellow>" + string.Format ("onGetRankingFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetMyRanking(MyRanking result)
	{
		Logger.info("<color=green>onGetMyRanking</color>");
		// Prints the id, rank and score of one entry. onGetMyRankingList also calls this for each
		// entry of a list reply.
		Logger.info("<color=yellow>" + string.Format("Id : {0} Rank : {1} Score : {2}" , result.Id , result.Rank , result.Score ));
	}

	public void onGetMyRankingList( List<MyRanking> result )
	{
		Logger.info("<color=green>onGetMyRankingList</color>");
		foreach( MyRanking ranking in result)
		{
			// Each entry goes through onGetMyRanking, so single and list replies print alike.
			onGetMyRanking(ranking);
		}
	}

	public void onGetRescuer( GetRescuerResponse response )
	{
		Logger.info("<color=green>onGetRescuer</color>");
		
		// Friend and other rescuers are listed in different colors. Each loop runs only when its
		// count is above 0.
		if (response.FriendRescuerCount > 0)
		{
			foreach( OtherUser user in response.FriendRescuer )
			{
				Logger.info("<color=cyan>" + string.Format("Id : {0} Name : {1} Leader : {2}" , user.Id , user.Name, user.LeaderName) + "</color>");
			}
		}

		if (response.OtherRescuerCount > 0)
		{
			foreach( OtherUser user in response.OtherRescuer )
			{
				Logger.info("<color=yellow>" + string.Format("Id : {0} Name : {1} Leader : {2}" , user.Id , user.Name, user.LeaderName) + "</color>");
			}
		}
		// The full Rescuer array is copied into a new List, so onRequestRescue can Clear it
		// without touching the reply object.
		RequestRescuers = new List<OtherUser>( response.Rescuer );
	}

	public void onGetRescuerFailed( int errorCode )
	{
		Logger.info("<color=yellow>" + string.Format ("oGGetRescuerFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onRequestRescue( RequestRescueResponse response )
	{
		Logger.info("<color=green>onRequestRescue</color>");

		foreach( OtherUser user in response.RequestUsers )
		{
			Logger.info("<color=yellow>" + string.Format("Id : {0} Name : {1} Leader : {2}" , user.Id , user.Name, user.LeaderName) + "</color>");
		}

		// Once a rescue request succeeds, both the flag and the list are reset. Another rescue
		// then needs a fresh CheckInfoRaid, then GetRescuer, then RequestRescue.
		isRequestRescue = false;
		RequestRescuers.Clear();
	}

	public void onRequestRescueFailed( int errorCode )
	{
		Logger.info("<color=yellow>" + string.Format ("onRequestRescueFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onCheckInfoRaid( CheckInfoRaidResponse response )
	{
		// Builds one log line from the reply's fields, calling ToString on each.
		string msg = "onCheckInfoRaid:"; 
		msg += " EndStatus:" + response.EndStatus.ToString();
		msg += " CanBravo:" + response.CanBravo.ToString();
		msg += " IsRequestRescue:" + response.IsRequestRescue.ToString();
		msg += " RetryBossId:" + response.RetryBossId.ToString();
		msg += " TicketNum:" + response.TicketNum.ToString();
		msg += " BingoRate:" + response.BingoRate.ToString();
		msg += " Rank:" + response.Rank.ToString();
		msg += " CampaignLastTime:" + response.CampaignLastTime.ToString();
		msg += " CampaignInfo:" + response.CampaignInfo.ToString();
		msg += " EventInfoURL:" + response.EventInfoURL.ToString();
		Logger.info("<color=green>" + msg + "</color>");

		// The flag is parsed back from its text form. bool.Parse accepts "True" and "False" in any
		// letter case and throws FormatException on anything else.
		isRequestRescue = bool.Parse(response.IsRequestRescue.ToString());

		// Logs the Raid values held under gv.Instance next to the reply's own values, so the two
		// can be compared.
		msg = "gv.Instance.Raid:";
		msg += " IsRequestRescue:" + gv.Instance.Raid.IsRequestRescue.ToString();
		msg += " ResultBossId:" + gv.Instance.Raid.ResultBossId.ToString();
		msg += " RetryBossId:" + gv.Instance.Raid.RetryBossId.ToString();
		Logger.info("<color=cyan>" + msg + "</color>");
		
		
		// One line per bravo log entry, with its message, name and time.
		foreach( BravoLog log in response.BravoLog )
		{
			Logger.info("<color=yellow>" + string.Format("Bravo : {0} Name : {1} Time : {2}" , log.Message , log.Name , log.Time.ToString()) + "</color>");
		}

		// Ends by requesting the raid list, whose handler records startRaidId and deleteRaidId.
		RequestHelper.getRaidInfoList (this);
	}

	public void onCheckInfoRaidFailed( int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onCheckInfoRaidFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetRaidInfo( RaidInfo result )
	{
		string msg = "Raid : " + result.Id;
		msg += " Model : " + result.MonsterModelId;
		msg += " Name : " + result.Name;
		msg += " Level : " + result.Level;
		msg += string.Format(" Hp : {0}/{1}" , result.Hp , result.MaxHp );
		msg += " AStatus : " + result.AliveStatus;
		msg += " Summon : " + result.SummonStatus;
		msg += " LastTime : " + result.LastTime.ToString();
		Logger.info("<color=green>" + msg+ "</color>");

		// The alive status decides which id a raid sets. Alive sets startRaidId; any status
		// ordered after Alive sets deleteRaidId; a status ordered before Alive sets neither. With
		// several raids in a list, the last raid of each kind wins.
		if ( result.AliveStatus == gv.RaidAliveStatus.Alive )
		{
			startRaidId = result.Id;
		}

		if ( result.AliveStatus > gv.RaidAliveStatus.Alive )
		{
			deleteRaidId = result.Id;
		}
	}
	
	public void onGetRaidInfoList( List<RaidInfo> result)
	{
		Logger.info("<color=green>" + string.Format("onGetRaidInfoList:{0}",result.Count) + "</color>");

		foreach (RaidInfo one in result)
		{
			// Each raid is logged and its ids recorded through onGetRaidInfo.
			onGetRaidInfo(one);

			// For each raid the attacker list is also requested; those replies arrive in
			// onGetRaidAttackerInfoList, one per raid.
			RequestHelper.getRaidAttackerInfoList(this,one.Id);
		}
	}

	public void onGetRaidAttackerInfo(RaidAttackerInfo result)
	{
		Logger.info("<color=yellow>" + string.Format("User : {0} Name : {1} Damage : {2}" , result.UserId , result.UserName , result.Damage ) + "</color>");
	}
	public void onGetRaidAttackerInfoList( List<RaidAttackerInfo> result)
	{
		Logger.info("<color=green>" + string.Format("onGetRaidAttackerInfoList:{0}",result.Count) + "</color>");

		foreach (RaidAttackerInfo one in result)
		{
			// Logs user id, name and damage for each attacker.
			onGetRaidAttackerInfo(one);
		}
	}

	public void onPushBravo( PushBravoResponse response)
	{
		Logger.info("<color=green>onPushBravo</color>");
	}

	public void onPushBravoFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onPushBravoFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetMonster(Monster result)
	{
		// Both fields get the same monster; the evolve and reset-new-flag buttons read them.
		SelectMonster = result;
		isNewTestMonster = result;

		Logger.info("<color=yellow>" + string.Format("Id : {0}, MonsterId : {1}, MonsterModelId : {2}, Level : {3} IsNew : {4}" , result.Id , result.MonsterId , result.MonsterModelId , result.Level , result.IsNew) + "</color>");
	}
	
	public void onGetMonsterList(List<Monster> result)
	{
		// Kept for the growth and trade buttons, which use element 0.
		SelectMonsters = result;
		
		foreach (Monster monster in result)
		{
			Logger.info("<color=yellow>" + string.Format("Id : {0}, MonsterId : {1}, Experience : {2}, Level : {3}, SkillUpCount : {4}, MaterialExperience : {5}, Element : {6}, Locked : {7}, IsNew : {8}, IsFirst : {9}" , monster.Id , monster.MonsterId , monster.Experience , monster.Level , monster.SkillUpCount , monster.MaterialExperience , monster.Element , monster.Locked , monster.IsNew , monster.IsFirst) + "</color>");
		}
	}

	public void onGetMonsterExperience(MonsterExperience result)
	{
		// Prints the level and the experience needed for it. onGetMonsterExperienceList calls this
		// for each row.
		Logger.info( string.Format("Lv:{0} Exp:{1}",result.Level, result.NeedExperience) );	
	}
	
	public void onGetMonsterExperienceList(List<MonsterExperience> result)
	{
		Logger.info("<color=green>onGetMonsterExperienceList</color>");
		foreach (MonsterExperience exp in result)
		{
			onGetMonsterExperience(exp);
		}
	}
	
	public void onGetParty(List<Party> result)
	{
		// Stored for the GetPartyMonster button.
		PartyList = result;

		foreach (Party party in result)
		{
			// One line per slot with party number, slot number and the user monster id in it.
			Logger.info("<color=yellow>" + string.Format("Number : {0}, Slot : {1}, MonsterId : {2}" , party.PartyNo , party.SlotNo , party.UserMonsterId) + "</color>");
		}
	}

	public void onGetPartyRank( List<PartyRank> result )
	{
		
		foreach (PartyRank rank in result)
		{
			// Logs only the name of each party rank entry.
			Logger.info("<color=yellow>" + string.Format("name : {0}",rank.Name) + "</color>");
		}
	}

	public void onGetItem( Item result )
	{
		// Logs item id, type and count. onGetItemList sends every item through here.
		Logger.info("<color=yellow>" + string.Format("ItemId : {0}, Type : {1}, Count : {2}" , result.ItemId , result.Type , result.Count) + "</color>");
	}

	public void onGetItemList( List<Item> result )
	{
		// Used by server item-list replies and also by the local database query in
		// onContinueMission, which passes this method as its callback.
		foreach (Item item in result )
		{
			onGetItem(item);
		}
	}

	public void onGetStageProgressList(List<StageProgress> result)
	{
		foreach (StageProgress item in result)
		{
			// One line per stage progress row, including difficulty and event flag.
			Logger.info("<color=yellow>" + string.Format("Id : {0} AreaId : {1} StageId : {2} difficulty : {3} EventFlag : {4}" , item.Id , item.AreaId , item.StageId , item.StageDifficulty,item.EventFlag) + "</color>");
		}
	}

	public void onGetRequestFriendList(List<RequestFriend> result)
	{
		foreach (RequestFriend request in result)
		{
			Logger.info("<color=yellow>" + string.Format("RequestFriend Id : {0} UserId : {1} Sender : {2}" , request.Id , request.UserId , request.Sender) + "</color>");
		}
	}

	public void onGetFriendList(List<Friend> result)
	{
		foreach (Friend friend in result)
		{
			Logger.info("<color=yellow>" + string.Format("Friend Id : {0} FriendId : {1}" , friend.Id , friend.UserId) + "</color>");
		}
	}

	public void onGetGiftList(List<Gift> result)
	{
		foreach (Gift gift in result)
		{
			// Logs id, message, gift id, count and gift monster level for each gift.
			Logger.info("<color=cyan>" + string.Format("Gift Id : {0} Messge : {1}  GiftId : {2}  Count : {3}  Level : {4}" , gift.Id , gift.Message , gift.GiftId , gift.Count , gift.GiftMonsterLevel) + "</color>");
		}

		// After listing gifts it requests the full item list, logged by onGetItemList.
		RequestHelper.getItemList(this , gv.ItemType.All);
	}

	public void onGetMessageBoxList(List<MessageBox> result)
	{
		foreach (MessageBox message in result)
		{
			// The bool fields are printed through ToString as True or False.
			Logger.info("<color=yellow>" + string.Format("Message_Id : {0} Message : {1} IsOpen : {2} IsNew : {3} Date : {4}" , message.MessageId , message.Message , message.IsOpen.ToString() , message.IsNew.ToString() , message.Date) + "</color>");
		}
	}

	public void onResetMessageBoxFlag(List<MessageBox> result)
	{
	}

	public void onGetGachaList(List<GachaInfo> result)
	{
		Logger.info("<color=green>" + string.Format("onGetGachaList:{0}", result.Count) + "</color>");

		foreach( GachaInfo one in result )
		{
			// An asterisk after the count marks entries whose IsFirstPrice is true.
			string msg = (one.IsFirstPrice == true) ? "*" : string.Empty;

			Logger.info("<color=yellow>" + string.Format("GachaId : {0} Type : {1} ItemId : {2} Count : {3}{4}" , one.GachaId , one.Type, one.ItemId, one.Count, msg) + "</color>");
			Logger.info("<color=cyan>" + string.Format("Price : {0} FirstPrice : {1} DrawCount : {2}", one.Price, one.FirstPrice, one.DrawCount ) + "</color>");

			// Start and end dates are printed only for time-limited entries.
			if( one.TimeLimit == true )
			{
				Logger.info("<color=cyan>" + string.Format("Start : {0} End : {1}", one.StartDate.ToString(), one.EndDate.ToString()) + "</color>");
			}
		}
	}
	
	public void onGetGachaMonsterList(List<Monster> result)
	{
		Logger.info("<color=green>" + string.Format("onGetGachaMonsterList:{0}",result.Count) + "</color>");

		foreach( Monster one in result )
		{
			// Logs monster id, name, level and skill-up count for each gacha monster.
			Logger.info("<color=yellow>" + string.Format("MonsterId : {0} Name : {1} Level : {2} SkillUp : {3}" , one.MonsterId , one.Name , one.Level , one.SkillUpCount ) + "</color>");
		}
	}
	
	public void onGetShopLineupList(List<ShopLineup> result)
	{
		Logger.info("<color=green>" + string.Format("onGetShopLineup:{0}",result.Count) + "</color>");
		
		foreach( ShopLineup one in result )
		{
			Logger.info("<color=yellow>" + string.Format("Id : {0} Name : {1} Type : {2} GiftId : {3} GiftCount : {4}" , one.Id , one.Name , one.Type, one.GiftId, one.GiftCount) + "</color>");

			// Second line for each entry, built from the parts that apply: BuyGem entries add the
			// icon and sale count, time-limited entries add LastTime, and count-limited entries
			// add LastCount. It is logged even when no part applies, as an empty line.
			string msg = string.Empty;
			if( one.Type == gv.ShopType.BuyGem )
			{
				msg += " Icon:" + one.ItemIcon;
				msg += " SaleCount:" + one.SaleGiftCount;
			}
			if( one.TimeLimit == true )
			{
				msg += " LastTime:" + one.LastTime;
			}
			if( one.CountLimit == true )
			{
				msg += " LastCount:" + one.LastCount;
			}
			Logger.info(msg);
		}
	}

	public void onGetBingoCatalog(List<BingoCatalog> result)
	{
		Logger.info("<color=green>" + string.Format("onGetBingoCatalog:{0}",result.Count) + "</color>");
		
		foreach( BingoCatalog one in result )
		{
			// Quest and PvP catalog rows carry three achievement rates, easy, normal and hard;
			// every other type prints the single AchievementRate.
			if( one.Type == gv.BingoType.Quest || one.Type == gv.BingoType.PvP )
			{
				Logger.info("<color=yellow>" + string.Format("Id : {0} Type : {1} AreaId : {2} Name : {3} Rate : {4}/{5}/{6}" , one.Id , one.Type , one.AreaId, one.Name, one.AchievementRateEasy, one.AchievementRateNormal, one.AchievementRateHard) + "</color>");
			}
			else
			{
				Logger.info("<color=yellow>" + string.Format("Id : {0} Type : {1} AreaId : {2} Name : {3} Rate : {4}" , one.Id , one.Type , one.AreaId, one.Name, one.AchievementRate  ) + "</color>");
			}
		}
	}

	public void onGetBingo( Bingo result )
	{
		// Null entries are skipped; putLog(false) writes the others.
		if( result != null )
		{
			result.putLog(false);
		}
	}

	public void onGetBingoList(List<Bingo> result)
	{
		// Every bingo in a list reply goes through onGetBingo, so null entries are skipped there.
		if( result.Count > 0 )
		{
			foreach( Bingo one in result )
			{
				onGetBingo(one);
			}
		}
	}

	public void onGetAchieveBingo( GetAchieveBingoResponse response)
	{
		// Logs how many bingos were achieved, then writes each through putLog(false).
		Logger.info("<color=green>" + string.Format("onGetAchieveBingo:{0}" , response.AchieveBingoList.Count ) + "</color>");

		foreach( Bingo bingo in response.AchieveBingoList )
		{
			bingo.putLog(false);
		}
	}
	public void onGetAchieveBingoFailed( int errorCode )
	{
		Logger.info("<color=yellow>" + string.Format ("onGetAchieveBingoFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetEventInfo(EventInfo result)
	{
		// Builds one line from every event field, including the six Object values, each through
		// ToString.
		string msg = "Event : " + result.Id.ToString();
		msg += " Type : " + result.Type.ToString();
		msg += " Description : " + result.Description.ToString();
		msg += " LastTime : " + result.LastTime.ToString();
		msg += " Object1 : " + result.Object1.ToString();
		msg += " Object2 : " + result.Object2.ToString();
		msg += " Object3 : " + result.Object3.ToString();
		msg += " Object4 : " + result.Object4.ToString();
		msg += " Object5 : " + result.Object5.ToString();
		msg += " Object6 : " + result.Object6.ToString();
		Logger.info("<color=green>" + msg+ "</color>");
	}
	
	public void onGetEventInfoList(List<EventInfo> result)
	{
		Logger.info("<color=green>" + string.Format("onGetEventInfoList:{0}",result.Count) + "</color>");
		
		foreach (EventInfo one in result)
		{
			// Each event in a list reply goes through onGetEventInfo.
			onGetEventInfo(one);
		}
	}

	public void onAcceptRequestFriend(AcceptRequestFriendResponse response)
	{}
	public void onAcceptRequestFriendFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onAcceptRequestFriendFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onExchangeGear(ExchangeGearResponse response)
	{}
	public void onExchangeGearFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onExchangeGearFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onExchangeGem(ExchangeGemResponse response)
	{}
	public void onExchangeGemFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onExchangeGemFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onBuyGem(BuyGemResponse response)
	{}
	public void onBuyGemFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onBuyGemFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onUseItem(UseItemResponse response)
	{
		Logger.info("<color=green>onUseItem.</color>");
	}
	public void onUseItemFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onUseItemFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onCancelRequestFriend(CancelRequestFriendResponse response)
	{}
	public void onCancelRequestFriendFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onCancelRequestFriendFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onChangeComment(ChangeCommentResponse response)
	{}
	public void onChangeCommentFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onChangeCommentFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onChangeName(ChangeNameResponse response)
	{}
	public void onChangeNameFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onChangeNameFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onContinueMission (ContinueMissionResponse response)
	{
		Logger.info("<color=green>onContinueMission</color>");

		// Reads items from the local database instead of the server, passing onGetItemList as the
		// callback. The query filters on item_id with the three conditions listed, the first
		// joined with And and the other two with Or.
		UnityLibs.Database.Instance.getList<Item>( onGetItemList , new UnityLibs.Column[]{
						new UnityLibs.Column("item_id","1", UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.And)
					,	new UnityLibs.Column("item_id","1", UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.Or)
					,	new UnityLibs.Column("item_id","4", UnityLibs.Column.ConditionType.EQUAL, UnityLibs.Column.ConjuctionType.Or)
				});
	}
	public void onContinueMissionFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onContinueMissionFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onInputTakeover (InputTakeoverResponse response)
	{}
	public void onInputTakeoverFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onInputTakeoverFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onDeniedRequestFriend(DeniedRequestFriendResponse response)
	{}
	public void onDeniedRequestFriendFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onDeniedRequestFriendFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onDrawGacha(DrawGachaResponse response)
	{}
	public void onDrawGachaFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onDrawGachaFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onStartShakeGacha(StartShakeGachaResponse response)
	{}
	public void onStartShakeGachaFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onStartShakeGachaFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onStartShakeFriend(StartShakeFriendResponse response)
	{}
	public void onStartShakeFriendFailed(int errorCode)
	{
	}
	public void onShakeFriend(ShakeFriendResponse response)
	{}
	public void onShakeFriendFailed(int errorCode)
	{
	}
	public void onDrawShakeGacha(DrawShakeGachaResponse response)
	{}
	public void onDrawShakeGachaFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onDrawShakeGachaFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onEndMission(EndMissionResponse response)
	{}
	public void onEndMissionFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onEndMissionFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onGetAssistant(GetAssistantResponse response)
	{}
	public void onGetAssistantFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetAssistantFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onGetDeveloperPayload(GetDeveloperPayloadResponse response)
	{}
	public void onGetDeveloperPayloadFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetDeveloperPayloadFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onGetMonsterLibrary (GetMonsterLibraryResponse response)
	{}
	public void onGetMonsterLibraryFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetMonsterLibraryFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onQuickMonsterLibrary (QuickMonsterLibraryResponse response)
	{

		// One line per entry: id, model id and the IsLook flag.
		foreach (QuickMonster quickMonster in response.MonsterLibrary)
		{
			Logger.info(string.Format("Id:{0} MonsterModelId:{1} IsLook:{2}",quickMonster.Id,quickMonster.MonsterModelId , quickMonster.IsLook));
		}
	}
	public void onQuickMonsterLibraryFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetMonsterLibraryFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetMonsterGrowth(GetMonsterGrowthResponse response)
	{
		// Prints the user monster id taken from the first growth row, then every row, then the
		// rows returned by getGrowth(1), getGrowth(10) and getGrowth(40).
		Logger.info("<color=green>" + string.Format ("Id:{0}", response.MonsterGrowth[0].UserMonsterId) + "</color>");

		foreach (MonsterGrowth growth in response.MonsterGrowth)
		{
			Logger.info(string.Format("Lv:{0} Exp:{1} Hp:{2} Atk:{3} Def:{4}",growth.Level,growth.NeedExperience,growth.Hp,growth.Attack,growth.Defence));	
		}

		Logger.info(string.Format("Lv:{0} Exp:{1} Hp:{2} Atk:{3} Def:{4}",response.getGrowth(1).Level , response.getGrowth(1).NeedExperience , response.getGrowth(1).Hp , response.getGrowth(1).Attack , response.getGrowth(1).Defence));
		Logger.info(string.Format("Lv:{0} Exp:{1} Hp:{2} Atk:{3} Def:{4}",response.getGrowth(10).Level , response.getGrowth(10).NeedExperience , response.getGrowth(10).Hp , response.getGrowth(10).Attack , response.getGrowth(10).Defence));
		Logger.info(string.Format("Lv:{0} Exp:{1} Hp:{2} Atk:{3} Def:{4}",response.getGrowth(40).Level , response.getGrowth(40).NeedExperience , response.getGrowth(40).Hp , response.getGrowth(40).Attack , response.getGrowth(40).Defence));
	}
	public void onGetMonsterGrowthFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetMonsterGrowthFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onReceiveGift(ReceiveGiftResponse response)
	{}
	public void onReceiveGiftFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onReceiveGiftFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onReceiveMessage(ReceiveMessageResponse response)
	{}
	public void onReceiveMessageFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onReceiveMessageFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onRejectFriend (RejectFriendResponse response)
	{}
	public void onRejectFriendFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onRejectFriendFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onRequestFriend(RequestFriendResponse response)
	{}
	public void onRequestFriendFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onRequestFriendFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onSaveReplay(SaveReplayResponse response)
	{}
	public void onSaveReplayFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onSaveReplayFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onSearchFriend(SearchFriendResponse response)
	{}
	public void onSearchFriendFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onSearchFriendFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onSendFriendMessage(SendFriendMessageResponse response)
	{}
	public void onSendFriendMessageFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onSendFriendMessageFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onStartMission (StartMissionResponse response)
	{
		Logger.info("<color=green>onStartMission</color>");

		// Logs area, stage and the first party monster's model id in the form area-stage:model,
		// for example 1-1 followed by the model id.
		Logger.info("<color=green>" + string.Format ("{0}-{1}:{2}" , response.StageData.AreaId , response.StageData.StageId , response.PartyMonsters[0].MonsterModelId) + "</color>");
	}
	public void onStartMissionFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onStartMissionFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onStrengthenMonster(StrengthenMonsterResponse response)
	{}
	public void onStrengthenMonsterFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onStrengthenMonsterFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onStrengthenSkill(StrengthenSkillResponse response)
	{}
	public void onStrengthenSkillFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onStrengthenSkillFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}	
	public void onStartTrade(StartTradeResponse response)
	{
		// A successful start immediately ends the trade, using the reply's trade id and the same
		// tradeUserId that onClickShakeTradeAPI sent.
		RequestHelper.endTrade(this, response.UserTradeId, tradeUserId);
	}
	public void onStartTradeFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onStartTradeFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}	
	public void onEndTrade(EndTradeResponse response)
	{		
	}
	public void onEndTradeFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onEndTradeFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}	
	public void onTutorial (TutorialResponse response) 
	{}
	public void onTutorialFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onTutorialFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onChangeMonsterFlag(ChangeMonsterFlagResponse response) 
	{}
	public void onChangeMonsterFlagFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onChangeMonsterFlagFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}
	public void onGetTestMonster (GetTestMonsterResponse response) 
	{
		// Prints the stats of both the test monster and the test enemy. onClickGetTestMonster
		// sends four requests, so this runs once per reply.
		Logger.info("<color=green>" + string.Format("GetTestMonster:{0} Lv:{1} Hp:{2} Atk:{3} Def:{4}",response.Monster.MonsterModelId , response.Monster.Level , response.Monster.Hp , response.Monster.Attack , response.Monster.Defence) + "</color>");
		Logger.info("<color=green>" + string.Format("GetTestEnemy:{0} Lv:{1} Hp:{2} Atk:{3} Def:{4}",response.Enemy.MonsterModelId , response.Enemy.Level , response.Enemy.Hp , response.Enemy.Attack , response.Enemy.Defence) + "</color>");
	}
	public void onGetTestMonsterFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetTestMonsterFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetInviteUrl (GetInviteUrlResponse response)
	{
		Logger.info("<color=green>onGetInviteUrl</color>");
	}
	
	public void onGetInviteUrlFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetInviteUrlFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onSendInviteCode (SendInviteCodeResponse response)
	{
		Logger.info("<color=green>onSendInviteCode</color>");
	}
	
	public void onSendInviteCodeFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onSendinviteCodeFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onGetPreregisterGift (GetPreregisterGiftResponse response)
	{
		Logger.info("<color=green>GetPreregisterGift</color>");
	}
	
	public void onGetPreregisterGiftFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onGetPreregisterGiftFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onInputCode(InputCodeResponse response)
	{
		Logger.info("<color=green>onInputCode</color>");
	}
	public void onInputCodeFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onInputCodeFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}

	public void onInputCampaignCode(InputCampaignCodeResponse response)
	{
		Logger.info("<color=green>onInputCampaignCode</color>");
	}
	public void onInputCampaignCodeFailed(int errorCode)
	{
		Logger.info("<color=yellow>" + string.Format ("onInputCampaignCodeFailed:{0}<{1}>", errorCode ,(ErrorCode)errorCode) + "</color>");
	}


	//	---- Button Call Back ----

	private delegate void OnClickCallback();

	
	// Select Change Server Methodd
	private static OnClickCallback onSelectChangeLOCAL = delegate()
	{
		// Static because it touches no instance state. It switches the server setting by name and,
		// when a user is already loaded, logs its id. The null checks keep it usable before any
		// login; the next three delegates do the same for their servers.
		GameConfig.changeServer("SERVER_CONFIG_LOCAL");
		Logger.info("<color=green>!! SERVER_CONFIG_LOCAL !!</color>");
		if (gv.Instance != null && gv.Instance.My != null)
			Logger.info("<color=cyan> UserId = " + gv.Instance.My.UserId + "</color>");
	};

	private static OnClickCallback onSelectChangeDEVELOPMENT = delegate()
	{
		GameConfig.changeServer("SERVER_CONFIG_DEVELOPMENT");
		Logger.info("<color=green>!! SERVER_CONFIG_DEVELOPMENT !!</color>");
		if (gv.Instance != null && gv.Instance.My != null)
			Logger.info("<color=cyan> UserId = " + gv.Instance.My.UserId + "</color>");
	};

	private static OnClickCallback onSelectChangeTEST = delegate()
	{
		GameConfig.changeServer("SERVER_CONFIG_TEST");
		Logger.info("<color=green>!! SERVER_CONFIG_TEST !!</color>");
		if (gv.Instance != null && gv.Instance.My != null)
			Logger.info("<color=cyan> UserId = " + gv.Instance.My.UserId + "</color>");
	};

	private static OnClickCallback onSelectChangeSTAGING = delegate()
	{
		GameConfig.changeServer("SERVER_CONFIG_STAGING");
		Logger.info("<color=green>!! SERVER_CONFIG_STAGING !!</color>");
		if (gv.Instance != null && gv.Instance.My != null)
			Logger.info("<color=cyan> UserId = " + gv.Instance.My.UserId + "</color>");
	};



	private static OnClickCallback onClickReset = delegate()
	{
		// Clears the local tables and then rebuilds the defaults. Reversing the two calls would
		// wipe the freshly created tables.
		RequestHelper.resetTable();
		RequestHelper.createDefaultTable();
	};

	private static OnClickCallback onSwitchHttpRequest = delegate()
	{
		// When the instance tests true, the button flips its state: sleep when it is Enabled,
		// resume(false) when it is not. With no instance only a red line is logged.
		if (UniqueComponent<RegularHttpRequest>.Instance ) 
		{
			if ( UniqueComponent<RegularHttpRequest>.Instance.Enabled )
			{
				Logger.info("<color=green>!! RegularHttpRequest sleep !!</color>");
				UniqueComponent<RegularHttpRequest>.Instance.sleep();
			}
			else
			{
				Logger.info("<color=green>!! RegularHttpRequest resume !!</color>");
				UniqueComponent<RegularHttpRequest>.Instance.resume(false);
			}
		}
		else
		{
			Logger.info("<color=red>!! RegularHttpRequest Not Found !!</color>");
		}
	};

	
	//--------
	// Launch
	//--------
	private void onClickLaunchAPI()
	{
		// Passes this as the listener, so the reply arrives in onLaunch or onLaunchFailed. The
		// instance click handlers below follow the same pattern with their own handler pair.
		RequestHelper.launch(this);
	}

	//-------
	// Login
	//-------
	private void onClickLoginAPI()
	{
		// Reply arrives in onLogin or onLoginFailed.
		RequestHelper.login(this);
	}

	//--------------
	// InputCampaignTest
	//--------------
	private void onClickInputCampaignCodeAPI()
	{
		// Sends a fixed code literal; the reply arrives in onInputCampaignCode or its failure
		// handler.
		RequestHelper.inputCampaignCode(this ,"2ERN4DDP87X9");
	}

	//--------------
	// InputTest
	//--------------
	private void onClickInputCodeAPI()
	{
		RequestHelper.inputCode(this ,"19N7DTCCE9CK");
	}

	//---------------
	// LoadMissionInterruption
	//---------------
	private void onClickloadMissionInterruption()
	{
		// Reply is dumped key by key in onLoadMissionInterruption.
		RequestHelper.loadMissionInterruption(this);
	}

	//-----------------
	// SaveTurnInterruption
	//-----------------
	private static OnClickCallback onClickSaveTurnInterruption = delegate
	{
	};

	//-----------------
	// LoadTurnInterruption
	//-----------------
	private void onClickLoadTurnInterruption()
	{
		// The loaded dictionary arrives in onLoadTurnInterruption.
		RequestHelper.loadTurnInterruption(this);
	}

	//-----------------
	// DeleteTurnInterruption
	//-----------------
	private static OnClickCallback onClickDeleteTurnInterruption = delegate
	{
		// Takes no listener, so no handler in this class reports on it.
		RequestHelper.deleteTurnInterruption();
	};

	//-------------------
	// CreateCharacterAPI
	//-------------------
	private void onClickCreateCharacterAPI()
	{
		string characterName = requestText;
		// The character name comes straight from the text field, so it is at most 16 characters.
		RequestHelper.createCharacter(this,characterName);
	}

	//-------------------
	// ChangeBingoFlagAPI
	//-------------------
	private void onClickChangeBingoFlag()
	{
		RequestHelper.changeBingoFlag(this);
	}
	
	//-------------------
	// ChangePartyAPI
	//-------------------
	private void onClickChangePartyAPI()
	{
		List<Party> parties = new List<Party>();
		// Five slots of party 0. Slot i holds monster id 10+i as text, so slots 0 to 4 get "10" to
		// "14". The party number sent is parsed from the text field.
		for( int i = 0 ; i < 5 ; ++i )
		{
			Party party = new Party();
			party.PartyNo = 0;
			party.SlotNo = i;
			party.UserMonsterId = string.Empty + (10+i);
			parties.Add(party);
		}
		RequestHelper.changeParty(this , long.Parse(requestText) , parties );
	}
	
	//-------------------
	// StrengthenMonsterAPI
	//-------------------
	private void onClickStrengthenMonsterAPI()
	{
		// Material ids are i+2 for i from 0 to 4, so "2" to "6"; the base monster is "1".
		List<Monster> materialMonsters = new List<Monster>();
		for( int i = 0 ; i < 5 ; ++i )
		{
			Monster monster = new Monster();
			monster.Id = string.Empty + (0 + i + 2);
			materialMonsters.Add(monster);
		}
		
		Monster monsterData = new Monster();
		monsterData.Id = string.Empty + ( 1 );
		RequestHelper.strengthenMonster(this , monsterData, materialMonsters );
	}
	
	//-------------------
	// EvolveMonsterAPI
	//-------------------
	private void onClickEvolveMonsterAPI()
	{
		// Sends whatever onGetMonster last stored; before GetMonster has run the property still
		// holds its default null.
		RequestHelper.evolveMonster(this , SelectMonster );
	}
	
	//-------------------
	// SellMonsterAPI
	//-------------------
	private void onClickSellMonsterAPI()
	{
		List<Monster> monsters = new List<Monster>();
		// The loop runs once, so one monster with id 21+0+8 = "29" is sold.
		for( int i = 0 ; i < 1 ; ++i )
		{
			Monster monster = new Monster();
			monster.Id = string.Empty + ( 21 + i + 8 );
			monsters.Add(monster);
		}
		RequestHelper.sellMonster(this , monsters );
	}
	
	//---------------------
	// AceptRequestFriendAPI
	//---------------------
	private void onClickAceptRequestFriendAPI()
	{
		// The request id is parsed from the text field.
		RequestHelper.acceptRequestFriend(this , long.Parse(requestText) );
	}
	
	//------------------
	// ExchangeGearAPI
	//------------------
	private void onClickExchangeGearAPI()
	{
		// Fixed lineup id "1"; the gem exchange below sends the same value.
		RequestHelper.exchangeGear(this ,"1");
	}
	
	//-----------------
	// ExchangeGemAPI
	//-----------------
	private void onClickExchangeGemAPI()
	{
		RequestHelper.exchangeGem(this , "1");
	}
	
	//--------------
	// BuyGemAPI
	//--------------
	private void onClickBuyGemAPI()
	{
		// Product "1" with empty strings for the two remaining arguments.
		RequestHelper.buyGem (this , "1" , string.Empty , string.Empty);
	}
	
	//--------------------------
	// CancelRequestFriendAPI
	//--------------------------
	private void onClickCancelRequestFriendAPI()
	{
		List<string> requestlist = new List<string>();
		// The text is sent as the only element of the list.
		requestlist.Add( requestText );

		RequestHelper.cancelRequestFriend(this , requestlist);
	}
	
	//------------------
	// ChangeCommentAPI
	//------------------
	private void onClickChangeCommentAPI()
	{
		// The comment text comes from the text field; the name change below reads it the same way.
		RequestHelper.changeComment(this , requestText.ToString() );
	}
	
	//--------------
	// ChangeNameAPI
	//---------------
	private void onClickChangeNameAPI()
	{
		RequestHelper.changeName(this , requestText.ToString() );
	}
	
	//-----------------
	// ContinueMissionAPI
	//-----------------
	private void onClickContinueMissionAPI()
	{
		// Reply arrives in onContinueMission, which then queries the local item table.
		RequestHelper.continueMission(this);
	}
	
	//------------------
	// InputTakeoverAPI
	//------------------
	private void onClickInputTakeoverAPI()
	{
		// Two fixed string arguments.
		RequestHelper.inputTakeover(this , "0" , "1");
	}
	
	//---------------------------
	// DeniedRequestFriendAPI
	//---------------------------
	private void onClickDeniedRequestFriendAPI()
	{
		List<string> requestlist = new List<string>();
		// As with cancel, the text becomes a one-element list.
		requestlist.Add( requestText );

		RequestHelper.deniedRequestFriend( this , requestlist );
		
	}
	
	//--------------
	// DrawGachaAPI
	//--------------
	private void onClickDrawGachaAPI()
	{
		// Always draws the fixed gacha type shown.
		RequestHelper.drawGacha(this, gv.GachaType.FriendGachaOne );
	}
	
	//----------------------
	// StartShakeGachaAPI
	//----------------------
	private void onClickStartShakeGachaAPI()
	{
		// The text field value is passed as the gacha argument; the draw, shake-friend calls below
		// do the same.
		RequestHelper.startShakeGacha(this , requestText.ToString() );
	}
	
	//--------------------
	// DrawShakeGachaAPI
	//--------------------
	private void onClickDrawShakeGachaAPI()
	{
		RequestHelper.drawShakeGacha(this , requestText.ToString() );
	}
	
	//-----------------
	// StartShakeFiendAPI
	//-----------------
	private void onClickStartShakeFriendAPI()
	{
		RequestHelper.startShakeFriend(this , requestText.ToString() );
	}

	//---------------
	// ShakeFriendAPI
	//---------------
	private void onClickShakeFriendAPI()
	{
		RequestHelper.shakeFriend(this , requestText.ToString() );	
	}

	//--------------
	// EndMissionAPI
	//--------------
	private void onClickEndMissionAPI()
	{
		// Fixed mission result: area 1, stage 1, difficulty 1, friend 0, 10 big coins, 3 coins and
		// 4 turns. The three lists are sent as they stand.
		EndMissionRequest.Result result = new EndMissionRequest.Result();
		result.AreaId = "1";
		result.StageId = "1";
		result.Difficulty = 1L;
		result.FriendId = "0";
		result.BigCoin = 10L;
		result.Coin = 3L;
		result.Turn = 4L;
		List<EndMissionRequest.Wave> waves = new List<EndMissionRequest.Wave>();
		List<EndMissionRequest.Item> items = new List<EndMissionRequest.Item>();
		List<EndMissionRequest.KillEnemy> kills = new List<EndMissionRequest.KillEnemy>();
		
		EndMissionRequest.KillEnemy enemy = new EndMissionRequest.KillEnemy();
		enemy.EnemyId = "1010101";
		enemy.WaveGroupId = "1";
		enemy.WaveIndex = 1;
		enemy.PopIndex = 1;
		enemy.EnemyType = gv.EnemyType.Normal;
		enemy.DropType = gv.DropType.Monster;
		enemy.Damage = 100;
		enemy.KillNum = 1;
		enemy.Kill = gv.KillEnemy.Kill;
		enemy.KillSkill = gv.KillEnemy.None;
		enemy.KillWeak = gv.KillEnemy.None;
		enemy.KillAssistant = gv.KillEnemy.None;
		enemy.KillBigMonster = gv.KillEnemy.None;

		RequestHelper.endMission(this , result , waves , items , kills );
	}
	
	//---------------
	// GetAssistantAPI
	//---------------
	private void onClickGetAssistantAPI()
	{
		// Reply arrives in onGetAssistant or its failure handler.
		RequestHelper.getAssistant(this);
	}
	
	//------------------------
	// GetDeveloperPayloadAPI
	//------------------------
	private void onClickGetDeveloperPayloadAPI()
	{
		// Passes the fixed product string shown.
		RequestHelper.getDeveloperPayload(this , "com.ccs.test" );
	}
	
	//---------------------
	// GetMonsterLibraryAPI
	//---------------------
	private void onClickGetMonsterLibraryAPI()
	{
		// Sends both the quick and the full library request with the same two arguments; replies
		// go to onQuickMonsterLibrary and onGetMonsterLibrary.
		RequestHelper.quickMonsterLibrary(this , 10 , 10 );
		RequestHelper.getMonsterLibrary( this , 10 , 10 );
	}
	
	//---------------------
	// GetMonsterExperienceAPI
	//---------------------
	private void onClickGetMonsterExperienceAPI()
	{
		// The value 10000 is passed as is; rows come back in onGetMonsterExperienceList.
		RequestHelper.getMonsterExperienceList(this , 10000);
	}
	
	//---------------------
	// GetMonsterGrowthAPI
	//---------------------
	private void onClickGetMonsterGrowthAPI()
	{
		// Sent only once a monster list has arrived, using the first monster's id.
		if( SelectMonsters != null)
			RequestHelper.getMonsterGrowth( this , SelectMonsters[0].Id );
	}
	
	//----------------
	// ReceiveGiftAPI
	//----------------
	private void onClickReceiveGiftAPI()
	{
		// The single gift id is parsed from the text field and wrapped in a list.
		RequestHelper.receiveGift(this , new List<long>( new long[]{ long.Parse(requestText) } ) );
	}
	
	//-------------------
	// ReceiveMessageAPI
	//-------------------
	private void onClickReceiveMessageAPI()
	{
		// Reply arrives in onReceiveMessage or its failure handler.
		RequestHelper.receiveMessage(this);
	}
	
	//-------------------
	// RejectFriendAPI
	//-------------------
	private void onClickRejectFriendAPI()
	{
		// The user id is parsed from the text field; RequestFriend below reads it the same way.
		RequestHelper.rejectFriend(this , long.Parse(requestText) );
	}
	
	//------------------
	// RequestFriendAPI
	//------------------
	private void onClickRequestFriendAPI()
	{
		RequestHelper.requestFriend(this , long.Parse(requestText) );
	}

	//----------------
	// SaveReplayAPI
	//----------------
	private void onClickSaveReplayAPI()
	{
		// Reply arrives in onSaveReplay or its failure handler.
		RequestHelper.saveReplay(this);
	}
	
	//---------------
	// SearchFriendAPI
	//---------------
	private void onClickSearchFriendAPI()
	{
		// The search text goes unchanged to searchFriend.
		RequestHelper.searchFriend(this , requestText );
	}

	//-------------------------
	// SendFriendMessageAPI
	//-------------------------
	private void onClickSendFriendMessageAPI()
	{
		// 500 is passed as given, with the text field as the message.
		RequestHelper.sendFriendMessage(this , 500 , requestText);
	}
	
	//-------------------
	// StartMissionAPI
	//-------------------
	private void onClickStartMissionAPI()
	{
		// All arguments are fixed; the reply is logged by onStartMission.
		RequestHelper.startMission(this , "1" , "1" , 1 , 0 , "1");
	}
	
	//--------------------
	// StrengthenSkillAPI
	//--------------------
	private void onClickStrengthenSkillAPI()
	{
		List<Monster> materialMonsters = new List<Monster>();
		// Four materials with ids "2" to "5" and base monster "1".
		for( int i = 0 ; i < 4 ; ++i )
		{
			Monster monster = new Monster();
			monster.Id = string.Empty + ( 0 + i + 2 );
			materialMonsters.Add(monster);
		}
		
		Monster monsterData = new Monster();
		monsterData.Id = string.Empty + ( 1 );
		RequestHelper.strengthenSkill(this , monsterData, materialMonsters );
	}

	//--------------------
	// StartTradeAPI
	//--------------------
	private void onClickShakeTradeAPI()
	{	
		// tradeUserId is set before the request so onStartTrade can send the same value to
		// endTrade. The traded monster is the first one from the last monster list.
		tradeUserId = "1";
		RequestHelper.startTrade (this, SelectMonsters [0].Id,tradeUserId);	
	}

	//-----------------
	// TutorialReset
	//-----------------
	private void onClickTutorialReset()
	{
		// Logs the current progress before sending -1 as the new value.
		Logger.info( "<color=orange>" + string.Format("TutorialProgress:{0}", gv.Instance.My.TutorialProgress) + "</color>");
		RequestHelper.tutorial(this ,-1);
	}
	
	//-----------------
	// Tutorial
	//-----------------
	private void onClickTutorial()
	{
		// The progress value is parsed from the text field.
		long progress = long.Parse(requestText);

		Logger.info( "<color=orange>" + string.Format("TutorialProgress:{0}", gv.Instance.My.TutorialProgress) + "</color>");
		RequestHelper.tutorial(this ,progress);
	}
	
	//-----------------
	// GetParty
	//-----------------
	private void onClickGetParty()
	{
		// The party number is parsed from the text field; the reply is stored by onGetParty.
		RequestHelper.getParty(this , long.Parse(requestText));
	}

	//-----------------
	// GetPartyRank
	//-----------------
	private void onClickGetPartyRank()
	{
		// Reply logs each rank name in onGetPartyRank.
		RequestHelper.getPartyRank(this);
	}
	
	//-----------------
	// GetMonster
	//-----------------
	private void onClickGetMonster()
	{
		// The monster id is the raw text; the reply sets SelectMonster.
		RequestHelper.getMonster(this , requestText );
	}
	
	//-----------------
	// GetMonsterListFromId
	//-----------------
	private void onClickGetMonsterListFromId()
	{
		// Comma-separated ids, for example "3,5,7", become three ids. Empty text gives a single
		// empty id, because Split always returns at least one element.
		string[] stArray = requestText.Split(',');

		RequestHelper.getMonsterList( this , new List<string>( stArray ) , false );
	}
	
	//-----------------
	// GetMonsterList
	//-----------------
	private void onClickGetMonsterList()
	{
		// Reply is stored in SelectMonsters by onGetMonsterList.
		RequestHelper.getMonsterList( this , false );
	}

	//-----------------
	// GetMonsterListListAndRsertNewFlag
	//-----------------
	private void onClickGetMonsterListListAndRsertNewFlag()
	{
		// Reply arrives through the monster-list handler.
		RequestHelper.getMonsterListAndRsertNewFlag( this );
	}

	//-----------------
	// GetPartyMonster
	//-----------------
	private void onClickGetPartyMonster()
	{
		// Sends PartyList from the last GetParty reply.
		RequestHelper.getMonsterList( this , PartyList );
	}

	//-------------------
	// GetTestMonster
	//-------------------
	private void onClickGetTestMonster()
	{
		// Four requests with fixed model strings and numbers; each reply is logged separately by
		// onGetTestMonster.
		RequestHelper.getTestMonster(this , "M0001_1_r4" , 1 );
		RequestHelper.getTestMonster(this , "M0001_3_r5" , 50 );
		RequestHelper.getTestMonster(this , "M0018_2_r6" , 100 );
		RequestHelper.getTestMonster(this , "M0020_5_r6" , 100 );
	}
	
	//-----------------
	// GetStageProgressList
	//-----------------
	private void onClickGetStageProgressList()
	{
		// Rows come back in onGetStageProgressList.
		RequestHelper.getStageProgressList( this , false );
	}
	
	//--------------------
	// GetRequestFriendList
	//--------------------
	private void onClickGetRequestFriendList()
	{
		// Reply arrives in onGetRequestFriendList; the friend list below goes to onGetFriendList.
		RequestHelper.getRequestFriendList( this );
	}
	
	//------------------------------
	// GetFriendList
	//------------------------------
	private void onClickGetFriendList()
	{
		RequestHelper.getFriendList( this );
	}
	
	//-------------------------------
	// GetGiftList
	//-------------------------------
	private void onClickGetGiftList()
	{
		// The gift list reply also triggers an item list request.
		RequestHelper.getGiftList( this );
	}
	
	//--------------------------------
	// GetMessageBoxList
	//--------------------------------
	private void onClickGetMessageBoxList()
	{
		// Reply arrives in onGetMessageBoxList.
		RequestHelper.getMessageBoxList( this );
	}
	
	//-----------------
	// GetGachaList
	//-----------------
	private void onClickGetGachaList()
	{
		// Reply arrives in onGetGachaList.
		RequestHelper.getGachaList( this );
	}
	
	//-----------------------
	// GetGachaMonsterList
	//-----------------------
	private void onClickGetGachaMonsterList()
	{
		// Fixed gacha id "1"; monsters come back in onGetGachaMonsterList.
		RequestHelper.getGachaMonsterList( this , "1" );
	}
	
	//-----------------
	// GetShopLineup
	//-----------------
	private void onClickGetShopLineup()
	{
		// Three requests, one per shop type; each reply goes separately to onGetShopLineupList.
		RequestHelper.getShopLineupList( this , gv.ShopType.ExchangeGear );
		RequestHelper.getShopLineupList( this , gv.ShopType.ExchangeGem );
		RequestHelper.getShopLineupList( this , gv.ShopType.BuyGem );
	}
	
	//-----------------
	// GetBingoCatalog
	//-----------------
	private void onClickGetBingoCatalog()
	{
		// Catalog rows come back in onGetBingoCatalog.
		RequestHelper.getBingoCatalog(this);
	}
	
	//-----------------
	// GetBingoList
	//-----------------
	private void onClickGetBingoList()
	{
		Logger.info("<color=white>GetBingoList</color>");

		// Fixed Quest type with id "0" and no difficulty; the current-bingo button below sends the
		// same arguments.
		RequestHelper.getBingoList( this , gv.BingoType.Quest , "0" , QuestMenu.DifficultType.NONE );
	}
	
	//-----------------
	// GetCurrentBingo
	//-----------------
	private void onClickGetCurrentBingo()
	{
		Logger.info("<color=white>GetCurrentBingo</color>");

		RequestHelper.getCurrentBingo( this ,  gv.BingoType.Quest , "0" , QuestMenu.DifficultType.NONE );
		
	}
	
	//-----------------
	// GetAchieveBingoList
	//-----------------
	private void onClickGetAchieveBingoList()
	{
		// Reply arrives in onGetAchieveBingo or its failure handler.
		RequestHelper.getAchieveBingoList(this);
	}
	
	//-----------------
	// GetItemList
	//-----------------
	private void onClickGetItemList()
	{		
		Logger.info("<color=white>GetItemList</color>");

		// Asks for every item type; rows come back through onGetItemList.
		RequestHelper.getItemList(this , gv.ItemType.All );
	}

	//-----------------
	// GetConsumeItemList
	//-----------------
	private void onClickGetConsumeItemList()
	{
		// Reply goes through the item list handlers.
		RequestHelper.getConsumeItemList(this);
	}
	
	//-----------------
	// GetEvolveItemList
	//-----------------
	private void onClickGetEvolveItemList()
	{
		// Only the Evolve_Material type is requested.
		RequestHelper.getItemList(this , gv.ItemType.Evolve_Material );
	}
	
	//-----------------
	// GetAllItemList
	//-----------------
	private void onClickGetAllItemList()
	{
		Logger.info("<color=white>GetAllItemList</color>");
		// Same item type as GetItemList, through getAllItemList.
		RequestHelper.getAllItemList(this , gv.ItemType.All );
	}
	
	//-----------------
	// GetItemContinueDrink
	//-----------------
	private void onClickGetItemContinueDrink()
	{
		// Fixed item id "4", the same id used in onContinueMission's local query.
		RequestHelper.getItem(this , "4" );
	}
	
	//-----------------
	// GetItemStaminaDrink
	//-----------------
	private void onClickGetItemStaminaDrink()
	{
		// Fixed item id "10".
		RequestHelper.getItem(this , "10" );
	}
	
	//-----------------
	// UseItemStaminaDrink
	//-----------------
	private void onClickGetUseItemStaminaDrink()
	{	
		// Uses the same item id as GetItemStaminaDrink; the reply logs in onUseItem.
		RequestHelper.useItem(this , "10" );
	}

	//-----------------
	// SummonRaid
	//-----------------
	private void onClickSummonRaid()
	{
		// Reply goes to onSummonRaid, which refreshes the raid state either way.
		RequestHelper.summonRaid(this);
	}

	//-----------------
	// StartRaid
	//-----------------
	private void onClickStartRaid()
	{
		// Sent only after a raid list reply has recorded an Alive raid; fixed attack type and the
		// two trailing arguments.
		if( startRaidId != string.Empty )
		{
			RequestHelper.startRaid(this,startRaidId,gv.RaidAttackType.Normal , 0 , "0");
		}
		else
		{
			Logger.info("startRaidId is null.");
		}
	}

	//-----------------
	// EndRaidAPI
	//-----------------
	private void onClickEndRaid()
	{
		// Needs both a raid id and text in the field. The damage is parsed from the text, so it
		// has to be numeric. The same message is logged whichever check fails.
		if (startRaidId != string.Empty && requestText != string.Empty)
		{
			EndRaidRequest.Result result = new EndRaidRequest.Result();
			result.AreaId = "1";
			result.StageId = "1";
			result.FriendId = "0";
			result.Turn = 4;
			result.Coin = 3;
			result.BigCoin = 10;

			long damageTest = long.Parse(requestText);
			
			List<EndRaidRequest.Wave> waves = new List<EndRaidRequest.Wave>();
			List<EndRaidRequest.Item> items = new List<EndRaidRequest.Item>();
			List<EndRaidRequest.KillEnemy> kills = new List<EndRaidRequest.KillEnemy>();
			
			RequestHelper.endRaid(this,startRaidId,damageTest,result , waves , items , kills );
		}
		else
		{
			Logger.info("startRaidId is null.");
		}
	}
	
	//-----------------
	// DeleteRaidInfo
	//-----------------
	private void onClickDeleteRaidInfo()
	{
		if( deleteRaidId != string.Empty )
		{
			// deleteRaidInfo takes no listener, so nothing here reports its result.
			RequestHelper.deleteRaidInfo( deleteRaidId );
		}
		else
		{
			Logger.info("deleteRaidId is null.");
		}
	}

	//-----------------
	// CheckInfoRaid
	//-----------------
	private void onClickCheckInfoRaid()
	{
		// Reply goes to onCheckInfoRaid, which chains the raid list request.
		RequestHelper.checkInfoRaid( this );
	}
	
	//-----------------
	// GetRaidInfo
	//-----------------
	private void onClickGetRaidInfo()
	{
		// Reply goes to onGetRaidInfoList, which records raid ids and asks for attackers.
		RequestHelper.getRaidInfoList( this );
	}
	
	//-----------------
	// GetRescuer
	//-----------------
	private void onClickGetRescuer()
	{
		// Sent only after a CheckInfoRaid reply has set the rescue flag.
		if ( isRequestRescue == true )
		{
			RequestHelper.getRescuer( this );
		}
		else
		{
			Logger.info("!isRequestRescue");
		}
	}
	//-----------------
	// RequestRescue
	//-----------------
	private void onClickRequestRescue()
	{
		// Needs a non-empty list from a prior GetRescuer reply.
		if ( RequestRescuers != null && RequestRescuers.Count > 0 )
		{
			RequestHelper.requestRescue( this , RequestRescuers );
		}
		else
		{
			Logger.info("!isRequestRescue");
		}
	}

	//-----------------
	// PushBravo
	//-----------------
	private void onClickPushBravo()
	{

		// Reply arrives in onPushBravo or its failure handler.
		RequestHelper.pushBravo(this);
	}

	//-----------------
	// GetBattleScoreRanking
	//-----------------
	private void onClickGetBattleScoreRanking()
	{
		// Battle ranking, All search with Free range and the arguments 1 and 20.
		RequestHelper.getRanking(this , gv.RankingType.Battle , 1 , 20 , gv.RankingSearchType.All , gv.RankingRangeType.Free );

	}

	//-----------------
	// GetBattleScoreRankingSelf
	//-----------------
	private void onClickGetBattleScoreRankingSelf()
	{
		// Battle ranking, All search with Self range and the arguments 0 and 3.
		RequestHelper.getRanking(this , gv.RankingType.Battle , 0 , 3 , gv.RankingSearchType.All , gv.RankingRangeType.Self );
	}
	
	//-----------------
	// GetBattleScoreFriendRanking
	//-----------------
	private void onClickGetBattleScoreFriendRanking()
	{
		// Same as the all-players battle ranking but with Friend search.
		RequestHelper.getRanking(this , gv.RankingType.Battle , 1 , 20 , gv.RankingSearchType.Friend , gv.RankingRangeType.Free );
	}
	

	//-----------------
	// GetBattleScoreRankingDB
	//-----------------
	private void onClickGetBattleRankingDB()
	{
		// Reads the battle ranking through getBattleRankingList; rows arrive in
		// onGetBattleRankingList.
		RequestHelper.getBattleRankingList( this );
	}

	//-----------------
	// GetBattleScoreRankingAPI
	//-----------------
	private void onClickGetBattleRankingAPI()
	{
		// Friend search with Self range and the same 0 and 3 arguments as the Self battle button.
		RequestHelper.getRanking(this , gv.RankingType.Battle , 0 , 3 , gv.RankingSearchType.Friend , gv.RankingRangeType.Self );
	}

	//-----------
	// GetRaidRanking
	//-----------
	private void onClickGetRaidRanking()
	{
		// Raid ranking, All search with Free range and the arguments 1 and 20.
		RequestHelper.getRanking(this , gv.RankingType.Raid , 1 , 20 , gv.RankingSearchType.All , gv.RankingRangeType.Free );
	}
	
	private void onClickGetRaidRankingSelf()
	{
		// Raid ranking with Self range, keeping the 1 and 20 pair.
		RequestHelper.getRanking(this , gv.RankingType.Raid , 1 , 20 , gv.RankingSearchType.All , gv.RankingRangeType.Self );
	}
	

	//--------------
	// GetRaidFriendRanking
	//--------------
	private void onClickGetRaidFriendRanking()
	{
		// Raid ranking with Friend search and Free range.
		RequestHelper.getRanking(this , gv.RankingType.Raid , 1 , 20 , gv.RankingSearchType.Friend , gv.RankingRangeType.Free );
	}

	
	//--------------
	// ResetMonsterNewFlag
	//--------------
	private void onClickResetMonsterNewFlag()
	{
		// Passes the monster stored by onGetMonster; no listener is given.
		RequestHelper.resetMonsterNewFlag(isNewTestMonster);
	}

	//--------------
	// ChangeMonsterFlag
	//--------------
	private void onClickChangeMonsterFlag()
	{
		// One monster with id "1", changed with the SetLocked flag.
		List<Monster> monsters = new List<Monster>();
		Monster monster;
		monster = new Monster();
	 	monster.Id = "1";
		monsters.Add(monster);
		
		RequestHelper.changeMonsterFlag(this, monsters, gv.MonsterFlag.SetLocked );
	}

	//--------------
	// Takeover
	//--------------
	private void onClickTakeover()
	{
		// Fixed "test" and an empty string as the two arguments.
		RequestHelper.takeover(this , "test" , string.Empty );
	}

	//--------------
	// GetOpenLevel
	//--------------
	private static OnClickCallback onClickGetOpenLevel = delegate
	{
		// Static; reads four open-level values from the config under gv.Instance and logs them
		// colon-separated as OpenLevel:a:b:c:d.
		long skillUpLv = gv.Instance.Config.OpenLevelSkillUp;
		long eventAreaLv = gv.Instance.Config.OpenLevelEventArea;
		long raidLv = gv.Instance.Config.OpenLevelRaid;
		long pvpLv = gv.Instance.Config.OpenLevelPvP;
		Logger.info("<color=green>" + string.Format("OpenLevel:{0}:{1}:{2}:{3}",skillUpLv,eventAreaLv,raidLv,pvpLv) + "</color>");
	};

	//--------------
	// GetInvite
	//--------------
	private void onClickGetInviteUrl()
	{
		// Reply arrives in onGetInviteUrl or its failure handler.
		RequestHelper.getInviteUrl(this );
	}

	//--------------
	// SendinviteCode
	//--------------
	private void onClickSendInviteCode()
	{
		// Sends the text field as the invite code, then logs the value sent.
		RequestHelper.sendInviteCode(this , requestText );
		Logger.info("<color=yellow>" + string.Format("SendInviteCode:{0}",requestText + "</color>") );
	}

	//--------------
	// GetPreregisterGift
	//--------------
	private void onClickGetPreregisterGift()
	{
		// Logs that the request was sent; the reply logs again in onGetPreregisterGift.
		RequestHelper.getPreregisterGift(this);
		Logger.info("<color=yellow>GetPreregisterGift</color>" );
	}

	//--------------
	// GetEventInfo
	//--------------

	private void onClickGetEventInfo()
	{
		// The list reply arrives in onGetEventInfoList, which logs each event through
		// onGetEventInfo.
		RequestHelper.getEventInfoList( this );
	}
}
