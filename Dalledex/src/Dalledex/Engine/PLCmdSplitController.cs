/*
 * Interpolates a material colour from Color0 to Color1 over Lifetime seconds. The director's delta
 * time drives it each Update, and a caller may also advance it directly through Tick.
 */
using UnityEngine;

namespace Dalledex.Engine
{
	public class PLCmdSplitController: MonoBehaviour
	{
		#region Data
		private float _lifetime = 0.0f;
		private float _worktime = 0.0f;
		private Color _color0 = Color.white;
		private Color _color1 = Color.white;
		#endregion
		
		
		#region Life cycle
		private void Update()
		{
			this.Tick(Director.DeltaTime);
		}
		#endregion
		
		#region Method
		public void Tick(float dt)
		{
			this._worktime += dt;

			// Progress is clamped to 1, so the colour holds at Color1 once the lifetime has
			// passed. For example, with a lifetime of 1 and 0.5 elapsed, each channel is halfway.
			float ratio = Mathf.Clamp01(this._worktime / this._lifetime);
			
			var color = Color.white;
			color.r = Mathf.Lerp(this._color0.r, this._color1.r, ratio);
			color.g = Mathf.Lerp(this._color0.g, this._color1.g, ratio);
			color.b = Mathf.Lerp(this._color0.b, this._color1.b, ratio);
			color.a = Mathf.Lerp(this._color0.a, this._color1.a, ratio);

			// Writes the "_Color" property of the renderer's material.
			this.renderer.material.SetColor("_Color", color);
		}
		#endregion
		
		
		#region Property
		public float Lifetime { get { return this._lifetime; } set { this._lifetime = value; } }
		public Color Color0 { get { return this._color0; } set { this._color0 = value; } }
		public Color Color1 { get { return this._color1; } set { this._color1 = value; } }
		#endregion
	}
}
