/*
 * Sets the UIRoot's minimumHeight from the main camera's width-to-height aspect, and reapplies it
 * whenever the aspect changes. For example, 1136×640 (about 1.78) gives 640, and 1024×768 (about
 * 1.33) gives 768.
 */
using UnityEngine;
using Dalledex;
using Dalledex.Model;

public class RootSetScaling : MonoBehaviour
{
	private UIRoot _root;
	private float _screenH;
	
	private int _minH = 640;
	private int _minHPad = 768;

	void Start()
	{
		_root = GetComponent<UIRoot>();
		_screenH = Camera.main.aspect;
		if (_screenH > 1.4f)
		{
			_root.minimumHeight = _minH;
		}
		else
		{
			_root.minimumHeight = _minHPad;
		}
	}

	void Update()
	{
		if (_root != null && _screenH != Camera.main.aspect)
		{
			_screenH = Camera.main.aspect;
			if (_screenH > 1.4f)
			{
				_root.minimumHeight = _minH;
			}
			else
			{
				_root.minimumHeight = _minHPad;
			}
		}
	}
}
