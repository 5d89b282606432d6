// Stands in for NGUI's UISprite: a widget naming a sprite of an atlas (nothing is drawn).
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	// A sprite of the scene file always names its atlas (art that is not here: a blank one).
	public UIAtlas atlas
	{
		get { if (mAtlas == null && gameObject != null && gameObject.m_Placeholder) mAtlas = (UIAtlas)Placeholder.Create(typeof(UIAtlas), "atlas"); return mAtlas; }
		set { mAtlas = value; }
	}
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(mSpriteName) : null; }
}
