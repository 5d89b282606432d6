using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// Base of the battle engine's objects: the kinds of unit, the sides they fight on and the ways
	/// a hit is dealt.
	/// </summary>
	public class PLObject: MonoBehaviour
	{
		public enum UnitTypes
		{
			Monster,
			Ball,
			Spawn,
		}
		
		public enum UnitGroups
		{
			Party,
			Enemy,
			Stuff,
		}
		
		public enum DamageTypes
		{
			Attack,
			Chain,
			Tap,
		}
	}
}
