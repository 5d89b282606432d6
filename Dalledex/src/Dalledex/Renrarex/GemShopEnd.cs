using UnityEngine;

namespace Dalledex.Renrarex {
	/// <summary>
	/// Closes the gem shop panel by asking the scene's SceneRenrarex to hide its "GemShopDisp"
	/// warning view.
	/// </summary>
	public class GemShopEnd : MonoBehaviour {
		public void OnDelClick() {
			SceneRenrarex script = GameObject.Find("RenrarexMain").GetComponent<SceneRenrarex>();
			script.WarningDisp(false, "GemShopDisp");
		}
	}
}
