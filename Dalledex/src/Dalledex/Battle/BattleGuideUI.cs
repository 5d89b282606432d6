/*
 * Draws a dotted preview of a throw's path. Awake creates _dotsCount dots under a root and hides
 * the root. While the idle state runs, each frame places the dots along the parabola that starts
 * at the locator, uses Force as the starting velocity and uses Physics2D gravity scaled by the
 * controller's BallGravity. The dots slide along the curve over time, and SetActive shows or hides
 * them all.
 */
using UnityEngine;

namespace Dalledex.Battle {
	// ======================================================================
    public class BattleGuideUI : MonoBehaviour {
		//-------------------------------------------------------------------
		// Serialize fields.
		//-------------------------------------------------------------------
		[SerializeField]
		private BattleController _controller = null;
		[SerializeField]
		private BattleCamera _fieldCamera = null;
		[SerializeField]
		private GameObject _goLocator = null;
		[SerializeField]
		private GameObject _goDotRoot = null;
		[SerializeField]
		private GameObject _dotPrefab = null;
		/// <summary>
		/// Used as the starting velocity in units per second.
		/// </summary>
		[SerializeField]
		private Vector2 _force = Vector2.zero;
		
		//-------------------------------------------------------------------
		// Fields.
		//-------------------------------------------------------------------
		private StateStack _stateStack = new StateStack();
		/// <summary>
		/// Read only in Awake, so changing it later does not add or remove dots.
		/// </summary>
		[SerializeField]
		private int _dotsCount = 20;
		private GameObjects _dots = new GameObjects();
		
		//-------------------------------------------------------------------
		// Properties.
		//-------------------------------------------------------------------
		public GameObject Locator { 
			get { return _goLocator; }
			set { _goLocator = value; }
		}
		
		public Vector2 Force {
			get { return _force; }
			set { _force = value; }
		}
		
		private StateStack State { get { return _stateStack; } }
		
		//-------------------------------------------------------------------
		// Public methods.
		//-------------------------------------------------------------------
		private void Awake() {
			State.Push(StateIdle_);
			for (int i = 0; i < _dotsCount; ++i) {
				GameObject go = Instantiate(_dotPrefab) as GameObject;
				_dots.Add(go);
				go.transform.parent = _goDotRoot.transform;
			}
			
			// The dots start hidden. They are switched on below each frame, but the root decides
			// whether any are seen.
			SetActive(false);
		}
		
		private void Update() {
			State.Update();
		}
		
		public void SetActive(bool value) {
			_goDotRoot.SetActive(value);
		}
		
		private StateStack.Result StateIdle_() {
			StateStack.Result result = StateStack.Result.Yield;
			
			// With no locator, the dots stay where they were last placed.
			if (_goLocator == null) {
				return result;
			}
			
			// Negative when world gravity points down.
			float g = Physics2D.gravity.y * _controller.BallGravity;
			Vector3 pos = _goLocator.transform.position;
			Vector2 force = Force;
			pos.z = 2f;
			
			State.Timer += Director.DeltaTime;
			// Wraps the timer into [0, 1).
			while (State.Timer >= 1f) {
				State.Timer--;
			}
			
			for (int i = 0; i < _dots.Count; ++i) {
				// Dot i sits at time 0.2 × (i + timer), so 20 dots cover about 4 seconds of
				// flight. Over one second each dot moves into the next dot's place, so the wrap
				// looks continuous.
				float t = 0.2f * i + 0.2f * State.Timer;
				float x = pos.x + force.x * t;
				// Uses y = y0 + vy t + ½ g t². For example, vy = 5, g = −9.81 and t = 1 gives y0 +
				// 0.095.
				float y = pos.y + force.y * t + g * 0.5f * t * t;
				_dots[i].transform.position = new Vector3(x, y, pos.z);
				_dots[i].SetActive(true);
			}
			
			return result;
		}
	}

}
