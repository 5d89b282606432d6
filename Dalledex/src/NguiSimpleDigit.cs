/*
 * Shows one digit as a sprite from _atlas, with _numbers mapping the digit value to a sprite name.
 * Setters mark the digit dirty, and Update then applies the change once, setting active state,
 * sprite, scaled size and depth.
 */
using UnityEngine;

public class NguiSimpleDigit : MonoBehaviour
{
	[SerializeField]
	protected UIAtlas _atlas;

	[Range(0f, 9f)]
	[SerializeField]
	protected int _number;

	[SerializeField]
	protected int _depth;

	[SerializeField]
	protected System.Collections.Generic.List<string> _numbers = new System.Collections.Generic.List<string>();

	[SerializeField]
	protected bool _visible = true;

	[SerializeField]
	protected float _numberSize = 1f;

	private bool _invalidate = true;

	public bool IsVisible
	{
		get
		{
			return _visible;
		}
		set
		{
			_invalidate = !(_visible == value);
			_visible = value;
		}
	}

	public int Number
	{
		get
		{
			return _number;
		}
		set
		{
			_invalidate = !(_number == value);
			_number = value;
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
			_invalidate = !(_depth == value);
			_depth = value;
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
			_invalidate = !(_depth == value);
			_numberSize = value;
		}
	}

	protected virtual void Update()
	{
		if (!_invalidate)
		{
			return;
		}
		// Hiding deactivates this GameObject, which also stops this Update, so showing it again
		// needs the object activated from outside, as NguiSimpleNumber does.
		_invalidate = false;
		((Component)this).gameObject.SetActive(_visible);
		if (_numbers == null || _numbers.Count < _number)
		{
			return;
		}
		UISprite component = ((Component)this).GetComponent<UISprite>();
		component.atlas = _atlas;
		component.spriteName = _numbers[_number];
		component.width = CurrentWidth();
		component.height = CurrentHeight();
		UIWidget component2 = ((Component)component).GetComponent<UIWidget>();
		component2.depth = Depth;
	}

	public int CurrentWidth()
	{
		// Sprite width times _numberSize, truncated: a 41-wide sprite at 1.5 gives 61.
		return (int)((float)CurrentSpriteData().width * _numberSize);
	}

	public int CurrentHeight()
	{
		return (int)((float)CurrentSpriteData().height * _numberSize);
	}

	public UISpriteData CurrentSpriteData()
	{
		// Without an atlas a fresh UISpriteData is returned in place of a lookup.
		if (_atlas == null || _numbers.Count < _number)
		{
			return new UISpriteData();
		}
		return _atlas.GetSprite(_numbers[_number]);
	}

	public void SetColor(Color color)
	{
		UISprite component = ((Component)this).GetComponent<UISprite>();
		component.color = color;
	}
}
