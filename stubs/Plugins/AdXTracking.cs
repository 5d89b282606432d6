// Stands in for the AdX tracking SDK (AdXTracking): records each report in Calls instead of sending it.
using System.Collections.Generic;

public static class AdXTracking {

	public static readonly List<string> Calls = new List<string>();

	public static void reportAppOpen(string appSignatureKey, string clientId, string appleId) {
		Calls.Add("reportAppOpen " + appSignatureKey + " " + clientId + " " + appleId);
	}

	public static void SendAdXEvent(string appSignatureKey, string clientId, string eventName, string data, string currency) {
		Calls.Add("SendAdXEvent " + appSignatureKey + " " + clientId + " " + eventName + " " + data + " " + currency);
	}
}
