// Stands in for NGUI's UIAtlas: the sprites an atlas holds (no texture). No atlas data exists here, so the atlas
// takes every sprite asked for by name as a 100 x 100 entry (the size of a new widget) and keeps it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		UISpriteData sp = new UISpriteData();
		sp.name = name;
		sp.width = sp.height = 100;
		mSprites.Add(sp);
		return sp;
	}
}
