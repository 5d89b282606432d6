// Stands in for the Unity engine: UnityEngine.Screen (a 640x1136 portrait phone screen).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 1136;
		public static float dpi => 326f;
		public static bool fullScreen { get; set; } = true;
	}
}
