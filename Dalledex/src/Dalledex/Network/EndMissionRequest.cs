/*
 * Builds the "/end_mission" report from a finished mission. Callers fill the nested Result, Wave,
 * Item and KillEnemy holders. The constructor copies them into dictionaries keyed by the server's
 * snake_case names: one "result" object and three arrays, "wave", "item" and "kill_enemy", all in
 * Data, with the session id in Body. send builds the request and hands it to
 * CipherHttpRequest.send with the listener.
 */
using System.Collections.Generic;
using UnityLibs.Network;
using UnityEngine;
using UnityLibs;
using System;

namespace Dalledex.Network
{
	public class EndMissionRequest : ContainerHttpRequest
	{
		/// <summary>
		/// Per-mission totals, sent as the single "result" object. IsParfectClear goes out under
		/// the key "is_perfect_clear".
		/// </summary>
		public class Result
		{
			public Result(){}
			public string AreaId{ get; set;}
			public string StageId{ get; set;}
			public long Difficulty{ get; set;}
			public string FriendId{ get; set;}
			public long Turn{ get; set;}
			public long Coin{ get; set;}
			public long BigCoin{ get; set;}
			public long Continue{ get; set;}
			public long MaxCombo{ get; set;}
			public long IsParfectClear{ get; set;}
			public long ComboCount{ get; set;}
			public long ChainCount{ get; set;}
		}

		public class Wave
		{
			public Wave(){}
			public string WaveGroupId{ get; set;}
			public long Index{ get; set;}
			public long ClearChallenge{ get; set;}
		}

		/// <summary>
		/// Only the item id is sent for each entry of the "item" array.
		/// </summary>
		public class Item
		{
			public Item(){}
			public long ItemId{ get; set;}
		}

		/// <summary>
		/// One entry per enemy. Each gv enum value is cast to long so it serializes as a number,
		/// and PopIndex is sent under the key "index".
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
		/// Every argument must be non-null, since result is read field by field and each list's
		/// Count is taken. Empty lists produce empty arrays.
		/// </summary>
		public EndMissionRequest ( Result result, List<Wave> wave, List<Item> item, List<KillEnemy> killEnemy )
        : base ( GameConfig.Game_Server_Url + "/end_mission" )
        {

			Dictionary<string, System.Object> missionResult = new Dictionary<string,object>
			{
				{ "area_id", result.AreaId },
				{ "stage_id", result.StageId },
				{ "difficulty", result.Difficulty },
				{ "friend_id", result.FriendId },
				{ "turn", result.Turn },
				{ "coin", result.Coin },
				{ "big_coin", result.BigCoin },
				{ "continue", result.Continue },
				{ "max_combo", result.MaxCombo },
				{ "is_perfect_clear", result.IsParfectClear },
				{ "combo_count", result.ComboCount },
				{ "chain_count", result.ChainCount },
			};

			List<Dictionary<string, System.Object>> missionWave = new List<Dictionary<string, System.Object>>();
			// Entries keep the caller's order. With two waves, the "wave" array holds two objects,
			// each with the keys wave_group_id, index and clear_challenge.
			for ( int i = 0; i < wave.Count; i ++ )
			{
				Dictionary<string, System.Object> missionWav = new Dictionary<string,object>
				{
					{ "wave_group_id", wave[i].WaveGroupId },
					{ "index", wave[i].Index },
					{ "clear_challenge", wave[i].ClearChallenge },
				};
				missionWave.Add( missionWav );
			}

			List<Dictionary<string, System.Object>> missionItems = new List<Dictionary<string, System.Object>>();
			for ( int i = 0; i < item.Count; i ++ )
			{
				Dictionary<string, System.Object> missionItem = new Dictionary<string,object>
				{
					{ "item_id", item[i].ItemId },
				};
				missionItems.Add( missionItem );
			}

			List<Dictionary<string, System.Object>> missionKillEnemy = new List<Dictionary<string, System.Object>>();
			// Each enemy becomes an object with thirteen keys, including wave_index, which the
			// raid report does not send. For example, PopIndex 2 and Damage 350 become "index" 2
			// and "damage" 350.
			for ( int i = 0; i < killEnemy.Count; i++ )
			{
				Dictionary<string, System.Object> missionKillEnem = new Dictionary<string,object>
				{
					{ "enemy_id", killEnemy[i].EnemyId },
					{ "wave_group_id", killEnemy[i].WaveGroupId },
					{ "wave_index", killEnemy[i].WaveIndex },
					{ "index", killEnemy[i].PopIndex },
					{ "enemy_type", (long)( killEnemy[i].EnemyType ) },
					{ "drop_type", (long)( killEnemy[i].DropType ) },
					{ "damage", killEnemy[i].Damage },
					{ "kill_num", killEnemy[i].KillNum },
					{ "kill", (long)( killEnemy[i].Kill ) },
					{ "kill_skill", (long)( killEnemy[i].KillSkill ) },
					{ "kill_weak", (long)( killEnemy[i].KillWeak ) },
					{ "kill_assistant", (long)( killEnemy[i].KillAssistant ) },
					{ "kill_big_monster", (long)( killEnemy[i].KillBigMonster ) },
				};
				missionKillEnemy.Add( missionKillEnem );
			}
			
			// The session id is read when the request is constructed, not when it is sent.
			Body[ "session_id" ] = UniqueComponent< gv >.Instance.SessionId;

			Data[ "result" ] = missionResult;
			Data[ "wave" ] = missionWave;
			Data[ "item" ] = missionItems;
			Data[ "kill_enemy" ] = missionKillEnemy;
        }
        public static void send( DefaultHttpRequest.IEventListener target, Result result, List<Wave> wave, List<Item> item, List<KillEnemy> killEnemy ){ CipherHttpRequest.send( new EndMissionRequest ( result, wave, item, killEnemy ), target ); }
	}
}
