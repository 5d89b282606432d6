/*
 * Animates a horizontal gauge built from up to four NGUI sprite prefabs, which Awake instantiates
 * as children. SetGaugeSize lays out the sprites from the width, height, offset and percentage
 * fields and snapshots those settings. Each frame, Update moves StartGauge toward EndGauge by a
 * clamped step and reruns SetGaugeSize whenever a snapshotted field differs. When SwitchColor is
 * on, the under gauge's colour alternates between the two gauge colours.
 */
using UnityEngine;

public class ExpGauge : MonoBehaviour
{
	/// <summary>
	/// Gauge values are percentages from 0 to 100.
	/// </summary>
	private const float MaxEndGauge = 100f;

	private const float MinStartGauge = 0f;

	[SerializeField]
	private GameObject _underBgGaugeObj;

	[SerializeField]
	private GameObject _underGaugeObj;

	[SerializeField]
	private GameObject _gaugeObj;

	[SerializeField]
	private GameObject _bgGaugeObj;

	[SerializeField]
	private bool _gaugeBgUseFlag;

	[SerializeField]
	private float _gaugeWidth = 300f;

	[SerializeField]
	private float _gaugeBgHeight = 40f;

	[SerializeField]
	private float _gaugeHeight = 40f;

	[Range(0f, 100f)]
	[SerializeField]
	private float _startUnderGauge;

	[Range(0f, 100f)]
	[SerializeField]
	private float _endGauge = 100f;

	[Range(0f, 100f)]
	[SerializeField]
	private float _startGauge;

	[SerializeField]
	private float _gaugeOfs = 10f;

	[SerializeField]
	[Range(0f, 1f)]
	private float _AddGaugeAccelerate = 0.1f;

	[Range(0f, 20f)]
	[SerializeField]
	private float _StartGaugeAccelerate = 5f;

	[Range(0f, 20f)]
	[SerializeField]
	private float _MaxGaugeAccelerate = 1f;

	/// <summary>
	/// These hold the settings as of the last SetGaugeSize; Update compares them with the current
	/// fields to detect changes.
	/// </summary>
	private float _nowWidth;

	private float _nowHeight;

	private float _nowStartUnderGauge;

	private float _nowOfs;

	private float _AddAccelerate;

	[SerializeField]
	private Color _gaugeColor = new Color(1f, 1f, 1f, 1f);

	[SerializeField]
	private Color _underGaugeColor = new Color(1f, 1f, 1f, 1f);

	private Color _nowColor = new Color(1f, 1f, 1f, 1f);

	private Color _nowUnderColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Seconds until the next colour flip, counted down by Director.DeltaTime.
	/// </summary>
	private float _switchColorTime = 0.4f;

	private bool _switchColor;

	private bool _switchColorId;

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

