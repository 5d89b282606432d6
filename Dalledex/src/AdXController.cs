/*
 * Forwards app-open, launch, tutorial-clear and sale events to AdXTracking, and each call is
 * guarded by the static _enabled flag. Awake reports the app open plus a launch only the first
 * time any instance wakes, because the static _launched flag is set afterwards whatever _enabled
 * holds.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class AdXController : MonoBehaviour
{
	public static string AppSignatureKey {get{ return "APP_SIGNATURE_KEY";}}
	public static string ClientId {get{ return "CLIENT_ID";}}
	public static string AppleiTunesId {get{ return "APPLE_ITUNES_ID";}}

	/// <summary>
	///  このライブラリが使われているか
	/// </summary>
	private static bool _enabled = false;

	/// <summary>
	/// AdXControllerは何度も初期化されることがあるが、3rdへの通知は一度のみ行う
	/// </summary>
	private static bool _launched = false;

	/// <summary>
	/// 初期化時に呼ぶメソッド
	/// </summary>
	void Awake()
	{
		if (_launched)
			return;
	
		if (_enabled)
		{
			AdXTracking.reportAppOpen(AppSignatureKey, ClientId, AppleiTunesId);
			SendLaunch();
		}
		_launched = true;
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// 起動通知
	/// </summary>
	public static void SendLaunch()
	{
		if (_enabled)
		{
			AdXTracking.SendAdXEvent(AppSignatureKey, ClientId, "Launch", string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// チュートリアルクリア通知
	/// </summary>
	public static void SendTutorialClear()
	{
		if (_enabled)
		{
			AdXTracking.SendAdXEvent(AppSignatureKey, ClientId, "Tutorial", string.Empty, string.Empty);
		}
	}

	public static void SendPayment(string name, string value)
	{
		if (_enabled)
		{
			//数字以外を除去
			var rep = new Regex(@"[^0-9]" );
			// Keeps digits only before the amount is sent as JPY, so "1,200" becomes "1200"; a
			// value with no digits is sent as an empty string, and a null value makes
			// Regex.Replace throw ArgumentNullException.
			value = rep.Replace(value, string.Empty);
			//送信
			AdXTracking.SendAdXEvent(AppSignatureKey, ClientId, "Sale", value, "JPY");
		}
	}
}
