/*
 * Counts down its lifetime with the director's delta time and destroys its own GameObject once
 * less than float.Epsilon remains, so a lifetime of 0 ends on the first Update.
 */
using UnityEngine;

namespace Dalledex.Engine
{
	public class PLCmdParticleController: MonoBehaviour
	{
		private float _lifetime = 0.0f;
		
		
		private void Update()
		{
			this._lifetime -= Director.DeltaTime;
			
			if(this._lifetime < float.Epsilon)
			{
				Destroy(this.gameObject);
			}
		}
		
		
		public float Lifetime { get { return this._lifetime; } set { this._lifetime = value; } }
	}
}
