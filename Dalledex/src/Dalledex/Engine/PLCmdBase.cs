using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// Base of the sequence commands. A command runs while its sequence's time is inside its frame
	/// window (60 frames a second; an end below 0 runs to the end) and no command layer from its own
	/// object up to the sequence sleeps. IsWakeUp marks that it has acted in this run; Rewind clears
	/// it so the command acts again.
	/// </summary>
	public class PLCmdBase: MonoBehaviour
	{
		#region Data
		[SerializeField]
		private int _beginFrame = 0;
		
		[SerializeField]
		private int _endFrame = -1;
		
		private bool _isWakeUp = false;
		private PLObjUnit _ownerUnit;
		private PLSeqCtrl _sequence;
		#endregion
		
		
		#region Life cycle
		protected virtual void Awake()
		{
		}
		
		
		protected virtual void Start()
		{
		}
		
		
		protected virtual void Update()
		{
		}
		
		
		/// <summary>
		/// False while the command is not bound to a running unit or a layer above it sleeps; the
		/// derived commands act only on true.
		/// </summary>
		public virtual bool Tick(float dt)
		{
			if(null == this._sequence || null == this._ownerUnit)
			{
				return false;
			}
			
			for(var t = this.transform; null != t; t = t.parent)
			{
				var layer = PLObjUnit.ComponentOf_<PLCmdLayer>(t);
				if(null != layer && layer.IsSleep)
				{
					return false;
				}
				if(t == this._sequence.transform)
				{
					break;
				}
			}
			return true;
		}
		
		
		public virtual void Rewind(int frame, float rest = 0.0f)
		{
			this._isWakeUp = false;
		}
		
		
		internal void Bind(PLObjUnit owner, PLSeqCtrl sequence)
		{
			this._ownerUnit = owner;
			this._sequence = sequence;
			this._isWakeUp = false;
		}
		#endregion
		
		
		#region Property
		public virtual string CommandName { get { return string.Empty; } }
		public virtual string Desciption { get { return string.Empty; } }
		
		public bool IsWakeUp { get { return this._isWakeUp; } protected set { this._isWakeUp = value; } }
		
		public bool IsRunning
		{
			get
			{
				if(null == this._sequence)
				{
					return false;
				}
				float frame = this._sequence.Time * 60.0f;
				return frame >= this._beginFrame && (this._endFrame < 0 || frame < this._endFrame);
			}
		}
		
		public PLObjUnit OwnerUnit { get { return this._ownerUnit; } }
		public PLSeqCtrl Sequence { get { return this._sequence; } }
		#endregion
	}
}
