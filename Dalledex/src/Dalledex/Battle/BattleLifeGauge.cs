using UnityEngine;

using Dalledex.Engine;

namespace Dalledex.Battle
{
	/**
	 * 戦闘中のHPゲージ
	 * Shows the owner's HP as a percent on its gauge. A unit gauge follows the unit's overhead
	 * point on the UI; a boss gauge and an icon gauge stay where they are placed. A boss gauge holds
	 * its bar until the boss has made its entrance.
	 */
	public class BattleLifeGauge : MonoBehaviour
	{
		[SerializeField] BattleController _controller = null;
		[SerializeField] SpriteGauge _gauge = null;
		[SerializeField] bool _isBoss = false;

		PLBtlUnit _ownerUnit = null;
		bool _isHpBarStop = false;
		bool _isIconUI = false;
		bool _isReset = false;

		public PLBtlUnit OwnerUnit
		{
			get { return _ownerUnit; }
			set { _ownerUnit = value; _isReset = true; }
		}
		public bool IsBoss { get { return _isBoss; } }
		public bool IsHpBarStop { get { return _isHpBarStop; } set { _isHpBarStop = value; } }
		public bool IsIconUI { set { _isIconUI = value; } }
		// The next update shows the current HP at once instead of running the bar to it.
		public bool IsReset { set { _isReset = value; } }

		void Awake()
		{
			_isHpBarStop = _isBoss;
		}

		void LateUpdate()
		{
			if (_ownerUnit == null)
			{
				return;
			}

			if (!_isIconUI && !_isBoss && _controller != null)
			{
				GameObject locator = _ownerUnit.OverheadObject;
				if (locator == null)
				{
					locator = _ownerUnit.gameObject;
				}
				float z = transform.localPosition.z;
				transform.position = _controller.FieldToStatePoint(locator.transform.position);
				Vector3 pos = transform.localPosition;
				pos.z = z;
				transform.localPosition = pos;
			}

			if (_gauge == null || _isHpBarStop)
			{
				return;
			}
			// HP in percent, e.g. 450 of 600 gives 75.
			float percent = _ownerUnit.HpMax > 0 ? 100.0f * _ownerUnit.Hp / _ownerUnit.HpMax : 0.0f;
			_gauge.EndGauge = percent;
			if (_isReset)
			{
				_gauge.StartGauge = percent;
				_isReset = false;
			}
		}

		// The gauge pops up from nothing to full size.
		public void ApplyPopScaleTween()
		{
			transform.localScale = Vector3.zero;
			TweenScale tween = TweenScale.Begin(gameObject, 0.25f, Vector3.one);
			tween.method = UITweener.Method.BounceIn;
		}

		// The gauge slides back to its place in its parent.
		public void ApplySetPositionTween()
		{
			TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
		}
	}
}
