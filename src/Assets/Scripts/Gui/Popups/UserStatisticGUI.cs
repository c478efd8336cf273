/*
 * Statistics popup that fills one label per player stat through a localized pattern, and closes on
 * OK or back.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserStatisticGUI : GUIPopup
{
	public UIButton btn_back;
	public SpriteText lbl_title;
	public SpriteText lbl_level;
	public SpriteText lbl_hiscore;
	public SpriteText lbl_distance_record;
	public SpriteText lbl_driven_distance;
	public SpriteText lbl_zombies_killed;
	public SpriteText lbl_kills_record;
	public SpriteText lbl_combo_max;
	public SpriteText lbl_days;

	public void Init()
	{
		// The stats are read once here; the labels do not change while the popup stays open.
		Player p = CGame.Instance.player;

		lbl_title.SetText(Localization.Localize("STATS_title").ToUpper());
		SetStat(lbl_level, "STATS_level", p.Level);
		SetStat(lbl_hiscore, "STATS_hiscore", p.HiScore);
		SetStat(lbl_distance_record, "STATS_distance_record", p.DistanceRecord);
		SetStat(lbl_driven_distance, "STATS_driven_distance", p.DrivenDistance);
		SetStat(lbl_zombies_killed, "STATS_zombies_killed", p.ZombiesKilled);
		SetStat(lbl_kills_record, "STATS_kills_record", p.ZombiesKilledInOneRunMax);
		SetStat(lbl_combo_max, "STATS_combo_max", p.ComboMax);
		SetStat(lbl_days, "STATS_days", p.Day);

		btn_back.spriteText.SetText(Localization.Localize("BUTTON_ok"));
		btn_back.SetInputDelegate(OnBtn_Back_Input);

		BlackGUIBehind();

		btn_back.OnPressInput = OnBack;
		InitOkButtons(new List<UIButton>{btn_back}, 0);
		InitBackButton(OnBack);
	}

	/// <summary>
	/// Each key's localized text is a format pattern whose first placeholder gets the value with
	/// thousands separators, e.g. 12345 zombies killed fills it as "12,345".
	/// </summary>
	private void SetStat(SpriteText label, string key, int value)
	{
		label.SetText(string.Format(Localization.Localize(key), Util.FormatCash(value)));
	}

	private void OnBtn_Back_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnBack();
	}

	private void OnBack()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseUserStatisticGUI();
	}
}
