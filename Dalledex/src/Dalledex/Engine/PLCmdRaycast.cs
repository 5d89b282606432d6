/*
 * Casts a 2D ray from the command's local origin along an angle and length, after transforming
 * both ends to world space. If the ray touches the owner's relative enemy layer, nothing happens.
 * Otherwise, a hit on the field layers switches branch. It either wakes the PLCmdLayer named by
 * the branch inside the sequence and puts this command's parent layer to sleep, or, when no such
 * layer exists, requests a sequence of that name on the unit and scales its velocity.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.Engine
{
	public class PLCmdRaycast: PLCmdBase
	{
		[SerializeField]
		[Range(0.0f, 360.0f)]
		private float _angle = 0.0f;
		
		[SerializeField]
		private float _length = 0.0f;
		
		[SerializeField]
		private Vector2 _origin = Vector2.zero;
		
		[SerializeField]
		private string _branch = string.Empty;
		
		[SerializeField]
		[Range(0.0f, 100.0f)]
		private float _forceRatio = 100.0f;
		
		
		protected override void Awake()
		{
			base.Awake();
			// Clearing the local position makes the ray's start depend only on _origin and the
			// parent transform.
			this.transform.localPosition = Vector3.zero;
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
			
			if(this.IsRunning && false == this.IsWakeUp)
			{
				IsWakeUp = true;
				
				PLObjUnit unit = this.OwnerUnit;
				
				Vector3 origin = Vector3.zero;
				Vector3 branch = Vector3.zero;
				Vector3 src = Vector3.zero;
				Vector3 dst = Vector3.zero;
				
				// Example: angle 90 and length 2 give a local branch of (0,2) from the origin.
				float rad = this._angle * Mathf.Deg2Rad;
				
				origin.x = this._origin.x;
				origin.y = this._origin.y;
				
				branch.x = Mathf.Cos(rad);
				branch.y = Mathf.Sin(rad);
				
				branch *= this._length;
				
				var m = this.transform.localToWorldMatrix;
				dst = m.MultiplyPoint(origin + branch);
				src = m.MultiplyPoint(origin);
				
				// Recomputing the segment in world space makes the ray distance include the
				// transform's scale and rotation.
				branch = dst - src;
				dst = branch.normalized;
				
				var hit = Physics2D.Raycast(new Vector2(src.x, src.y)
					, new Vector2(dst.x, dst.y)
					, branch.magnitude
					, 1 << BattleUtils.GetRelativeEnemyLayer(this.OwnerUnit)
					);

				// Touching an enemy layer cancels the branch even if the field is also hit.
				if(hit)
				{
					return true;
				}

				hit = Physics2D.Raycast(new Vector2(src.x, src.y)
					, new Vector2(dst.x, dst.y)
					, branch.magnitude
					, GameHelper.FieldLayerMask
					);
				
				if(hit)
				{
					var tf = Sequence.transform.Find(this._branch);
					var go = null != tf ? tf.gameObject : null;
					var ctrl = null != go ? go.GetComponent<PLCmdLayer>() : null;

					if(null != ctrl)
					{
						ctrl.IsSleep = false;

						// The layer holding this command is slept only when the target branch
						// layer was found and woken.
						tf = this.transform.parent;
						go = null != tf ? tf.gameObject : null;
						ctrl = null != go ? go.GetComponent<PLCmdLayer>() : null;
						
						if(null != ctrl)
						{
							ctrl.IsSleep = true;
						}
					}
					else
					{
						// The new sequence inherits this sequence's damage type so later damage
						// keeps the same tap or chain bonus.
						var seq = unit.ApplyRequestSequence(this._branch);
						
						if(null != seq)
						{
							seq.DamageType = Sequence.DamageType;
						}
						
						unit.MulVelocity(this._forceRatio * 0.01f);
					}
				}
			}
			
			return true;
		}
		
		
		#region Property
		public Vector2 Origin { get { return this._origin; } set { this._origin = value; } }
		public float Angle { get { return this._angle; } set { this._angle = value; } }
		public float Length { get { return this._length; } set { this._length = value; } }
		public string Barnch { get { return this._branch; } set { this._branch = value; } }
		
		public override string CommandName { get { return "raycast"; } }
		#endregion
	}
}
