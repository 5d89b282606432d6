using System.Runtime.InteropServices;
using UnityEngine;

namespace Binding {
	/// <summary>
	/// CYLauncherとの通信ブリッジ
	/// </summary>
	public class BindCYLauncher {
		//#(line:7)	[DllImport ("__Internal")] private extern static string GetUUID_();
		[DllImport("__Internal")]
		private extern static string GetUUID_();
		//#(line:8)	[DllImport ("__Internal")] private extern static string GetEncodeUUID_();
		[DllImport("__Internal")]
		private extern static string GetEncodeUUID_();
		//#(line:9)	[DllImport ("__Internal")] private extern static string ConvertUUIDToEncodeUUID_(string uuid);
		[DllImport("__Internal")]
		private extern static string ConvertUUIDToEncodeUUID_(string uuid);
		//#(line:10)	[DllImport ("__Internal")] private extern static void ShowAppListView_();
		[DllImport("__Internal")]
		private extern static void ShowAppListView_();

		//#(line:13)	public static string GetUUID() {
		public static string GetUUID()
		{
			//#(line:15)	return CSCyUtils.getUUID();
			return CSCyUtils.getUUID();
		}

		//#(line:32)	public static string GetEncodeUUID() {
		public static string GetEncodeUUID()
		{
			//#(line:34)	AndroidJavaObject codeObj = new AndroidJavaObject("jp.co.miladex.app.android.lib.commons.security.popgate.Codec");
			AndroidJavaObject codeObj = new AndroidJavaObject("jp.co.miladex.app.android.lib.commons.security.popgate.Codec");

			//#(line:35)	if (codeObj != null) {
			if (codeObj != null)
			{
				//#(line:36)	string uuid = CSCyUtils.getUUID();
				string uuid = CSCyUtils.getUUID();
				//#(line:37)	return codeObj.CallStatic<string>("encode", uuid);
				return codeObj.CallStatic<string>("encode", uuid);
			}
			//#(line:40)	return null;
			return default(string);
		}

		//#(line:43)	public static string ConvertUUIDToEncodeUUID(string uuid) {
		public static string ConvertUUIDToEncodeUUID(string uuid)
		{
			//#(line:45)	AndroidJavaObject codeObj = new AndroidJavaObject("jp.co.miladex.app.android.lib.commons.security.popgate.Codec");
			AndroidJavaObject codeObj = new AndroidJavaObject("jp.co.miladex.app.android.lib.commons.security.popgate.Codec");
			//#(line:46)	if (codeObj != null) {
			if (codeObj != null)
			{
				//#(line:47)	return codeObj.CallStatic<string>("encode", uuid);
				return codeObj.CallStatic<string>("encode", uuid);
			}
			//#(line:49)	return null;
			return default(string);
		}

		//#(line:51)	public static void ShowAppListView() {
		public static void ShowAppListView()
		{
		}
	}
}
