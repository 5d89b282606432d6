/*
 * Shows one digit by choosing the sprite at index _number from _numbers each frame, and reports
 * that sprite's bounds so SimpleNumber can space digits.
 */
using UnityEngine;
using Dalledex.Engine;
using System;
using System.Collections.Generic;

/// <summary>
/// 数字の１つの値を表示するコンポーネント
/// </summary>
public class SimpleDigit : MonoBehaviour {
	[SerializeField] protected List<Sprite>	_numbers	= new List<Sprite>();
	[Range(0, 9)]
	[SerializeField] protected int 			_number		= 0;
	
	[SerializeField] protected bool			_visible	= true;
	public bool IsVisible
	{
		get { return _visible; }
		set { _visible = value; }
	}
	
	public int Number
	{
		get { return _number; } 
		set { _number = value; }
	}
	
	protected virtual void Update()
	{
		// Once this deactivates the object, Update stops running, so SimpleNumber calls SetActive
		// itself.
		gameObject.SetActive(_visible);
		if(_numbers == null)
			return;
		
		// An index past the list end leaves the current sprite unchanged.
		if(_numbers.Count <= _number)
			return;
		
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.sprite = _numbers[_number];
	}
	
	public float CurrentWidth()
	{
		return CurrentBounds().size.x;
	}
	
	public Bounds CurrentBounds()
	{
		// Gives empty bounds, so CurrentWidth is 0.
		if(_numbers == null || _numbers.Count <= _number)
			return new Bounds();
		
		return (_numbers[_number]).bounds;
	}
}
