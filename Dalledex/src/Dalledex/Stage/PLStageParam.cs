using UnityEngine;

namespace Dalledex.Stage
{
	/// <summary>
	/// Settings of a stage prefab: the field area a wave is played in.
	/// </summary>
	public class PLStageParam: MonoBehaviour
	{
		[SerializeField]
		private Rect _waveSize = new Rect(-8.0f, -8.0f, 40.0f, 32.0f);
		
		
		public Rect WaveSize { get { return this._waveSize; } }
	}
}
