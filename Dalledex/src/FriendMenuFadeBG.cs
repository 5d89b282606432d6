/*
 * Builds an 8×8 white texture at wake and shows it through the attached UITexture, tinted 70%
 * opaque black. The texture is sized to 1.3 times the UI width and height.
 */
using UnityEngine;

public class FriendMenuFadeBG : MonoBehaviour {

	private Texture2D _texture;

	private Color _baseColor = new Color(0f, 0f, 0f, 0.7f);

	void Awake () {

		//新規テクスチャ生成
		_texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
		
		//白の真四角
		for (int i = 0; i < _texture.height; i++) {

			for (int j = 0; j < _texture.width; j++) {
				
				// The pixels are white so the UITexture colour alone decides the final tint.
				_texture.SetPixel(j, i, Color.white);

			}

		}
		
		// Apply uploads the SetPixel changes; without it the texture would not show the white
		// pixels.
		_texture.Apply();

		UITexture uiTexture = GetComponent<UITexture>();
		uiTexture.mainTexture = _texture;
		uiTexture.color = _baseColor;

		uiTexture.width = (int)(Director.UIWidth * 1.3f);
		uiTexture.height = (int)(Director.UIHeight * 1.3f);

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
