/*
 * Holds a request's URL, headers and body. The generate method serializes Body to the JSON that
 * HttpClient encodes and posts.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;

namespace UnityLibs.Network {
	public class HttpRequest {

		public HttpRequest(string url) {
			Url = url;

			// Header starts from an empty WWWForm's default headers.
			WWWForm form = new WWWForm ();
			Header = form.headers;
			Body = new Hashtable ();
		}

		public string Url { get; private set; }
		public Hashtable Header { get; set; }
		public Hashtable Body { get; set; }

		public string generate() {
			string jsonStr = Json.Serialize(Body);

			Logger.info ("[HttpRequest] JSON => " + jsonStr);

			return jsonStr;
		}

	}
}
