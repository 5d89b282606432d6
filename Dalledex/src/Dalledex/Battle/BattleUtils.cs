using UnityEngine;
using Dalledex.Engine;

namespace Dalledex.Battle
{
	/// <summary>
	/// Battle rules shared by the engine commands: which side a unit strikes, and how the elements
	/// favour each other. Elements are 1 fire, 2 water, 3 wood, 4 light, 5 dark (0 none): water
	/// beats fire, fire beats wood, wood beats water, and light and dark each beat the other.
	/// </summary>
	public static class BattleUtils
	{
		/// <summary>
		/// The physics layer of the units this unit strikes: the party strikes enemies, enemies strike
		/// the party, the ball strikes enemies; -1 for anything else.
		/// </summary>
		public static int GetRelativeEnemyLayer(PLObjUnit unit)
		{
			if (unit == null) {
				return -1;
			}
			switch (unit.UnitGroup) {
			case PLObject.UnitGroups.Party:
				return GameHelper.EnemyLayer;
			case PLObject.UnitGroups.Enemy:
				return GameHelper.PartyLayer;
			default:
				return unit.IsBall ? GameHelper.EnemyLayer : -1;
			}
		}

		/// <summary>
		/// +1 when the striker's (spawner's) element beats the struck unit's, -1 when the struck unit's
		/// beats the striker's, 0 otherwise.
		/// </summary>
		public static int GetAttributeAffinity(PLBtlUnit unit, PLBtlUnit spawner)
		{
			if (Beats_(spawner.Element, unit.Element)) {
				return 1;
			}
			if (Beats_(unit.Element, spawner.Element)) {
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Damage factor from the affinity: 2 when strong, 0.5 when weak, 1 otherwise.
		/// </summary>
		public static float GetAttributeMagnification(PLBtlUnit unit, PLBtlUnit spawner)
		{
			int affinity = GetAttributeAffinity(unit, spawner);
			if (affinity > 0) {
				return 2.0f;
			}
			if (affinity < 0) {
				return 0.5f;
			}
			return 1.0f;
		}

		static bool Beats_(int attacker, int defender)
		{
			switch (attacker) {
			case 1:
				return defender == 3;
			case 2:
				return defender == 1;
			case 3:
				return defender == 2;
			case 4:
				return defender == 5;
			case 5:
				return defender == 4;
			default:
				return false;
			}
		}
	}
}
