/*
 * Animates a bar by scaling the transform's x to a fraction of the usable width over a 0–100
 * range. _startGauge is the shown value, and each Update moves it toward _endGauge by a step
 * proportional to the distance. That step is bounded above and below. Changes to width, height,
 * offset or color are detected against the _now* copies and re-applied through SetGaugeSize.
 */
using UnityEngine;

public class SpriteGauge : MonoBehaviour
{
	/// <summary>
	/// The range limits used by the setters, and the divisor for the scale fraction.
	/// </summary>
	private const float GaugeMin = 0.0f;
	private const float GaugeMax = 100.0f;

	[SerializeField]
	private Sprite _gaugeSpr = null;

	[SerializeField]
	private float _gaugeWidth = 60.0f;

	public float GaugeWidth { 
		get { return _gaugeWidth; } 
		set { _gaugeWidth = value; }
	}

	[SerializeField]
	private float _gaugeHeight = 1;

	public float GaugeHeight { 
		get { return _gaugeHeight; } 
		set { _gaugeHeight = value; }
	}

	[Range(GaugeMin, GaugeMax)]
	[SerializeField]
	private float _endGauge = GaugeMax;

	public float EndGauge {
		get { return _endGauge; }
		set {
			// Clamped to 0–100.
			if (value > GaugeMax) value = GaugeMax;
			if(value < GaugeMin) value = GaugeMin;
			_endGauge = value;
		}
	}

	/// <summary>
	/// The float.MinValue default is negative, so the first Update snaps straight to _endGauge
	/// without animating.
	/// </summary>
	[SerializeField]
	[Range(GaugeMin, GaugeMax)]
	private float _startGauge = float.MinValue;

	public float StartGauge {
		get { return _startGauge; }
		set {
			if (value > GaugeMax) value = GaugeMax;
			if(value < GaugeMin) value = GaugeMin;
			_startGauge = value;
		}
	}

	/// <summary>
	/// The fraction of the remaining distance moved per frame.
	/// </summary>
	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float _addGaugeAccelerate = 0.1f;

	public float AddGaugeAccelerate
	{
		get { return _addGaugeAccelerate; }
		set { _addGaugeAccelerate = value; }
	}

	/// <summary>
	/// _startGaugeAccelerate is the largest per-frame step. _maxGaugeAccelerate, below, is the
	/// smallest.
	/// </summary>
	[SerializeField]
	[Range(0.0f, 20.0f)]
	private float _startGaugeAccelerate = 5.0f;

	public float StartGaugeAccelerate
	{
		get { return _startGaugeAccelerate; }
		set { _startGaugeAccelerate = value; }
	}

	[SerializeField]
	[Range(0.0f, 20.0f)]
	private float _maxGaugeAccelerate = 1.0f;
	
	public float MaxGaugeAccelerate
	{
		get { return _maxGaugeAccelerate; }
		set { _maxGaugeAccelerate = value; }
	}

	[SerializeField]
	private Color _gaugeColor = Color.white;
	/// <summary>
	/// The _now* fields hold the last applied values, compared each Update.
	/// </summary>
	private Color _nowColor = Color.white;

	[SerializeField]
	private float _gaugeOfs = 0.0f;
	private float _nowWidth = 0.0f;
	private float _nowHeight = 0.0f; 
	private float _nowOfs = 0.0f; 
	private float _addAccelerate = 0.0f;

	private SpriteRenderer _sprRenderer = null;

	/// <summary>
	/// The sprite is assigned only if both the sprite and a SpriteRenderer exist.
	/// </summary>
	private void Awake() {
		if (_gaugeSpr != null) {
			_sprRenderer = GetComponent<SpriteRenderer>();
			if (_sprRenderer != null) {
				_sprRenderer.sprite = _gaugeSpr;
			}
		}

		SetGaugeSize();
	}

	public void SetGaugeSize() {
		_addAccelerate = _startGaugeAccelerate;

		_nowWidth = _gaugeWidth;
		_nowHeight = _gaugeHeight;
		_nowColor = _gaugeColor;
		_nowOfs = _gaugeOfs;

		if(_sprRenderer != null){
			Vector3 scale = transform.localScale;	
			// Example: width 60, offset 5, start 50. The x scale is (60-10)*0.5 = 25.
			scale.x = _gaugeWidth - (_gaugeOfs * 2);
			scale.y = _gaugeHeight;
			scale.x = (_gaugeWidth - (_gaugeOfs * 2)) * (_startGauge / GaugeMax);
			transform.localScale = scale;
			_sprRenderer.color = _gaugeColor;
		}
	}

	private void Update() {
		if (_startGauge < _endGauge) {
			if(_startGauge >= 0.0f) {
				// Example: start 20, end 80, fraction 0.1. The step of 6 is capped to 5, giving
				// 25. From 79, the step of 0.1 is raised to 1 and then clamped to 80.
				_addAccelerate = (_endGauge - _startGauge) * _addGaugeAccelerate;
				if (_addAccelerate > _startGaugeAccelerate) _addAccelerate = _startGaugeAccelerate;
				else
				if (_addAccelerate < _maxGaugeAccelerate) _addAccelerate = _maxGaugeAccelerate;			
				
				_startGauge = _startGauge + _addAccelerate;
				// Prevents overshooting the target.
				if(_startGauge > _endGauge) {
					_startGauge = _endGauge;
				}
			}
			else {
				// A negative shown value jumps to the target.
				_startGauge = _endGauge;
			}
		} else if(_startGauge > _endGauge) {
			if(_startGauge >= 0.0f) {
				// Mirror of the increasing case, with the same bounds on the step.
				_addAccelerate = (_startGauge - _endGauge) * _addGaugeAccelerate;
				if (_addAccelerate > _startGaugeAccelerate) _addAccelerate = _startGaugeAccelerate;
				else
				if (_addAccelerate < _maxGaugeAccelerate) _addAccelerate = _maxGaugeAccelerate;			

				_startGauge = _startGauge - _addAccelerate;
				if(_startGauge < _endGauge) {
					_startGauge = _endGauge;
				}
			}
			else {
				_startGauge = _endGauge;
			}
		}
		
		// The scale is refreshed every frame, even when the value is unchanged.
		if(_sprRenderer != null){
			Vector3 scale = transform.localScale;	
			scale.x = (_gaugeWidth - (_gaugeOfs * 2)) * (_startGauge / GaugeMax);
			transform.localScale = scale;
		}

		// SetGaugeSize also resets _addAccelerate and the color.
		if (_nowWidth != _gaugeWidth || _nowHeight != _gaugeHeight || _nowOfs != _gaugeOfs || _nowColor != _gaugeColor) {
			SetGaugeSize();
		}
	}
}
