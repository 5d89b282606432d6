// Stands in for NGUI's UIInput: a text field keeping its value, shown on its label, with onChange/onSubmit EventDelegates.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }
	public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public KeyboardType keyboardType = KeyboardType.Default;
	public int characterLimit = 0;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	[System.NonSerialized] protected string mDefaultText = "";
	[System.NonSerialized] protected bool mDoInit = true;

	public string defaultText
	{
		get { if (mDoInit) Init(); return mDefaultText; }
		set { if (mDoInit) Init(); mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { if (mDoInit) Init(); return mValue ?? ""; }
		set
		{
			if (mDoInit) Init();
			if (value == null) value = "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			ExecuteOnChange();
		}
	}

	public bool isSelected { get { return selection == this; } set { if (!value) { if (isSelected) UICamera.selectedObject = null; } else UICamera.selectedObject = gameObject; } }

	protected void Init()
	{
		if (mDoInit && label != null)
		{
			mDoInit = false;
			mDefaultText = label.text;
			UpdateLabel();
		}
	}

	protected virtual void Start() { Init(); }

	protected void OnSelect(bool isSelected)
	{
		if (isSelected) selection = this;
		else if (selection == this) selection = null;
	}

	protected void ExecuteOnChange()
	{
		if (current == null && EventDelegate.IsValid(onChange))
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	public void Submit()
	{
		if (!NGUITools.GetActive(this)) return;
		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onSubmit); }
			finally { current = null; }
		}
	}

	public void RemoveFocus() { isSelected = false; }

	public void UpdateLabel()
	{
		if (label == null) return;
		string s = mValue ?? "";
		if (string.IsNullOrEmpty(s)) label.text = mDefaultText;
		else label.text = inputType == InputType.Password ? new string('*', s.Length) : s;
	}
}
