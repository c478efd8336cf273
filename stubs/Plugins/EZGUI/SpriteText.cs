// Stand-in for EZGUI's SpriteText, the modified copy used by this game: it has the extra fields that the game's
// SpriteTextExtensions use, and no instance SetText/SetColor (so those extension methods are the ones called).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }
	public enum Alignment_Type { Left, Center, Right }

	public string text = "";
	public float characterSize = 1f;
	public float maxWidth;
	public float maxHeight;
	public bool multiline = true;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public Color color = Color.white;
	public Color borderColor = Color.white;
	public bool needToLocalize = true;

	[NonSerialized] public TextMesh guiText;
	public List<TextMesh> shadowTexts = new List<TextMesh>();
	public string baseText;
	public float startGUITextSize;
	public int actualLanguageId = -1;
	public int numberOfLines;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public float GetWidth(string s)
	{
		return s == null ? 0f : s.Length * characterSize;
	}
}
