// Stands in for NGUI's Localization: key -> text per language, loaded from a CSV table; a key with no entry is returned as is.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages = null;
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static int mLanguageIndex = -1;
	static string mLanguage;

	public static string language
	{
		// The language lives only in this field: NGUI's Localization also saves it to PlayerPrefs
		// and reads it back when unset, while this stub starts with none and forgets it between
		// runs.
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			SelectLanguage(value);
			UILocalize.LocalizeAll();
		}
	}

	static void SelectLanguage(string lang)
	{
		mLanguageIndex = mLanguages == null ? -1 : System.Array.IndexOf(mLanguages, lang);
	}

	// First row: "KEY,<language>,<language>..."; each further row: a key followed by its text in each language.
	public static bool LoadCSV(TextAsset asset)
	{
		if (asset == null) return false;
		string text = asset.bytes != null ? Encoding.UTF8.GetString(asset.bytes) : asset.text;
		List<List<string>> rows = ParseCSV((text ?? "").TrimStart('\uFEFF'));
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		mDictionary.Clear();
		for (int r = 1; r < rows.Count; ++r)
			if (rows[r].Count > 0 && !string.IsNullOrEmpty(rows[r][0])) mDictionary[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
		SelectLanguage(mLanguage);
		UILocalize.LocalizeAll();
		return true;
	}

	static List<List<string>> ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; any = true; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row); }
				row = new List<string>(); cell.Length = 0; any = false;
			}
			else { cell.Append(c); any = true; }
		}
		if (any || cell.Length > 0) { row.Add(cell.ToString()); rows.Add(row); }
		foreach (List<string> r in rows)
			for (int i = 0; i < r.Count; ++i) r[i] = r[i].Replace("\\n", "\n");
		return rows;
	}

	public static bool Exists(string key)
	{
		return key != null && mDictionary.ContainsKey(key);
	}

	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return null;
		string[] vals;
		if (mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out vals) && mLanguageIndex < vals.Length && vals[mLanguageIndex] != null)
			return vals[mLanguageIndex];
		return key;
	}
}
