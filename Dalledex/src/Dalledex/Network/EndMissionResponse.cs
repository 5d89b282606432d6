/*
 * Parses the server's reply to an end-of-mission report and hands it to the listener. A reply
 * containing "skit" short-circuits: IsSkit is set and the listener is notified with every other
 * property left null. Otherwise the shared tables are updated first. Then the party monsters
 * before and after, friend, stage, result, rankings, cleared challenges, treasures, obtained
 * monsters and items, and the three per-level number arrays are parsed, and the listener is called
 * last. Each create helper makes a new model object and calls its parse on one dictionary node.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalledex.Model;

namespace Dalledex.Network
{
	public class EndMissionResponse
	{
        /// <summary>
        /// Indexed in parallel with NewPartyMonster: slot i of each is filled in the same loop
        /// iteration.
        /// </summary>
        public Monster[] OldPartyMonster{ get; set;}
		public Monster[] NewPartyMonster{ get; set;}
		public OtherUser Friend{ get; set;}
		public Item[] Treasure{ get; set;}
		public Item[] GetItem{ get; set;}
		public Monster[] GetMonster{ get; set;}
		public ClearChallengeInfo[] ClearChallenge{ get; set;}
		public StageInfo Stage{ get; set;}
		public ResultInfo Result{ get; set;}
		public RankingInfo[] BeforeRanking{ get; set;}
		public RankingInfo[] AfterRanking{ get; set;}

		/// <summary>
		/// Copied element by element from the matching server list, so each length follows the
		/// reply.
		/// </summary>
		public long[]	LevelExperiences	{ get; set;}
		public long[]	LevelStamina		{ get; set;}
		public long[]	LevelCost			{ get; set;}

		/// <summary>
		/// True only when the reply contains a "skit" key, whatever its value. Check it before
		/// reading any other property, because none of them is filled on that path.
		/// </summary>
		public bool		IsSkit				{ get; set;}
		
		public EndMissionResponse( EndMissionListener.IEventListener listener, Dictionary<string,System.Object> response )
		{
			// No key other than "skit" is read on this path, so a skit reply needs no "tables" or
			// other sections.
			if( response.ContainsKey("skit") )
				{
				IsSkit = true;
				listener.onEndMission( this );
				}
			else
				{
				IsSkit = false;

                RequestHelper.updateTables( response[ "tables" ] as Dictionary<string, System.Object> );
                
                // Both keys must be present and hold lists. A missing key throws
                // KeyNotFoundException, and a non-list value makes Count throw.
                List<System.Object>	newPartyMonsterNode = response[ "new_monster" ] as List<System.Object>;
                List<System.Object>	oldPartyMonsterNode = response[ "old_monster" ] as List<System.Object>;
                NewPartyMonster 	= new Monster[ newPartyMonsterNode.Count ];
                OldPartyMonster 	= new Monster[ oldPartyMonsterNode.Count ];

                // One loop over new_monster's indices fills both arrays, so new_monster entry i is
                // paired with old_monster entry i.
                for( int i = 0; i < newPartyMonsterNode.Count; i++ )
                    {
                    NewPartyMonster [ i ] = createMonster( newPartyMonsterNode[ i ] as Dictionary<string,System.Object> );
                    OldPartyMonster [ i ] = createMonster( oldPartyMonsterNode[ i ] as Dictionary<string,System.Object> );
                    }
                
                // The "friend" key must exist, since indexing throws otherwise. Its value may be
                // null, in which case Friend is left null.
                Dictionary <string, System.Object> friendNode = response[ "friend" ] as Dictionary <string, System.Object>;
                if( friendNode != null )
                    {
                    this.Friend = createFriend( response[ "friend" ] as Dictionary <string, System.Object> );
                    }
                
                this.Stage = createStage( response[ "stage" ] as Dictionary <string, System.Object> );
                
                this.Result = createResultInfo( response[ "result_info" ] as Dictionary <string, System.Object> );
                
                // Rankings before and after the mission are parsed into separate arrays by the
                // same helper, each in server order.
                List<System.Object>	beforeRankingNode = response[ "before_ranking" ] as List<System.Object>;
                BeforeRanking = new RankingInfo[ beforeRankingNode.Count ];
                for( int i = 0; i < beforeRankingNode.Count; i++ )
                    {
                    BeforeRanking[ i ] = createRankingInfo( beforeRankingNode[ i ] as Dictionary <string, System.Object> );
                    }
                
                List<System.Object>	afterRankingNode = response[ "after_ranking" ] as List<System.Object>;
                AfterRanking = new RankingInfo[ afterRankingNode.Count ];
                for( int i = 0; i < afterRankingNode.Count; i++ )
                    {
                    AfterRanking[ i ] = createRankingInfo( afterRankingNode[ i ] as Dictionary <string, System.Object> );
                    }
                
                List<System.Object>	clearChallengeInfoNode = response[ "clear_challenge" ] as List<System.Object>;
                ClearChallenge = new ClearChallengeInfo[ clearChallengeInfoNode.Count ];
                for( int i = 0; i < clearChallengeInfoNode.Count; i++ )
                    {
                    ClearChallenge[ i ] = createClearChallengeInfo( clearChallengeInfoNode[ i ] as Dictionary <string, System.Object> );
                    }
                
                // This list may be JSON null. Treasure then stays null rather than becoming an
                // empty array, so readers must handle both cases. The key itself must still be
                // present.
                List<System.Object>	treasureItemInfoNode = response[ "treasures" ] as List<System.Object>;
                if( treasureItemInfoNode != null )
                    {
                    Treasure = new Item[ treasureItemInfoNode.Count ];
                    for( int i = 0; i < treasureItemInfoNode.Count; i++ )
                        {
                        Treasure[ i ] = createItem( treasureItemInfoNode[ i ] as Dictionary<string,System.Object> );
                        }
                    }
                
                // Same rule as treasures: GetMonster is null when "get_monster" is null, and an
                // empty array when the list is empty.
                List<System.Object>	getMonsterNode = response[ "get_monster" ] as List<System.Object>;
                if( getMonsterNode != null )
                    {
                    GetMonster = new Monster[ getMonsterNode.Count ];
                    for( int i = 0; i < getMonsterNode.Count; i++ )
                        {
                        GetMonster[ i ] = createMonster( getMonsterNode[ i ] as Dictionary<string,System.Object> );
                        }
                    }

                // There is no null check here, so "get_item" must be a list, though it may be
                // empty.
                List<System.Object>	getItemNode = response[ "get_item" ] as List<System.Object>;
                GetItem = new Item[ getItemNode.Count ];
                for( int i = 0; i < getItemNode.Count; i++ )
                    {
                    GetItem[ i ] = createItem( getItemNode[ i ] as Dictionary<string,System.Object> );
                    }
				
				// Each number is parsed through its string form. An integer such as 1200 becomes
				// 1200L, while a fractional value like 1.5 makes long.Parse throw FormatException.
				List<System.Object>	levelExperiences = response[ "level_experiences" ] as List<System.Object>;
				LevelExperiences = new long[ levelExperiences.Count ];
				for( int i = 0; i < levelExperiences.Count; i++ )
					{
					LevelExperiences[ i ] = long.Parse( levelExperiences[i].ToString() );
					}

				List<System.Object> levelStamina = response[ "level_stamina" ] as List<System.Object>;
				LevelStamina = new long[ levelStamina.Count ];
				for( int i = 0; i < levelStamina.Count; i++ )
					{
					LevelStamina[ i ] = long.Parse( levelStamina[i].ToString() );
					}
				
				List<System.Object> levelCost = response[ "level_cost" ] as List<System.Object>;
				LevelCost = new long[ levelCost.Count ];
				for( int i = 0; i < levelCost.Count; i++ )
					{
					LevelCost[ i ] = long.Parse( levelCost[i].ToString() );
					}

                // Reached only after every section has parsed. If anything above throws, the
                // listener is not called at all on this path.
                listener.onEndMission( this );
				}
		}
        
        public Monster createMonster( Dictionary<string,System.Object> node )
        {
            Monster monster = new Monster();
            monster.parse( node );
            return monster;
        }

        public OtherUser createFriend( Dictionary<string,System.Object> node )
        {
            OtherUser otherUser = new OtherUser();
            otherUser.parse( node );
            return otherUser;
        }

        public StageInfo createStage( Dictionary<string,System.Object> node )
        {
            StageInfo stageInfo = new StageInfo();
            stageInfo.parse( node );
            return stageInfo;
        }

        public Item createItem( Dictionary<string,System.Object> node )
        {
            Item item = new Item();
            item.parse( node );
            return item;
        }

        public RankingInfo createRankingInfo( Dictionary<string,System.Object> node )
        {
            RankingInfo rankingInfo = new RankingInfo();
            rankingInfo.parse( node );
            return rankingInfo;
        }
        
        public ResultInfo createResultInfo( Dictionary<string,System.Object> node )
        {
            ResultInfo resultInfo = new ResultInfo();
            resultInfo.parse( node );
            return resultInfo;
        }
        public ClearChallengeInfo createClearChallengeInfo( Dictionary<string,System.Object> node )
        {
            ClearChallengeInfo clearChallengeInfo = new ClearChallengeInfo();
            clearChallengeInfo.parse( node );
            return clearChallengeInfo;
        }
	}
}
