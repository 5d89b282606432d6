/*
 * Shows an integer with a row of NguiSimpleDigit children instantiated from _digitPrefab, at most
 * 10 of them. Update calls UpdateNum, which redraws only when Value differs from the last drawn
 * number; Invalidate forces a redraw by setting that cache to int.MinValue. Digits fill from the
 * least significant one at index 0 and are laid out leftward from a start x chosen by the
 * alignment, and _numEndPos keeps the x after the last one.
 */
using UnityEngine;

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
			if (value >= 10)
			{
				value = 10;
			}
			// Creates only the missing digit objects and never removes extras; every digit is then
			// hidden until the next UpdateNum shows the needed ones.
			for (int i = Numbers.Count; value > i; i++)
			{
				GameObject digitObj = Object.Instantiate(_digitPrefab) as GameObject;
				Numbers.Add(digitObj.GetComponent<NguiSimpleDigit>());
				digitObj.transform.parent = ((Component)this).transform;
				digitObj.layer = ((Component)this).gameObject.layer;
				digitObj.transform.localScale = Vector3.one;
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

	/// <summary>
	/// Changing padding, like Depth, does not invalidate, so it appears on the next redraw caused
	/// by a new Value, Digits, Align or Invalidate.
	/// </summary>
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
			// Applied at once to the digits that already exist.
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
		_curNum = int.MinValue;
	}

	public void UpdateNum()
	{
		if (_curNum == _reqNum)
		{
			return;
		}
		// A pool whose size differs from _digitCount is rebuilt through Digits first.
		if (_digitCount != Numbers.Count)
		{
			Digits = _digitCount;
		}
		_curNum = _reqNum;
		int rest = _curNum;
		int shownCount = 0;
		for (int i = 0; i < _digitCount; i++)
		{
			// shownCount ends as the count of digits up to the highest nonzero one; 305 gives 3,
			// and 0 is forced to 1 so a lone zero still shows.
			int digitValue = Mathf.Abs(rest % 10);
			if (digitValue != 0)
			{
				shownCount = 1 + i;
			}
			NguiSimpleDigit digit = Numbers[i];
			digit.IsVisible = false;
			digit.Number = digitValue;
			digit.Depth = _depth;
			digit.NumberSize = _numberSize;
			// Each division drops the digit just taken; digits beyond _digitCount are lost, so
			// 12345 in 3 digits shows 345, and the Abs makes -305 show 305 with no sign.
			rest /= 10;
		}
		if (shownCount == 0)
		{
			shownCount = 1;
		}
		// Padding shows every slot, so 7 in 3 digits shows 007.
		if (_padding)
		{
			shownCount = _digitCount;
		}
		Vector3 pos = Vector3.zero;
		float totalWidth = 0f;
		// With kerning, the gap between neighbouring digit centres is half of each width plus
		// _width: widths 40 and 30 with _width 4 give 20 + 4 + 15 = 39.
		if (_kerning)
		{
			for (int j = 0; j < shownCount; j++)
			{
				NguiSimpleDigit digit = Numbers[j];
				totalWidth += (float)digit.CurrentWidth() / 2f + _width;
				if (j + 1 < shownCount)
				{
					NguiSimpleDigit nextDigit = Numbers[j + 1];
					totalWidth += (float)nextDigit.CurrentWidth() / 2f;
				}
			}
			if (_align == Alignment.Left)
			{
				pos.x = totalWidth;
			}
			else if (_align == Alignment.Center)
			{
				pos.x = totalWidth * 0.5f;
			}
			else
			{
				pos.x = 0f;
			}
			for (int k = 0; k < shownCount; k++)
			{
				NguiSimpleDigit digit = Numbers[k];
				digit.IsVisible = true;
				((Component)digit).transform.localPosition = pos;
				pos.x -= (float)digit.CurrentWidth() / 2f + _width;
				if (k + 1 < shownCount)
				{
					NguiSimpleDigit nextDigit = Numbers[k + 1];
					pos.x -= (float)nextDigit.CurrentWidth() / 2f;
				}
			}
		}
		else
		{
			// Fixed pitch: with _width 64 and three digits, Left places them at 192, 128, 64;
			// Center at 96, 32, -32; Right at 0, -64, -128.
			totalWidth = _width * (float)shownCount;
			if (_align == Alignment.Left)
			{
				pos.x = totalWidth;
			}
			else if (_align == Alignment.Center)
			{
				pos.x = totalWidth * 0.5f;
			}
			else
			{
				pos.x = 0f;
			}
			for (int l = 0; l < shownCount; l++)
			{
				NguiSimpleDigit digit = Numbers[l];
				digit.IsVisible = true;
				((Component)digit).transform.localPosition = pos;
				pos.x -= _width;
			}
		}
		// One step past the leftmost shown digit, -192 in the Right case above.
		_numEndPos = pos;
		// Slots beyond shownCount were marked not visible above, so they are deactivated here.
		for (int m = 0; m < _digitCount; m++)
		{
			NguiSimpleDigit digit = Numbers[m];
			((Component)digit).gameObject.SetActive(digit.IsVisible);
		}
	}
}
