/*
 * Stores dialog entries as a ScriptableObject and looks up their title or message text by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogDataList : ScriptableObject
{
	[SerializeField]
	private List<DialogDataItem> _items = new List<DialogDataItem>();

	public List<DialogDataItem> Items
	{
		get
		{
			return _items;
		}
		set
		{
			_items = value;
		}
	}

	public string GetTitle(string id)
	{
		// Uses a linear search in which the first entry with a matching Id wins; an unknown id
		// gives an empty string.
		DialogDataItem dialogDataItem = _items.Find((DialogDataItem a) => a.Id == id);
		if (dialogDataItem == null)
		{
			return string.Empty;
		}
		return dialogDataItem.Title;
	}

	public string GetMessage(string id)
	{
		DialogDataItem dialogDataItem = _items.Find((DialogDataItem a) => a.Id == id);
		if (dialogDataItem == null)
		{
			return string.Empty;
		}
		return dialogDataItem.Message;
	}

	public void Dump()
	{
		foreach (DialogDataItem item in _items)
		{
			// Writes one log line per entry, with id, title and message separated by spaces.
			GameHelper.Log(item.Id + " " + item.Title + " " + item.Message);
		}
	}
}
