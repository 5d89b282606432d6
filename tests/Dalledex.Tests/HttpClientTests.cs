/*
 * Tests the HTTP library's single request from `send()` to its listener: the engine loop is
 * stepped until the `Recorder` holds a response. One test runs a local `HttpListener` that reads
 * the posted body and answers with a ciphered reply. It checks the callback order, the decoded
 * reply, and that the posted `param` decodes back to the request body. The other sends to a port
 * with no listener and expects the error path.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityLibs;
using UnityLibs.Network;
using Xunit;

namespace Dalledex.Tests
{
	/// <summary>The in-house HTTP library: one request from send() to the listener, through the engine's WWW.</summary>
	[Collection("engine")]
	public class HttpClientTests
	{
		class Recorder : HttpClient.IEventListener
		{
			/// <summary>
			/// Callback names in arrival order; progress is left out so the list stays exact.
			/// </summary>
			public readonly List<string> Calls = new List<string>();
			/// <summary>
			/// Set by success or error; `RunUntil` polls it for null.
			/// </summary>
			public HttpResponse Response;
			public void onStart(HttpClient http) => Calls.Add("start");
			public void onProgress(HttpClient http, float progress) { }
			public void onSuccess(HttpClient http, HttpResponse response) { Calls.Add("success"); Response = response; }
			public void onError(HttpClient http, HttpResponse response) { Calls.Add("error"); Response = response; }
		}

		/// <summary>
		/// Binding port 0 lets the system pick a free port, which is released again before use.
		/// </summary>
		static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		static void RunUntil(Recorder r)
		{
			// At most 600 steps of 5 ms; with no response it returns and the asserts then fail.
			for (int i = 0; i < 600 && r.Response == null; i++) { EngineLoop.Step(); System.Threading.Thread.Sleep(5); }
		}

		[Fact]
		public void SendPostsTheCipheredBodyAndDecodesTheReply()
		{
			EngineLoop.Reset();
			int port = FreePort();
			using var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			string received = null;
			var serve = Task.Run(() =>
			{
				// Blocks until the first request arrives; only that one is served.
				var ctx = listener.GetContext();
				using (var body = new System.IO.StreamReader(ctx.Request.InputStream)) received = body.ReadToEnd();
				var reply = Encoding.ASCII.GetBytes(Cipher.Instance.encode("{\"result_code\":0}"));
				ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				ctx.Response.Close();
			});

			var request = new HttpRequest($"http://127.0.0.1:{port}/API/api/launch");
			request.Body["session_id"] = "abc";
			var recorder = new Recorder();
			HttpClient.send(request, recorder);
			RunUntil(recorder);
			serve.Wait(5000);

			Assert.Equal(new[] { "start", "success" }, recorder.Calls);
			Assert.Equal("{\"result_code\":0}", recorder.Response.Body);
			// The posted form is `param=` followed by the URL-encoded ciphered JSON.
			var param = WebUtility.UrlDecode(received.Substring("param=".Length));
			Assert.Equal("{\"session_id\":\"abc\"}", Cipher.Instance.decode(Encoding.ASCII.GetBytes(param)));
		}

		[Fact]
		public void ClosedPortReachesOnErrorWithCode18()
		{
			EngineLoop.Reset();
			var recorder = new Recorder();
			// Nothing listens on the freed port, so the request fails into `onError`.
			HttpClient.send(new HttpRequest($"http://127.0.0.1:{FreePort()}/API/api/launch"), recorder);
			RunUntil(recorder);

			Assert.Equal(new[] { "start", "error" }, recorder.Calls);
			Assert.True(recorder.Response.isError());
			Assert.Contains("\"result_code\":18", recorder.Response.Body);
		}
	}
}
