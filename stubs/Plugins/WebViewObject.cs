// Stands in for unity-webview's WebViewObject: keeps the page address, margins, visibility and message callback; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour {

	private readonly List<string> _history = new List<string>();

	public Action<string> Callback { get; private set; }
	public bool Visibility { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }

	public string Url {
		get { return _history.Count > 0 ? _history[_history.Count - 1] : null; }
	}

	public void Init(Action<string> cb) {
		Callback = cb;
	}

	public void LoadURL(string url) {
		_history.Add(url);
		Debug.Log("[WebViewObject] LoadURL " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom) {
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	public void SetVisibility(bool v) {
		Visibility = v;
	}

	public void GoBack() {
		if (_history.Count > 1) {
			_history.RemoveAt(_history.Count - 1);
			Debug.Log("[WebViewObject] GoBack " + Url);
		}
	}

	/// <summary>A message from the page's script, as the page would send it.</summary>
	public void CallFromJS(string message) {
		if (Callback != null) {
			Callback(message);
		}
	}
}
