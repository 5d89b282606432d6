// Stands in for the Unity engine: UnityEngine.WWW, a real HTTP GET/POST (System.Net.Http) or a file read, finished asynchronously.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();
		static int s_InFlight;
		static readonly AutoResetEvent s_Finished = new AutoResetEvent(false);
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		AssetBundle m_Bundle;

		/// <summary>Host names that lead to this machine (as the phone's hosts file would): a request to one goes to the address
		/// given ("http://127.0.0.1:PORT"), its path unchanged.</summary>
		public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.HeaderDictionary()) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment(ref s_InFlight);
			Task.Run(() => Run(url, postData, headers));
		}
		static Dictionary<string, string> ToDictionary(Hashtable h)
		{
			var d = new Dictionary<string, string>();
			if (h != null) foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value?.ToString();
			return d;
		}

		async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:file:", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(url.Substring(url.IndexOf("file:", StringComparison.OrdinalIgnoreCase) + 5));
					if (path.StartsWith("//")) path = path.Substring(2);
					int bang = path.IndexOf('!');
					if (bang >= 0) path = path.Substring(0, bang);
					if (File.Exists(path)) m_Bytes = await File.ReadAllBytesAsync(path, m_Cancel.Token);
					else m_Error = "Couldn't open file " + path;
					return;
				}
				if (Hosts.TryGetValue(new Uri(url).Host, out var here)) url = here + new Uri(url).PathAndQuery;
				// The phone reaches this machine only: another host (the fixed servers the code names) is unreachable.
				if (!new Uri(url).IsLoopback) { m_Error = "Cannot connect to destination host"; return; }
				using var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
					{
						if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using var resp = await s_Http.SendAsync(req, m_Cancel.Token);
				m_Bytes = await resp.Content.ReadAsByteArrayAsync(m_Cancel.Token);
				lock (m_Headers)
				{
					m_Headers["STATUS"] = "HTTP/" + resp.Version.ToString(2) + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (var h in resp.Headers) m_Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in resp.Content.Headers) m_Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				}
				if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception ex) { m_Error = ex.Message; }
			finally { m_Done = true; Interlocked.Decrement(ref s_InFlight); s_Finished.Set(); }
		}

		// While a request is in flight a frame lasts at least its real 1/30 s (as on a phone), unless a request finishes sooner,
		// so the game's real-time timeouts measure real time.
		internal static void PaceFrame(System.Diagnostics.Stopwatch frame)
		{
			int left = (int)(EngineLoop.FrameTime * 1000f - frame.ElapsedMilliseconds);
			if (Volatile.Read(ref s_InFlight) > 0 && left > 0) s_Finished.WaitOne(left);
		}

		public string url { get; }
		public bool isDone => m_Done;
		/// <summary>
		/// Progress is 0 until the request ends and 1 after it, unlike Unity, whose WWW reports
		/// fractions as data arrives; uploadProgress and bytesDownloaded below likewise stay at 0
		/// until the end.
		/// </summary>
		public float progress => m_Done ? 1f : 0f;
		public float uploadProgress => m_Done ? 1f : 0f;
		public int bytesDownloaded => m_Done ? m_Bytes.Length : 0;
		public string error => m_Done ? m_Error : null;
		public byte[] bytes => m_Done ? m_Bytes : new byte[0];
		public string text
		{
			get
			{
				if (!m_Done) return "";
				var b = m_Bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { lock (m_Headers) return new Dictionary<string, string>(m_Headers); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				return m_Bundle ??= new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url.Replace("jar:", "").Split('!')[0]).AbsolutePath), m_Bytes);
			}
		}
		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again, where
		/// Unity's WWW keeps the bundle in its cache under that version; the overload below also
		/// drops the crc, which Unity checks.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => LoadFromCacheOrDownload(url, version);
		public void Dispose() { if (!m_Done) m_Cancel.Cancel(); }
	}
}
