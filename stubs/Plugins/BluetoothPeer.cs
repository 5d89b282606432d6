// Stands in for the phone's Bluetooth radio: it finds no partner unless a test's own call adds one, and carries text messages to and from the partner it is linked to.
using System.Collections.Generic;

public static class BluetoothPeer
{
	static readonly List<string> _inRange = new List<string>();
	static readonly Queue<string> _inbox = new Queue<string>();
	static readonly List<string> _sent = new List<string>();

	/// <summary>This phone's advertised text while it searches, else null.</summary>
	public static string Advertised { get; private set; }

	/// <summary>Advertised text of the partner this phone is linked to, else null.</summary>
	public static string Linked { get; private set; }

	/// <summary>Messages this phone sent, oldest first.</summary>
	public static IList<string> Sent { get { return _sent; } }

	public static void StartSearch(string advertised)
	{
		Advertised = advertised;
		Linked = null;
		_inbox.Clear();
	}

	public static void StopSearch()
	{
		Advertised = null;
	}

	/// <summary>Advertised texts of the partners in range; a phone that is not searching finds none.</summary>
	public static string[] Found()
	{
		return Advertised == null ? new string[0] : _inRange.ToArray();
	}

	public static bool Connect(string partner)
	{
		if (!_inRange.Contains(partner))
		{
			return false;
		}
		Linked = partner;
		return true;
	}

	public static void Send(string message)
	{
		_sent.Add(message);
	}

	public static bool Receive(out string message)
	{
		message = _inbox.Count > 0 ? _inbox.Dequeue() : null;
		return message != null;
	}

	/// <summary>Test side: a partner advertising this text comes in range.</summary>
	public static void AddPartner(string advertised)
	{
		_inRange.Add(advertised);
	}

	/// <summary>Test side: the partner sends this message.</summary>
	public static void Deliver(string message)
	{
		_inbox.Enqueue(message);
	}

	/// <summary>Test side: no partner in range, nothing sent or waiting.</summary>
	public static void Reset()
	{
		_inRange.Clear();
		_inbox.Clear();
		_sent.Clear();
		Advertised = null;
		Linked = null;
	}
}
