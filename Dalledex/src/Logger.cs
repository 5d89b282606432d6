using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#if UNITY_IOS
#endif

[ExecuteInEditMode]
public class Logger 
{
	private static AndroidJavaObject plugin = new AndroidJavaObject("com.velranex.utils.Logger");

	#region Message Level

	public enum Level
	{
		Verbose = 0,
		Debug,
		Info,
		Warning,
		Error,
		None
	}
		
	#endregion

	public static void setLevel(Level level)
	{

	}

	public static void log( string message, Level level)
	{		
		#if UNITY_EDITOR
		{
			Debug.Log (message);
			return;
		}
		#endif

		if( Debug.isDebugBuild)
		{
			string m = message;
			plugin.Call("Logger_OutputLogMessage", (int)level, m);
		}
	}

	public static void verbose( string message)
	{
		log (message, Level.Verbose);
	}

	public static void debug( string message)
	{		
		log (message, Level.Debug);
	}	

	public static void info( string message)
	{		
		log (message, Level.Info);
	}

	public static void warning( string message)
	{		
		log (message, Level.Warning);
	}

	public static void error( string message)
	{		
		log (message, Level.Error);
	}

	public static void log( Hashtable hash )
	{
		if(hash == null)			
			error("Hashtable is null");
		else
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("{\n");
			foreach(DictionaryEntry data in hash)
			{
				builder.Append("\t\"").Append(data.Key).Append("\" : \"").Append(data.Value).Append("\"\n");
			}
			builder.Append("}");
			info(builder.ToString());
		}
	}

	public static void log( Dictionary<string,string> hash )
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("{\n");
		foreach(KeyValuePair<string,string> data in hash)
			builder.Append("\t\"" + data.Key + "\" : \"" + data.Value + "\"\n");
		builder.Append("}");
		info(builder.ToString());
	}

	public static void log( Dictionary<string,object> hash )
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("{\n");
		foreach(KeyValuePair<string,object> data in hash)
		{
			if(data.Value is string || data.Value is int)
			{
				builder.Append("\t\"" + data.Key + "\" : \"" + data.Value + "\"\n");
			}
			else
			{
				builder.Append("\t\"" + data.Key + "\" : \"" + (data.Value == null ? "null" : data.Value.GetType().ToString()) + "\"\n");
			}
		}
		builder.Append("}");
		info(builder.ToString());
	}

	public static void log( Vector3 v )
	{
		info("Vector => x: " + v.x + ", y: " + v.y + ", z: " + v.z);
	}
}
