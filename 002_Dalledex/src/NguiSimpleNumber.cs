using UnityEngine;

/// <summary>
/// Draws an integer with pooled digit objects, least significant digit first, moving left from the
/// anchor.
/// </summary>
public class NguiSimpleNumber : MonoBehaviour
{
	public enum Alignment
	{
		Left,
		Center,
		Right
	}

	private const int MaxLength = 10;

	[SerializeField]
	private GameObject _digitPrefab;

	[SerializeField]
	private int _reqNum;

	[SerializeField]
	private bool _kerning;

	[SerializeField]
	protected int _depth;

	private System.Collections.Generic.List<NguiSimpleDigit> _digits;

	[SerializeField]
	private int _digitCount = 1;

	private int _curNum = int.MinValue;

	[SerializeField]
	private bool _padding = true;

	[SerializeField]
	private Alignment _align = Alignment.Right;

	[SerializeField]
	private float _width = 64f;

	[SerializeField]
	protected Color _color = new Color(1f, 1f, 1f);

	[SerializeField]
	protected float _numberSize = 1f;

	private Vector3 _numEndPos = Vector3.zero;

	private System.Collections.Generic.List<NguiSimpleDigit> Numbers
	{
		get
		{
			if (_digits == null)
			{
				_digits = new System.Collections.Generic.List<NguiSimpleDigit>();
			}
			return _digits;
		}
	}

	public int Digits
	{
		get
		{
			return _digitCount;
		}
		set
		{
			// Digit count is capped at MaxLength, 10, which covers every positive int.
			if (value >= 10)
			{
				value = 10;
			}
			// Digit objects are only ever added, never destroyed, so lowering Digits keeps the
			// extra objects hidden.
			for (int i = Numbers.Count; value > i; i++)
			{
				GameObject val = Object.Instantiate(_digitPrefab) as GameObject;
				Numbers.Add(val.GetComponent<NguiSimpleDigit>());
				val.transform.parent = ((Component)this).transform;
				val.layer = ((Component)this).gameObject.layer;
				val.transform.localScale = Vector3.one;
			}
			foreach (NguiSimpleDigit item in Numbers)
			{
				item.IsVisible = false;
				((Component)item).gameObject.SetActive(false);
			}
			_digitCount = value;
			Invalidate();
		}
	}

	public int Value
	{
		get
		{
			return _reqNum;
		}
		set
		{
			_reqNum = value;
		}
	}

	public Alignment Align
	{
		get
		{
			return _align;
		}
		set
		{
			_align = value;
			Invalidate();
		}
	}

	public bool IsPadding
	{
		get
		{
			return _padding;
		}
		set
		{
			_padding = value;
		}
	}

	public int Depth
	{
		get
		{
			return _depth;
		}
		set
		{
			_depth = value;
		}
	}

	public Color Color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
			foreach (NguiSimpleDigit number in Numbers)
			{
				number.SetColor(value);
			}
		}
	}

	public float NumberSize
	{
		get
		{
			return _numberSize;
		}
		set
		{
			_numberSize = value;
			foreach (NguiSimpleDigit number in Numbers)
			{
				number.NumberSize = value;
			}
		}
	}

	public Vector3 NumEndPos => _numEndPos;

	private void Start()
	{
		Digits = _digitCount;
	}

	private void Update()
	{
		UpdateNum();
	}

	public void Invalidate()
	{
		// int.MinValue serves as a "never drawn" marker so the next UpdateNum redraws.
		_curNum = int.MinValue;
	}

	public void UpdateNum()
	{
		if (_curNum == _reqNum)
		{
			return;
		}
		if (_digitCount != Numbers.Count)
		{
			Digits = _digitCount;
		}
		_curNum = _reqNum;
		int num = _curNum;
		int num2 = 0;
		for (int i = 0; i < _digitCount; i++)
		{
			// num2 ends as the count of digits up to the highest nonzero one; 305 gives 3, and 0
			// is forced to 1 so a lone zero still shows.
			int num3 = Mathf.Abs(num % 10);
			if (num3 != 0)
			{
				num2 = 1 + i;
			}
			NguiSimpleDigit nguiSimpleDigit = Numbers[i];
			nguiSimpleDigit.IsVisible = false;
			nguiSimpleDigit.Number = num3;
			nguiSimpleDigit.Depth = _depth;
			nguiSimpleDigit.NumberSize = _numberSize;
			num /= 10;
		}
		if (num2 == 0)
		{
			num2 = 1;
		}
		// Padding shows all _digitCount digits, so 7 with 3 digits appears as 007.
		if (_padding)
		{
			num2 = _digitCount;
		}
		Vector3 zero = Vector3.zero;
		float num4 = 0f;
		if (_kerning)
		{
			for (int j = 0; j < num2; j++)
			{
				NguiSimpleDigit nguiSimpleDigit2 = Numbers[j];
				// Kerning spaces digit centers by half of each neighbour's width plus _width as
				// the gap.
				num4 += (float)nguiSimpleDigit2.CurrentWidth() / 2f + _width;
				if (j + 1 < num2)
				{
					NguiSimpleDigit nguiSimpleDigit3 = Numbers[j + 1];
					num4 += (float)nguiSimpleDigit3.CurrentWidth() / 2f;
				}
			}
			if (_align == Alignment.Left)
			{
				zero.x = num4;
			}
			else if (_align == Alignment.Center)
			{
				zero.x = num4 * 0.5f;
			}
			else
			{
				zero.x = 0f;
			}
			for (int k = 0; k < num2; k++)
			{
				NguiSimpleDigit nguiSimpleDigit4 = Numbers[k];
				nguiSimpleDigit4.IsVisible = true;
				((Component)nguiSimpleDigit4).transform.localPosition = zero;
				zero.x -= (float)nguiSimpleDigit4.CurrentWidth() / 2f + _width;
				if (k + 1 < num2)
				{
					NguiSimpleDigit nguiSimpleDigit5 = Numbers[k + 1];
					zero.x -= (float)nguiSimpleDigit5.CurrentWidth() / 2f;
				}
			}
		}
		else
		{
			// Without kerning each digit takes a fixed _width; 3 digits at 64 span 192, so Center
			// starts at x = 96.
			num4 = _width * (float)num2;
			if (_align == Alignment.Left)
			{
				zero.x = num4;
			}
			else if (_align == Alignment.Center)
			{
				zero.x = num4 * 0.5f;
			}
			else
			{
				zero.x = 0f;
			}
			for (int l = 0; l < num2; l++)
			{
				NguiSimpleDigit nguiSimpleDigit6 = Numbers[l];
				nguiSimpleDigit6.IsVisible = true;
				((Component)nguiSimpleDigit6).transform.localPosition = zero;
				zero.x -= _width;
			}
		}
		// NumEndPos is the position one step past the leftmost digit, usable for placing something
		// next to the number.
		_numEndPos = zero;
		for (int m = 0; m < _digitCount; m++)
		{
			NguiSimpleDigit nguiSimpleDigit7 = Numbers[m];
			((Component)nguiSimpleDigit7).gameObject.SetActive(nguiSimpleDigit7.IsVisible);
		}
	}
}
