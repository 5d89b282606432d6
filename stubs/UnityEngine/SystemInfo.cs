// Stands in for the Unity engine: UnityEngine.SystemInfo (describes this machine as a phone would report itself).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string s_Id;
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id != null) return s_Id;
				// In this stub the identifier lives in a file under persistentDataPath and is a
				// new random GUID when that file is missing or empty; Unity gets it from the
				// platform.
				string f = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (File.Exists(f)) s_Id = File.ReadAllText(f).Trim();
				if (string.IsNullOrEmpty(s_Id)) { s_Id = Guid.NewGuid().ToString("N"); File.WriteAllText(f, s_Id); }
				return s_Id;
			}
		}
		internal static void Reset() { s_Id = null; }
		/// <summary>
		/// These fixed values differ from Unity, which reports the actual device.
		/// </summary>
		public static string deviceModel => "Stand-in Phone";
		public static string deviceName => Environment.MachineName;
		public static DeviceType deviceType => DeviceType.Handheld;
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
		public static int processorCount => Environment.ProcessorCount;
		public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int graphicsDeviceID => 0;
		public static string graphicsDeviceName => "None";
		public static string graphicsDeviceVendor => "None";
		public static int graphicsDeviceVendorID => 0;
		public static string graphicsDeviceVersion => "None";
		public static int graphicsMemorySize => 0;
		public static int graphicsPixelFillrate => -1;
		public static int graphicsShaderLevel => 0;
		public static NPOTSupport npotSupport => NPOTSupport.Full;
		public static int supportedRenderTargetCount => 1;
		public static bool supports3DTextures => false;
		public static bool supportsAccelerometer => true;
		public static bool supportsComputeShaders => false;
		public static bool supportsGyroscope => false;
		public static bool supportsImageEffects => false;
		public static bool supportsInstancing => false;
		public static bool supportsLocationService => false;
		public static bool supportsRenderTextures => false;
		public static bool supportsRenderToCubemap => false;
		public static bool supportsShadows => false;
		public static int supportsStencil => 0;
		public static bool supportsVibration => true;
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
	public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }
}
