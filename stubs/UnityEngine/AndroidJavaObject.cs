// Stands in for the Unity engine: AndroidJavaObject/AndroidJavaClass, serving the phone's Java classes the game names (others answer defaults).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_ClassName;
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		public void Call(string methodName, params object[] args) => JavaClasses.Call(m_ClassName, methodName, args);
		public T Call<T>(string methodName, params object[] args) => JavaClasses.Result<T>(JavaClasses.Call(m_ClassName, methodName, args));
		public void CallStatic(string methodName, params object[] args) => JavaClasses.Call(m_ClassName, methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => JavaClasses.Result<T>(JavaClasses.Call(m_ClassName, methodName, args));
		public T Get<T>(string fieldName) => JavaClasses.Result<T>(JavaClasses.Field(m_ClassName, fieldName));
		public T GetStatic<T>(string fieldName) => JavaClasses.Result<T>(JavaClasses.Field(m_ClassName, fieldName));
		/// <summary>
		/// Setting a field does nothing in this stub, while Unity writes the Java field.
		/// </summary>
		public void Set<T>(string fieldName, T val) { }
		public void SetStatic<T>(string fieldName, T val) { }
		public IntPtr GetRawObject() => IntPtr.Zero;
		public IntPtr GetRawClass() => IntPtr.Zero;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	internal static class JavaClasses
	{
		internal static T Result<T>(object o) => o is T t ? t : default;
		internal static object Field(string cls, string field) =>
			cls == "com.unity3d.player.UnityPlayer" && field == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : null;
		/// <summary>
		/// Any class and method pair not listed returns null, so Call&lt;T&gt; gives default here,
		/// where Unity calls into Java and throws for a missing method.
		/// </summary>
		internal static object Call(string cls, string method, object[] args)
		{
			switch (cls + "#" + method)
			{
				case "com.velranex.utils.Logger#Logger_OutputLogMessage":
					Console.Out.WriteLine(args.Length > 1 ? args[1] : null);
					return null;
				case "jp.co.miladex.app.android.lib.commons.security.popgate.Codec#encode":
					return args[0] == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(args[0].ToString()));
				case "jp.co.miladex.app.android.lib.commons.security.popgate.Codec#decode":
					try { return args[0] == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(args[0].ToString())); }
					catch (FormatException) { return null; }
				case "jp.co.miladex.app.android.lib.cybirdid.MiladexCommonUserId#get":
					string f = Path.Combine(Application.persistentDataPath, "user_id.txt");
					if (!File.Exists(f) || File.ReadAllText(f).Trim().Length == 0) File.WriteAllText(f, Guid.NewGuid().ToString());
					return File.ReadAllText(f).Trim();
				default:
					return null;
			}
		}
	}
}
