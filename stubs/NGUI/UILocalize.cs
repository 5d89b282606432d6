// Stands in for NGUI's UILocalize: puts Localization.Get(key) into the label (or sprite name) on its object.
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	static List<UILocalize> mActive = new List<UILocalize>();

	public string key;
	bool mStarted = false;

	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			UIWidget w = GetComponent<UIWidget>();
			UILabel lbl = w as UILabel;
			UISprite sp = w as UISprite;
			// Here the label text is set directly, even when an input uses this label. NGUI passes
			// the value to that UIInput's defaultText instead.
			if (lbl != null) lbl.text = value;
			else if (sp != null) sp.spriteName = value;
		}
	}

	void OnEnable() { mActive.Add(this); if (mStarted) OnLocalize(); }
	void OnDisable() { mActive.Remove(this); }
	void Start() { mStarted = true; OnLocalize(); }

	void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			UILabel lbl = GetComponent<UILabel>();
			if (lbl != null) key = lbl.text;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}

	internal static void LocalizeAll()
	{
		foreach (UILocalize loc in mActive.ToArray()) if (loc != null && loc.mStarted) loc.OnLocalize();
	}
}
