// Stands in for the Unity engine: UnityEngine.Handheld (no movie player here: a movie ends at once).
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path) => true;
		public static bool PlayFullScreenMovie(string path, Color bgColor) => true;
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => true;
	}
}
