/*
 * Builds an 8×8 white texture and shows it through the UITexture tinted black at 0.7 alpha,
 * stretched to 2000×2000 so it covers the screen as a dim background.
 */
using UnityEngine;

public class BingoMenuFadeBG : MonoBehaviour {

	private Texture2D _texture;

	private Color _baseColor = new Color(0f, 0f, 0f, 0.7f);

	void Awake()
	{
		_texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
		
		for (int y=0; y < _texture.height; ++y)
		{
			for (int x=0; x< _texture.width; ++x)
			{
				_texture.SetPixel(x, y, Color.white);
			}
		}
		_texture.Apply();
		
		var renderer = GetComponent<UITexture>();
		renderer.mainTexture = _texture;
		renderer.color = _baseColor;
		// フェードなので画面サイズ以上のサイズにする
		renderer.width = 2000;
		renderer.height = 2000;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
