/*
 * Keeps a resumable snapshot of a battle in three parts: the stage setup with its asset versions,
 * the state at the latest turn, and whether the end-of-mission request was sent. Each nested
 * record writes its fields to a string-keyed Dictionary and reads the same keys back, logging and
 * returning false on a missing key. Each Save method replaces one part, then sends every part held
 * through RequestHelper.saveTurnInterruption. After a reload, Deserialize fills the parts,
 * CheckCorrect checks the stage part against the running game and sets the interrupt flag, and
 * IsGameOver, IsWaveClear and IsGoResult read the turn part.
 */
namespace Dalledex.Battle
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class BattleInterruptRecord
	{
		/// <summary>
		/// Shared shape of every nested record: Serialize produces string-keyed data, and
		/// Deserialize reads it back and reports false when a key it needs is absent.
		/// </summary>
		private interface ISerializer
		{
			Dictionary<string, object> Serialize();
			bool Deserialize(Dictionary<string, object> data);
		}

		/// <summary>
		/// Battle counters and unit states captured at a turn boundary by SaveInterruptTurn.
		/// Deserialize adds to the list fields rather than replacing them, so it is meant for a
		/// freshly built instance, which is what the top-level Deserialize supplies.
		/// </summary>
		public class InterruptTurnData : ISerializer
		{
			/// <summary>
			/// Written as a plain list of ints; on read, each element is turned back into an int
			/// through its string form.
			/// </summary>
			public List<int> PopItems = new List<int>();
			public List<PartyUnitData> PartyUnits = new List<PartyUnitData>();
			public List<EnemyUnitData> EnemyUnits = new List<EnemyUnitData>();
			public List<ReportWave> ReportWaves = new List<ReportWave>();
			public List<ReportKill> ReportKills = new List<ReportKill>();

			public int Turn
			{
				get; set;
			}

			public int WaveTurn
			{
				get; set;
			}

			public int PastTurn
			{
				get; set;
			}

			public int AwayTurn
			{
				get; set;
			}

			public int WaveAt
			{
				get; set;
			}

			public int ContinueCount
			{
				get; set;
			}

			/// <summary>
			/// A ulong, so it is written with ToString and read back with UlongValue rather than
			/// IntValue.
			/// </summary>
			public ulong CoinBits
			{
				get; set;
			}

			public int Coin
			{
				get; set;
			}

			public int SmallCoinCount
			{
				get; set;
			}
			public int BigCoinCount
			{
				get; set;
			}

			public int ExpItem
			{
				get; set;
			}

			public bool IsTreasureDrop
			{
				get; set;
			}

			public int DropItem
			{
				get; set;
			}

			public int ComboMax
			{
				get; set;
			}

			public int ComboTotal
			{
				get; set;
			}

			public int ChainTotal
			{
				get; set;
			}

			public bool IsChallengeCleared
			{
				get; set;
			}

			public bool IsDamaged
			{
				get; set;
			}

			public bool IsItemUsed
			{
				get; set;
			}

			public int CoinsInTheWave
			{
				get; set;
			}

			public int DefeatMax
			{
				get; set;
			}

			public int DefeatCount
			{
				get; set;
			}

			public bool DefeatBoss
			{
				get; set;
			}

			public int Defeat1st
			{
				get; set;
			}

			public int DefeatLast
			{
				get; set;
			}

			public bool DefeatBossWithWeak
			{
				get; set;
			}

			public bool DefeatLastWithAttack
			{
				get; set;
			}

			public bool DefeatLastWithTap
			{
				get; set;
			}

			public bool DefeatLastWithChain
			{
				get; set;
			}

			public int DefeatWithAttack
			{
				get; set;
			}

			public int DefeatWithTap
			{
				get; set;
			}

			public int DefeatWithChain
			{
				get; set;
			}

			public int DefeatWithAssistant
			{
				get; set;
			}

			public int DefeatWithHuge
			{
				get; set;
			}
			/// <summary>
			/// Every scalar is stored as its ToString text, so bools become "True" or "False" and
			/// numbers become decimal text; the reader parses each one back with the matching
			/// StringHelper call. Lists become lists of nested dictionaries built by each element's
			/// own Serialize.
			/// </summary>
			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();
				
				data.Add("Turn", Turn.ToString());
				data.Add("WaveTurn", WaveTurn.ToString());
				data.Add("PastTurn", PastTurn.ToString());
				data.Add("AwayTurn", AwayTurn.ToString());
				data.Add("WaveAt", WaveAt.ToString());
				data.Add("ContinueCount", ContinueCount.ToString());
				data.Add("CoinBits", CoinBits.ToString());
				data.Add("Coin", Coin.ToString());
				data.Add("SmallCoinCount", SmallCoinCount.ToString());
				data.Add("BigCoinCount", BigCoinCount.ToString());
				data.Add("ExpItem", ExpItem.ToString());
				data.Add("IsTreasureDrop", IsTreasureDrop.ToString());
				data.Add("DropItem", DropItem.ToString());
				data.Add("ComboMax", ComboMax.ToString());
				data.Add("ComboTotal", ComboTotal.ToString());
				data.Add("ChainTotal", ChainTotal.ToString());
				data.Add("IsChallengeCleared", IsChallengeCleared.ToString());
				data.Add("IsDamaged", IsDamaged.ToString());
				data.Add("IsItemUsed", IsItemUsed.ToString());
				data.Add("CoinsInTheWave", CoinsInTheWave.ToString());
				data.Add("DefeatMax", DefeatMax.ToString());
				data.Add("DefeatCount", DefeatCount.ToString());
				data.Add("DefeatBoss", DefeatBoss.ToString());
				data.Add("Defeat1st", Defeat1st.ToString());
				data.Add("DefeatLast", DefeatLast.ToString());
				data.Add("DefeatBossWithWeak", DefeatBossWithWeak.ToString());
				data.Add("DefeatLastWithAttack", DefeatLastWithAttack.ToString());
				data.Add("DefeatLastWithTap", DefeatLastWithTap.ToString());
				data.Add("DefeatLastWithChain", DefeatLastWithChain.ToString());
				data.Add("DefeatWithAttack", DefeatWithAttack.ToString());
				data.Add("DefeatWithTap", DefeatWithTap.ToString());
				data.Add("DefeatWithChain", DefeatWithChain.ToString());
				data.Add("DefeatWithAssistant", DefeatWithAssistant.ToString());
				data.Add("DefeatWithHuge", DefeatWithHuge.ToString());

				var popItmes = new List<int>();
				foreach (int popitem in PopItems)
				{
					popItmes.Add(popitem);
				}
				// The copy is a new List<int>, so the stored data does not share the PopItems list
				// object.
				data.Add("PopItems", popItmes);
				
				var pu = new List<Dictionary<string, object>>();
				foreach (PartyUnitData u in PartyUnits)
				{
					var d = u.Serialize();
					pu.Add(d);
				}
				data.Add("PartyUnits", pu);

				pu = new List<Dictionary<string, object>>();
				// The EnemyUnits key is left out entirely when there are no enemies; Deserialize
				// tests for the key, and when it is absent the list stays empty.
				if (EnemyUnits.Count > 0)
				{
					foreach (EnemyUnitData u in EnemyUnits)
					{
						var d = u.Serialize();
						pu.Add(d);
					}
					data.Add("EnemyUnits", pu);
				}

				// ReportWaves and ReportKills are always written, even when empty.
				var reportWaves = new List<Dictionary<string, object>>();
				foreach (ReportWave reportWave in ReportWaves)
				{
					var w = reportWave.Serialize();
					reportWaves.Add(w);
				}
				data.Add("ReportWaves", reportWaves);

				var reportKills = new List<Dictionary<string, object>>();
				foreach(ReportKill reportKill in ReportKills)
				{
					var k = reportKill.Serialize();
					reportKills.Add(k);
				}
				data.Add("ReportKills", reportKills);

				return data;
			}

			/// <summary>
			/// Reads every scalar key with the indexer, so a missing one raises
			/// KeyNotFoundException, which is logged and turned into false; fields assigned before
			/// that key keep their new values. Lists are read as List&lt;object&gt;, the form a
			/// generic JSON parser returns, and each element is cast to a dictionary and handed to
			/// a new child record.
			/// </summary>
			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					Turn = StringHelper.IntValue(data["Turn"] as string);
					WaveTurn = StringHelper.IntValue(data["WaveTurn"] as string);
					PastTurn = StringHelper.IntValue(data["PastTurn"] as string);
					AwayTurn = StringHelper.IntValue(data["AwayTurn"] as string);
					WaveAt = StringHelper.IntValue(data["WaveAt"] as string);
					ContinueCount = StringHelper.IntValue(data["ContinueCount"] as string);
					CoinBits = StringHelper.UlongValue(data["CoinBits"] as string);
					Coin = StringHelper.IntValue(data["Coin"] as string);
					SmallCoinCount = StringHelper.IntValue(data["SmallCoinCount"] as string);
					BigCoinCount = StringHelper.IntValue(data["BigCoinCount"] as string);
					ExpItem = StringHelper.IntValue(data["ExpItem"] as string);
					IsTreasureDrop = StringHelper.BooleanValue(data["IsTreasureDrop"] as string);
					DropItem = StringHelper.IntValue(data["DropItem"] as string);
					ComboMax = StringHelper.IntValue(data["ComboMax"] as string);
					ComboTotal = StringHelper.IntValue(data["ComboTotal"] as string);
					ChainTotal = StringHelper.IntValue(data["ChainTotal"] as string);
					IsChallengeCleared = StringHelper.BooleanValue(data["IsChallengeCleared"] as string);
					IsDamaged = StringHelper.BooleanValue(data["IsDamaged"] as string);
					IsItemUsed = StringHelper.BooleanValue(data["IsItemUsed"] as string);
					CoinsInTheWave = StringHelper.IntValue(data["CoinsInTheWave"] as string);
					DefeatMax = StringHelper.IntValue(data["DefeatMax"] as string);
					DefeatCount = StringHelper.IntValue(data["DefeatCount"] as string);
					DefeatBoss = StringHelper.BooleanValue(data["DefeatBoss"] as string);
					Defeat1st = StringHelper.IntValue(data["Defeat1st"] as string);
					DefeatLast = StringHelper.IntValue(data["DefeatLast"] as string);
					DefeatBossWithWeak = StringHelper.BooleanValue(data["DefeatBossWithWeak"] as string);
					DefeatLastWithAttack = StringHelper.BooleanValue(data["DefeatLastWithAttack"] as string);
					DefeatLastWithTap = StringHelper.BooleanValue(data["DefeatLastWithTap"] as string);
					DefeatLastWithChain = StringHelper.BooleanValue(data["DefeatLastWithChain"] as string);
					DefeatWithAttack = StringHelper.IntValue(data["DefeatWithAttack"] as string);
					DefeatWithTap = StringHelper.IntValue(data["DefeatWithTap"] as string);
					DefeatWithChain = StringHelper.IntValue(data["DefeatWithChain"] as string);
					DefeatWithAssistant = StringHelper.IntValue(data["DefeatWithAssistant"] as string);
					DefeatWithHuge = StringHelper.IntValue(data["DefeatWithHuge"] as string);

					// The element type is left open: ToString followed by IntValue accepts
					// whatever numeric type the parser produced for each item.
					var popitems = data["PopItems"] as List<object>;
					foreach (object popitem in popitems)
					{
						int p = StringHelper.IntValue(popitem.ToString());
						PopItems.Add(p);
					}

					var pu = data["PartyUnits"] as List<object>;
					foreach (object u in pu)
					{
						var d = u as Dictionary<string, object>;
						var partyUnit = new PartyUnitData();
						partyUnit.Deserialize(d);
						PartyUnits.Add(partyUnit);
					}

					// Only EnemyUnits, ReportWaves and ReportKills are optional here; PopItems and
					// PartyUnits are read with the indexer and must be present.
					if (data.ContainsKey("EnemyUnits"))
					{
						pu = data["EnemyUnits"] as List<object>;
						foreach (object u in pu)
						{
							var d = u as Dictionary<string, object>;
							var enemyUnit = new EnemyUnitData();
							enemyUnit.Deserialize(d);
							EnemyUnits.Add(enemyUnit);
						}
					}


					if (data.ContainsKey("ReportWaves"))
					{
						var reportWaves = data["ReportWaves"] as List<object>;
						foreach (object rW in reportWaves)
						{
							var d = rW as Dictionary<string, object>;
							var reportWave = new ReportWave();
							reportWave.Deserialize(d);
							ReportWaves.Add(reportWave);
						}
					}

					if (data.ContainsKey("ReportKills"))
					{
						var rK = data["ReportKills"] as List<object>;
						foreach (object rK2 in rK)
						{
							var d = rK2 as Dictionary<string, object>;
							var kill = new ReportKill();
							kill.Deserialize(d);
							ReportKills.Add(kill);
						}
					}
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Identifies the stage that was started and the build it was started on: area, stage,
		/// difficulty, app version, server URL and session, plus the name and version of each asset
		/// the stage loaded. CheckCorrect compares these against the running game before a resume
		/// is allowed.
		/// </summary>
		public class InterruptStageData : ISerializer
		{
			/// <summary>
			/// The three fixed stage assets, filled from the first three entries of the array
			/// passed to SaveInterruptStage, in this order.
			/// </summary>
			public InterruptAssetsVersionData stageBaseAssetName = new InterruptAssetsVersionData();
			public InterruptAssetsVersionData stageAreaAssetName = new InterruptAssetsVersionData();
			public InterruptAssetsVersionData stageDataAssetName = new InterruptAssetsVersionData();
			/// <summary>
			/// One entry per monster asset, in the order given; CheckCorrect stops at the first one
			/// that no longer matches.
			/// </summary>
			public List<InterruptAssetsVersionData> monstersAssetName = new List<InterruptAssetsVersionData>();

			public string AreaId
			{
				get; set;
			}
			public string StageId
			{
				get; set;
			}

			public long Difficulty
			{
				get; set;
			}

			public string AppVersion
			{
				get; set;
			}

			public string ServerType
			{
				get; set;
			}

			public string SessionId
			{
				get; set;
			}

			/// <summary>
			/// String properties go in as they are, so a null one is stored as null; only
			/// Difficulty needs ToString. The asset records nest as dictionaries, and the monster
			/// list nests as a List&lt;object&gt; of them.
			/// </summary>
			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				data.Add("AreaId", AreaId);
				data.Add("StageId", StageId);
				data.Add("Difficulty", Difficulty.ToString());
				data.Add("AppVersion", AppVersion);
				data.Add("ServerType", ServerType);
				data.Add("SessionId", SessionId);

				data.Add("stageBaseAssetName", stageBaseAssetName.Serialize());
				data.Add("stageAreaAssetName", stageAreaAssetName.Serialize());
				data.Add("stageDataAssetName", stageDataAssetName.Serialize());

				var ms = new List<object>();
				foreach (InterruptAssetsVersionData a in monstersAssetName)
				{
					ms.Add(a.Serialize());
				}
				data.Add("monstersAssetName", ms);

				return data;
			}

			/// <summary>
			/// The three fixed asset keys and monstersAssetName are read with the indexer, so each
			/// must exist; monster entries are appended to the existing list.
			/// </summary>
			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					AreaId = data["AreaId"] as string;
					StageId = data["StageId"] as string;
					Difficulty = StringHelper.LongValue(data["Difficulty"] as string, 1);
					AppVersion = data["AppVersion"] as string;
					ServerType = data["ServerType"] as string;
					SessionId = data["SessionId"] as string;

					stageBaseAssetName.Deserialize(data["stageBaseAssetName"] as Dictionary<string, object>);
					stageAreaAssetName.Deserialize(data["stageAreaAssetName"] as Dictionary<string, object>);
					stageDataAssetName.Deserialize(data["stageDataAssetName"] as Dictionary<string, object>);

					var ms = data["monstersAssetName"] as List<object>;
					foreach (object m in ms)
					{
						InterruptAssetsVersionData a = new InterruptAssetsVersionData();
						a.Deserialize(m as Dictionary<string, object>);
						monstersAssetName.Add(a);
					}
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Whether the end-of-mission request went out and which error code came back; IsGoResult
		/// uses this to decide whether a resumed battle should go to results.
		/// </summary>
		public class SendEndMissonState : ISerializer
		{

			public bool IsSend
			{
				get; set;
			}

			public Dalledex.Network.ErrorCode Error
			{
				get; set;
			}

			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				data.Add("IsSend", IsSend.ToString());
				// The enum is stored as its integer value and cast back from it on read, so
				// renumbering ErrorCode would change the meaning of saved records.
				data.Add("Error", ((int)Error).ToString());

				return data;
			}

			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					IsSend = StringHelper.BooleanValue(data["IsSend"] as string);
					Error = (Dalledex.Network.ErrorCode)StringHelper.IntValue(data["Error"] as string);
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}



		/// <summary>
		/// Pairs an asset name with the version the game data reported for it at save time.
		/// </summary>
		public class InterruptAssetsVersionData : ISerializer
		{
			public string AssetName
			{
				get; set;
			}
			public int AssetVersion
			{
				get; set;
			}

			/// <summary>
			/// Looks the name up in the current game data, and an asset it does not know is
			/// recorded with version 0. If the asset is still unknown when CheckCorrect runs, that
			/// lookup returns null and the check fails.
			/// </summary>
			public void SetNameAndVersion(string name)
			{
				AssetName = name;

				var a = Director.GameData.FindAssetInfoWithName(AssetName);
				AssetVersion = (a != null) ? a.Version : 0;
			}

			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				data.Add("AssetName", AssetName);
				data.Add("AssetVersion", AssetVersion.ToString());

				return data;
			}

			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					AssetName = data["AssetName"] as string;
					AssetVersion = StringHelper.IntValue(data["AssetVersion"] as string);
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Raw parameters, flags and world position of one party unit, copied from a PLBtlUnit in
		/// SaveInterruptTurn. IsGameOver counts the entries whose Hp is above zero.
		/// </summary>
		public class PartyUnitData : ISerializer
		{
			public int Hp
			{
				get; set;
			}

			public int HpRatio
			{
				get; set;
			}

			public int OffenceRatioBase
			{
				get; set;
			}

			public int OffenceRatioWave
			{
				get; set;
			}

			public int OffenceRatioTurn
			{
				get; set;
			}

			public int TapRatio
			{
				get; set;
			}

			public int ChainRatio
			{
				get; set;
			}

			public bool IsSpawned
			{
				get; set;
			}

			public bool IsActive
			{
				get; set;
			}

			public bool IsFlipped
			{
				get; set;
			}

			public bool AIBrink
			{
				get; set;
			}

			/// <summary>
			/// A world position, written under the key Transform as one space-separated string by
			/// TransformSerializer.
			/// </summary>
			public UnityEngine.Vector3 PartyTrans = Vector3.zero;

			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				var t = TransformSerializer(PartyTrans);

				data.Add("Hp", Hp.ToString());
				data.Add("HpRatio", HpRatio.ToString());
				data.Add("OffenceRatioBase", OffenceRatioBase.ToString());
				data.Add("OffenceRatioWave", OffenceRatioWave.ToString());
				data.Add("OffenceRatioTurn", OffenceRatioTurn.ToString());
				data.Add("TapRatio", TapRatio.ToString());
				data.Add("ChainRatio", ChainRatio.ToString());
				data.Add("IsSpawned", IsSpawned.ToString());
				data.Add("IsActive", IsActive.ToString());
				data.Add("IsFlipped", IsFlipped.ToString());
				data.Add("AIBrink", AIBrink.ToString());
				data.Add("Transform", t);

				return data;
			}

			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					Hp = StringHelper.IntValue(data["Hp"] as string);
					HpRatio = StringHelper.IntValue(data["HpRatio"] as string);
					OffenceRatioBase = StringHelper.IntValue(data["OffenceRatioBase"] as string);
					OffenceRatioWave = StringHelper.IntValue(data["OffenceRatioWave"] as string);
					OffenceRatioTurn = StringHelper.IntValue(data["OffenceRatioTurn"] as string);
					TapRatio = StringHelper.IntValue(data["TapRatio"] as string);
					ChainRatio = StringHelper.IntValue(data["ChainRatio"] as string);
					IsSpawned = StringHelper.BooleanValue(data["IsSpawned"] as string);
					IsActive = StringHelper.BooleanValue(data["IsActive"] as string);
					IsFlipped = StringHelper.BooleanValue(data["IsFlipped"] as string);
					AIBrink = StringHelper.BooleanValue(data["AIBrink"] as string);

					// The Transform value must be a string with at least three space-separated
					// parts; an IndexOutOfRangeException from a shorter string is not caught by
					// this try block.
					PartyTrans = TransformDesrializer(data["Transform"] as string);
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}
		/// <summary>
		/// Spawn id, hp, position and flags of one enemy. IsWaveClear treats an entry as out of the
		/// fight when Hp is zero or less or IsEscaped is true.
		/// </summary>
		public class EnemyUnitData : ISerializer
		{
			public int PopId
			{
				get; set;
			}

			public int Hp
			{
				get; set;
			}

			public UnityEngine.Vector3 EnemyTrans = Vector3.zero;

			public bool IsFlipped
			{
				get; set;
			}

			public bool IsEscaped
			{
				get; set;
			}

			public bool AIBrink
			{
				get; set;
			}

			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				var t = TransformSerializer(EnemyTrans);

				data.Add("PopId", PopId.ToString());
				data.Add("Hp", Hp.ToString());
				data.Add("Transform", t);
				data.Add("IsFlipped", IsFlipped.ToString());
				data.Add("IsEscaped", IsEscaped.ToString());
				data.Add("AIBrink", AIBrink.ToString());

				return data;
			}

			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					PopId = StringHelper.IntValue(data["PopId"] as string);
					Hp = StringHelper.IntValue(data["Hp"] as string);

					EnemyTrans = TransformDesrializer(data["Transform"] as string);

					IsFlipped = StringHelper.BooleanValue(data["IsFlipped"] as string);
					IsEscaped = StringHelper.BooleanValue(data["IsEscaped"] as string);
					AIBrink = StringHelper.BooleanValue(data["AIBrink"] as string);
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Copy of one wave entry from BattleReport.Waves, taken in SaveInterruptTurn; both values
		/// are longs stored as decimal text.
		/// </summary>
		public class ReportWave : ISerializer
		{
			public long Index
			{
				get; set;
			}

			public long ClearChallenge
			{
				get; set;
			}

			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				data.Add("Index", Index.ToString());
				data.Add("ClearChallenge", ClearChallenge.ToString());

				return data;
			}

			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					Index = StringHelper.LongValue(data["Index"] as string);
					ClearChallenge = StringHelper.LongValue(data["ClearChallenge"] as string);
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Copy of one entry of BattleReport.Enemies: the wave index, the spawn index and how the
		/// enemy was killed.
		/// </summary>
		public class ReportKill : ISerializer
		{
			public long WaveIndex
			{
				get; set;
			}

			public long PopIndex
			{
				get; set;
			}

			public gv.KillEnemy Kill
			{
				get; set;
			}

			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> data = new Dictionary<string, object>();

				data.Add("WaveIndex", WaveIndex.ToString());
				data.Add("PopIndex", PopIndex.ToString());
				// The KillEnemy enum is stored as its long value and cast back on read.
				data.Add("Kill", ((long)Kill).ToString());

				return data;
			}

			public bool Deserialize(Dictionary<string, object> data)
			{
				try
				{
					WaveIndex = StringHelper.LongValue(data["WaveIndex"] as string);
					PopIndex = StringHelper.LongValue(data["PopIndex"] as string);
					Kill = (gv.KillEnemy)StringHelper.LongValue(data["Kill"] as string);
				}
				catch (KeyNotFoundException excep)
				{
					GameHelper.Error(excep.ToString());
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Each of the three parts is null until its Save method runs or Deserialize fills it, and
		/// DeleteInterruptData nulls all three; Serialize writes only the parts that are not null.
		/// </summary>
		private InterruptStageData stageData = null;

		private InterruptTurnData currentTurnData = null;

		private SendEndMissonState endMissionState = null;

		/// <summary>
		/// Set only by CheckCorrect and cleared by DeleteInterruptData; callers read it through
		/// IsInterrupt.
		/// </summary>
		private bool isInterrupt = false;

		public InterruptStageData StageData
		{
			get { return stageData; }
		}

		public InterruptTurnData CurrentTurnData
		{
			get { return currentTurnData; }
		}

		/// <summary>
		/// Reports false while the current scene is Battle and the previous scene was anything
		/// other than HomeMenu, whatever the stored flag says. For every other pair of scenes it
		/// returns the flag from the last CheckCorrect; for example, previous HomeMenu with current
		/// Battle gives the flag.
		/// </summary>
		public bool IsInterrupt
		{
			get
			{
				if (Director.PrevScene != "HomeMenu" && Director.ThisScene == "Battle" )
					return false;
				return isInterrupt;
			}
		}

		/// <summary>
		/// Builds a new stage record and replaces the stored one, then sends the whole snapshot,
		/// which still includes any turn and end-mission parts already held. assetsName must have
		/// at least three entries: base, area and data, in that order. Each asset version is read
		/// from the game data at this moment.
		/// </summary>
		public void SaveInterruptStage(Model.StageInfo stageInfo, string[] assetsName, List<string> assetMonsters, BattleController controller)
		{
			// This local hides the field of the same name; the field is replaced only after the
			// record is complete.
			InterruptStageData stageData = new InterruptStageData();

			stageData.AreaId = stageInfo.AreaId;
			stageData.StageId = stageInfo.StageId;
			stageData.Difficulty = stageInfo.Difficulty;

			stageData.AppVersion = GameConfig.getVersionString();
			// ServerType holds the game server URL, which CheckCorrect compares with the URL
			// current at that time.
			stageData.ServerType = GameConfig.Game_Server_Url;

			stageData.SessionId = controller.SessionId;

			stageData.stageBaseAssetName.SetNameAndVersion(assetsName[0]);
			stageData.stageAreaAssetName.SetNameAndVersion(assetsName[1]);
			stageData.stageDataAssetName.SetNameAndVersion(assetsName[2]);

			foreach (string assetName in assetMonsters)
			{
				InterruptAssetsVersionData av = new InterruptAssetsVersionData();
				av.SetNameAndVersion(assetName);

				stageData.monstersAssetName.Add(av);
			}

			this.stageData = stageData;

			// Serialize runs after the field is set, so the new stage record is part of what is
			// sent.
			var data = Serialize();
			Dalledex.Network.RequestHelper.saveTurnInterruption(data);

			string jsonstr = MiniJSON.Json.Serialize(data);
			GameHelper.Log(jsonstr);

			GameHelper.Log("***---------- interrupt stage data save --------***");
			StageInterruptionDump();
		}

		/// <summary>
		/// Replaces the turn part with a fresh snapshot of the controller's counters and of every
		/// party and enemy unit. When report is not null, it also copies the report's waves and
		/// kills, and then it sends the full snapshot in the same way as SaveInterruptStage. A null
		/// report leaves both report lists empty, and they are still written as empty lists.
		/// </summary>
		public void SaveInterruptTurn(BattleController controller, BattleReport report)
		{
			InterruptTurnData turnData = new InterruptTurnData();

			turnData.Turn = controller.Turn;
			turnData.WaveTurn = controller.WaveTurn;
			turnData.PastTurn = controller.PastTurn;
			turnData.AwayTurn = controller.AwayTurn;
			turnData.WaveAt = controller.WaveAt;
			turnData.ContinueCount = controller.ContinueCount;
			turnData.CoinBits = controller.CoinBits;
			turnData.Coin = controller.Coin;
			turnData.SmallCoinCount = controller.SmallCoinCount;
			turnData.BigCoinCount = controller.BigCoinCount;
			turnData.ExpItem = controller.ExpItem;
			turnData.IsTreasureDrop = controller.IsTreasureDrop;
			turnData.DropItem = controller.DropItem;
			turnData.ComboMax = controller.ComboMax;
			turnData.ComboTotal = controller.ComboTotal;
			turnData.ChainTotal = controller.ChainTotal;
			turnData.IsChallengeCleared = controller.IsChallengeCleared;
			turnData.IsDamaged = controller.IsDamaged;
			turnData.IsItemUsed = controller.IsItemUsed;
			turnData.CoinsInTheWave = controller.CoinsInTheWave;
			turnData.DefeatMax = controller.DefeatMax;
			turnData.DefeatCount = controller.DefeatCount;
			turnData.DefeatBoss = controller.DefeatBoss;
			turnData.Defeat1st = controller.Defeat1st;
			turnData.DefeatLast = controller.DefeatLast;
			turnData.DefeatBossWithWeak = controller.DefeatBossWithWeak;
			turnData.DefeatLastWithAttack = controller.DefeatLastWithAttack;
			turnData.DefeatLastWithTap = controller.DefeatLastWithTap;
			turnData.DefeatLastWithChain = controller.DefeatLastWithChain;
			turnData.DefeatWithAttack = controller.DefeatWithAttack;
			turnData.DefeatWithTap = controller.DefeatWithTap;
			turnData.DefeatWithChain = controller.DefeatWithChain;
			turnData.DefeatWithAssistant = controller.DefeatWithAssistant;
			turnData.DefeatWithHuge = controller.DefeatWithHuge;
			// The controller's list reference is taken as it is rather than rebuilt item by item.
			turnData.PopItems = controller.PopItems;

			foreach (Dalledex.Engine.PLBtlUnit pu in controller.PartyUnits)
			{
				PartyUnitData pud = new PartyUnitData();

				pud.HpRatio = pu.RawParam.HpRatio;
				pud.Hp = pu.RawParam.Hp;
				pud.OffenceRatioBase = pu.RawParam.OffenceRatioBase;
				pud.OffenceRatioWave = pu.RawParam.OffenceRatioWave;
				pud.OffenceRatioTurn = pu.RawParam.OffenceRatioTurn;
				pud.TapRatio = pu.RawParam.TapRatio;
				pud.ChainRatio = pu.RawParam.ChainRatio;

				pud.IsSpawned = pu.IsSpawned;
				pud.IsActive = pu.IsActive;
				pud.IsFlipped = pu.IsFlipped;
				pud.AIBrink = pu.AIBrink;

				// Only the world position of each unit's transform is kept; rotation and scale are
				// not saved.
				pud.PartyTrans = pu.transform.position;

				turnData.PartyUnits.Add(pud);
			}

			foreach (Dalledex.Engine.PLBtlUnit eu in controller.EnemyUnits)
			{
				EnemyUnitData eud = new EnemyUnitData();

				eud.PopId = eu.PopId;
				eud.Hp = eu.Hp;

				eud.EnemyTrans = eu.transform.position;

				eud.IsFlipped = eu.IsFlipped;
				// An enemy counts as escaped when it is a treasure and the next wave turn reaches
				// AwayTurn. With WaveTurn 2 and AwayTurn 3, 2 + 1 >= 3 is true, while with
				// WaveTurn 1 it is false. Enemies that are not treasures are never marked escaped.
				eud.IsEscaped = eu.IsTreasure && controller.WaveTurn + 1 >= controller.AwayTurn;

				eud.AIBrink = eu.AIBrink;

				turnData.EnemyUnits.Add(eud);
			}

			if (report != null)
			{
				foreach (Dalledex.Network.EndMissionRequest.Wave wave in report.Waves)
				{
					ReportWave reportWave = new ReportWave();

					reportWave.Index = wave.Index;
					reportWave.ClearChallenge = wave.ClearChallenge;

					turnData.ReportWaves.Add(reportWave);
				}

				foreach (Dalledex.Network.EndMissionRequest.KillEnemy killEnemy in report.Enemies)
				{
					ReportKill reportKill = new ReportKill();

					reportKill.WaveIndex = killEnemy.WaveIndex;
					reportKill.PopIndex = killEnemy.PopIndex;
					reportKill.Kill = killEnemy.Kill;

					turnData.ReportKills.Add(reportKill);
				}
			}

			currentTurnData = turnData;

			var data = Serialize();
			Dalledex.Network.RequestHelper.saveTurnInterruption(data);

			string jsonstr = MiniJSON.Json.Serialize(data);
			GameHelper.Log(jsonstr);


			// A turn saved before any stage record is still sent, only without a Stage key; this
			// log line marks that case.
			if (this.stageData == null)
			{
				GameHelper.Log("***---------- stageData null ----------***");
			}
			GameHelper.Log("***---------- interrupt turn data save ----------***");
		}

		/// <summary>
		/// Records whether the end-of-mission request was sent and the error code it met, then
		/// sends the full snapshot. IsGoResult needs this part to be present before it can return
		/// true.
		/// </summary>
		public void SaveEndMissionState(bool _sendFlg, Dalledex.Network.ErrorCode _errorCode)
		{
			var endMissionState = new SendEndMissonState();

			endMissionState.IsSend = _sendFlg;
			endMissionState.Error = _errorCode;

			this.endMissionState = endMissionState;

			Dictionary<string, object> data = Serialize();
			Dalledex.Network.RequestHelper.saveTurnInterruption(data);

			string jsonstr = MiniJSON.Json.Serialize(data);
			GameHelper.Log(jsonstr);

			GameHelper.Log("***---------- interrupt stage data save --------***");
			StageInterruptionDump();
		}

		/// <summary>
		/// Decides whether the stored snapshot may be resumed for stageInfo. The checks run in
		/// order and stop at the first mismatch: a stage record must exist, stageInfo must not be
		/// null, and area, stage, difficulty, app version and server URL must equal the current
		/// values. On failure the snapshot is deleted both locally and on the server, and in every
		/// case the result becomes the interrupt flag.
		/// </summary>
		public bool CheckCorrect(Model.StageInfo stageInfo)
		{
			bool result = true;

			if (stageData == null)
			{
				result = false;
			}
			else if (stageInfo == null)
			{
				result = false;
			}
			else if (stageData.AreaId != stageInfo.AreaId)
			{
				result = false;
			}
			else if (stageData.StageId != stageInfo.StageId)
			{
				result = false;
			}
			else if (stageData.Difficulty != stageInfo.Difficulty)
			{
				result = false;
			}
			else if (stageData.AppVersion != GameConfig.getVersionString())
			{
				result = false;
			}
			else if (stageData.ServerType != GameConfig.Game_Server_Url)
			{
				result = false;
			}
			else
			{
				// Only reached when stage, difficulty, app version and server all match. Every
				// asset saved at that time must still be known to the game data and have the same
				// version.
				var av = Director.GameData.FindAssetInfoWithName(stageData.stageBaseAssetName.AssetName);
				// Each of the three fixed assets is checked without an early exit; any failure
				// leaves result false, because nothing sets it back to true.
				if (av == null || av.Version != stageData.stageBaseAssetName.AssetVersion)
				{
					result = false;
				}

				av = Director.GameData.FindAssetInfoWithName(stageData.stageAreaAssetName.AssetName);
				if (av == null || av.Version != stageData.stageAreaAssetName.AssetVersion)
				{
					result = false;
				}

				av = Director.GameData.FindAssetInfoWithName(stageData.stageDataAssetName.AssetName);
				if (av == null || av.Version != stageData.stageDataAssetName.AssetVersion)
				{
					result = false;
				}

				// An empty monster list passes this check.
				foreach (InterruptAssetsVersionData m in stageData.monstersAssetName)
				{
					av = Director.GameData.FindAssetInfoWithName(m.AssetName);
					if (av == null || av.Version != m.AssetVersion)
					{
						result = false;
						break;
					}
				}
			}

			// もしも検証エラーならデータは消す
			if (result == false)
				DeleteInterruptData();

			// DeleteInterruptData has already cleared the flag on failure, so a failed check
			// leaves it false either way.
			isInterrupt = result;
			GameHelper.Log("***----------- IsInterrupt " + isInterrupt + " -----------***");

			return result;
		}

		/// <summary>
		/// currentTurnData must not be null when this is read. With Turn 5 and party Hp values 0, 0
		/// and 12, one unit is alive and the result is false; with all three at 0 the result is
		/// true. Turn 1 or less counts as game over whatever the hp values are.
		/// </summary>
		public bool IsGameOver
		{
			get
			{
				// 敗北時は以下の中に入る。
				// 1. HPが0(誰も出れない状態)　※コインをドロップして終了
				// 2. ボスがいるウェーブを突破できない場合(すでにボスを倒している)　※ボスを倒す以外は、敗北とならない。ボスはいない事となる。

				// 先頭ターンでなければ、途中終了としてありうる
				if (currentTurnData.Turn <= 1)
					return true;

				// FindAll keeps only the party units whose Hp is positive, so an empty party list
				// also yields game over.
				var un = currentTurnData.PartyUnits.FindAll(
					item =>
					{
						return 0 < item.Hp;
					}
					);

				if (un.Count == 0)
					return true;

				return false;
			}
		}

		// そのウェーブですでに勝利している
		public bool IsWaveClear()
		{
			// WaveAt indexes the mission's wave table and must be a valid index into WaveData.
			var waves = Director.GameData.MissionData.WaveData;

			// Without a turn record, no wave counts as cleared.
			if (currentTurnData == null)
				return false;

			// ボーナスウェーブであればコインがドロップしていれば
			if (waves[currentTurnData.WaveAt].Type == gv.WaveType.Bonus)
			{
				// A bonus wave counts as cleared once two wave turns have passed or no coins
				// remain in it. WaveTurn 1 with 3 coins is not cleared; WaveTurn 1 with 0 coins,
				// or WaveTurn 2 with any number of coins, is cleared.
				if (currentTurnData.WaveTurn >= 2 || currentTurnData.CoinsInTheWave <= 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			// ボーナスではないウェーブで、敵がすべて倒れているか逃げている
			else
			{
				// An empty enemy list counts as cleared. For enemies with hp 0 and hp 5 where the
				// second is not escaped, the loop returns false at the second enemy; if the second
				// is escaped, the result is true.
				foreach (EnemyUnitData unit in currentTurnData.EnemyUnits)
				{
					// HPが0でない かつ　逃げるトレジャーでない
					if (unit.Hp > 0 && !unit.IsEscaped)
					{
						return false;
					}
				}
			}

			return true;
		}

		// ゲーム進行中であり、リザルトに行くべき状態
		public bool IsGoResult()
		{
			// Both the turn record and the end-mission record must exist.
			if (currentTurnData == null || endMissionState == null)
				return false;

			// ウェーブをクリアしていて、END_MISSIONを呼ぶ状態になっていて、
			// END_MISSIONを送信しておらず、エラー状態であれば
			var waves = Director.GameData.MissionData.WaveData;

			// All four conditions must hold: the current wave is cleared, it is the last wave, the
			// request was not sent, and an error other than Error_None was stored. With three
			// waves, WaveAt 2 gives 2 + 1 >= 3, so only the last wave passes.
			if (IsWaveClear() && currentTurnData.WaveAt + 1 >= waves.Length && endMissionState.IsSend == false && endMissionState.Error != Dalledex.Network.ErrorCode.Error_None)
				return true;

			return false;
		}

		/// <summary>
		/// Clears all three parts and the flag, then clears the mission interruption kept in game
		/// data and asks the server to delete its copy.
		/// </summary>
		public void DeleteInterruptData()
		{
			stageData = null;
			currentTurnData = null;
			endMissionState = null;
			isInterrupt = false;
			Director.GameData.ClearMissionInterruption();

			Dalledex.Network.RequestHelper.deleteTurnInterruption();

		}

		/// <summary>
		/// Logs only area, stage and difficulty, and logs nothing when there is no stage record.
		/// </summary>
		public void StageInterruptionDump()
		{
			if (stageData != null)
			{
				GameHelper.Log("***----------  Dump Stage Interrupt Data ----------***");
				GameHelper.Log("AreaId " + stageData.AreaId);
				GameHelper.Log("StageId " + stageData.StageId);
				GameHelper.Log("Difficulty " + stageData.Difficulty);
				GameHelper.Log("------------------------------------------------------");
			}
		}

		#region Serialize

		/// <summary>
		/// The top-level keys are Stage, Turn and EndMissionState, each present only when that part
		/// is held, so the result is an empty dictionary when none is held.
		/// </summary>
		public Dictionary<string, object> Serialize()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();

			if (stageData != null)
			{
				var st = stageData.Serialize();
				data.Add("Stage", st);
			}

			if (currentTurnData != null)
			{
				var tr = currentTurnData.Serialize();
				data.Add("Turn", tr);
			}

			if (endMissionState != null)
			{
				var ms = endMissionState.Serialize();
				data.Add("EndMissionState", ms);
			}

			return data;
		}

		/// <summary>
		/// The Stage key must be present: its lookup is outside any catch, so a missing key
		/// propagates to the caller. Turn and EndMissionState are optional, and their parts become
		/// null when absent. The method returns true whenever it finishes; each part's own
		/// Deserialize logs a missing key, and its return value is not used here.
		/// </summary>
		public bool Deserialize(Dictionary<string, object> data)
		{
			string jsonstr = MiniJSON.Json.Serialize(data);
			GameHelper.Log(jsonstr);

			// Deserializeした内容を保持
			stageData = new InterruptStageData();
			currentTurnData = new InterruptTurnData();
			endMissionState = new SendEndMissonState();

			stageData.Deserialize(data["Stage"] as Dictionary<string, object>);

			if (data.ContainsKey("Turn"))
			{
				currentTurnData.Deserialize(data["Turn"] as Dictionary<string, object>);
			}
			else
			{
				currentTurnData = null;
			}

			if (data.ContainsKey("EndMissionState"))
			{
				endMissionState.Deserialize(data["EndMissionState"] as Dictionary<string, object>);
			}
			else
			{
				endMissionState = null;
			}

			return true;
		}

		#endregion

		#region SerializeTool



		/// <summary>
		/// Writes x, y and z separated by single spaces using default float formatting; for
		/// example, (1.5, 0, -2) becomes "1.5 0 -2" under a culture that uses a period as the
		/// decimal mark.
		/// </summary>
		public static string TransformSerializer(UnityEngine.Vector3 t)
		{
			string data = string.Empty;

			data += t.x + " " + t.y + " " + t.z;

			return data;
		}

		/// <summary>
		/// Splits on single spaces and reads the first three parts as x, y and z. Extra parts are
		/// ignored, and fewer than three raise IndexOutOfRangeException.
		/// </summary>
		public static Vector3 TransformDesrializer(string s)
		{
			var datas = s.Split(' ');
			var trans = Vector3.zero;

			trans.x = StringHelper.FloatValue(datas[0]);
			trans.y = StringHelper.FloatValue(datas[1]);
			trans.z = StringHelper.FloatValue(datas[2]);

			return trans;
		}
		#endregion
	}
}
