/*
 * Draws a plain tinted rectangle behind a banner web view. Awake gives the UITexture a small white
 * texture, the base colour and the inspector size, and the first Update moves it to the inspector
 * position.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class BannerWebViewBG : MonoBehaviour {

		private Texture2D _texture;

		[SerializeField]
		public int bg_width=400;
		
		[SerializeField]
		public int bg_height=100;

		[SerializeField]
		public int bg_posX;
		
		[SerializeField]
		public int bg_posY;

		
		private bool SetUpFlag;
		private Color _baseColor = new Color(1.0f,1.0f,1.0f,0.9f);
		public Color BaseColor
		{
			get		{ 	return _baseColor;	}
			set		{ 	
				_baseColor = value; 
				var texture = GetComponent<UITexture>();
				if ( texture != null )
				{
					texture.color = _baseColor;
				}
			}
		}

		// Use this for initialization
		void Awake () 
		{
			// An all-white texture lets the UITexture colour alone set the visible colour, by
			// default white at 0.9 alpha.
			_texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
			for (int y = 0; y < _texture.height; y++)
			{
				for (int x = 0; x < _texture.width; x++)
				{
					_texture.SetPixel(x, y, Color.white);
				}
			}
			_texture.Apply();

			UITexture uiTexture = GetComponent<UITexture>();
			uiTexture.mainTexture = _texture;
			uiTexture.color = _baseColor;
			uiTexture.width = bg_width;
			uiTexture.height = bg_height;
		}
		
		void Start () {}

		void Update()
		{
			// The position is applied once, on the first frame, so later changes to bg_posX or
			// bg_posY have no effect.
			if(!SetUpFlag)
			{
				SetUpFlag = true;
				transform.localPosition = new Vector3(bg_posX,
				                                      bg_posY,
				                                      0);
			}
		}
	}
}
