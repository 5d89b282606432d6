/*
 * Dims the battle field with a tinted sprite that follows the camera. It fades in while enabled
 * through ApplySetEnabled or while any party unit is in a chain, and fades out otherwise.
 */
using UnityEngine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のデバフUI
	 */
	public class BattleShadeUI : MonoBehaviour
	{
		[SerializeField] BattleController _controller = null;
		[SerializeField] Color _color = new Color(0,0,0,0.375f);
		[SerializeField] float _speed = 2.0f;
		[SerializeField] SpriteRenderer _renderer = null;
		bool _enabled = false;
		float _alpha = 0.0f;
		float _timer = 0.0f;

		void Awake()
		{
			// ofc が適切に設定されている前提．
			transform.localScale = new Vector3(
				_controller.CameraController.OrthoWidth * 133.0f,
				_controller.CameraController.OrthoHeight * 133.0f,
				1.0f);
		}

		void Update()
		{
			// カメラに追従．
			if (_controller != null) {
				var p = _controller.CameraController.transform.position;
				p.z = transform.position.z;
				transform.position = p;
			}

			var inTheChain = false;
			foreach (var unit in _controller.PartyUnits) {
				if (unit.IsInTheChain) {
					inTheChain = true;
					break;
				}
			}

			var delta = Director.RealTime;
			if (_enabled || inTheChain) {
				// _alpha is fade progress in 0..1, stepped by Director.RealTime × _speed; while
				// _timer is positive, the fade-out is held and _timer counts down instead.
				_alpha = Mathf.Clamp01(_alpha + delta * _speed);
			} else {
				if (_timer > 0.0f) {
					_timer = Mathf.Clamp01(_timer - delta);
				} else {
					_alpha = Mathf.Clamp01(_alpha - delta * _speed);
				}
			}

			var c = _color;
			c.a = Mathf.Lerp(0.0f, _color.a, _alpha);
			_renderer.color = c;
			// Final opacity is _alpha scaled into 0.._color.a; the renderer is switched off once
			// that is effectively 0.
			_renderer.enabled = c.a >= float.Epsilon;
		}

		#region public/private methods

		public void ApplySetEnabled(float alpha = 0.375f, bool value = true)
		{
			// alpha sets the peak opacity of the next fade; passing value false leaves the shade
			// off.
			_color.a = alpha;
			_enabled = value;
		}
		public void ApplySetDisabled()
		{
			_enabled = false;
		}

		#endregion
	}
}
