// Stands in for NGUI's UIInput: a text field keeping its value, shown on its label (or the default text when empty); a changed value runs onChange.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public System.Collections.Generic.List<EventDelegate> onChange = new System.Collections.Generic.List<EventDelegate>();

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
			bool changed = (mValue ?? "") != (value ?? "");
			mValue = value ?? "";
			UpdateLabel();
			if (changed) EventDelegate.Execute(onChange);
		}
	}

	void Init()
	{
		if (mDoInit && label != null)
		{
			mDoInit = false;
			mDefaultText = label.text;
		}
	}

	protected virtual void Start() { Init(); UpdateLabel(); }

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
