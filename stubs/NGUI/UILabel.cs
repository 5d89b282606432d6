// Stands in for NGUI's UILabel: a widget keeping its text. No prefab data or fonts exist here: the label takes the
// size of its printed text as a freely resizing label does, estimated at half the font size per ASCII or
// half-width character and the full size otherwise.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	static readonly Regex mSymbols = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[biusc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;

	public string text { get { return mText; } set { mText = value ?? ""; ProcessText(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; ProcessText(); } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }

	void ProcessText()
	{
		string[] lines = mSymbols.Replace(mText, "").Split('\n');
		float w = 0f;
		foreach (string line in lines)
		{
			float lw = 0f;
			foreach (char c in line) lw += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? mFontSize * 0.5f : mFontSize;
			if (line.Length > 1) lw += mSpacingX * (line.Length - 1);
			w = Mathf.Max(w, lw);
		}
		width = Mathf.RoundToInt(w);
		height = lines.Length * mFontSize + (lines.Length - 1) * mSpacingY;
	}
}
