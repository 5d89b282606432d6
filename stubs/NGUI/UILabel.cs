// Stands in for NGUI's UILabel: a widget keeping its text and colours; no font here, so the printed size is
// estimated (half the font size per ASCII or half-width character, the full size otherwise).
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	static readonly Regex mSymbols = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[biusc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public int maxLineCount = 0;
	public bool supportEncoding = true;

	public string text { get { return mText; } set { mText = value ?? ""; ProcessText(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); ProcessText(); } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; ProcessText(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }

	public Vector2 printedSize
	{
		get
		{
			string[] lines = (supportEncoding ? mSymbols.Replace(mText, "") : mText).Split('\n');
			float w = 0f;
			foreach (string line in lines)
			{
				float lw = 0f;
				foreach (char c in line) lw += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? mFontSize * 0.5f : mFontSize;
				if (line.Length > 1) lw += mSpacingX * (line.Length - 1);
				w = Mathf.Max(w, lw);
			}
			return new Vector2(w, lines.Length * mFontSize + (lines.Length - 1) * mSpacingY);
		}
	}

	// As NGUI: a freely resizing label takes its printed size, a height-resizing one its printed height.
	void ProcessText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		Vector2 size = printedSize;
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(minWidth, Mathf.RoundToInt(size.x));
		mHeight = Mathf.Max(minHeight, Mathf.RoundToInt(size.y));
	}
}
