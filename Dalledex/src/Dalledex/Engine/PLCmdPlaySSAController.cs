/*
 * Destroys its GameObject as soon as it has no child transforms left.
 */
using UnityEngine;

namespace Dalledex.Engine
{
	public class PLCmdPlaySSAController: MonoBehaviour
	{
		private void Update()
		{
			if(0 == this.transform.childCount)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
