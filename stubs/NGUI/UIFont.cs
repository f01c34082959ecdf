// Stand-in for NGUI (the interface kit): UIAtlas and UIFont. There are no glyphs here, so text
// is measured in font units with fixed advances: half a unit for an ASCII character, one unit
// for any other (full-width) one, none for NGUI's colour codes ([RRGGBB], [-]) when encoding is on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	int mSize = 16;
	Material mMaterial;

	/// <summary>Line height of the font in pixels.</summary>
	public int size { get { return mSize; } }
	public Material material { get { return mMaterial; } set { mMaterial = value; } }

	/// <summary>
	/// Wraps the text into lines no wider than width font units and no more than lines lines (or
	/// height units; 0 means no limit). Returns false when the text had to be cut.
	/// </summary>
	public bool WrapText(string text, out string finalText, float width, float height, int lines, bool encoding, SymbolStyle symbolStyle)
	{
		int maxLines = lines;
		if (height > 0f)
		{
			int byHeight = Mathf.Max(1, Mathf.FloorToInt(height));
			maxLines = maxLines > 0 ? Mathf.Min(maxLines, byHeight) : byHeight;
		}
		return Wrap(text, out finalText, width, maxLines, encoding);
	}

	internal static bool Wrap(string text, out string finalText, float width, int maxLines, bool encoding)
	{
		var lines = new List<string>();
		foreach (string para in (text ?? "").Split('\n'))
		{
			string line = "";
			int i = 0;
			while (i < para.Length)
			{
				// the next word with the spaces before it, or a single full-width character
				int end = i;
				while (end < para.Length && para[end] == ' ') ++end;
				if (end < para.Length && para[end] >= 0x80) ++end;
				else while (end < para.Length && para[end] != ' ' && para[end] < 0x80) ++end;
				string word = para.Substring(i, end - i);
				if (width > 0f && line.Length > 0 && Measure(line + word, encoding) > width)
				{
					lines.Add(line);
					line = word.TrimStart(' ');
				}
				else line += word;
				// a word wider than the line is cut where it overflows
				while (width > 0f && line.Length > 1 && Measure(line, encoding) > width)
				{
					int cut = line.Length - 1;
					while (cut > 1 && Measure(line.Substring(0, cut), encoding) > width) --cut;
					lines.Add(line.Substring(0, cut));
					line = line.Substring(cut);
				}
				i = end;
			}
			lines.Add(line);
		}
		bool fits = maxLines <= 0 || lines.Count <= maxLines;
		if (!fits) lines.RemoveRange(maxLines, lines.Count - maxLines);
		finalText = string.Join("\n", lines);
		return fits;
	}

	internal static float Measure(string line, bool encoding)
	{
		float w = 0f;
		for (int i = 0; i < line.Length; ++i)
		{
			if (encoding && line[i] == '[')
			{
				if (i + 2 < line.Length && line[i + 1] == '-' && line[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < line.Length && line[i + 7] == ']' && IsHex(line, i + 1, 6)) { i += 7; continue; }
			}
			w += line[i] < 0x80 ? 0.5f : 1f;
		}
		return w;
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
			if (!Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
