using UnityEngine;

namespace UnityLibs {

	/// <summary>
	/// Destroys an object once the current frame's work is done, so code still running on it
	/// (the coroutine that asks for it, the listener it just called) finishes first.
	/// </summary>
	public static class DelayedDestroy {

		public static void destroy(GameObject target) {
			UnityEngine.Object.Destroy(target);
		}
	}
}
