// Stands in for NGUI's UITexture: a widget holding a texture (nothing is drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
