// Stands in for NGUI's UI2DSprite: a widget holding a Unity sprite (nothing is drawn).
using UnityEngine;

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}
