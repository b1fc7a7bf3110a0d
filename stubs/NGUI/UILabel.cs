// Stand-in for NGUI 2.x: UILabel keeps its text and effect settings; nothing is drawn.
// Its font prints every character one unit wide, so wrapping and sizes follow the text.
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline,
	}

	public string text = "";
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);
	public int lineWidth;
	public UIFont font = new UIFont();

	// The text as printed: wrapped at spaces so that no line is wider than lineWidth
	// (in the label's scaled units), when lineWidth is set.
	public string processedText
	{
		get
		{
			string value = text ?? "";
			float scale = transform.localScale.x > 0f ? transform.localScale.x : 1f;
			return lineWidth > 0 ? Wrap(value, lineWidth / scale) : value;
		}
	}

	// Printed size of the processed text, in units of the label's scale.
	public Vector2 relativeSize
	{
		get { return font.CalculatePrintedSize(processedText, true, UIFont.SymbolStyle.None); }
	}

	string Wrap(string value, float width)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string paragraph in value.Split('\n'))
		{
			if (sb.Length > 0) sb.Append('\n');
			float lineLength = 0f;
			foreach (string word in paragraph.Split(' '))
			{
				float wordLength = font.CalculatePrintedSize(word, true, UIFont.SymbolStyle.None).x;
				if (lineLength > 0f && lineLength + 1f + wordLength > width)
				{
					sb.Append('\n');
					lineLength = 0f;
				}
				else if (lineLength > 0f)
				{
					sb.Append(' ');
					lineLength += 1f;
				}
				sb.Append(word);
				lineLength += wordLength;
			}
		}
		return sb.ToString();
	}
}
