// Stands in for SpriteStudio's Script_SpriteStudio_DrawManagerView: keeps the draw-queue settings (nothing is drawn).
using UnityEngine;

public class Script_SpriteStudio_DrawManagerView : MonoBehaviour
{
	public Library_SpriteStudio.DrawManager.KindDrawQueue KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.SHADER_SETTING;
	public int OffsetDrawQueue = 0;
}
