/*
 * Plays the UITweener on the same object forward once at startup, and destroys its own GameObject
 * when TweenDisposable is invoked.
 */
using UnityEngine;

// -------------------------------------------------------------------------------
// 警告とかの消滅.
//
// -------------------------------------------------------------------------------

	// ======================================================================
    public class BattleDisposable : MonoBehaviour {

		//-------------------------------------------------------------------
		// public.
		//-------------------------------------------------------------------
		// 初期化.
		// Use this for initialization.
		private void Start() {
			// A UITweener must be on the same GameObject, or the next line has nothing to enable.
			UITweener tweener = GetComponent<UITweener>();
			// Enabled explicitly so the tweener is updated even if it was left disabled on the
			// prefab.
			tweener.enabled = true;
			tweener.PlayForward();
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
		}
		
		public void TweenDisposable() {
			Destroy(gameObject);
		}
	}
