// Stands in for the phone's Bluetooth radio: the phones in range are the Players of this machine, which advertise and carry text messages through a folder they all see; a test's own call may add a partner instead.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

public static class BluetoothPeer
{
	static readonly List<string> _inRange = new List<string>();
	static readonly Queue<string> _inbox = new Queue<string>();
	static readonly List<string> _sent = new List<string>();
	// Phones of this machine found by the last Found: their advertised text and their session.
	static readonly Dictionary<string, string> _found = new Dictionary<string, string>();
	static string _folder;
	static string _session;
	static string _linkedSession;
	static int _sentCount;

	static BluetoothPeer()
	{
		// A Player that quits takes its advertisement and its messages with it.
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => EndSession();
	}

	/// <summary>This phone's advertised text while it searches, else null.</summary>
	public static string Advertised { get; private set; }

	/// <summary>Advertised text of the partner this phone is linked to, else null.</summary>
	public static string Linked { get; private set; }

	/// <summary>Messages this phone sent, oldest first.</summary>
	public static IList<string> Sent { get { return _sent; } }

	/// <summary>
	/// The folder the phones of this machine share: DALLEDEX_BLUETOOTH_PATH, by default a dalledex-bluetooth folder
	/// in the temp folder. Each search is a session: its advertisement is SESSION.advert, its messages arrive in the
	/// folder SESSION.
	/// </summary>
	static string Folder()
	{
		string folder = Environment.GetEnvironmentVariable("DALLEDEX_BLUETOOTH_PATH");
		return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "dalledex-bluetooth") : folder;
	}

	public static void StartSearch(string advertised)
	{
		EndSession();
		Advertised = advertised;
		Linked = null;
		_inbox.Clear();
		_folder = Folder();
		_session = Environment.ProcessId + "-" + Guid.NewGuid().ToString("N");
		Directory.CreateDirectory(Path.Combine(_folder, _session));
		WriteFile(Path.Combine(_folder, _session + ".advert"), advertised);
	}

	public static void StopSearch()
	{
		Advertised = null;
		if (_session != null && Directory.Exists(_folder))
		{
			File.Delete(Path.Combine(_folder, _session + ".advert"));
		}
	}

	/// <summary>Advertised texts of the partners in range; a phone that is not searching finds none.</summary>
	public static string[] Found()
	{
		if (Advertised == null)
		{
			return new string[0];
		}
		_found.Clear();
		foreach (string file in Directory.GetFiles(_folder, "*.advert"))
		{
			string session = Path.GetFileNameWithoutExtension(file);
			if (session == _session)
			{
				continue;
			}
			if (!Running(session))
			{
				// A phone switched off without stopping its search.
				File.Delete(file);
				continue;
			}
			try
			{
				_found[File.ReadAllText(file)] = session;
			}
			catch (FileNotFoundException)
			{
				// It stopped searching meanwhile.
			}
		}
		return _inRange.Concat(_found.Keys).ToArray();
	}

	public static bool Connect(string partner)
	{
		if (_inRange.Contains(partner))
		{
			Linked = partner;
			return true;
		}
		string session;
		if (!_found.TryGetValue(partner, out session))
		{
			return false;
		}
		Linked = partner;
		_linkedSession = session;
		return true;
	}

	/// <summary>Sends to the linked partner; the first line of the file names this phone's session, so the partner can answer.</summary>
	public static void Send(string message)
	{
		_sent.Add(message);
		if (_linkedSession != null && Directory.Exists(Path.Combine(_folder, _linkedSession)))
		{
			WriteFile(Path.Combine(_folder, _linkedSession, DateTime.UtcNow.Ticks.ToString("D20") + "-" + (++_sentCount).ToString("D8") + ".message"),
				_session + "\n" + message);
		}
	}

	/// <summary>
	/// The next message: a test's first, then those of this machine's phones, oldest first. A phone not yet linked
	/// is linked to the first that sends to it; messages from any other are dropped.
	/// </summary>
	public static bool Receive(out string message)
	{
		message = _inbox.Count > 0 ? _inbox.Dequeue() : null;
		if (message == null && _session != null && Directory.Exists(Path.Combine(_folder, _session)))
		{
			foreach (string file in Directory.GetFiles(Path.Combine(_folder, _session), "*.message").OrderBy(name => name, StringComparer.Ordinal))
			{
				string[] text = File.ReadAllText(file).Split(new[] { '\n' }, 2);
				File.Delete(file);
				if (_linkedSession == null)
				{
					_linkedSession = text[0];
					Linked = _found.FirstOrDefault(found => found.Value == text[0]).Key ?? text[0];
				}
				if (text[0] == _linkedSession)
				{
					message = text[1];
					break;
				}
			}
		}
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
		EndSession();
		_inRange.Clear();
		_inbox.Clear();
		_sent.Clear();
		Advertised = null;
		Linked = null;
	}

	/// <summary>Ends the last search's session: its advertisement and the messages left for it go.</summary>
	static void EndSession()
	{
		if (_session != null && Directory.Exists(Path.Combine(_folder, _session)))
		{
			File.Delete(Path.Combine(_folder, _session + ".advert"));
			Directory.Delete(Path.Combine(_folder, _session), true);
		}
		_session = _linkedSession = null;
		_found.Clear();
	}

	/// <summary>Whether the Player whose session this is still runs (the session starts with its process id).</summary>
	static bool Running(string session)
	{
		int processId;
		if (!int.TryParse(session.Split('-')[0], out processId))
		{
			return false;
		}
		try
		{
			using (Process process = Process.GetProcessById(processId))
			{
				return !process.HasExited;
			}
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	/// <summary>Writes the file whole under another name first, so that a reader never sees it half written.</summary>
	static void WriteFile(string path, string text)
	{
		string part = path + ".part";
		File.WriteAllText(part, text);
		File.Move(part, path, true);
	}
}
