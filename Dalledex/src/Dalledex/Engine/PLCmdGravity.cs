using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// Sets the owner's gravity scale once per run, when it starts.
	/// </summary>
	public class PLCmdGravity: PLCmdBase
	{
		[SerializeField]
		private float _gravityScale = 1.0f;
		
		
		public override bool Tick(float dt)
		{
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(this.IsRunning && false == this.IsWakeUp)
			{
				this.IsWakeUp = true;
				this.OwnerUnit.SetGravityScale(this._gravityScale);
			}
			
			return true;
		}
		
		
		#region Property
		public float GravityScale { set { this._gravityScale = value; } }
		#endregion
	}
}
