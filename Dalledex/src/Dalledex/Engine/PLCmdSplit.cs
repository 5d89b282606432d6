/*
 * Leaves a fading after-image of the owning battle unit's sprite when the command first ticks
 * while running. It copies the current sprite, position, rotation and scale into a new "Split"
 * object drawn with the "Luminance" material. A PLCmdSplitController fades that object's colour
 * from color0 to color1 over the lifetime, and it is destroyed when the lifetime ends.
 */
using UnityEngine;
using Dalledex.Battle;

namespace Dalledex.Engine
{
	public class PLCmdSplit: PLCmdBase
	{
		#region Data
		private float _lifetime = 0.0f;
		
		[SerializeField]
		private int _lifeFrame = 60;
		
		[SerializeField]
		private Color _color0 = Color.white;

		[SerializeField]
		private Color _color1 = Color.white;
		#endregion
		
		
		#region Life cycle
		protected override void Awake()
		{
			base.Awake();
			
			this._lifetime = this._lifeFrame / 60.0f;
		}
		
		
		public override bool Tick(float dt)
		{
			if(false == base.Tick(dt))
			{
				return false;
			}
			
			if(this.IsRunning && false == IsWakeUp)
			{
				IsWakeUp = true;
				
				var unit = this.OwnerUnit as PLBtlUnit;
				
				if(null == unit)
				{
					// Returns false when the owner is not a battle unit or has no image object,
					// but IsWakeUp is already set, so later ticks skip this block.
					return false;
				}

				var image = unit.ImageObject;
				
				if(null == image)
				{
					return false;
				}
				
				var go = new GameObject();
				go.name = "Split";
				
				var sr = go.AddComponent<SpriteRenderer>();
				var ctrl = go.AddComponent<PLCmdSplitController>();
				
				sr.material = Director.MaterialResource.GetResource<Material>("Luminance");
				sr.sprite = image.GetComponent<SpriteRenderer>().sprite;
				
				ctrl.Lifetime = _lifetime;
				ctrl.Color0 = _color0;
				ctrl.Color1 = _color1;
				// Ticking once with zero time applies color0 before the first frame is drawn.
				ctrl.Tick(0.0f);
				
				// Scale combines unit scale and texture scale. A flipped unit gets a negative x
				// and a mirrored z angle wrapped into 0–360, so 30 becomes 330.
				float scale = unit.Scale * unit.TextureScale;
				var s = new Vector3(scale, scale, 1.0f);
				var angle = image.transform.eulerAngles;
				
				if(true == unit.IsFlipped)
				{
					s.x = -s.x;
					angle.z = -angle.z;
					
					if(angle.z < 0.0f)
					{
						angle.z += 360.0f;
					}
				}
				
				go.transform.position = image.transform.position;
				go.transform.eulerAngles = angle;
				go.transform.localScale = s;
				
				// Destruction uses the same lifetime as the fade, so the object disappears when
				// the fade reaches color1.
				Destroy(go, _lifetime);
			}
			
			return true;
		}
		#endregion
		
		
		#region Property
		public override string CommandName { get { return "split"; } }
		
		public float Lifetime { get { return this._lifetime; } set { this._lifetime = value; } }
		public Color Color0 { get { return this._color0; } set { this._color0 = value; } }
		public Color Color1 { get { return this._color1; } set { this._color1 = value; } }
		#endregion
	}
}
