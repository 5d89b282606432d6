/*
 * Wraps a reply's body, error text and headers, and HttpClient's choice of subclass marks success
 * or failure, which isError reports.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityLibs.Network {
	public class HttpResponse {

		public HttpResponse(string text, string error, Dictionary<string, string> headers) {
			Body = text;
			Error = error;
			Headers = headers;
		}

		public string Body { get; private set; }
		public string Error { get; private set; }

		public Dictionary<string, string> Headers { get; private set; }

		/// <summary>
		/// Each header getter indexes Headers directly, so a missing key throws
		/// KeyNotFoundException instead of returning null.
		/// </summary>
		public string Status { 
			get {
				return Headers ["STATUS"];
			}
		}

		public string CacheControl {
			get {
				return Headers ["CACHE-CONTROL"];
			}
		}

		public string ContentType {
			get {
				return Headers ["CONTENT-TYPE"];
			}
		}

		public string Expires {
			get {
				return Headers ["EXPIRES"];
			}
		}

		public string ContentLength {
			get {
				return Headers ["CONTENT-LENGTH"];
			}
		}

		public bool isError() {
			return this is ErrorResponse;
		}

	}

	public class SuccessResponse : HttpResponse {
		/// <summary>
		/// On success, Error is always the empty string.
		/// </summary>
		public SuccessResponse(string text, Dictionary<string, string> headers) : base(text, string.Empty, headers){
		}
	}
	public class ErrorResponse : HttpResponse {
		/// <summary>
		/// Body is always this same fixed JSON text, and the error message received is kept in
		/// Error.
		/// </summary>
		public ErrorResponse(string text, Dictionary<string, string> headers) : base("{\"result\":{},\"result_code\":18,\"app_version\":\"1.0.0\",\"server_time\":\"\"}", text, headers){
		}
	}
}
