// Stand-in for NGUI 2.x: UIFont. There are no glyphs; every printed character is one unit wide and
// every line one unit high. Colour codes ([rrggbb], [-]) print nothing when encoding is on.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont
{
	public enum SymbolStyle
	{
		None,
	}

	static readonly Regex colourCode = new Regex(@"\[([0-9a-fA-F]{6}|-)\]");

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (encoding) text = colourCode.Replace(text, "");
		string[] lines = text.Split('\n');
		int width = 0;
		foreach (string line in lines)
		{
			if (line.Length > width) width = line.Length;
		}
		return new Vector2(width, lines.Length);
	}
}
