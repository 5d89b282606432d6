/*
 * Spawns a child battle unit from an alias at an attach node when the command first ticks while
 * running, but only for a battle-unit owner. It copies the owner's layer to the whole spawned
 * hierarchy and shares the owner's controller. The new unit is marked alive, active and spawned,
 * and its boot sequence is started with this sequence's damage type. Flip, huge mode and scale are
 * inherited only when the unit is not spawned as a child.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.Engine
{
	public class PLCmdSpawn: PLCmdBase
	{
		#region Data
		[SerializeField]
		private bool _asChild = false;

		[SerializeField]
		private string _aliasName = string.Empty;
		
		[SerializeField]
		private string _bootSequence = "Enter";
		
		[SerializeField]
		private string _attachNode = "Offset";
		
		[SerializeField]
		private Rect _range;
		#endregion
		
		
		#region Life cycle
		protected override void Awake()
		{
			base.Awake();
		}
		
		
		protected override void Start()
		{
		}
		
		
		protected override void Update()
		{
		}
		
		
		public override bool Tick(float dt)
		{
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(IsRunning && false == IsWakeUp)
			{
				IsWakeUp = true;
				
				var monsterUnit = this.OwnerUnit as PLBtlUnit;
				
				if(null != monsterUnit)
				{
					var unit = monsterUnit.ApplySpawn(this._aliasName, this._attachNode, this._asChild);
					
					if(null == unit)
					{
						return true;
					}

					GameHelper.SetLayerToAllGameObjects(unit.gameObject, monsterUnit.gameObject.layer);

					// A child spawn keeps scale 1 and no flip or huge state of its own. A free
					// spawn copies them from the owner.
					unit.IsChild = this._asChild;
					unit.IsFlipped = monsterUnit.IsFlipped && false == this._asChild;
					unit.IsHuge = monsterUnit.IsHuge && false == this._asChild;
					unit.Scale = this._asChild ? 1.0f : monsterUnit.Scale;
					
					if(true == unit.IsHuge)
					{
						// Huge spawns start with a HugeTimer of 1.
						unit.HugeTimer = 1.0f;
					}

					Vector3 p = this._range.center;
					
					if(true == unit.IsFlipped)
					{
						p.x = -p.x;
					}
					
					unit.IsStandalone = false;
					unit.IsAlive = true;
					unit.IsActive = true;
					unit.IsSpawned = true;
					
					unit.Controller = monsterUnit.Controller;
					
					// Boot sequence defaults to "Enter". A null result leaves the unit without a
					// damage type carried over.
					var seq = unit.ApplyRequestSequence(this._bootSequence);
					
					if(null != seq)
					{
						seq.DamageType = this.Sequence.DamageType;
					}
				}
			}
			
			return true;
		}
		#endregion
	}
}
