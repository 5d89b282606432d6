using System.Collections.Generic;
using UnityEngine;

namespace Dalledex.Engine
{
	/// <summary>
	/// The reach of a unit's attack: the colliders placed under its sight node.
	/// </summary>
	public class PLSight: MonoBehaviour
	{
		/// <summary>
		/// The reach in world space as if the unit faced the given way (flip faces left) at the
		/// given scale, whatever way and size it has now.
		/// </summary>
		public List<Bounds> GetAttackBounds(bool flip, float scale)
		{
			var list = new List<Bounds>();
			Transform root = this.transform;
			var unit = PLObjUnit.Upstream_(this.transform);
			if(null != unit)
			{
				root = unit.transform;
			}
			
			Vector3 lossy = root.lossyScale;
			float sx = Mathf.Abs(lossy.x) > float.Epsilon ? Mathf.Abs(lossy.x) : 1.0f;
			float sy = Mathf.Abs(lossy.y) > float.Epsilon ? Mathf.Abs(lossy.y) : 1.0f;
			
			foreach(var col in this.GetComponentsInChildren<Collider2D>(true))
			{
				Bounds b = col.bounds;
				Vector3 c = root.InverseTransformPoint(b.center);
				if(flip)
				{
					c.x = -c.x;
				}
				
				var center = root.position + new Vector3(c.x * scale, c.y * scale, 0.0f);
				var size = new Vector3(b.size.x / sx * scale, b.size.y / sy * scale, b.size.z);
				list.Add(new Bounds(center, size));
			}
			return list;
		}
	}
}
