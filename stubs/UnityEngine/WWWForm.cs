// Stands in for the Unity engine: UnityEngine.WWWForm (an application/x-www-form-urlencoded body, or multipart with binary data).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<(string name, byte[] data, string fileName, string mime)> m_Files = new List<(string, byte[], string, string)>();
		readonly string m_Boundary = "----" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		/// <summary>
		/// The encoding is ignored and the value is always sent as UTF-8, where Unity's WWWForm
		/// encodes it with the encoding given.
		/// </summary>
		public void AddField(string fieldName, string value, Encoding e) => AddField(fieldName, value);
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => m_Files.Add((fieldName, contents, fileName, mimeType));

		string ContentType => m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\"";
		public Hashtable headers => new Hashtable { { "Content-Type", ContentType } };
		internal Dictionary<string, string> HeaderDictionary() => new Dictionary<string, string> { { "Content-Type", ContentType } };
		public byte[] data
		{
			get
			{
				if (m_Files.Count == 0)
				{
					var sb = new StringBuilder();
					foreach (var f in m_Fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				var ms = new MemoryStream();
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in m_Fields) W("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
				foreach (var f in m_Files) { W("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n"); ms.Write(f.data, 0, f.data.Length); W("\r\n"); }
				W("--" + m_Boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
