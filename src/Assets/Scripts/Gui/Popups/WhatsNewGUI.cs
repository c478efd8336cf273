/*
 * Modal "what's new" popup that fills a scroll list with one WhatsNewItemGUI row per given string
 * and closes through its OK button or the back button. Init keeps the caller's list, sets up the
 * labels and buttons, and builds the rows before registering the OK button for navigation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhatsNewGUI : GUIPopup
{
    public UIButton btn_ok = null;
    public SpriteText lbl_title = null;
    public UIScrollList scr_list = null;
    public WhatsNewItemGUI p_WhatsNewItemGUI = null;
    private List<WhatsNewItemGUI> whatsNewItemGUIs = new List<WhatsNewItemGUI>();
    private List<string> _strings = new List<string>();

    public void Init(List<string> strings)
    {
        // The field refers to the caller's list, not a copy.
        _strings = strings;

        InitLabels();
        InitButtons();
        // The coroutine's body runs at once up to its only yield, which comes after every row is
        // added, so the list is complete when Init returns.
        StartCoroutine(InitScrollList());

        BlackGUIBehind();
        InitOkButtons();
        InitBackButton(OnOk);
    }

    private void InitLabels()
    {
        btn_ok.spriteText.SetText(Localization.Localize("BUTTON_ok"));
        lbl_title.SetText(Localization.Localize("WHATSNEW_title"));
    }

    private void InitButtons()
    {
        btn_ok.SetInputDelegate(OnBtn_OK_Input);
    }

    private void InitOkButtons()
    {
        btn_ok.OnPressInput = OnOk;

        List<UIButton> okButtons = new List<UIButton> { btn_ok };

        InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 0);
    }

    private IEnumerator InitScrollList()
    {
        // Clears any rows left from earlier use before the new ones are added.
        scr_list.ClearList(true);

        int idx = 0;
        for(int i = 0; i < _strings.Count; i++)
        {
            var wnig = Instantiate(p_WhatsNewItemGUI) as WhatsNewItemGUI;
            // Only strings longer than one character get a number and advance the counter. For
            // ["Faster load", "", "Fixes"] the numbers are 1, 0 and 2, and 0 marks an unnumbered
            // row.
            if (_strings[i].Length > 1)
            {
                idx++;
                wnig.Init(idx, _strings[i]);
            } else
                wnig.Init(0, _strings[i]);
            scr_list.AddItem(wnig.GetComponent<UIListItemContainer>());
        }
        
        yield return 0;
    }

    private void OnBtn_OK_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;

                    OnOk();
                    break;
                }
        }
    }

    private void OnOk()
    {
        CGame.popupLayer.CloseWhatsNewGUI();
    }
}
