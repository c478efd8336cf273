/*
 * Supplies the localized gameplay hints and hands them out one at a time in a fixed order. The
 * position in that order is kept in PlayerPrefs, so it carries over between sessions.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintSystem
{

    public static List<string> GetHints()
    {
        List<string> hints = new List<string>();
        hints.Add(Localization.Localize("HINT_1"));
        hints.Add(Localization.Localize("HINT_2"));
        hints.Add(Localization.Localize("HINT_3"));
        hints.Add(Localization.Localize("HINT_4"));
        hints.Add(Localization.Localize("HINT_5"));
        hints.Add(Localization.Localize("HINT_6"));

        return hints;
    }

    public static string GetRandomHintString()
    {
        string hint = string.Empty;
        List<string> hints = GetHints();
        if (hints.Count > 0)
        {
            // Wraps back to the first hint when the stored index has run past the list. For
            // example, index 6 with six hints gives hint 0.
            if (LastIndex >= hints.Count)
                LastIndex = 0;
            hint = hints[LastIndex];
            LastIndex++;
        }
        return hint;
    }

    /// <summary>
    /// Backed by PlayerPrefs so the rotation resumes where it stopped after a restart.
    /// </summary>
    public static int LastIndex
    {
        get { return PlayerPrefs.GetInt("z_hint_lastindex", 0); }
        set { PlayerPrefs.SetInt("z_hint_lastindex", value); }
    }
	
}
