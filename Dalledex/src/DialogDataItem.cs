/*
 * Holds one dialog entry as a ScriptableObject: the Id that DialogDataList matches on, plus the
 * title and message text it returns for that id.
 */
using UnityEngine;

public class DialogDataItem : ScriptableObject
{
	[SerializeField]
	private string _id = string.Empty;

	[SerializeField]
	private string _title = string.Empty;

	[SerializeField]
	private string _message = string.Empty;

	public string Id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
		}
	}

	public string Title
	{
		get
		{
			return _title;
		}
		set
		{
			_title = value;
		}
	}

	public string Message
	{
		get
		{
			return _message;
		}
		set
		{
			_message = value;
		}
	}
}
