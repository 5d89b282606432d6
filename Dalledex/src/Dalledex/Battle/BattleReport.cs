/*
 * Collects the data sent when a mission ends: a stage summary plus lists of waves, items and
 * enemies. Each record is created and appended by an Add method and returned so callers can update
 * it later. Wave and enemy records are looked up by wave position and pop index, and a cleared
 * challenge is marked on its wave. The summary is filled either from a live BattleController or
 * from a saved interrupt turn record. SetInterruptData overwrites wave and enemy records in place
 * from that record, and every summary setter mutates and returns the same _stageInfo instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalledex.Network;
using Dalledex.Model;

namespace Dalledex.Battle
{
	/*
	 *	バトル終了時のリクエスト用情報クラス
	 **/
	public class BattleReport
	{
		public EndMissionRequest.Result StageInfo {
			get { return _stageInfo; }
		}
		public List<EndMissionRequest.Wave> Waves {
			get { return _waves; }
		}
		public List<EndMissionRequest.Item> Items {
			get { return _items; }
		}
		public List<EndMissionRequest.KillEnemy> Enemies {
			get { return _enemies; }
		}

		public EndMissionRequest.Wave WaveAt(int index)
		{
			// Out-of-range indices, including negatives, give null rather than throwing.
			if (index < 0 || _waves.Count <= index) {
				return null;
			}
			return _waves[index];
		}
		
		public EndMissionRequest.KillEnemy EnemyAt(int waveAt, int popIndex)
		{
			var wave = WaveAt(waveAt);
			if (wave == null) {
				return null;
			}
			// Matches on the wave's stored Index rather than the list position passed in, and
			// returns the first matching enemy or null.
			return _enemies.Find(item => (item.WaveIndex == wave.Index && item.PopIndex == popIndex));
		}

		public void ChallengeClear(int index)
		{
			var wave = WaveAt(index);
			if (wave != null) {
				wave.ClearChallenge = 1;
			}
		}

		public EndMissionRequest.Result SetStageInfo(StageInfo stageInfo, BattleController controller)
		{
			var gd = Director.GameData;
			_stageInfo.AreaId = stageInfo.AreaId;
			_stageInfo.StageId = stageInfo.StageId;
			_stageInfo.Difficulty = stageInfo.Difficulty;
			_stageInfo.FriendId = stageInfo.AssistantId;

			_stageInfo.Turn = controller.PastTurn;

			_stageInfo.Coin = controller.SmallCoinCount;
			_stageInfo.BigCoin = controller.BigCoinCount;
			_stageInfo.Continue = controller.ContinueCount;
			_stageInfo.MaxCombo = controller.ComboMax;
			_stageInfo.ComboCount = controller.ComboTotal;
			// The perfect-clear flag is written as 0 here and in SetInterruptStageInfo.
			_stageInfo.IsParfectClear = 0;
			_stageInfo.ChainCount = controller.ChainTotal;

			return _stageInfo;
		}
		
		public EndMissionRequest.Item AddItem(long itemId)
		{
			var result = new EndMissionRequest.Item();
			result.ItemId = itemId;
			_items.Add(result);
			return result;
		}

		public EndMissionRequest.Wave AddWave(WaveGroup waveGroup)
		{
			var result = new EndMissionRequest.Wave();
			result.WaveGroupId = waveGroup.WaveGroupId;
			result.Index = waveGroup.Index;
			// 0 means not cleared; ChallengeClear sets it to 1.
			result.ClearChallenge = 0;
			_waves.Add(result);
			return result;
		}

		public EndMissionRequest.KillEnemy AddEnemy(Enemy enemy)
		{
			var result = new EndMissionRequest.KillEnemy();
			result.EnemyId = enemy.EnemyId;
			result.WaveGroupId = string.Empty;
			result.WaveIndex = enemy.PopWave;
			result.PopIndex = enemy.PopIndex;
			result.EnemyType = enemy.EnemyType;
			result.DropType = enemy.DropType;
			// Damage starts at the enemy's Hp and Kill at None, ready for later updates through
			// the returned record.
			result.Damage = enemy.Hp;
			result.Kill = gv.KillEnemy.None;
			_enemies.Add(result);
			return result;
		}

		//16.03.14 潜入任務追加に伴い追加
		public void SetInterruptData( BattleInterruptRecord.InterruptTurnData turnData )
		{
			if( turnData == null )
				return;

			// release wave
			int cnt = 0;
			// Records are paired by position, so the i-th report wave and kill overwrite the i-th
			// record; turnData's lists need at least as many entries as Waves and Enemies.
			foreach( EndMissionRequest.Wave wave in this.Waves )
			{
				wave.Index = turnData.ReportWaves[ cnt ].Index;
				wave.ClearChallenge = turnData.ReportWaves[ cnt ].ClearChallenge;
				cnt++;
			}

			// release enemies
			cnt = 0;
			foreach( EndMissionRequest.KillEnemy enemy in this.Enemies )
			{
				enemy.WaveIndex = turnData.ReportKills[ cnt ].WaveIndex;
				enemy.PopIndex = turnData.ReportKills[ cnt ].PopIndex;
				enemy.Kill = turnData.ReportKills[ cnt ].Kill;
				cnt++;
			}
		}

		public EndMissionRequest.Result SetInterruptStageInfo(StageInfo stageInfo, BattleInterruptRecord.InterruptTurnData turnData)
		{
			var gd = Director.GameData;
			_stageInfo.AreaId = stageInfo.AreaId;
			_stageInfo.StageId = stageInfo.StageId;
			_stageInfo.Difficulty = stageInfo.Difficulty;
			_stageInfo.FriendId = stageInfo.AssistantId;

			_stageInfo.Turn = turnData.PastTurn;

			_stageInfo.Coin = turnData.SmallCoinCount;
			_stageInfo.BigCoin = turnData.BigCoinCount;
			_stageInfo.Continue = turnData.ContinueCount;
			_stageInfo.MaxCombo = turnData.ComboMax;
			_stageInfo.ComboCount = turnData.ComboTotal;
			_stageInfo.IsParfectClear = 0;
			_stageInfo.ChainCount = turnData.ChainTotal;

			return _stageInfo;
		}

		#region private members

		EndMissionRequest.Result _stageInfo = new EndMissionRequest.Result();
		List<EndMissionRequest.Wave> _waves = new List<EndMissionRequest.Wave>();
		List<EndMissionRequest.Item> _items = new List<EndMissionRequest.Item>();
		List<EndMissionRequest.KillEnemy> _enemies = new List<EndMissionRequest.KillEnemy>();

		#endregion
	}
}
