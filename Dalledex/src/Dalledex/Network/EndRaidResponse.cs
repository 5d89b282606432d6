/*
 * Parses the server's end-of-raid reply into typed fields, then hands the finished object to the
 * caller's listener. The constructor does everything in one pass. It refreshes shared tables
 * through RequestHelper, reads the status and boss id with defaults, and builds the party, stage,
 * result and ranking models. It then fills the optional friend, treasure, captured-monster and
 * level arrays, and calls onEndRaid last. Each nested JSON object becomes a model through a create
 * helper that news the model and calls its parse method.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class EndRaidResponse {
		public EndRaidResponse (EndRaidListener.IEventListener listener, Dictionary<string, object> response)
		{
			// The table refresh is optional and runs before anything else, so by the time the
			// listener is called the tables are already updated.
			if(response.ContainsKey("tables")){
	            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>);
			}

			// A missing end_status becomes 1 before the cast, and a missing boss_id becomes "0";
			// values that are present are read through their string form.
			EndStatus = (gv.RaidEndStatus)(response.ContainsKey("end_status") ? long.Parse(response["end_status"].ToString()) : 1);
			BossId = response.ContainsKey("boss_id") ? response["boss_id"].ToString() : "0";
			// These keys, like stage, result_info and both ranking lists below, are read without a
			// ContainsKey check, so a reply lacking any of them throws KeyNotFoundException from
			// the dictionary indexer.
			List<object> newParty = (response["new_monster"] as List<object>);
			List<object> oldParty = (response["old_monster"] as List<object>);
			NewPartyMonster = new Monster[newParty.Count];
			OldPartyMonster = new Monster[oldParty.Count];
			// One loop fills both party arrays using the new party's count, so old_monster must
			// hold at least as many entries as new_monster; entry i of each array comes from index
			// i of its own list.
			for(int i = 0 ; i < newParty.Count ; ++i){
				NewPartyMonster[i] = createMonster(newParty[i] as Dictionary<string, object>);
				OldPartyMonster[i] = createMonster(oldParty[i] as Dictionary<string, object>);
			}

			// When friend, treasures or get_monster is absent or is not the expected JSON type,
			// Friend, Treasure or GetMonster stays null, so callers should check them.
			if(response.ContainsKey("friend")){
				Dictionary<string, object> info = response["friend"] as Dictionary<string, object>;
				if(info != null){
					Friend = createFriend(info);
				}
			}
			Stage = createStage(response["stage"] as Dictionary<string, object>);
			Result = createResultInfo(response["result_info"] as Dictionary<string, object>);

            List<object> berRanking_list = (response["before_ranking"] as List<object>);
            BeforeRanking = new RankingInfo[berRanking_list.Count];
            for(int i=0; i<berRanking_list.Count; i++){
                BeforeRanking[i] = createRankingInfo(berRanking_list[i] as Dictionary<string, object>);
            }

            List<object> affterRanking_list = (response["after_ranking"] as List<object>);
            AfterRanking = new RankingInfo[affterRanking_list.Count];
            for(int i=0; i<affterRanking_list.Count; i++){
                AfterRanking[i] = createRankingInfo(affterRanking_list[i] as Dictionary<string, object>);
            }

            if(response.ContainsKey("treasures")){
                List<object> treasures_list = (response["treasures"] as List<object>);
                if(treasures_list != null){
                    Treasure = new Item[treasures_list.Count];
                    for(int i=0; i<treasures_list.Count; i++){
                        Treasure[i] = createItem(treasures_list[i] as Dictionary<string, object>);
                    }
                }
			}

			if(response.ContainsKey("get_monster")){
				List<object> get_monster_list = (response["get_monster"] as List<object>);
				if(get_monster_list != null){
					GetMonster = new Monster[get_monster_list.Count];
					for(int i=0; i<get_monster_list.Count; i++){
						GetMonster[i] = createMonster(get_monster_list[i] as Dictionary<string, object>);
					}
				}
			}

			// Each level array copies its list in server order, applying long.Parse to every
			// element's string form; a missing key leaves that array null.
			if(response.ContainsKey("level_experiences")){
				List<object> list = response["level_experiences"] as List<object>;
				LevelExperiences = new long[list.Count];
				for(int i = 0 ; i < list.Count ; ++i){
					LevelExperiences[i] = long.Parse(list[i].ToString());
				}
			}
			if(response.ContainsKey("level_stamina")){
				List<object> list = response["level_stamina"] as List<object>;
				LevelStamina = new long[list.Count];
				for(int i = 0 ; i < list.Count ; ++i){
					LevelStamina[i] = long.Parse(list[i].ToString());
				}
			}
			if(response.ContainsKey("level_cost")){
				List<object> list = response["level_cost"] as List<object>;
				LevelCost = new long[list.Count];
				for(int i = 0 ; i < list.Count ; ++i){
					LevelCost[i] = long.Parse(list[i].ToString());
				}
			}

			// Called only after every property is set, so the listener never sees a half-filled
			// response.
			listener.onEndRaid(this);
		}

		public gv.RaidEndStatus EndStatus { get; set; }
		public string BossId { get; set; }
		public Monster[] OldPartyMonster { get; set; }
		public Monster[] NewPartyMonster { get; set; }
		public OtherUser Friend { get; set; }
		public Item[] Treasure { get; set; }
		public Monster[] GetMonster { get; set; }
		public StageInfo Stage { get; set; }
		public ResultInfo Result { get; set; }
        public RankingInfo[] BeforeRanking { get; set; }
        public RankingInfo[] AfterRanking { get; set; }
		public long[] LevelExperiences { get; set; }
		public long[] LevelStamina { get; set; }
		public long[] LevelCost { get; set; }
		
		/// <summary>
		/// Used by the constructor for every nested monster node; each call returns a new,
		/// independently parsed model.
		/// </summary>
		public Monster createMonster(Dictionary<string, object> node)
		{
			Monster monster = new Monster();
			monster.parse(node);
			return monster;
		}

		public OtherUser createFriend(Dictionary<string, object> node)
		{
			OtherUser friend = new OtherUser();
			friend.parse(node);
			return friend;
		}

        public StageInfo createStage(Dictionary<string, object> node)
        {
            StageInfo stageInfo = new StageInfo();
            stageInfo.parse(node);
            return stageInfo;
        }

        public Item createItem(Dictionary<string, object> node)
        {
            Item item = new Item();
            item.parse(node);
            return item;
        }

        public RankingInfo createRankingInfo(Dictionary<string, object> node)
        {
            RankingInfo rankingInfo = new RankingInfo();
            rankingInfo.parse(node);
            return rankingInfo;
        }

        public ResultInfo createResultInfo(Dictionary<string, object> node)
        {
            ResultInfo resultInfo = new ResultInfo();
            resultInfo.parse(node);
            return resultInfo;
        }
	}
}
