/*
 * Shows whether the scene's auto time index is 2 by swapping between two sprites. Each time the
 * index changes, it replays the attached tweener from the start and plays a button sound.
 */
using UnityEngine;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleFastModeUI : MonoBehaviour {
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		private SceneBattle _scene = null;
		[SerializeField]
		private SpriteRenderer _renderer = null;
		[SerializeField]
		private Sprite _true = null;
		[SerializeField]
		private Sprite _false = null;

		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private int _fastMode = 1;
		private UITweener _tweener = null;

		//-------------------------------------------------------------------
		// Public methods.
		//-------------------------------------------------------------------
		// 初期化.
		// Use this for initialization.
		private void Start() {
			_fastMode = _scene.AutoTimeIndex;
			_tweener = GetComponent<UITweener>();
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
			int current = _scene.AutoTimeIndex;
			// Only index 2 shows the _true sprite. Every other index shows _false.
			_renderer.sprite = (_scene.AutoTimeIndex == 2) ? _true : _false;
			// Compared with the last seen index, so the tween and sound fire once per change, not
			// every frame.
			if (current != _fastMode) {
				_fastMode = current;
				_tweener.ResetToBeginning();
				_tweener.Play();
				Director.SoundManager.Play("se_button_decide", 1f);
			}
		}
	}
}
