/*
 * Turns a touch drag into an aiming arrow and a launch force for the battle character at
 * _goLocator. QueryTouchBegin can pre-check a touch. ApplyTouchBegin then fixes the swipe origin
 * _p0 and switches to Pull. ApplyTouchMove tracks the finger in _p1, gates the pull by radius and
 * cancel angle, and requests a new arrow scale and angle. Length, Ratio and Angle are derived from
 * _p0 and _p1 and read 0 outside a pull; Force comes from the requested angle and Ratio. Update
 * copies requested values onto arrow and fletching and feeds Force to the guide UI, while
 * OnCameraFixed places the gauge, fletching, ball and stars.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalledex.Battle
{
	public class BattlePowerGauge : MonoBehaviour
	{
		#region serialize members

		[SerializeField] BattleController _controller = null;
		/// <summary>
		/// Indexed by _element in Update, so it needs an entry for every Element value used.
		/// </summary>
		[SerializeField] List<Sprite> _ballSprites = new List<Sprite>();
		[SerializeField] BattleDrawStars _starsUI = null;
		[SerializeField] BattleGuideUI _guideUI = null;
		/// <summary>
		/// Maps the arrow angle, normalised to 0-1, to a 0-1 turn fraction used by Force; a linear
		/// 0→0, 1→1 curve leaves the angle unchanged.
		/// </summary>
		[SerializeField] AnimationCurve _angleCurve = new AnimationCurve();
		// 追従用かつシーンから編集するオブジェクト．
		GameObject _goLocator = null;
		[SerializeField] GameObject _goArrow = null;
		[SerializeField] GameObject _goBall = null;
		[SerializeField] GameObject _goFletching = null;

		#endregion

		#region public members

		/// <summary>
		/// ガイド(矢印)を持ったUI（矢印を持つプレイヤーの現在地を知るためのUI）．
		/// </summary>
		/// <value>The guide user interface.</value>
		public BattleGuideUI GuideUI { get { return _guideUI; } set { _guideUI = value; } }
		/// <summary>
		/// 追従用かつシーンから編集するオブジェクトの GameObject．
		/// </summary>
		/// <value>The locator.</value>
		public GameObject Locator { get { return _goLocator; } set { _goLocator = value; } }
		/// <summary>
		/// 矢印の属性．
		/// </summary>
		/// <value>The element.</value>
		public int Element { get { return _element; } set { _element = value; } }

		/// <summary>
		/// 矢印のスケール値を 0-1 で取得．
		/// </summary>
		/// <value>The length.</value>
		public float Length
		{
			get
			{
				if (_mode != Modes.Pull) {
					return 0.0f;
				}
				var min = _pullSwipeMinR;
				var max = _pullSwipeMaxR;
				var r = ScreenToRadius_(_p0, _p1);
				// Scales by the maximum radius only, and a finger closer than the minimum snaps to
				// 0: with min 1.75 and max 3, a distance of 2.4 gives 0.8 and 1.5 gives 0.
				if (r < min) {
					r = 0.0f;
				} else if (r > max) {
					r = max;
				}
				return r / max;
			}
		}

		/// <summary>
		/// 矢印のスケール値を pull-swipe-min-r，pull-swipe-max-r に当てはめて
		/// 0-1 で取得．
		/// </summary>
		/// <value>The ratio.</value>
		public float Ratio
		{
			get
			{
				if (_mode != Modes.Pull) {
					return 0.0f;
				}
				var min = _pullSwipeMinR;
				var max = _pullSwipeMaxR;
				var r = ScreenToRadius_(_p0, _p1);
				// Unlike Length, the distance is rebased on the minimum radius: with min 1.75 and
				// max 3, 2.4 gives 0.65 / 1.25 = 0.52, anything below 1.75 gives 0 and beyond 3
				// gives 1.
				if (r < min) {
					r = min;
				} else if (r > max) {
					r = max;
				}
				return (r - min) / (max - min);
			}
		}

		/// <summary>
		/// 生成する力を取得．
		/// </summary>
		/// <value>The force.</value>
		public Vector2 Force
		{
			get
			{
				var result = Vector2.zero;

				// An angle of 90 becomes 0.25 of a turn; through a linear curve that is π/2,
				// giving the unit vector (0, 1). Outside a pull Ratio is 0, so the magnitude falls
				// to PullForceMin rather than zero.
				var angle = _currentAngle / 360.0f;
				angle = _angleCurve.Evaluate(angle) * 2.0f * Mathf.PI;
				result = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

				// result 自体で力であるため，Lerp で矢印の大きさの比率で力を取得
				return result * Mathf.Lerp(_controller.PullForceMin, _controller.PullForceMax, Ratio);
			}
		}

		/// <summary>
		/// 矢印が有効か．
		/// </summary>
		/// <value><c>true</c> if pull enabled; otherwise, <c>false</c>.</value>
		public bool PullEnabled
		{
			get
			{
				bool result = true;
				// True only in Pull mode and after ApplyTouchMove has seen the drag pass the
				// minimum radius inside the cancel angle.
				return _mode == Modes.Pull && _pullEnabled == result;
			}
		}

		/// <summary>
		/// <c>_goLocator</c> から見た，矢印の角度．
		/// </summary>
		/// <value>The angle.</value>
		public float Angle
		{
			get
			{
				if (!PullEnabled) {
					return 0.0f;
				}
				// Points from the finger to the character on screen, so 0 degrees means the finger
				// lies directly left of the character; the result is in -180..180 and is not
				// clamped, unlike the angle ApplyTouchMove stores.
				var direction = _controller.FieldToScreenPoint(_goLocator.transform.position) - _p1;
				return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			}
		}

		#endregion

		#region private types

		enum Modes
		{
			None = 0,
			Idle,
			Pull,
			Cancelled,
			Max,
		}

		#endregion

		#region private members

		BattleCamera _fieldCamera;

		/// <summary>
		/// _p0 is the screen point of the swipe origin, fixed at touch begin; _p1 is the latest
		/// finger position in screen space.
		/// </summary>
		Vector3 _p0 = Vector3.zero;
		Vector3 _p1 = Vector3.zero;
		// XXX: 矢印がキャラクターと垂直に交差している前提．
		Vector3 _pullSwipeP = new Vector3(0.5f, 1.0f, 0.0f);
		/// <summary>
		/// World-unit radii measured from _p0 through ScreenToRadius_; these defaults are replaced
		/// from the controller on every ApplyTouchBegin.
		/// </summary>
		float _pullSwipeEndR = 1.5f;
		float _pullSwipeMinR = 1.75f;
		float _pullSwipeMaxR = 3.0f;

		Modes _mode = Modes.None;

		/// <summary>
		/// Loops over 0-1.5 in Update and drives the idle bobbing of the ball in OnCameraFixed.
		/// </summary>
		float _timer = 0.0f;
		int _element = 0;
		/// <summary>
		/// ApplyScaleChanged and ApplyAngleChanged write the request values, and Update copies them
		/// into the current values.
		/// </summary>
		float _currentScale = 0.0f;
		float _requestScale = 0.0f;
		float _currentAngle = 0.0f;
		float _requestAngle = 0.0f;
		bool _pullEnabled = false;

		StateStack _stateStack = new StateStack();
		StateStack State { get { return _stateStack; } }

		void Start()
		{
			// _controller.FieldCamera must carry a BattleCamera, since Update, QueryTouchBegin and
			// the gizmos read _fieldCamera.
			_fieldCamera = _controller.FieldCamera.GetComponent<BattleCamera>();
			State.Push(StateIdle_);
		}

		void Update()
		{
			// フリック開始位置のアニメーションループ．
			_timer += Director.DeltaTime;
			// Subtracting rather than resetting keeps the overshoot, so the bob phase does not
			// drift with frame time.
			if (_timer > 1.5f) {
				_timer -= 1.5f;
			}

			// States run before the transforms are written, so a scale or angle requested inside
			// StatePull_ shows in this same frame.
			State.Update();

			// やじるし，ふぃんを適切に回転．
			_currentScale = _requestScale;
			_currentAngle = _requestAngle;
			var s = new Vector3(_currentScale, _currentScale, 1.0f);
			// The 45-degree offset means a stored angle of 45 leaves the sprites at identity
			// rotation; arrow and fletching always share scale and rotation.
			var q = Quaternion.AngleAxis(_currentAngle - 45.0f, Vector3.forward);
			_goArrow.transform.localScale = s;
			_goArrow.transform.localRotation = q;
			_goFletching.transform.localScale = s;
			_goFletching.transform.localRotation = q;

			// 弾は必ず 1.0f.
			float r = 1.0f / _fieldCamera.CurrentScale;
			_goBall.transform.localScale = new Vector3(r, r, 1.0f);
			_goBall.GetComponent<SpriteRenderer>().sprite = _ballSprites[_element];

			// Sent every frame; with DontRequireReceiver, no error is raised if nothing on the
			// camera handles RegisterCallback.
			_fieldCamera.SendMessage("RegisterCallback", gameObject, SendMessageOptions.DontRequireReceiver);

			if (_guideUI != null) {
				_guideUI.Force = Force;
			}

		}

		/// <summary>
		/// Applies the idle mode.
		/// </summary>
		/// <returns>Always <c>true</c>.</returns>
		public bool ApplyModeIdle()
		{
			// Returns to Idle from any mode and shrinks the arrow request to PullArrowMin;
			// StateIdle_ hides the visuals on entry.
			ApplyScaleChanged(_controller.PullArrowMin);
			_mode = Modes.Idle;
			State.Swap(StateIdle_);
			return true;
		}

		/// <summary>
		/// Queries the touch begin.
		/// </summary>
		/// <returns><c>true</c>, if touch begin was queryed, <c>false</c> otherwise.</returns>
		/// <param name="p">P.</param>
		public bool QueryTouchBegin(Vector3 p)
		{
			// Changes no fields of this class, so a touch can be checked before committing with
			// ApplyTouchBegin.
			if (_mode != Modes.Idle) {
				return false;
			}

			// 矢印追従停止中 = フリック開始位置固定なら，矢印追従中のみ考える．
			float s = 1.0f;
			// With pull-swipe scaling off, the start offset is divided by the camera scale, e.g.
			// (0, 1) at scale 2 becomes (0, 0.5); with it on, the offset is used as is.
			if (!_controller.IsPullSwipeScaling) {
				s = _fieldCamera.CurrentScale;
			}

			var offset = _controller.PullStartP / s;
			var scale = _fieldCamera.CurrentScale;
			var min = _fieldCamera.MinScale;
			var max = _fieldCamera.MaxScale;
			// The accepted radius follows the zoom: with MinScale 1, MaxScale 2 and CurrentScale
			// 1.5 the ratio is 0.5, so radii 1 and 2 give limitR 1.5 world units.
			var ratio = (scale - min) / (max - min);
			var minR = _controller.PullStartMinR;
			var maxR = _controller.PullStartMaxR;
			var limitR = Mathf.Lerp(minR, maxR, ratio);

			offset = _controller.FieldToScreenPoint(_goLocator.transform.position + offset);
			var r = ScreenToRadius_(p, offset);
			return r <= limitR;
		}

		/// <summary>
		/// Applies the touch begin.
		/// </summary>
		/// <returns><c>true</c>, if touch begin was applyed, <c>false</c> otherwise.</returns>
		/// <param name="p">P.</param>
		public bool ApplyTouchBegin(Vector3 p)
		{
			if (_mode != Modes.Idle) {
				return false;
			}

			// 矢印追従停止中 = フリック開始位置固定なら，矢印追従中のみ考える．
			float s = 1.0f;
			if (!_controller.IsPullSwipeScaling) {
				s = _fieldCamera.CurrentScale;
			}

			// シーンで設定されたフリック開始位置を取得．
			_pullSwipeP = _controller.PullSwipeP / s;
			_pullSwipeEndR = _controller.PullSwipeEndR / s;
			_pullSwipeMinR = _controller.PullSwipeMinR / s;
			_pullSwipeMaxR = _controller.PullSwipeMaxR / s;

			// Computed once per drag, so later locator movement changes the character point used
			// for angles but not this origin.
			_p0 = _controller.FieldToScreenPoint(_goLocator.transform.position + _pullSwipeP);
			_p1 = p;
			_mode = Modes.Pull;
			// Clearing the flag keeps the arrow hidden until ApplyTouchMove validates the drag.
			_pullEnabled = false;
			State.Swap(StatePull_);

			return true;
		}

		/// <summary>
		/// Applies the touch move.
		/// </summary>
		/// <returns><c>true</c>, if touch move was applyed, <c>false</c> otherwise.</returns>
		/// <param name="p">P.</param>
		public bool ApplyTouchMove(Vector3 p)
		{
			// A false return means the touch is not, or no longer, a valid pull: wrong mode,
			// pulled back inside the end radius, or outside the cancel angle. The method itself
			// never changes mode.
			if (_mode != Modes.Pull) {
				return false;
			}

			// delta is measured before _p1 is overwritten; StatePull_ passes the stored _p1 back
			// in, so its calls have a delta of 0.
			var delta = (p - _p1).magnitude;
			_p1 = p;
			var r = ScreenToRadius_(_p0, _p1); // _goLocator + _pullSwipeP を原点とした，現在座標の距離を取得している．//

			// キャラから見た矢印の角度を計算
			var direction = _controller.FieldToScreenPoint(_goLocator.transform.position) - _p1;
			var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			var c = _controller.PullCancelAngle;

			// Once enabled, pulling back within _pullSwipeEndR cancels; before that, a drag
			// shorter than _pullSwipeMinR is accepted with no angle check.
			if (_pullEnabled) {
				if (r < _pullSwipeEndR) {
					// 矢印を戻してキャンセルしたから．
					return false;
				}
			} else {
				// cancel-angle[deg] の範囲内でフリックを開始する必要があり，
				// dragging が半径 _pullSwipeMinR 以上に達したら UI の表示が
				// 始まる．適切な UI が表示されたら，cancel-angle[deg] の制限
				// は反映されなくなる．

				if (r >= _pullSwipeMinR) {
					if (Mathf.Abs(angle) <= c) {
						_pullEnabled = true;
					} else {
						return false;
					}
				}
			}

			// The arrow scale is re-requested only when the finger moved at least 1 screen unit,
			// lerping PullArrowMin..PullArrowMax by Ratio.
			if (delta >= 1.0f) {
				// 半径 _pullSwipeMinR 以上凄い速さでフリックされた場合に矢印の追従が
				// 半導に出来ない事象を解消する．
				var a = Mathf.Lerp(_controller.PullArrowMin, _controller.PullArrowMax, Ratio);
				ApplyScaleChanged(a);
			}

			// After enabling, leaving the cancel angle beyond the minimum radius still cancels,
			// but only after the scale update above.
			if (_pullEnabled && r >= _pullSwipeMinR && Mathf.Abs(angle) > c) {
				return false;
			}

			// 矢印の横にキャラクターが移動できなくなる角度を定義．
			c = _controller.PullBorderAngle;

			// Clamps to ±PullBorderAngle, then wraps into 0-360: with a border of 150, -170
			// becomes -150 and is stored as 210.
			if (angle > c) {
				angle = c;
			}
			if (angle < -c) {
				angle = -c;
			}

			if (angle < 0.0f) {
				// 矢印角度は 0-359.9f．
				angle += 360.0f;
			}
			ApplyAngleChanged(angle);

			return true;
		}

		/// <summary>
		/// Applies the touch end.
		/// </summary>
		public void ApplyTouchEnd()
		{
			// Only shrinks the arrow request; mode, state and _pullEnabled are left as they are.
			ApplyScaleChanged(_controller.PullArrowMin);
		}

		/// <summary>
		/// Applies the scale/angle changed.
		/// </summary>
		/// <param name="value">Value.</param>
		public void ApplyScaleChanged(float value)
		{
			_requestScale = value;
		}
		public void ApplyAngleChanged(float value)
		{
			_requestAngle = value;
		}

		#endregion
    
		#region private static members
    
		float ScreenToRadius_(Vector3 p0, Vector3 p1)
		{
			// Converts a screen distance to world units by dividing by Screen.height and
			// multiplying by the full ortho height: 200 px on a 1000 px screen with OrthoHeight 5
			// gives 200 / 1000 × 10 = 2.
			var sqv = new Vector2(0.0f, Screen.height);
			return (p0 - p1).magnitude / sqv.magnitude * (_controller.OrthoHeight * 2.0f);
		}

		#endregion

		#region private instance member

		void OnCameraFixed()
		{
			// ローカル位置を，矢印，精霊位置，どちらの追従かを設定．
			var ps = _controller.FieldToScreenPoint(_goLocator.transform.position);
			var p = _controller.ScreenToStatePoint(ps);
			p.z = 1.0f;
			transform.position = p;

			// 有効なフリック移動距離を設定．
			var pm1 = ScreenToRadius_(ps, _p1);
			if (pm1 > _pullSwipeMaxR) {
				pm1 = _pullSwipeMaxR;
			}

			// やじるし，ふぃんの高さを更新．
			var a = _currentAngle * Mathf.Deg2Rad;
			var d = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0.0f);
			var pm = d * pm1;
			// During a pull the fletching goes the capped distance back along the arrow direction,
			// and the stars sit on the same line, pulled in by half the current arrow scale.
			if (PullEnabled == false) {
				// 非表示．
				p = Vector3.zero;
				// Outside a pull the ball bobs by sin(_timer / 1.5 × 360°) × 0.03, one full cycle
				// per 1.5 timer units.
				p.y = Mathf.Sin(_timer / 1.5f * 360.0f * Mathf.Deg2Rad) * 0.03f;
				p.z = 1.0f;
				_goBall.transform.localPosition = p;
			} else {
				// キャラへの表示位置．
				_goFletching.transform.position = p - pm;
				_goBall.transform.localPosition = new Vector3(0.0f, 0.0f, 0.5f);

				// 矢印で光る UI の表示位置．
				_starsUI.SetPosition(Vector3.zero, d * -(pm1 - 0.5f * _currentScale));
				_starsUI.Scale = _goFletching.transform.localScale;
			}
		}

		StateStack.Result StateIdle_()
		{
			// Yields forever; only on entry does it reset the fletching and hide the arrow,
			// fletching and stars.
			var result = StateStack.Result.Yield;
			if (State.Begin) {
				_goFletching.transform.localPosition = Vector3.zero;
				_goArrow.SetActive(false);
				_goFletching.SetActive(false);
				_starsUI.gameObject.SetActive(false);
			}
			return result;
		}
		StateStack.Result StatePull_()
		{
			var result = StateStack.Result.Yield;
			if (State.Begin) {
				_pullEnabled = false;
			}
			// Visuals are switched on once the drag is validated and are not switched off here.
			// Calling ApplyTouchMove with the unchanged _p1 each frame re-checks angle and
			// cancellation as the character's screen point moves, and its result is ignored.
			if (_pullEnabled) {
				_goArrow.SetActive(true);
				_goFletching.SetActive(true);
				_starsUI.gameObject.SetActive(true);
			}
			// 収束判定．
			ApplyTouchMove(_p1);
			return result;
		}
		StateStack.Result StateCancelled_()
		{
			var result = StateStack.Result.Yield;
			// Phase 0 requests the minimum arrow scale and moves the fletching to the origin;
			// phase 1 waits until _currentScale equals exactly 1.0f, then swaps to StateIdle_ and
			// returns Continue.
			if (State.Phase == 0) {
				ApplyScaleChanged(_controller.PullArrowMin);
				_goFletching.transform.position = Vector3.zero;
				State.Phase++;
			} else if (State.Phase == 1 && _currentScale == 1.0f) {
				State.Swap(StateIdle_);
				result = StateStack.Result.Continue;
			}
			return result;
		}

		#endregion

		#region debug members

		void OnDrawGizmosSelected()
		{
			if (_goLocator == null) {
				return;
			}
			if (_controller == null) {
				return;
			}
			var o = _goLocator.transform.position;
			var scale = _fieldCamera.CurrentScale;

			Gizmos.color = Color.cyan;
			// Cyan marks the touch-start area at its maximum radius; magenta, yellow and red mark
			// the end, minimum and maximum swipe radii, multiplied by the camera scale.
			Gizmos.DrawWireSphere(o + _controller.PullStartP, _controller.PullStartMaxR);

			Gizmos.color = Color.magenta;
			Gizmos.DrawWireSphere(o + _controller.PullSwipeP, _controller.PullSwipeEndR * scale);
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(o + _controller.PullSwipeP, _controller.PullSwipeMinR * scale);
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(o + _controller.PullSwipeP, _controller.PullSwipeMaxR * scale);

			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(_controller.PullStartP * -1.0f, new Vector3(0.75f, _goLocator.transform.localPosition.y, 0.0f));

			var pc = o + _controller.PullSwipeP;
			var length = _controller.PullSwipeMaxR * 1.1f;
			var angle = _controller.PullBorderAngle * Mathf.Deg2Rad;
			// The angle lines are mirrored about the negative x axis from the swipe centre: green
			// for PullBorderAngle and grey for PullCancelAngle, each 1.1 times the maximum swipe
			// radius long.
			var a1 = new Vector3(-Mathf.Cos(angle), Mathf.Sin(angle), 0.0f) * length;
			var a2 = new Vector3(-Mathf.Cos(angle), -Mathf.Sin(angle), 0.0f) * length;
			var cangle = _controller.PullCancelAngle * Mathf.Deg2Rad;
			var ca1 = new Vector3(-Mathf.Cos(cangle), Mathf.Sin(cangle), 0.0f) * length;
			var ca2 = new Vector3(-Mathf.Cos(cangle), -Mathf.Sin(cangle), 0.0f) * length;

			Gizmos.color = Color.green;
			Gizmos.DrawLine(pc, pc + a1);
			Gizmos.DrawLine(pc, pc + a2);

			Gizmos.color = Color.grey;
			Gizmos.DrawLine(pc, pc + ca1);
			Gizmos.DrawLine(pc, pc + ca2);
		}

		#endregion
	}
}
