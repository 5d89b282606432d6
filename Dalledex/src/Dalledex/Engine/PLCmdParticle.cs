/*
 * Spawns a particle prefab, looked up by alias on the owning unit, after a delay counted in
 * 60-per-second frames. It places the prefab as a child of an attach node or at a world position
 * next to it. It then mirrors the prefab's children when the unit is flipped and scales particle
 * size and speed by the unit's lossy scale. A PLCmdParticleController added to the spawned object
 * destroys it after the configured life. Rewind re-arms the delay so the particle can spawn again.
 */
using UnityEngine;
using System;

namespace Dalledex.Engine
{
	public class PLCmdParticle: PLCmdBase
	{
		#region Data
		[SerializeField]
		private string _aliasName = string.Empty;
		
		[SerializeField]
		private string _attachNode = string.Empty;
		
		[SerializeField]
		private bool _asChild = true;

		[SerializeField]
		private Vector3 _offset = Vector3.zero;
		
		[SerializeField]
		private Vector3 _angle = Vector3.zero;
		
		[SerializeField]
		private float _scale = 1.0f;
		
		/// <summary>
		/// Frames at 60 per second. For example, 30 means a 0.5 second delay.
		/// </summary>
		[SerializeField]
		private int _delayFrame = 0;
		
		[SerializeField]
		private int _lifeFrame = 60;

		/// <summary>
		/// Counts down once woken. It is set to -1 after firing, so the non-negative check in Tick
		/// stops it from firing again until Rewind.
		/// </summary>
		private float _delayTime = 0.0f;
		private float _lifetime = 0.0f;
		
		private GameObject _particle;
		#endregion

		
		#region Life cycle
		protected override void Awake()
		{
			base.Awake();
			
			this._delayTime = _delayFrame / 60.0f;
			this._lifetime = _lifeFrame / 60.0f;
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
			}
			
			// With a zero delay the first woken tick already drives the value below zero and
			// spawns at once.
			if(IsWakeUp && 0.0f <= this._delayTime)
			{
				this._delayTime -= dt;
				
				if(0.0f >= this._delayTime)
				{
					this._delayTime = -1.0f;

					PLObjUnit unit = OwnerUnit;
					var table = unit.Aliases.GetTable();
					UnityEngine.Object obj = null;
					
					// A missing alias logs an error and spawns nothing. A value that is not a
					// GameObject is skipped silently.
					if(false == table.TryGetValue(this._aliasName, out obj))
					{
						GameHelper.Error(this._aliasName + "(ParticleSystem) not found.", unit.gameObject);
						return true;
					}
	
					GameObject go = obj as GameObject;
					
					if(null == go)
					{
						return true;
					}
					
					GameObject attach = unit.AttachedObject(this._attachNode);
					
					// If the named node is absent, the unit's own object is used as the anchor.
					if(null == attach)
					{
						attach = unit.gameObject;
					}

					this._particle = Instantiate(go) as GameObject;
	
					if(null == this._particle)
					{
						return true;
					}
					
					var offset = this._offset;
					
					// As a child, the offset is local and follows the anchor. Otherwise the
					// particle is placed once in world space, with its x offset mirrored for a
					// flipped unit and the offset scaled by unit.Scale.
					if(true == this._asChild)
					{
						this._particle.transform.parent = attach.transform;
						this._particle.transform.localPosition = offset;
						this._particle.transform.localScale = new Vector3(this._scale, this._scale, 1.0f);
					}
					else
					{
						if(true == unit.IsFlipped)
						{
							offset.x = -offset.x;
						}

						this._particle.transform.position = attach.transform.position + offset * unit.Scale;
						this._particle.transform.localScale = new Vector3(this._scale, this._scale, 1.0f);
					}
					
					var localAngle = this._angle;
					
					// Turning each direct child 180 degrees about y mirrors it for a flipped unit.
					// The root keeps the configured angle set just below.
					if(true == unit.IsFlipped)
					{
						for(int i = 0; i < this._particle.transform.childCount; ++i)
						{
							var child = this._particle.transform.GetChild(i);
							var angles = child.localEulerAngles;
							angles.y += 180.0f;
							child.localEulerAngles = angles;
						}
					}

					this._particle.transform.localEulerAngles = localAngle;

					var ctrl = this._particle.AddComponent<PLCmdParticleController>();
					ctrl.Lifetime = this._lifetime;

					// Scales either the root particle system or, when the root has none, each
					// direct child's system. Deeper descendants are not scaled. For example,
					// LossyScale 2 and _scale 0.5 leave size and speed unchanged.
					if (null != this._particle.particleSystem)
					{
						var ps = this._particle.particleSystem;
						float resultScale = unit.LossyScale * this._scale;
						
						ps.startSize *= resultScale;
						ps.startSpeed *= resultScale;
					}
					else
					{
						for(int i = 0; i < this._particle.transform.childCount; ++i)
						{
							var child = this._particle.transform.GetChild(i);
							
							if(null != child.particleSystem)
							{
								var ps = child.particleSystem;
								float resultScale = unit.LossyScale * this._scale;
								
								ps.startSize *= resultScale;
								ps.startSpeed *= resultScale;
							}
						}
					}
				}
			}
			
			return true;
		}
		
		
		public override void Rewind(int frame, float rest = 0.0f)
		{
			base.Rewind(frame, rest);
			
			// Re-arms only the delay. The lifetime handed to the controller stays as computed in
			// Awake.
			this._delayTime = _delayFrame / 60.0f;
		}
		#endregion
		
		
		#region Property
		public override string CommandName { get { return "particle"; } }
		#endregion
	}
}