	public float StartUnderGauge
	{
		get
		{
			return _startUnderGauge;
		}
		set
		{
			// Caps at 100; values below zero pass through unchanged.
			if (value > 100f)
			{
				_startUnderGauge = 100f;
			}
			else
			{
				_startUnderGauge = value;
			}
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
			if (value > MaxEndGauge)
			{
				value = MaxEndGauge;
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
			else if (value < MinStartGauge)
			{
				value = MinStartGauge;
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

	public bool SwitchColor
	{
		get
		{
			return _switchColor;
		}
		set
		{
			_switchColor = value;
		}
	}

	private void Awake()
	{
		if ((bool)_underBgGaugeObj)
		{
			// Replaces each prefab reference with the child instance created from it, so all later
			// code works on the instances; the bool cast is Unity's existence test.
			_underBgGaugeObj = NGUITools.AddChild(base.gameObject, _underBgGaugeObj);
		}
		if ((bool)_underGaugeObj)
		{
			_underGaugeObj = NGUITools.AddChild(base.gameObject, _underGaugeObj);
		}
		if ((bool)_gaugeObj)
		{
			_gaugeObj = NGUITools.AddChild(base.gameObject, _gaugeObj);
		}
		if ((bool)_bgGaugeObj)
		{
			_bgGaugeObj = NGUITools.AddChild(base.gameObject, _bgGaugeObj);
		}
		SetGaugeSize();
	}

	public void SetGaugeSize()
	{
		// Besides laying out the sprites, this resets the animation step to its start value.
		_AddAccelerate = _StartGaugeAccelerate;
		_nowWidth = _gaugeWidth;
		_nowHeight = _gaugeHeight;
		_nowColor = _gaugeColor;
		_nowUnderColor = _underGaugeColor;
		_nowStartUnderGauge = _startUnderGauge;
		_nowOfs = _gaugeOfs;
		UISprite sprite;
		if ((bool)_underBgGaugeObj)
		{
			sprite = _underBgGaugeObj.GetComponent<UISprite>();
			if ((bool)sprite)
			{
				sprite.width = (int)_gaugeWidth;
				sprite.height = (int)_gaugeHeight;
				sprite.Update();
			}
		}
		if ((bool)_underGaugeObj)
		{
			sprite = _underGaugeObj.GetComponent<UISprite>();
			if ((bool)sprite)
			{
				// The fill spans the gauge width minus the offset on both sides: width 300, offset
				// 10 and 50% give 280*0.5 = 140.
				sprite.width = (int)((_gaugeWidth - _gaugeOfs * 2f) * (_startUnderGauge / 100f));
				// A percentage of zero or less hides the sprite instead of drawing it with zero
				// width.
				if (_startUnderGauge <= 0f)
				{
					_underGaugeObj.SetActive(false);
				}
				else
				{
					_underGaugeObj.SetActive(true);
				}
				sprite.height = (int)(_gaugeHeight - 1f);
				// x is half the width left of centre plus the offset, so -150+10 = -140 in the
				// example.
				float x = _gaugeWidth / 2f * -1f + _gaugeOfs;
				Vector3 localPosition = _underGaugeObj.transform.localPosition;
				localPosition.x = x;
				_underGaugeObj.transform.localPosition = localPosition;
				sprite.color = _underGaugeColor;
			}
		}
		if ((bool)_gaugeObj)
		{
			sprite = _gaugeObj.GetComponent<UISprite>();
			if ((bool)sprite)
			{
				sprite.width = (int)((_gaugeWidth - _gaugeOfs * 2f) * (_startGauge / 100f));
				if (_startGauge <= 0f)
				{
					_gaugeObj.SetActive(false);
				}
				else
				{
					_gaugeObj.SetActive(true);
				}
				sprite.height = (int)(_gaugeHeight - 1f);
				float x = _gaugeWidth / 2f * -1f + _gaugeOfs;
				Vector3 localPosition = _gaugeObj.transform.localPosition;
				localPosition.x = x;
				_gaugeObj.transform.localPosition = localPosition;
				sprite.color = _gaugeColor;
			}
		}
		if ((bool)_bgGaugeObj)
		{
			sprite = _bgGaugeObj.GetComponent<UISprite>();
			if ((bool)sprite)
			{
				sprite.width = (int)_gaugeWidth;
				// With _gaugeBgUseFlag set, the background uses its own height instead of the
				// gauge height.
				if (_gaugeBgUseFlag)
				{
					sprite.height = (int)_gaugeBgHeight;
				}
				else
				{
					sprite.height = (int)_gaugeHeight;
				}
			}
		}
	}

	private void Update()
	{
		if (_startGauge < _endGauge)
		{
			// The step is a fraction (default 0.1) of the remaining distance, clamped between
			// _MaxGaugeAccelerate and _StartGaugeAccelerate. From 0 to 100 the raw step is 10,
			// capped to 5; with 5 remaining it is 0.5, raised to 1. Steps are per frame, not
			// scaled by frame time.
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
			// Snaps to the end value so the last step cannot overshoot.
			if (_startGauge >= _endGauge)
			{
				_startGauge = _endGauge;
			}
			if ((bool)_gaugeObj)
			{
				UISprite sprite = _gaugeObj.GetComponent<UISprite>();
				if ((bool)sprite)
				{
					sprite.width = (int)((_gaugeWidth - _gaugeOfs * 2f) * (_startGauge / 100f));
					if (_startGauge <= 0f)
					{
						_gaugeObj.SetActive(false);
					}
					else
					{
						_gaugeObj.SetActive(true);
					}
				}
			}
		}
		else if (_startGauge > _endGauge)
		{
			// Decreases are not animated; the gauge jumps straight down to EndGauge.
			_startGauge = _endGauge;
			SetGaugeSize();
		}
		// StartGauge and EndGauge are not in the snapshot; only changes to width, height, under
		// percentage, offset or either colour trigger a relayout here.
		if (_nowWidth != _gaugeWidth || _nowHeight != _gaugeHeight || _nowStartUnderGauge != _startUnderGauge || _nowOfs != _gaugeOfs || _nowColor != _gaugeColor || _nowUnderColor != _underGaugeColor)
		{
			SetGaugeSize();
		}
		if (_switchColor)
		{
			_switchColorTime -= Director.DeltaTime;
			if (_switchColorTime <= 0f)
			{
				// Requires _underGaugeObj whenever SwitchColor is on.
				UISprite sprite = _underGaugeObj.GetComponent<UISprite>();
				_switchColorTime = 0.4f;
				if ((bool)sprite)
				{
					if (_switchColorId)
					{
						// Each flip tweens for 0.39 s, just under the 0.4 s period, with direction
						// alternating via _switchColorId; any SetGaugeSize call sets the sprite
						// back to _underGaugeColor.
						TweenColor tweenColor = TweenColor.Begin(_underGaugeObj, _switchColorTime - 0.01f, _underGaugeColor);
						tweenColor.from = _gaugeColor;
						tweenColor.method = UITweener.Method.BounceIn;
					}
					else
					{
						TweenColor tweenColor = TweenColor.Begin(_underGaugeObj, _switchColorTime - 0.01f, _gaugeColor);
						tweenColor.from = _underGaugeColor;
						tweenColor.method = UITweener.Method.BounceIn;
					}
				}
				_switchColorId = !_switchColorId;
			}
		}
	}
}
