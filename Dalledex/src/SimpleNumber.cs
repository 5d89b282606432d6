/*
 * Draws an integer as a row of SimpleDigit children cloned from _digitPrefab. The Digits setter
 * creates any missing children, hides all of them and invalidates the display. Update redraws only
 * when Value changes or after an invalidation. It pulls out digits least significant first and
 * places each next digit further left of a start point that alignment shifts.
 */
using UnityEngine;
using Dalledex.Engine;
using System.Collections.Generic;

/// <summary>
/// 数字を表示するコンポーネント
/// </summary>
public class SimpleNumber : MonoBehaviour {
	//======================================================
	//定数/enum/delegate宣言
	//======================================================
	// 表示位置
	public enum Alignment{
		Left = 0,
		Center,
		Right,
	};
	
	/// <summary>
	/// Serves both as the digit cap and as the base 10 divisor.
	/// </summary>
	private const int MaxLength = 10;
	
	[SerializeField] private GameObject	_digitPrefab	= null;
	[SerializeField] private int		_digitCount		= 1;
	
	[SerializeField] private int 		_reqNum			= 0;
	[SerializeField] private Alignment 	_align			= Alignment.Right;
	
	[SerializeField] private float		_width			= 64;
	[SerializeField] private bool		_kerning 		= false;
	[SerializeField] private Vector3	_offset			= Vector3.zero;
		
	private List<SimpleDigit> _digits;
	private List<SimpleDigit> Numbers{
		get{
			if(_digits == null){
				_digits = new List<SimpleDigit>();
			}
			return _digits;
		}
	}

	public int Digits
	{
		get { return _digitCount; }
		set
		{
			// Values of 10 or more are capped at 10.
			if(value >= MaxLength){
				value = MaxLength;
			}
			
			// Only creates missing digits and never removes extras.
			for(int i=Numbers.Count; value>i; i++)
			{
				GameObject obj = Instantiate(_digitPrefab) as GameObject;
				Numbers.Add(obj.GetComponent<SimpleDigit>());
				obj.transform.parent = this.transform;
				obj.layer = this.gameObject.layer;
				obj.transform.localScale = Vector3.one; 
			}

			// Everything is hidden until the next Update lays the digits out.
			foreach(SimpleDigit d in Numbers){
				d.IsVisible = false;
				d.gameObject.SetActive(false);
			}

			_digitCount = value;
			Invalidate();
		}
	}
	
	public int Value
	{
		get { return _reqNum; } 
		set { _reqNum = value; }
	}
	
	public Alignment Align
	{
		get { return _align; } 
		set
		{
			_align = value;
			Invalidate();
		}
	}

	public Vector3 Offset
	{
		get { return _offset; } 
		set { _offset = value;}
	}
	
	[SerializeField] private bool	_padding	= true;	
	public bool IsPadding
	{
		get { return _padding; } 
		set { _padding = value;}
	}
	
	void Start()
	{
		// Builds the digits from the inspector count. Update indexes Numbers up to _digitCount, so
		// it relies on this having run.
		Digits = _digitCount;
	}
	
	/// <summary>
	/// The int.MinValue sentinel forces the first Update to draw.
	/// </summary>
	private int _curNum = int.MinValue;
	private void Update()
	{
		if(_curNum == _reqNum)
			return;
		
		_curNum = _reqNum;
		int t = _curNum;
		
		int use = 0;
		for(int i=0;i<_digitCount;i++){
			// Abs strips the sign, and no minus is drawn: -305 gives 5, 0, 3. With 5 digits, use
			// ends at 3, the highest nonzero position plus one.
			int ct = Mathf.Abs(t % MaxLength);
			if(ct != 0){
				use = 1 + i; 
			}
			
			SimpleDigit sd = Numbers[i];
			sd.IsVisible = false;            
			sd.Number= ct;
			t /= MaxLength;
		}

		// Zero still shows a single "0".
		if(use == 0){
			use = 1;
		}
		// Padding shows every slot, including leading zeros.
		if(_padding)
			use = _digitCount;
		
		Vector3 pos = _offset;
		float len;

		if(_kerning)
		{
			//カーニング有効
			len = 0;
			for(int i=0; i<use; i++)
			{
				SimpleDigit sd = Numbers[i];
				// Each step is the digit's sprite width plus _width as a gap.
				len += sd.CurrentWidth() + _width;
				
			}
			// Left shifts the start right by the full length and Center by half, while Right keeps
			// the offset. Digit 0 sits at the start.
			if(_align == Alignment.Left){
				pos.x += len;
			}
			else if(_align == Alignment.Center){
				pos.x += len * 0.5f;
			}
			else{
				pos.x = pos.x;
			}

			for(int i=0; i<use; i++){
				SimpleDigit sd = Numbers[i];
				sd.IsVisible = true;
				sd.transform.localPosition = pos;
				pos.x -= (sd.CurrentWidth() + _width);
			}
		}
		else
		{
			//カーニング無効
			len = _width * use;
			// Example: _width 64, 3 digits, Center. len is 192, the start is offset+96, and the
			// digits sit at 96, 32 and -32.
			if(_align == Alignment.Left){
				pos.x += len;
			}
			else if(_align == Alignment.Center){
				pos.x += len * 0.5f;
			}
			else{
				pos.x = pos.x;
			}
			
			for(int i=0; i<use; i++){
				SimpleDigit sd = Numbers[i];
				sd.IsVisible = true;
				sd.transform.localPosition = pos;
				pos.x -= _width;
			}			
		}
		
		
		// Applies the IsVisible flags as active states. Unused slots stay off.
		for(int i=0;i<_digitCount;i++){
			SimpleDigit sd = Numbers[i];
			sd.gameObject.SetActive(sd.IsVisible);
		}

	}
	
	private void Invalidate()
	{
		// Forces Update to redraw on its next call.
		_curNum = int.MinValue;
	}
}
