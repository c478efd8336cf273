/*
 * In-game tutorial popup that marks its tutorial as seen on the player, shows its title and text,
 * and freezes the game until OK or back is pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialGUI : GUIPopup
{
	public UIButton btn_ok;
	public SpriteText lbl_title;
	public SpriteText lbl_text;

	// the run stands still while the tutorial is read; it is shown once
	public void Init(Tutorial.eIngameID index, string title, string text)
	{
		// The flag is set as soon as the popup opens, so the tutorial counts as seen even before
		// it is dismissed.
		switch (index)
		{
			case Tutorial.eIngameID.crash: CGame.Instance.player.IngameTutorialCrash = true; break;
			case Tutorial.eIngameID.combo: CGame.Instance.player.IngameTutorialCombo = true; break;
			case Tutorial.eIngameID.beast: CGame.Instance.player.IngameTutorialBeastMode = true; break;
		}

		lbl_title.SetText(title.ToUpper());
		lbl_text.SetText(text);
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_ok"));
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);

		BlackGUIBehind();

		btn_ok.OnPressInput = OnOk;
		InitOkButtons(new List<UIButton>{btn_ok}, 0);
		InitBackButton(OnOk);

		Time.timeScale = 0;
	}

	private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnOk();
	}

	private void OnOk()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		// Sets the time scale to 1, whatever it was before Init set it to 0.
		Time.timeScale = 1;
		CGame.popupLayer.CloseTutorialGUI();
	}
}
