/*
 * Builds the "/end_raid" report for a finished raid. It has the same shape as the mission report:
 * a "result" object plus "wave", "item" and "kill_enemy" arrays, but with fewer result and wave
 * fields. It also adds the boss id and the damage dealt as top-level Data entries. The session id
 * goes into Body, and send builds the request and passes it to CipherHttpRequest.send with the
 * listener.
 */
using System;
using System.Collections.Generic;
using UnityLibs.Network;

namespace Dalledex.Network
{
	public class EndRaidRequest : ContainerHttpRequest
	{
		/// <summary>
		/// Raid totals, sent as the "result" object. Unlike the mission Result, it carries no
		/// difficulty, continue count or perfect-clear value.
		/// </summary>
		public class Result
		{
			public Result(){}
			public string AreaId{ get; set;}
			public string StageId{ get; set;}
			public string FriendId{ get; set;}
			public long Turn{ get; set;}
			public long Coin{ get; set;}
			public long BigCoin{ get; set;}
			public long MaxCombo{ get; set;}
			public long ComboCount{ get; set;}
			public long ChainCount{ get; set;}
		}

		/// <summary>
		/// Each wave is sent with only its group id and index.
		/// </summary>
		public class Wave
		{
			public Wave(){}
			public string WaveGroupId{ get; set;}
			public long Index{ get; set;}
		}

		public class Item
		{
			public Item(){}
			public long ItemId{ get; set;}
		}

		/// <summary>
		/// Enum values are cast to long so they go out as numbers. PopIndex is sent under the key
		/// "index".
		/// </summary>
		public class KillEnemy
		{
            public KillEnemy(){}
			public string EnemyId { get; set;}
			public string WaveGroupId { get; set;}
			public long WaveIndex { get; set;}
			public long PopIndex { get; set;}
			public gv.EnemyType EnemyType { get; set;}
			public gv.DropType DropType { get; set;}
			public long Damage { get; set;}
			public long KillNum { get; set;}
			public gv.KillEnemy Kill { get; set;}
			public gv.KillEnemy KillSkill { get; set;}
			public gv.KillEnemy KillWeak { get; set;}
			public gv.KillEnemy KillAssistant { get; set;}
			public gv.KillEnemy KillBigMonster { get; set;}
		}

		/// <summary>
		/// result and all three lists must be non-null, because their members and Count are read.
		/// Empty lists yield empty arrays, and list order is kept in the output.
		/// </summary>
		public EndRaidRequest ( string bossId, long damage, Result result, List<Wave> wave, List<Item> item, List<KillEnemy> killEnemy )
				: base ( GameConfig.Game_Server_Url + "/end_raid" )
		{
			Dictionary <string, System.Object>	raidResult = new Dictionary <string,object>
			{
				{ "area_id", result.AreaId },
				{ "stage_id", result.StageId },
				{ "friend_id", result.FriendId },
				{ "turn", result.Turn },
				{ "coin", result.Coin },
				{ "big_coin", result.BigCoin },
				{ "max_combo", result.MaxCombo },
				{ "combo_count", result.ComboCount },
				{ "chain_count", result.ChainCount },
			};
			
			List <Dictionary <string, System.Object>> raidWave = new List<Dictionary <string, System.Object>>();
			for( int i = 0; i < wave.Count; i ++ )
				{
				Dictionary <string, System.Object> raidWav = new Dictionary <string,object>
					{
					{ "wave_group_id", wave[i].WaveGroupId },
					{ "index", wave[i].Index },
					};
				raidWave.Add( raidWav );
				}
			
			List <Dictionary <string, System.Object>> raidItems = new List<Dictionary <string, System.Object>>();
			for( int i = 0; i < item.Count; i ++ )
				{
				Dictionary <string, System.Object> raidItem = new Dictionary <string,object>
					{
					{ "item_id", item[i].ItemId },
					};
				raidItems.Add( raidItem );
				}
			
			// Each enemy dictionary holds twelve keys. For example, an enemy with PopIndex 2 and
			// Damage 350 becomes an object with "index" 2 and "damage" 350, alongside its ids and
			// the cast kill values.
			List <Dictionary <string, System.Object>> raidKillEnemy = new List<Dictionary <string, System.Object>>();
			for( int i = 0; i < killEnemy.Count; i++ )
				{
				Dictionary <string, System.Object> raidKillEnem = new Dictionary <string,object>
					{
					{ "enemy_id", killEnemy[i].EnemyId },
					{ "enemy_type", (long)( killEnemy[i].EnemyType ) },
					{ "drop_type", (long)( killEnemy[i].DropType ) },
					{ "wave_group_id", killEnemy[i].WaveGroupId },
					{ "index", killEnemy[i].PopIndex },
					{ "damage", killEnemy[i].Damage },
					{ "kill", (long)( killEnemy[i].Kill ) },
					{ "kill_num", killEnemy[i].KillNum },
					{ "kill_skill", (long)( killEnemy[i].KillSkill ) },
					{ "kill_weak", (long)( killEnemy[i].KillWeak ) },
					{ "kill_assistant", (long)( killEnemy[i].KillAssistant ) },
					{ "kill_big_monster", (long)( killEnemy[i].KillBigMonster ) },
					};
				raidKillEnemy.Add( raidKillEnem );
				}
			
			// The session id is read from the UniqueComponent<gv> instance at construction time,
			// not when the request is sent.
			Body[ "session_id" ] = UniqueComponent< gv >.Instance.SessionId;
			
			// boss_id and damage sit at the top level of Data beside "result", not inside it.
			Data[ "boss_id" ] = bossId;
			Data[ "damage" ] = damage;
			Data[ "result" ] = raidResult;
			Data[ "wave" ] = raidWave;
			Data[ "item" ] = raidItems;
			Data[ "kill_enemy" ] = raidKillEnemy;
		}
		public static void send( DefaultHttpRequest.IEventListener target, string bossId, long damage, Result result, List<Wave> wave, List<Item> item, List<KillEnemy> killEnemy ){ CipherHttpRequest.send( new EndRaidRequest ( bossId, damage, result, wave, item, killEnemy ), target ); }
	}
}
