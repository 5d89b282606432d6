/*
 * Sends one POST request per game object and reports its outcome to a listener. The send method
 * creates a prefab holding this component, stores the request and listener on it, and activates
 * it. Start then runs the execute coroutine. That coroutine serializes and encodes the body, posts
 * it as the form field "param", and reports progress each frame. When the request finishes, it
 * decodes the reply, calls onSuccess or onError, and then hands the object to DelayedDestroy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace UnityLibs.Network {

	public class HttpClient : MonoBehaviour {

		public HttpRequest Request { get; private set; }

		public IEventListener Listener { get; private set; }

		void Start() {
			StartCoroutine(execute(Request, Listener));
		}


		private bool isIIS(Dictionary<string, string> headers) {
			if (headers.ContainsKey("SERVER")) {
				return headers["SERVER"].IndexOf("Microsoft") >= 0;
			}
			return false;
		}

		private IEnumerator execute(HttpRequest request, IEventListener target) {
			Logger.info("[HttpClient] URL => " + request.Url);

			string jsonStr = Cipher.Instance.encode(request.generate());

			Logger.info("[HttpClient] Send Text => " + jsonStr);

			WWWForm form = new WWWForm();
			form.AddField("param", jsonStr);

			using (WWW www = new WWW(request.Url, form.data, request.Header)) {
				target.onStart (this);

				// This polls once per frame, so onProgress can be called several times with the
				// same value.
				while (!www.isDone) {
					target.onProgress (this, www.progress);
					yield return null;
				}

				// A null or empty error counts as success, and only on that path are the bytes
				// passed to Cipher.Instance.decode.
				if (www.error == null || www.error == string.Empty) {
					Logger.info ("[HttpClient] Recieve Byte Length => " + www.bytes.Length);

					string responseStr = string.Empty;

					responseStr = Cipher.Instance.decode (www.bytes);

					Logger.info ("[HttpClient] Decoded Text => " + responseStr);

					target.onSuccess (this, new SuccessResponse (responseStr, www.responseHeaders));
				} else {
					target.onError (this, new ErrorResponse (www.error, www.responseHeaders));
				}
			}
			DelayedDestroy.destroy (gameObject);
		}

		public static void send(HttpRequest request, IEventListener target) {
			GameObject go = PrefabFactory.create ("Prefabs/Network/HttpClient");
			HttpClient http = go.GetComponent<HttpClient> ();

			// Start reads these two properties, so they must be set before the object is
			// activated.
			http.Request = request;
			http.Listener = target;

			go.SetActive (true);
		}

		public interface IEventListener {
			void onStart(HttpClient http);
			void onProgress(HttpClient http, float progress);
			void onSuccess(HttpClient http, HttpResponse response);
			void onError(HttpClient http, HttpResponse response);
		}
	}
}
