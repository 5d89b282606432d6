using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// One named sequence of a unit (idle, attack, damage...). Its time runs in ticks, 60 frames a
	/// second, for a fixed number of frames; each command below it acts inside its own frame window.
	/// At the end the sequence is dead, or it loops back to its loop frame when it has one.
	/// Sequences placed inside it (hits) are not run by it: they run once copied onto a struck unit.
	/// </summary>
	public class PLSeqCtrl: MonoBehaviour
	{
		#region Data
		[SerializeField]
		private int _lengthFrame = 60;
		
		[SerializeField]
		private int _loopFrame = -1;
		
		private float _time = 0.0f;
		private bool _isDead = false;
		private PLObject.DamageTypes _damageType = PLObject.DamageTypes.Attack;
		private List<PLCmdBase> _commands = new List<PLCmdBase>();
		#endregion
		
		
		#region Method
		/// <summary>
		/// Binds the commands to the unit that runs the sequence and starts it from frame 0. A
		/// sequence named after a damage type deals that type.
		/// </summary>
		public void Setup(PLObjUnit owner)
		{
			this._time = 0.0f;
			this._isDead = false;
			this._commands = new List<PLCmdBase>();
			
			foreach(var cmd in this.GetComponentsInChildren<PLCmdBase>(true))
			{
				if(Upstream(cmd.transform) == this)
				{
					cmd.Bind(owner, this);
					this._commands.Add(cmd);
				}
			}
			
			if(this.Name == PLObject.DamageTypes.Chain.ToString())
			{
				this._damageType = PLObject.DamageTypes.Chain;
			}
			else if(this.Name == PLObject.DamageTypes.Tap.ToString())
			{
				this._damageType = PLObject.DamageTypes.Tap;
			}
		}
		
		
		public void Tick(float dt)
		{
			if(this._isDead)
			{
				return;
			}
			
			this._time += dt;
			
			foreach(var cmd in this._commands.ToArray())
			{
				if(null != cmd)
				{
					cmd.Tick(dt);
				}
			}
			
			float length = this._lengthFrame / 60.0f;
			if(this._time >= length)
			{
				if(0 <= this._loopFrame && this._loopFrame < this._lengthFrame)
				{
					this.Rewind(this._loopFrame, this._time - length);
				}
				else
				{
					this._isDead = true;
				}
			}
		}
		
		
		/// <summary>
		/// Puts the time back to the frame (plus the rest in seconds) and lets every command act
		/// again.
		/// </summary>
		public void Rewind(int frame, float rest = 0.0f)
		{
			this._time = frame / 60.0f + rest;
			
			foreach(var cmd in this._commands)
			{
				if(null != cmd)
				{
					cmd.Rewind(frame, rest);
				}
			}
		}
		
		
		/// <summary>
		/// The sequence a node belongs to: the nearest PLSeqCtrl from the node up, none past the
		/// unit.
		/// </summary>
		public static PLSeqCtrl Upstream(Transform t)
		{
			for(; null != t; t = t.parent)
			{
				var seq = PLObjUnit.ComponentOf_<PLSeqCtrl>(t);
				if(null != seq)
				{
					return seq;
				}
				if(null != PLObjUnit.ComponentOf_<PLObjUnit>(t))
				{
					return null;
				}
			}
			return null;
		}
		#endregion
		
		
		#region Property
		public string Name { get { return this.gameObject.name; } }
		public PLObject.DamageTypes DamageType { get { return this._damageType; } set { this._damageType = value; } }
		public bool IsDead { get { return this._isDead; } }
		/// <summary>
		/// The unit is busy with the sequence until it ends.
		/// </summary>
		public bool IsWait { get { return false == this._isDead; } }
		/// <summary>
		/// Seconds since the sequence started or last looped.
		/// </summary>
		public float Time { get { return this._time; } }
		#endregion
	}
}
