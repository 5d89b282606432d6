// Stands in for NGUI's UISpriteData: a sprite's name and rectangle inside its atlas.
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
}
