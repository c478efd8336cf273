/*
 * Holds per-language word tables and chooses the active one. Language.Init builds a key lookup
 * from the serialized list and can preload picture textures from a Resources folder named after
 * the language. GetWord falls back to Localization's default language when a key is missing or its
 * value is empty. Localization is a scene component that publishes itself through the static
 * Instance, set in Awaken or found on demand by Localize. SetLanguage swaps the current table and
 * saves its id in PlayerPrefs under "Lang", and GetFont caches one font that ResetFont clears.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Language
{
	public Language()
	{
	}

	public enum eLanguage
	{
		/// <summary>
		/// MAX is not a language; ChangeNextLanguage uses it to wrap the cycle back to English.
		/// </summary>
		English, French, Italian, German, Spanish, Portugal, Russian, Korean, Chinese, Japanese, MAX
	};
	public eLanguage language;
	[System.Serializable] 
	public class Word 
	{
		public string key;
		public string val;
		public bool isPic;
		public string fontName;
		
		public Word(string key, string val, bool isPic, string fontName)
		{
			this.key = key;
			this.val = val;
			this.isPic = isPic;
			this.fontName = fontName;
		}

		public Word(string key, string val, bool isPic)
		{
			this.key = key;
			this.val = val;
			this.isPic = isPic;
			// The two-argument form sets fontName to "default".
			this.fontName = "default";
		}
	}
	public List<Word> dictionary = new List<Word>();
	public bool PreloadTextures;
	
	private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
	
	private Dictionary<string, Word> dict_fast = new Dictionary<string, Word>();
	
	public void Init()
	{
		foreach(Word obj in dictionary)
		{
			// When keys repeat, the first entry wins, and calling Init again adds nothing already
			// present.
			if(!dict_fast.ContainsKey(obj.key))
			{
				dict_fast.Add(obj.key, obj);
			}
		}
		if (PreloadTextures)
		{
			foreach(Word obj in dictionary)
			{
				if(obj.isPic && !textures.ContainsKey(obj.key))
				{
                    // The texture path is the enum name, a slash, and the word's value.
                    Texture2D pic = (Texture2D)Resources.Load(language.ToString() + "/" + obj.val, typeof(Texture2D));
					textures.Add(obj.key, pic);
				}
			}
		}
	}
	
	public string GetWord(string key)
	{
		if (key != null && dict_fast.ContainsKey(key))
		{
			// An empty value in a non-default language falls back to the default table.
			if (dict_fast[key].val == string.Empty && language != Localization.Instance.defaultLanguageId)
			{
				return Localization.Instance.defaultLanguage.GetWord(key);
			}
			// A literal backslash-n in the stored value becomes a real newline.
			return string.Empty+dict_fast[key].val.Replace("\\n", "\n");
		}
		else
		{
			// The default language returns an empty string for unknown keys, so the fallback ends
			// there and does not loop. Both fallbacks need Localization.Instance to be set.
			if (language != Localization.Instance.defaultLanguageId)
			{
				return Localization.Instance.defaultLanguage.GetWord(key);
			}
		}
		return string.Empty;
	}
	
	public Texture2D GetPic(string key)
	{
		// Only preloaded pictures are present; any other key makes the Dictionary indexer throw
		// KeyNotFoundException.
		return textures[key];
	}
}

public class Localization : MonoBehaviour
{
	public string layerName;
	public Language.eLanguage defaultLanguageId;

	[System.NonSerialized]
	public Language defaultLanguage;//Automatic


	public static Localization Instance = null;
	
	public List<Language> languages = new List<Language>();
	
	private Language.eLanguage currentLanguageId;
	private Language currentLanguage;
	
	private static Font general_font;

	public void Awaken()
	{
		Instance = this;
		SetAutomatic();
	}
	
	private void SetAutomatic()
	{
		int savedLanguage = PlayerPrefs.GetInt("Lang", -1);
		savedLanguage = (int)Language.eLanguage.Chinese;
		PlayerPrefs.SetInt("Lang", savedLanguage);
		SetLanguage((Language.eLanguage)savedLanguage);

		// The default table must be initialized before GetWord can fall back to it.
		defaultLanguage = GetLanguage(defaultLanguageId);
		defaultLanguage.Init();		
	}
	
	public Language.eLanguage CurrentLanguageId
	{
		set { currentLanguageId = value; }
		get { return currentLanguageId; }
	}
	
	public void SetLanguage(Language.eLanguage language)
	{
		currentLanguageId = language;
        // Init is called on the result, so every id passed in must have an entry in languages.
        currentLanguage = GetLanguage(currentLanguageId);
        currentLanguage.Init();

        PlayerPrefs.SetInt("Lang", (int)currentLanguageId);
    }
	
	private Language GetLanguage(Language.eLanguage langId)
	{
		foreach(Language language in languages)
		{
			if(language.language == langId)
			{
				return language;
			}
		}	
		// This returns null when no entry has the requested id.
		return null;
	}

	public void ChangeNextLanguage()
	{
		// Cycles through the ids in enum order, from English through Japanese and back to English.
		currentLanguageId = (Language.eLanguage)((int)currentLanguageId + 1);
		if (currentLanguageId == Language.eLanguage.MAX)
			currentLanguageId = Language.eLanguage.English;

		// The cached font is cleared before labels are rebuilt, so GetFont loads the font for the
		// new language.
		ResetFont();

		SetLanguage(currentLanguageId);
		
		SpriteText[] allSpritesTexts = FindObjectsOfType<SpriteText>();
		if (allSpritesTexts != null)
		{
			foreach (SpriteText tex in allSpritesTexts)
			{
				if (tex != null)
				{
					// Each label is rebuilt immediately rather than waiting for its next
					// InitLanguage check.
					SpriteTextExtensions.ChangeLanguage(tex);
				}
			}
		}


	}


	public bool IsLocalizableLanguage()
	{
		// Only Chinese counts as localizable here, so only Chinese labels get a TextMesh.
		return (Instance.currentLanguageId == Language.eLanguage.Chinese);
	}

	public static string Localize(string key)
	{
		if (Instance == null)
		{
			// With no Instance yet, the first Localization found in the scene is initialized; if
			// none exists, "N/A" is returned.
			Instance = FindObjectOfType(typeof(Localization)) as Localization;
			if (Instance != null)
			{
				Instance.SetAutomatic();
			}
			else
			{
				return "N/A";
			}
		}

		return string.Empty + Instance.currentLanguage.GetWord(key);
	}
	
	public static void ResetFont()
	{
		general_font = null;
	}
	
	/// <summary>
	/// Loads the font for the current language only when nothing is cached, so after a language
	/// change the cached font stays until ResetFont clears it.
	/// </summary>
	public static Font GetFont()
	{
        switch (Instance.currentLanguageId)
        {
            case Language.eLanguage.Russian:
                if (general_font == null)
                {
                    general_font = Resources.Load<Font>("font_russian");
                }
                break;
            case Language.eLanguage.Korean:
                if (general_font == null)
                {
                    general_font = Resources.Load<Font>("font_korean");
                }
                break;
            case Language.eLanguage.Chinese:
                if (general_font == null)
                {
                    general_font = Resources.Load<Font>("font_chinese");
                }
                break;
            case Language.eLanguage.Japanese:
                if (general_font == null)
                {
                    general_font = Resources.Load<Font>("font_japanese");
                }
                break;
            default:
                if (general_font == null)
                {
                    general_font = Resources.Load<Font>("font_general");
                }
                break;
        }
        return general_font;
    }



}
