/*
 * Full-screen tinted background for the web view: it builds a small white texture so that the
 * UITexture's color alone sets the tint, sizes it to 1.3 times the UI area, then once, on the
 * first Update, fits its rect to the UI size, centered.
 */
using UnityEngine;

namespace Dalledex.Webview
{
	public class WebViewBG : MonoBehaviour
	{
		private Texture2D _texture;
		private Color   _baseColor = new Color( 1.0f, 1.0f, 1.0f, 0.9f );
		public Color BaseColor
		{
			get { return _baseColor; }
			set { _baseColor = value; var e = this.GetComponent<UITexture>(); if( e != null ) e.color = _baseColor; }
		}
	
		private bool _reposcaleFlag = false;

		void Awake()
		{
			// An 8x8 RGB24 texture without mipmaps, filled white; the visible alpha of 0.9 comes
			// from the widget color, not the texture.
			_texture = new Texture2D( 8, 8, TextureFormat.RGB24, false );
			for( int y = 0; y < _texture.height; ++y )
				for( int x = 0; x < _texture.width; ++x )
					_texture.SetPixel( x, y, Color.white );
			_texture.Apply();
			
			UITexture coloredPanel = this.GetComponent<UITexture>();
			coloredPanel.mainTexture = _texture;
			coloredPanel.color = _baseColor;
			
			coloredPanel.width = (int)( Director.UIWidth*1.3f );
			coloredPanel.height = (int)( Director.UIHeight*1.3f );
		}	
			
			// Use this for initialization
		void Start()
		{
		}
	
		// Update is called once per frame
		void Update()
		{
			if (!_reposcaleFlag)
			{
				_reposcaleFlag = true;
				SetScale();

			}
		}
	
		private void SetScale()
		{
			UIRect urect = this.GetComponent<UIRect>();
			urect.SetRect(-Director.UIWidth / 2, -Director.UIHeight / 2, Director.UIWidth, Director.UIHeight);
		}	
	
	}
}
