/*
 * Fills a UITexture with a generated 8 by 8 white texture, tinted by BaseColor, which defaults to
 * black at 70 percent opacity. The texture is sized to 1.3 times the UI width and height, so it
 * reaches beyond the UI area as a dimming backdrop. A UITexture is expected on the same object.
 */
using UnityEngine;

public class MonsterFadeBg : MonoBehaviour {
    private Texture2D _texture;
    private Color _baseColor = new Color(0.0f, 0.0f, 0.0f, 0.7f);
    public Color BaseColor
    {
        get
        {
            return _baseColor;
        }
        // Setting BaseColor also recolors the attached UITexture right away, when one is present.
        set
        {
            _baseColor = value;
            UITexture sprite = GetComponent<UITexture>();
            if (sprite != null)
            {
                sprite.color = _baseColor;
            }
        }
    }
	// Use this for initialization.
	void Awake () {
        // White pixels let the UITexture color alone decide the shade; Apply uploads the pixels to
        // the texture.
        _texture = new Texture2D(8, 8, TextureFormat.ARGB32, false);
        for (int y = 0; y < _texture.height; ++y)
        {
            for (int x = 0; x < _texture.width; ++x)
            {
                _texture.SetPixel(x, y, Color.white);
            }
        }
        _texture.Apply();
        UITexture sp = GetComponent<UITexture>();
        sp.mainTexture = _texture;
        sp.color = _baseColor;

        sp.width = (int)(Director.UIWidth*1.3f);
        sp.height = (int)(Director.UIHeight * 1.3f);
	}

    void Start()
    {

    }
	
	// Update is called once per frame.
	void Update () {
	    
	}
}
