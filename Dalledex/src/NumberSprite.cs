/*
 * Draws a string as a row of atlas sprites, one child UISprite per character, placed left,
 * centered or right around this object's origin. Every property setter stores its value and calls
 * ShowNumber. ShowNumber rebuilds the child sprites only when the text length changes. It then
 * resets each sprite's name, depth, scale, size and color and passes layout to one of three
 * placement methods. The spObj list and the oldDigit count carry state between calls and must
 * match the existing children, because a same-length call reuses spObj as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumberSprite : MonoBehaviour
{
	public enum SortPosition
	{
		Left = 0,			// 左寄せ
		Center = 1,			// 中央揃え
		Right = 2,			// 右寄せ
	}
	//--スプライトの幅
	private const float DefaultInterval = 22f;
	[SerializeField] private bool mYellow;					// 黄色
	[SerializeField] private bool mEqualInterval;			// 等間隔
	[SerializeField] private float mCrack;					// 隙間
	[SerializeField] private int mDepth;					// 表示優先順位
	[SerializeField] private UIAtlas mAtlas;
	[SerializeField] private string mText = string.Empty;
	[SerializeField] private SortPosition mSortPos = SortPosition.Center;
	[SerializeField] private float mFontScale = 1f;
	/// <summary>
	/// Number of sprites built on the last call; it is set to 0 after clearing, so the next
	/// non-empty text always rebuilds.
	/// </summary>
	private int oldDigit;
	private List<UISprite> spObj = new List<UISprite>();

	public string text{
		get{
			return mText;
		}
		set{
			mText = value;
			ShowNumber();
		}
	}

	public SortPosition SortPos{
		get{
			return mSortPos;
		}
		set{
			mSortPos = value;
			ShowNumber();
		}
	}

	public float FontScale{
		get{
			return mFontScale;
		}
		set{
			mFontScale = value;
			ShowNumber();
		}
	}

	public bool Yellow{
		set{
			mYellow = value;
			ShowNumber();
		}
	}

	public bool EqualInterval{
		set{
			mEqualInterval = value;
			ShowNumber ();
		}
	}

	public float Crack{
		set{
			mCrack = value;
			ShowNumber();
		}
	}

	public int Depth{
		set{
			mDepth = value;
			ShowNumber();
		}
	}

	void Start(){
		ShowNumber();
	}

	void Update(){

	}

	/*
	 *	数字部分の描画
	 */
	public void ShowNumber( string setNo = "NO" ){
		// 指定あり
		if( setNo != "NO" ){
			// "NO" works as a sentinel: any other argument, including an empty string, replaces
			// mText, while a call with no argument redraws the current text.
			mText = setNo;
		}
		//--テキストがからだったらリセット
		if( mText == string.Empty )
		{
			//--すでに描画されている画像を破棄
			GameObject[] gList = GameHelper.CollectGameObjects( gameObject ).ToArray();
			// Removes every collected object except this one, so the parent survives while all
			// earlier glyph sprites go; DestroyImmediate removes them within the same frame.
			for( int i = 0 ; i < gList.Length ; i++ )
			{
				if( gameObject != gList[i] ){
					DestroyImmediate( gList[i].gameObject );
				}
			}

			//--既に生成してある画像の数を０に初期化
			oldDigit = 0;
			return;
		}

		bool converFlag = true;

		// An equal length reuses the sprites in spObj and only renames them, so "12" to "34" keeps
		// two sprites, while "9" to "10" rebuilds.
		if( oldDigit == mText.Length ){
			converFlag = false;
		}

		//--現在の表示されている数字の数
		oldDigit = mText.Length;

		//--表示数に変更がある時
		if( converFlag ){
			//--すでに描画されている画像を破棄
			GameObject[] gList = GameHelper.CollectGameObjects( gameObject ).ToArray();
			for( int i = 0 ; i < gList.Length ; i++ )
			{
				if( gameObject != gList[i] ){
					DestroyImmediate( gList[i].gameObject );
				}
			}

			//--新しく画像を生成する
			spObj.Clear();
			for( int i = 0 ; i < mText.Length ; i++ )
			{
				// Each glyph is a hidden child on the UI layer with the shared atlas, and spObj
				// keeps the same order as the characters in mText.
				GameObject go = new GameObject();
				go.layer = GameHelper.UILayer;
				go.hideFlags = HideFlags.HideInHierarchy;
				go.transform.parent = transform;
				go.AddComponent<UISprite>();
				UISprite us = go.GetComponent<UISprite>();
				us.atlas = mAtlas;
				us.depth = mDepth;
				spObj.Add( us );
			}
		}

		//--UISpriteごとの処理
		int no = 0;
		foreach( UISprite us in spObj )
		{
			// ':', '/', 'L' and 'M' map to fixed icons; any other character is appended to a
			// prefix, so '7' becomes "icon_select_7".
			if( mText[no] == ':' ){
				us.spriteName = "icon_select_colon";
			}
			else if( mText[no] == '/' ){
				us.spriteName = "icon_slash";
			}
			else if( mText[no] == 'L' ){
				us.spriteName = "icon_lv";
			}
			else if( mText[no] == 'M' ){
				us.spriteName = "icon_lvmax";
			}
			else{
				us.spriteName = "icon_select_" + mText [no];
			}

			us.depth = mDepth;
			us.transform.localScale = new Vector3( mFontScale , mFontScale , 1f );
			// The size comes from the atlas entry for the chosen name, so each glyph keeps its own
			// pixel width for layout.
			UISpriteData data = us.GetAtlasSprite();
			us.SetDimensions( data.width , data.height );

			// The color is reset to white on every call, so setting Yellow back to false takes
			// effect.
			us.color = new Color( 1f , 1f , 1f );
			if( mYellow ){
				us.color = new Color( 1f , 1f , 0f );
			}

			no ++;
		}

		// 文字描画位置調整
		switch( mSortPos ){
		case SortPosition.Left:		// 左寄せ
			ShowLeft();
			break;

		case SortPosition.Center:	// 中央揃え
			ShowCenter();
			break;

		case SortPosition.Right:	// 右寄せ
			ShowRight();
			break;
		}
	}

	/*
	 * 左詰め調整
	 */
	private void ShowLeft(){
		float addSpace = 0f;
		foreach( UISprite us in spObj )
		{
			// Slot width is sprite width times scale plus the gap; a width of 20 at scale 1.5 with
			// crack 2 gives 32, and the sprite is centered in that slot.
			float spaceWidth = us.localSize.x * mFontScale + mCrack;
			if( mEqualInterval ){
				spaceWidth = DefaultInterval * mFontScale + mCrack;
			}
			us.transform.localPosition = new Vector3( addSpace + (spaceWidth/2f) , 0 , 0 );
			addSpace += spaceWidth;
		}
	}

	/*
	 * 中央詰め調整
	 */
	private void ShowCenter(){
		float addSpace = 0f;
		foreach( UISprite us in spObj )
		{
			float spaceWidth = us.localSize.x * mFontScale + mCrack;
			if( mEqualInterval ){
				spaceWidth = DefaultInterval * mFontScale + mCrack;
			}
			addSpace += spaceWidth;
		}

		// Starting at minus half the total width centers the row; three 30-wide slots total 90, so
		// the centers land at -30, 0 and 30.
		addSpace = -(addSpace / 2f);

		foreach( UISprite us in spObj )
		{
			float spaceWidth = us.localSize.x * mFontScale + mCrack;
			if( mEqualInterval ){
				spaceWidth = DefaultInterval * mFontScale + mCrack;
			}
			us.transform.localPosition = new Vector3( (addSpace  + (spaceWidth/2f) ), 0 , 0 );
			addSpace += spaceWidth;
		}
	}

	/*
	 * 右詰め調整
	 */
	private void ShowRight(){
		float addSpace = 0f;
		UISprite[] _UI_Sprite = spObj.ToArray();

		// Walks from the last character backward, so the final glyph's right edge sits at x = 0
		// and earlier glyphs extend to the left.
		for ( int i = _UI_Sprite.Length - 1 ; i >= 0 ; i -- )
		{
			float spaceWidth = _UI_Sprite[i].localSize.x * mFontScale + mCrack;
			if( mEqualInterval ){
				spaceWidth = DefaultInterval * mFontScale + mCrack;
			}
			_UI_Sprite[i].transform.localPosition = new Vector3( addSpace - (spaceWidth/2f) , 0 , 0 );
			addSpace -= spaceWidth;
		}
	}
}
