/*
 * Formats one row of text: numbered with a coloured prefix when the index is positive, otherwise
 * just indented.
 */
using UnityEngine;

public class WhatsNewItemGUI : MonoBehaviour
{
    public SpriteText lbl_text = null;

    public void Init(int index, string text)
    {
        if (index > 0)
            lbl_text.SetText("[#800000]" + index + ")   " + Smile.FONT_COLOR_BLACK + text);
        else
            lbl_text.SetText("     " + Smile.FONT_COLOR_BLACK + text);
    }

}
