using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// Groups the commands placed below it; while it sleeps none of them acts.
	/// </summary>
	public class PLCmdLayer: PLCmdBase
	{
		[SerializeField]
		private bool _isSleep = false;
		
		
		#region Property
		public bool IsSleep { get { return this._isSleep; } set { this._isSleep = value; } }
		#endregion
	}
}
