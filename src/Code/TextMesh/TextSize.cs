/*
 * Estimates the width of a TextMesh's text by adding up cached per-character widths. Each width is
 * measured by briefly setting the mesh text to that single character and reading the renderer
 * bounds, after which the original text is restored. The cache belongs to one instance, so each
 * new TextSize measures characters again.
 */
using UnityEngine;
using System.Collections;

public class TextSize
{
	private Hashtable dict;
	private TextMesh textMesh;
	private Renderer renderer;
	
	public TextSize(TextMesh tm)
	{
		textMesh = tm;
		renderer = tm.GetComponent<Renderer>();

		dict = new Hashtable();
		getSpace();
	}
	
	// find width of ' ' the hard way
	private void getSpace() 
	{
		string theText = textMesh.text; // save current text
		textMesh.text = "a";
		float widthOfLetterA = renderer.bounds.size.x;
		textMesh.text = "a a";
		// The space width is found by difference: the bounds of "a a" minus two widths of "a".
		float widthLeftover = renderer.bounds.size.x - (2 * widthOfLetterA);
		dict.Add(' ', widthLeftover);
		dict.Add('a', widthOfLetterA);

		textMesh.text = theText; // restore theText
	}
	
	public float GetTextWidth(string s)
	{
		// Markup is stripped before measuring. For example, "<color=#aabbcc>ab</color>" loses the
		// hex code, then the empty tag and the closing tag, leaving "ab".
		s = System.Text.RegularExpressions.Regex.Replace(s, @"#([a-fA-F0-9]{6}|[a-fA-F0-9]{3})", string.Empty);
		s = s.Replace("<color=>", string.Empty);
		s = s.Replace("</color>", string.Empty);
		s = s.Replace("[", string.Empty);
		s = s.Replace("]", string.Empty);
		s = s.Trim();

		if (SpriteTextExtensions.needLog)
			Debug.Log("__s = " + s);

		char[] chars = s.ToCharArray();
		float length = 0f;
		float maxw = 0f;
		char c;
		string was = textMesh.text;
		for (int i = 0; i < chars.Length; i++)
		{
			c = chars[i];


			// At a newline the line width is compared with the widest so far, so the result is the
			// widest line.
			if (c == '\n')
			{
				if (length > maxw) maxw = length;
				length = 0;
			}
			else
			{

				if (dict.ContainsKey(c))
				{
					length += (float)dict[c];
				}
				else
				{
					textMesh.text = string.Empty+c;
					float len = renderer.bounds.size.x;
					dict.Add(c, len);
					length += len;
				}
			}
		}

		if (length > maxw) maxw = length;
		textMesh.text = was;
		return maxw;
	}






	public float width
	{
		get
		{
			return GetTextWidth(textMesh.text);
		}
	}
	
	public float height
	{
		get
		{			
			// Unlike width, height comes from the bounds of the whole current text, tags included.
			return renderer.bounds.size.y;
		}
	}
}
