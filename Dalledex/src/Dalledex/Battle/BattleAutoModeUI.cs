using UnityEngine;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleAutoModeUI : MonoBehaviour {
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
		private bool _autoMode = false;
		private UITweener _tweener = null;

		//-------------------------------------------------------------------
		// Public methods.
		//-------------------------------------------------------------------
		// 初期化.
		// Use this for initialization.
		private void Start() {
			// The current toggle is read first so the tween and sound fire only on a later change.
			_autoMode = _scene.IsAutoToggle;
			_tweener = GetComponent<UITweener>();
		}
		
		// 更新.
		// Update is called once per frame
		private void Update() {
			bool current = _scene.IsAutoToggle;
			_renderer.sprite = current ? _true : _false;
			if (current != _autoMode) {
				_autoMode = current;
				if (_tweener != null) {
					_tweener.ResetToBeginning();
					_tweener.Play();
				}
				Director.SoundManager.Play("se_button_decide", 1f);
			}
		}
	}
}
