/*
 * Extension methods let a SpriteText label show its text through a child TextMesh that uses the
 * Localization font when the current language calls for it, and otherwise use the label's own
 * sprite text. ChangeLanguage builds that child and, for labels whose border color is not white,
 * four offset border copies. SetText, GetText, SetColor and the other accessors first call
 * InitLanguage, which rebuilds the label whenever its stored language id differs from
 * Localization's current one. SetText turns [#rrggbb] markers into rich-text color tags and wraps
 * lines through FormatString. UpdateBounds then shrinks the character size until the TextSize
 * measurement fits the label's limits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class SpriteTextExtensions
{
	/// <summary>
	/// Turns on Debug.Log tracing here and in TextSize.GetTextWidth; it is static, so it applies to
	/// every label at once.
	/// </summary>
	public static bool needLog = false;

    public static void ChangeLanguage(this SpriteText label)
    {		
		string text;
		// The text is read before the old TextMesh is destroyed, so the same text can be reapplied
		// to the new mesh at the end.
		text = GetText(label);


		if (label.guiText != null)
		{
			GameObject.DestroyImmediate(label.guiText.gameObject);
			label.guiText = null;
		}
	

		// Only a language for which IsLocalizableLanguage returns true gets a TextMesh; in every
		// other case the label keeps using its sprite text.
		if (Localization.Instance != null && Localization.Instance.IsLocalizableLanguage() && label.needToLocalize)
		{		
			GameObject childObj = new GameObject();
			childObj.transform.parent = label.transform;
			float yOffset = (Localization.Instance.CurrentLanguageId == Language.eLanguage.Japanese)	?-5 : 0;
			childObj.transform.localPosition = new Vector3(0, yOffset, -1);
			childObj.layer = LayerMask.NameToLayer(Localization.Instance.layerName);

			label.guiText = childObj.AddComponent<TextMesh>();
	
			// The TextMesh character size is a sixth of the sprite character size, and
			// startGUITextSize records it as the largest size UpdateBounds will try.
			label.guiText.characterSize = label.characterSize / 6;
			label.startGUITextSize = label.guiText.characterSize;
			label.guiText.anchor = SpriteTextExtensions.ConvertAnchor(label.anchor);
			label.guiText.alignment = SpriteTextExtensions.ConvertAlignment(label.alignment);
			label.guiText.font = Localization.GetFont();
			label.guiText.renderer.material = Localization.GetFont().material;
			label.guiText.color = label.color;
			label.guiText.transform.localRotation = Quaternion.Euler(Vector3.zero);
			label.guiText.transform.localScale = new Vector3(1f, 1f, 1f);
	
			// Any old border meshes were children of the destroyed TextMesh, so the list is
			// emptied before new ones are built.
			label.shadowTexts.Clear();

			// A white border color means no border; otherwise four copies are placed at small
			// offsets as children of the TextMesh, so they move with it.
			if (label.borderColor != Color.white)
			{
				for (int i = 0; i < 4; i++)
				{
					GameObject borderObj = new GameObject();
					borderObj.transform.parent = label.guiText.transform;

					switch(i)
					{
					case 0:
						borderObj.transform.localPosition = new Vector3(1, -2, 0.1f);
						break;
					case 1:
						borderObj.transform.localPosition = new Vector3(1, 1, 0.1f);
						break;
					case 2:
						borderObj.transform.localPosition = new Vector3(-1, 1, 0.1f);
						break;
					case 3:
						borderObj.transform.localPosition = new Vector3(-1, -1, 0.1f);
						break;
					}
					
					borderObj.layer = LayerMask.NameToLayer(Localization.Instance.layerName);

					TextMesh shadow_text = borderObj.AddComponent<TextMesh>();

					// Border copies share font, size and layout with the main text, but their
					// color comes from the rich-text tags that SetText writes.
					shadow_text.characterSize = label.characterSize / 6;
					shadow_text.anchor = SpriteTextExtensions.ConvertAnchor(label.anchor);
					shadow_text.alignment = SpriteTextExtensions.ConvertAlignment(label.alignment);
					shadow_text.font = Localization.GetFont();
					shadow_text.renderer.material = Localization.GetFont().material;
					shadow_text.transform.localRotation = Quaternion.Euler(Vector3.zero);
					shadow_text.transform.localScale = new Vector3(1f, 1f, 1f);

					label.shadowTexts.Add(shadow_text);
				}
			}


		}

		// Going through SetText redoes the markup, wrapping and bounds for the new mesh.
		SetText(label, text);
    }

    private static void InitLanguage(this SpriteText label)
	{

		// A label is rebuilt once per language change, detected when actualLanguageId no longer
		// matches Localization's current id.
		if (Localization.Instance != null && label.actualLanguageId != (int)Localization.Instance.CurrentLanguageId && label.needToLocalize)
		{
			string text = (label.guiText != null) ? label.guiText.text : label.Text;
			if (label.guiText != null)
			{
				label.guiText.text = string.Empty;
			}
			else
			{
				label.Text = string.Empty;
			}

			// The id is updated before ChangeLanguage runs, because ChangeLanguage calls GetText
			// and SetText, which both enter InitLanguage again; with the id already current those
			// inner calls do nothing instead of recursing.
			label.actualLanguageId = (int)Localization.Instance.CurrentLanguageId;

			SpriteTextExtensions.ChangeLanguage(label);
			// The text was cleared above, so ChangeLanguage applies an empty string; this call
			// puts the captured text onto the new mesh.
			SetText(label, text);
		}
	}

    public static void SetText(this SpriteText label, string text)
    {
		InitLanguage(label);

        if (label.guiText != null)
        {
			if (needLog)
				Debug.Log("text = " + text);

			// The sprite text is emptied so that only the TextMesh shows.
			label.Text = string.Empty;
			label.guiText.text = text;
			label.numberOfLines = 1;
			// Only multiline labels with a positive maxWidth are word-wrapped, and FormatString
			// counts numberOfLines up from 1.
			if (label.maxWidth > 0 && label.multiline)
			{
				FormatString(label, label.guiText.text, label.maxWidth);
			}

           
           int count = 0;
           text = label.guiText.text;
			// baseText holds the wrapped text with the markers removed, and UpdateBounds measures
			// this plain form.
			label.baseText = label.guiText.text;
           string shadowValue = label.guiText.text;
           string borderHexColor = Util.ColorToHexString(label.borderColor);
           // Each "[#" must begin a 9-character [#rrggbb] marker, or Substring throws. For
           // example, "[#aabbcc]Hi [#ddeeff]Yo" becomes "<color=#aabbcc>Hi </color>
           // <color=#ddeeff>Yo</color>", and the shadow copy gets the border color in the same
           // places.
           while (text.IndexOf("[#", 0) > -1)
           {
               int indexHex = text.IndexOf("[#", 0);
               string hexColor = text.Substring(indexHex, 9);
               string hexColorNoRB = text.Substring(indexHex + 1, 7); // remove []
               shadowValue = shadowValue.Remove(indexHex, hexColor.Length);
               text = text.Remove(indexHex, hexColor.Length);
				label.baseText = label.baseText.Replace(hexColor, string.Empty);
               if (count == 0)
               {
                   text = text.Insert(indexHex, "<color=" + hexColorNoRB + ">");
                   shadowValue = shadowValue.Insert(indexHex, "<color=#" + borderHexColor + ">");
               }
               else
               {
                   text = text.Insert(indexHex, "</color> <color=" + hexColorNoRB + ">");
                   shadowValue = shadowValue.Insert(indexHex, "</color> <color=#" + borderHexColor + ">");
               }

               count++;
           }

           // The last opened tag is closed here; text without markers is left untagged.
           if (count > 0)
           {
               text = text + "</color>";
               shadowValue = shadowValue + "</color>";
           }

           label.guiText.text = text;

			for (int sIndex = 0; sIndex < label.shadowTexts.Count; sIndex++)
			{
				// Each shadow copy gets the whole string wrapped in the border color, so text
				// outside any marker is border-colored as well.
				label.shadowTexts[sIndex].text = "<color=#" + borderHexColor + ">" + shadowValue + "</color>";
			}

			// This runs once the tags are in place; UpdateBounds measures baseText and then
			// restores this tagged text.
			UpdateBounds(label);
        }
        else
        {
            label.Text = text;
        }
    }

    public static string GetText(this SpriteText label)
	{
		InitLanguage(label);

		if (label.guiText != null)
        {
            // After SetText this text includes the color tags it inserted.
            return label.guiText.text;
        }

        return label.Text;
    }

    public static float GetTextWidth(this SpriteText label)
    {
		InitLanguage(label);

        if (label.guiText != null)
        {
            return new TextSize(label.guiText).width;
        }
        return label.GetWidth(label.Text);
    }

    public static void Wrap(this SpriteText label, int characterCount)
    {
		if (label.GetText().Length <= characterCount)
		{
			return;
		}

		// The cut keeps room for the ellipsis: with characterCount 10, a 15-character text becomes
		// its first 7 characters plus "...", 10 in all.
		SetText(label, label.GetText().Substring(0, characterCount - 3) + "...");
    }

   
    
    public static void SetColor(this SpriteText label, Color c)
    {
		InitLanguage(label);

        if (label.guiText != null)
        {
            // Only the main TextMesh is recolored here; the border copies keep their tagged color.
            label.guiText.color = c;
        }
        else
        {
            // Instance methods take precedence over extension methods, so this calls SpriteText's
            // own SetColor and not this extension.
            label.SetColor(c);
        }
    }

	public static void UpdateBounds(this SpriteText label)
	{
		if (label.maxWidth > 0 && label.guiText != null)
		{
			InitLanguage(label);

			// Sizing always restarts from the full size, so a shorter text can grow back after a
			// longer one.
			label.guiText.characterSize = label.startGUITextSize;
			string guiTextVal = label.guiText.text.Trim();
			string shadowVal = string.Empty;
			if (label.shadowTexts.Count > 0)
			{
				shadowVal = label.shadowTexts[0].text.Trim();
			}
			// Newlines between adjacent tags are removed from the border text.
			shadowVal = shadowVal.Replace(">\n<", "><");
			label.guiText.text = label.baseText.Trim();

			float dx = 0;
			float dy = 0;
			// The size shrinks by 0.5 until the width fits maxWidth and, when maxHeight is
			// nonzero, the height fits maxHeight. Starting at 3, a label that first fits at 2
			// tries 3, then 2.5, and stops at 2.
			while (true)
			{
				dx = new TextSize(label.guiText).width;
				dy = new TextSize(label.guiText).height;
				if (dx <= label.maxWidth && (label.maxHeight == 0 || dy <= label.maxHeight))
				{
					break;
				}
				label.guiText.characterSize -= 0.5f;
				
			}

			// The tagged text comes back, and the shadows take the final size.
			label.guiText.text = guiTextVal;

			for (int sIndex = 0; sIndex < label.shadowTexts.Count; sIndex++)
			{
				label.shadowTexts[sIndex].text = shadowVal;
				label.shadowTexts[sIndex].characterSize = label.guiText.characterSize;
			}
			
		}
	}


	public static void SetGUITextColor(this SpriteText label, Color c)
	{
		InitLanguage(label);

		if (label.guiText != null)
		{
			label.guiText.color = c;
		}
	}

	public static int GetNumberOfLines(this SpriteText label)
	{
		InitLanguage(label);

		if (label.guiText != null)
		{
			return label.numberOfLines;
		}
		// Labels without a TextMesh report 0 lines.
		return 0;
	}
	

	 /// <summary>
	 /// Holds the last width FormatString measured; it is static, so every label shares it.
	 /// </summary>
	 private static float TextSize;

	 private static void FormatString(SpriteText label,string text, float lineLength)
	 {
		 label.numberOfLines = 1;
		
		
			
		// The split keeps empty entries, just as GetEnterIndex counts them, so word indexes match
		// its newline positions.
		string[] words = text.Split(new[] {' ', '\n'});
		string wrapped = string.Empty;
		int wordsInaRow = 0;
		List<int> enterIndexes = SpriteTextExtensions.GetEnterIndex(text);

		for (int i = 0; i < words.Length; i++)
		{

			string word = words[i].Trim();

			if(word != string.Empty)
			{
				if(i == 0)
				{
					wordsInaRow = 1;
					wrapped = word;
					
					label.guiText.text = wrapped;
				}
				
		
				// An index in enterIndexes marks the first word after an explicit newline; the
				// break is kept and the row count restarts.
				if (enterIndexes != null && enterIndexes.Contains(i))
				{
					if (needLog)
						Debug.Log("--------llll = " + label.guiText.text);

					wrapped += "\n";
					wordsInaRow = 0;

					label.guiText.text += "\n"; 
				}

				
				// Each word is written into the mesh so TextSize can measure the line built so
				// far.
				if(i > 0)
				{
					wordsInaRow++;
					wrapped = wrapped + " " + word;
					
					label.guiText.text = wrapped;
				}

				
				if (needLog)
					Debug.Log("guitexttext = " + label.guiText.text + " - " + label.guiText.characterSize);

				SpriteTextExtensions.TextSize = new TextSize(label.guiText).width;


				if (needLog)
					Debug.Log("textSize = " + SpriteTextExtensions.TextSize + " - " + lineLength);

				if (needLog)
					Debug.Log("wordsInaRow = " + wordsInaRow);


				

				if (SpriteTextExtensions.TextSize > lineLength)
				{
					// A single word wider than the limit raises lineLength to its own width, so
					// later lines may grow that wide too.
					if (wordsInaRow == 1)
						lineLength = SpriteTextExtensions.TextSize;

					// The word just added is removed and placed on a new line, unless nothing else
					// remains, in which case the word alone starts the text.
					wrapped = wrapped.Substring(0, wrapped.Length - word.Length).Trim();

					

					if (wrapped == string.Empty)
					{
						wrapped = word;
						wordsInaRow = 1;
					}
					else
					{
						wordsInaRow--;
						wrapped = wrapped + "\n" + word;
					}

					label.numberOfLines++;
					
					label.guiText.text = wrapped;

					wordsInaRow = 1;
				}

				if (needLog)
					Debug.Log("guitexttext2 = " + label.guiText.text);
			}
		}
	}

	 /// <summary>
	 /// Returns, for each newline, the index of the first word after it among space-split tokens.
	 /// For "ab cd\nef" this gives [2]. Empty text gives an empty list.
	 /// </summary>
	 public static List<int> GetEnterIndex(string text)
	 {
		 List<int> enterIndexes = new List<int>();
		 int index = 0;
		 if (text != string.Empty)
		 {
			 string[] cells = text.Split('\n');
			 if (cells != null)
			 {
				 
				 for (int i = 0; i < cells.Length - 1; i++)
				 {
					 index += cells[i].Split(' ').Length;
					 if(needLog)
					 	UnityEngine.Debug.Log("---------------rr =  " + text + " - " + index);
					 enterIndexes.Add(index);
				 }
			 }
		 }

		 return enterIndexes;
	 }

	public static TextAnchor ConvertAnchor(SpriteText.Anchor_Pos anc)
	{
		switch (anc)
		{
		case SpriteText.Anchor_Pos.Upper_Center:
			return TextAnchor.UpperCenter;
		case SpriteText.Anchor_Pos.Upper_Left:
			return TextAnchor.UpperLeft;
		case SpriteText.Anchor_Pos.Upper_Right:
			return TextAnchor.UpperRight;
		case SpriteText.Anchor_Pos.Middle_Center:
			return TextAnchor.MiddleCenter;
		case SpriteText.Anchor_Pos.Middle_Left:
			return TextAnchor.MiddleLeft;
		case SpriteText.Anchor_Pos.Middle_Right:
			return TextAnchor.MiddleRight;
		case SpriteText.Anchor_Pos.Lower_Center:
			return TextAnchor.LowerCenter;
		case SpriteText.Anchor_Pos.Lower_Left:
			return TextAnchor.LowerLeft;
		case SpriteText.Anchor_Pos.Lower_Right:
			return TextAnchor.LowerRight;
		}
		// Any anchor not listed maps to MiddleCenter.
		return TextAnchor.MiddleCenter;
	}

	public static TextAlignment ConvertAlignment(SpriteText.Alignment_Type alig)
	{
		switch (alig)
		{
		case SpriteText.Alignment_Type.Center:
			return TextAlignment.Center;
		case SpriteText.Alignment_Type.Left:
			return TextAlignment.Left;
		case SpriteText.Alignment_Type.Right:
			return TextAlignment.Right;
		}
		// Any alignment not listed maps to Center.
		return TextAlignment.Center;
	}
}
