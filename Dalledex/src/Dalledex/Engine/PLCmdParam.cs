/*
 * Runs a one-shot battle effect from a spawner onto the owning unit the first time the command
 * ticks while running. The effects are damage, recovery, a blocking marker, full heal, huge mode
 * and guard. Damage is scaled by the ratio, the attribute and the tap or chain bonus, and reduced
 * by defence. It then reports combo, hit and death events to the unit's controller and pops an HP
 * number at the pop object. Spawner and PopObject must be assigned before the command wakes;
 * damage, recovery and blocking read the pop object's transform.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.Engine
{
	public class PLCmdParam: PLCmdBase
	{
		public enum Effects
		{
			Damage,
			Recovery,
			OffenceUp,
			Blocking,
			NaviHeal,
			NaviHuge,
			NaviWall,
		}
		
		#region Data
		/// <summary>
		/// Chooses which branch of Tick runs.
		/// </summary>
		[SerializeField]
		private PLCmdParam.Effects _effect;
		
		/// <summary>
		/// Percentage of the spawner's Offence used. 100 means the full Offence.
		/// </summary>
		[SerializeField]
		[Range(0.0f, 200.0f)]
		private float _ratio = 100.0f;
		
		[SerializeField]
		private bool _correction = false;
		
		/// <summary>
		/// Gates IsWeakHit, so a weak hit counts only when this is also set.
		/// </summary>
		[SerializeField]
		private bool _isWeakEnabled;

		private PLBtlUnit _spawner;
		private bool _isWeakHit = false;
		private GameObject _popObject;
		private Vector3 _popPosition = Vector3.zero;
		private bool _popCritical = true;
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
			// If the base tick reports false, that is passed on and no effect is applied.
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(IsRunning && false == IsWakeUp)
			{
				// Set before any early return, so the effect is attempted once per wake-up even
				// when it bails out.
				IsWakeUp = true;
				
				PLBtlUnit spawner = Spawner;
				PLBtlUnit unit = OwnerUnit as PLBtlUnit;
				
				if(null == spawner || null == unit)
				{
					return true;
				}
				
				var ctrl = unit.Controller;
				
				// Damage example: _ratio 150 with magnification 1.2 gives 1.8. A Tap sequence with
				// TapRatio 0.5 makes it 2.7. With Offence 100 and Defence 50 the result is
				// ceil(270 - 50) = 220.
				if (PLCmdParam.Effects.Damage == this._effect)
				{
					// Retired or guarding targets take no damage, no combo and no popup.
					if (unit.IsRetired || unit.IsGuard)
					{
						return true;
					}
					
					if (spawner.IsPartyUnit || spawner.IsBall)
					{
						ctrl.ApplyIncCombo();
					}
					
					int affinity = BattleUtils.GetAttributeAffinity(unit, spawner);
					
					float ratio = (_ratio * 0.01f) * BattleUtils.GetAttributeMagnification(unit, spawner);
					
					// DamageType holds one value, so at most one of the tap or chain bonuses
					// applies.
					if (this.Sequence.DamageType == PLObject.DamageTypes.Tap)
					{
						ratio *= 1.0f + spawner.TapRatio;
					}
					
					if (this.Sequence.DamageType == PLObject.DamageTypes.Chain)
					{
						ratio *= 1.0f + spawner.ChainRatio;
					}
					
					int offence = Mathf.CeilToInt(spawner.Offence * ratio - unit.Defence);
					
					// Every hit that gets this far deals at least 1, even when Defence exceeds the
					// scaled offence.
					if (offence < 1)
					{
						offence = 1;
					}
					
					ctrl.ApplyUnitDamaged(unit);
					
					// The dead handler for the target's side runs only when ApplyDamage returns
					// true.
					if (unit.ApplyDamage(offence, this.IsWeakHit))
					{
						if (unit.IsPartyMonster)
						{
							ctrl.ApplyPartyDead(unit);
						}
						else if (unit.IsEnemyMonster)
						{
							ctrl.ApplyEnemyDead(unit, this, spawner);
						}
					}
					
					// The sign of the affinity picks the popup style: positive is Strong, negative
					// is Weak, zero is Normal.
					var type = BattleHpNumber.Types.Normal;
					
					if (affinity > 0)
					{
						type = BattleHpNumber.Types.Strong;
					}
					else if (affinity < 0)
					{
						type = BattleHpNumber.Types.Weak;
					}
					
					BattleHpNumber num = ctrl.ApplyPopHpNumber(this._popObject.transform.position + this._popPosition, type, offence);
					
					// A weak hit enlarges the number 1.5 times and pops a critical marker 0.5
					// units above it.
					if (this.IsWeakHit && this._popCritical)
					{
						num.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
					
						ctrl.ApplyPopCritical(this._popObject.transform.position + this._popPosition + new Vector3(0.0f, 0.5f, 0.0f));
					}
				}
				else if (PLCmdParam.Effects.Recovery == this._effect)
				{
					// Recovery ignores attribute and defence. For example, Offence 80 at _ratio 50
					// heals ceil(40) = 40, with a minimum of 1.
					float ratio = (_ratio * 0.01f);
					int offence = Mathf.CeilToInt(spawner.Offence * ratio);

					if (offence < 1)
					{
						offence = 1;
					}
					
					unit.ApplyRecovery(offence);
					ctrl.ApplyPopHpNumber(this._popObject.transform.position + this._popPosition, BattleHpNumber.Types.Normal, offence);
				}
				else if (PLCmdParam.Effects.OffenceUp == this._effect)
				{
				}
				else if (PLCmdParam.Effects.Blocking == this._effect)
				{
					// Blocking only shows a 0 in the Weak style and changes no HP.
					ctrl.ApplyPopHpNumber(this._popObject.transform.position + this._popPosition, BattleHpNumber.Types.Weak, 0);
				}
				else if (PLCmdParam.Effects.NaviHeal == this._effect)
				{
					unit.ApplyRecovery(unit.HpMax);
				}
				else if (PLCmdParam.Effects.NaviHuge == this._effect)
				{
					unit.ApplyHuge(true);
				}
				else if (PLCmdParam.Effects.NaviWall == this._effect)
				{
					unit.ApplyGuard(true);
				}
			}
			
			return true;
		}
		#endregion
		
		
		#region Property
		public override string CommandName { get { return "param"; } }
		public PLCmdParam.Effects Effect { get { return this._effect; } }
		public float Ratio { get { return this._ratio; } set { this._ratio = value; } }
		public bool Correction { get { return this._correction; } set { this._correction = value; } }
		public PLBtlUnit Spawner { get { return this._spawner; } set { this._spawner = value; } }
		/// <summary>
		/// True only when a weak hit was flagged and weak hits are enabled for this command.
		/// </summary>
		public bool IsWeakHit { get { return this._isWeakHit && this._isWeakEnabled; } set { this._isWeakHit = value; } }
		/// <summary>
		/// Returns the raw weak-hit flag without the _isWeakEnabled gate.
		/// </summary>
		public bool IsWeakIntersect { get { return this._isWeakHit; } }
		public GameObject PopObject { get { return this._popObject; } set { this._popObject = value; } }
		public Vector3 PopPosition { get { return this._popPosition; } set { this._popPosition = value; } }
		public bool PopCritical { get { return this._popCritical; } set { this._popCritical = value; } }
		#endregion
	}
}
