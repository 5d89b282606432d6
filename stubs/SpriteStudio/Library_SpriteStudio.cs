// Stands in for SpriteStudio's Library_SpriteStudio: the play-end callback type and the draw-queue kinds.
using UnityEngine;

public static class Library_SpriteStudio
{
	// Called when an animation has played its loops; returning false destroys the animation's object.
	public delegate bool FunctionCallBackPlayEnd(GameObject ObjectControl);

	public static class DrawManager
	{
		public enum KindDrawQueue { SHADER_SETTING = 0, USER_SETTING, BACKGROUND, GEOMETRY, ALPHATEST, TRANSPARENT, OVERLAY }
	}
}
