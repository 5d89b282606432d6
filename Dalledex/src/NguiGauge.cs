/*
 * Draws a horizontal bar sprite whose width shows _startGauge as a percentage of the inner width,
 * and grows it toward _endGauge by a step each frame. Awake replaces _gaugeObj with a child
 * instance and lays it out through SetGaugeSize. Update calls SetGaugeSize again when the size,
 * offset or color fields differ from the last snapshot, or when the target drops below the current
 * value.
 */
using UnityEngine;

public class NguiGauge : MonoBehaviour
{
	private const float MaxEndGauge = 100f;

	private const float MinStartGauge = 0f;

	[SerializeField]
	private float _gaugeWidth = 300f;

	[SerializeField]
	private float _gaugeHeight = 40f;

	[Range(0f, 100f)]
	[SerializeField]
	private float _endGauge = 100f;

	[SerializeField]
	private float _gaugeOfs = 10f;

	[Range(0f, 100f)]
	[SerializeField]
	private float _startGauge;

	[Range(0f, 1f)]
	[SerializeField]
	private float _AddGaugeAccelerate = 0.1f;

	[Range(0f, 20f)]
	[SerializeField]
	private float _StartGaugeAccelerate = 5f;

	[Range(0f, 20f)]
	[SerializeField]
	private float _MaxGaugeAccelerate = 1f;

	[SerializeField]
	private Color _gaugeColor = new Color(1f, 1f, 1f, 1f);

	[SerializeField]
	private GameObject _gaugeObj;

	private float _nowWidth;

	private float _nowHeight;

	private float _nowOfs;

	private Color _nowColor = new Color(1f, 1f, 1f, 1f);

	private float _AddAccelerate;

	public float GaugeWidth
	{
		get
		{
			return _gaugeWidth;
		}
		set
		{
			_gaugeWidth = value;
		}
	}

	public float GaugeHeight
	{
		get
		{
			return _gaugeHeight;
		}
		set
		{
			_gaugeHeight = value;
		}
	}

	public float EndGauge
	{
		get
		{
			return _endGauge;
		}
		set
		{
			if (value > 100f)
			{
				value = 100f;
			}
			else if (value < 0f)
			{
				value = 0f;
			}
			_endGauge = value;
		}
	}

	public float StartGauge
	{
		get
		{
			return _startGauge;
		}
		set
		{
			if (value > 100f)
			{
				value = 100f;
			}
			else if (value < 0f)
			{
				value = 0f;
			}
			_startGauge = value;
		}
	}

	public float AddGaugeAccelerate
	{
		get
		{
			return _AddGaugeAccelerate;
		}
		set
		{
			_AddGaugeAccelerate = value;
		}
	}

	private void Awake()
	{
		if ((bool)_gaugeObj)
		{
			// The serialized reference is overwritten with the new child, so later sizing acts on
			// the instance.
			_gaugeObj = NGUITools.AddChild(((Component)this).gameObject, _gaugeObj);
		}
		SetGaugeSize();
	}

	public void SetGaugeSize()
	{
		_AddAccelerate = _StartGaugeAccelerate;
		_nowWidth = _gaugeWidth;
		_nowHeight = _gaugeHeight;
		_nowColor = _gaugeColor;
		// Snapshot that Update compares against to notice edits made through the setters or the
		// inspector.
		_nowOfs = _gaugeOfs;
		if (!_gaugeObj)
		{
			return;
		}
		UISprite component = _gaugeObj.GetComponent<UISprite>();
		if ((bool)component)
		{
			// The bar spans the width minus the offset on both sides: width 300, offset 10 and
			// _startGauge 50 give (300 - 20) * 0.5 = 140, placed at x = -150 + 10 = -140.
			component.width = (int)((_gaugeWidth - _gaugeOfs * 2f) * (_startGauge / 100f));
			component.height = (int)(_gaugeHeight - 1f);
			float x = _gaugeWidth / 2f * -1f + _gaugeOfs;
			Vector3 localPosition = _gaugeObj.transform.localPosition;
			localPosition.x = x;
			_gaugeObj.transform.localPosition = localPosition;
			component.color = _gaugeColor;
		}
	}

	private void Update()
	{
		if (_startGauge < _endGauge)
		{
			// Step is the remaining gap times _AddGaugeAccelerate, capped at _StartGaugeAccelerate
			// and floored at _MaxGaugeAccelerate, per frame not per second: from 0 to 100 with
			// defaults it is min(10, 5) = 5, and at a gap of 5 it is max(0.5, 1) = 1.
			_AddAccelerate = (_endGauge - _startGauge) * _AddGaugeAccelerate;
			if (_AddAccelerate > _StartGaugeAccelerate)
			{
				_AddAccelerate = _StartGaugeAccelerate;
			}
			else if (_AddAccelerate < _MaxGaugeAccelerate)
			{
				_AddAccelerate = _MaxGaugeAccelerate;
			}
			_startGauge += _AddAccelerate;
			// The last step is cut to land exactly on _endGauge.
			if (_startGauge >= _endGauge)
			{
				_startGauge = _endGauge;
			}
			if ((bool)_gaugeObj)
			{
				UISprite component = _gaugeObj.GetComponent<UISprite>();
				if ((bool)component)
				{
					component.width = (int)((_gaugeWidth - _gaugeOfs * 2f) * (_startGauge / 100f));
				}
			}
		}
		else if (_startGauge > _endGauge)
		{
			// Decreases are not animated; the bar jumps to the lower target.
			_startGauge = _endGauge;
			SetGaugeSize();
		}
		if (_nowWidth != _gaugeWidth || _nowHeight != _gaugeHeight || _nowOfs != _gaugeOfs || _nowColor != _gaugeColor)
		{
			SetGaugeSize();
		}
	}
}
