/*
 * Drives a three-row mission panel backed by Missions.currentMissions. Init wires and hides the
 * skip buttons, fills each row from the missions' lastProgress, saves, then reveals the rows one
 * by one. InitMissionInfos also starts AnimateMissionProgress on CGame.Instance without waiting
 * for it. That coroutine moves each row from lastProgress to progress in turn, commits the run
 * unless _dontLevelup is set, and shows skip buttons for unfinished missions. When every mission
 * is complete it runs the level-up, loads the next level's missions and shows unlock popups.
 * isAllAnimationsCompleted is the flag outside code can poll, and the skip buttons spend cash and
 * redraw the rows through the same path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionInfoGUI:MonoBehaviour {
	/// <summary>
	/// Widgets for row 1, bound to currentMissions[0]; rows 2 and 3 repeat this set for indices 1
	/// and 2.
	/// </summary>
	public GameObject go_mission_comp_1;
	public UIProgressBar pb_mission_1;
	public SpriteText lbl_mission_1_info;
	public SpriteText lbl_mission_1_remaining;
	public UIButton btn_buy_mission_1;
	public SpriteText lbl_mission_1_skipvalue;
	public SpriteText lbl_mission_1_completed;


	public GameObject go_mission_comp_2;
	public UIProgressBar pb_mission_2;
	public SpriteText lbl_mission_2_info;
	public SpriteText lbl_mission_2_remaining;
	public UIButton btn_buy_mission_2;
	public SpriteText lbl_mission_2_skipvalue;
	public SpriteText lbl_mission_2_completed;

	public GameObject go_mission_comp_3;
	public UIProgressBar pb_mission_3;
	public SpriteText lbl_mission_3_info;
	public SpriteText lbl_mission_3_remaining;
	public UIButton btn_buy_mission_3;
	public SpriteText lbl_mission_3_skipvalue;
	public SpriteText lbl_mission_3_completed;

	/// <summary>
	/// Set by Init; when true the reveal delay becomes zero and InitMissionInfos picks a zero
	/// animation time.
	/// </summary>
	private bool _forceShow = false;
	/// <summary>
	/// When true, progress is never committed through SetLastProgress/EndRun and the level-up
	/// sequence never runs.
	/// </summary>
	private bool _dontLevelup = false;
	/// <summary>
	/// Cleared only by Init; set true once the rows reach their final state, or at once when there
	/// are no missions.
	/// </summary>
	public bool isAllAnimationsCompleted = false;
	/// <summary>
	/// Delay between row reveals; forceShow sets it to 0 and nothing restores it for later Init
	/// calls on this instance.
	/// </summary>
	float _showAnimSpeed = 0.065f;

	public IEnumerator Init(bool forceShow, bool dontLevelup) {

		isAllAnimationsCompleted = false;
		_forceShow = forceShow;
		if (_forceShow) {
			_showAnimSpeed = 0f;
		}
		_dontLevelup = dontLevelup;
		InitButtons();
		InitLabels();
		// Passing false keeps the 0.75 s animation unless forceShow is set; the progress coroutine
		// runs alongside the reveal below, and its 1 s opening wait is longer than the 0.195 s
		// total stagger.
		InitMissionInfos(false);

		// Saves mission state before the progress animation commits anything.
		Missions.SaveMissions();



		// Hosted on CGame.Instance, so it runs on that object rather than this component; Init
		// finishes once the rows are shown, not when the progress animation ends.
		yield return CGame.Instance.StartCoroutine(PlayShowAnim());
	}

	/// <summary>
	/// Hides all rows, then reveals them in order with one wait before each and plays the menu
	/// layer's two result effects per row.
	/// </summary>
	IEnumerator PlayShowAnim() {
		go_mission_comp_1.SetActive(false);
		go_mission_comp_2.SetActive(false);
		go_mission_comp_3.SetActive(false);

		yield return new WaitForSeconds(_showAnimSpeed);

		go_mission_comp_1.SetActive(true);
		CGame.menuLayer.PlayResultsRemeges();
		CGame.menuLayer.PlayResults1Remeges();

		yield return new WaitForSeconds(_showAnimSpeed);

		go_mission_comp_2.SetActive(true);
		CGame.menuLayer.PlayResultsRemeges();
		CGame.menuLayer.PlayResults1Remeges();

		yield return new WaitForSeconds(_showAnimSpeed);

		go_mission_comp_3.SetActive(true);
		CGame.menuLayer.PlayResultsRemeges();
		CGame.menuLayer.PlayResults1Remeges();
	}

	/// <summary>
	/// Buttons start hidden; AnimateMissionProgress shows only those whose mission is still
	/// incomplete, after progress has been applied.
	/// </summary>
	void InitButtons() {

		btn_buy_mission_1.SetInputDelegate(OnBtn_BuyMission1_Input);
		btn_buy_mission_2.SetInputDelegate(OnBtn_BuyMission2_Input);
		btn_buy_mission_3.SetInputDelegate(OnBtn_BuyMission3_Input);

		btn_buy_mission_1.gameObject.SetActive(false);
		btn_buy_mission_2.gameObject.SetActive(false);
		btn_buy_mission_3.gameObject.SetActive(false);

		btn_buy_mission_1.OnPressInput = OnSkip1;
		btn_buy_mission_2.OnPressInput = OnSkip2;
		btn_buy_mission_3.OnPressInput = OnSkip3;
	}

	/// <summary>
	/// The completed text set here is overwritten with the yellow prefix when there are no
	/// missions.
	/// </summary>
	void InitLabels() {
		lbl_mission_1_info.maxHeight = 50f;
		lbl_mission_2_info.maxHeight = 50f;
		lbl_mission_3_info.maxHeight = 50f;

		lbl_mission_1_completed.SetText(Localization.Localize("MISSIONINFO_completed"));
		lbl_mission_2_completed.SetText(Localization.Localize("MISSIONINFO_completed"));
		lbl_mission_3_completed.SetText(Localization.Localize("MISSIONINFO_completed"));

	}

	/// <summary>
	/// Draws each row at lastProgress, the starting point of the animation; skip = true makes the
	/// animation instant. Called from Init, after a level-up and after a purchased skip.
	/// </summary>
	void InitMissionInfos(bool skip) {
		// No list, an empty list or a null first entry shows the all-completed text in every row
		// with full bars, sets the flag and starts no animation; past this check, indices 1 and 2
		// are read directly.
		if(Missions.currentMissions==null || Missions.currentMissions.Count==0 || Missions.currentMissions[0] == null) {
			lbl_mission_1_remaining.gameObject.SetActive(false);
			lbl_mission_1_completed.gameObject.SetActive(true);
			lbl_mission_1_info.gameObject.SetActive(true);
			lbl_mission_1_info.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("MISSION_all_completed"));
			lbl_mission_1_completed.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("MISSIONINFO_completed"));
			pb_mission_1.Value = 1f;

			lbl_mission_2_remaining.gameObject.SetActive(false);
			lbl_mission_2_completed.gameObject.SetActive(true);
			lbl_mission_2_info.gameObject.SetActive(true);
			lbl_mission_2_info.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("MISSION_all_completed"));
			lbl_mission_2_completed.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("MISSIONINFO_completed"));
			pb_mission_2.Value = 1f;

			lbl_mission_3_remaining.gameObject.SetActive(false);
			lbl_mission_3_completed.gameObject.SetActive(true);
			lbl_mission_3_info.gameObject.SetActive(true);
			lbl_mission_3_info.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("MISSION_all_completed"));
			lbl_mission_3_completed.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("MISSIONINFO_completed"));
			pb_mission_3.Value = 1f;

			isAllAnimationsCompleted = true;
			CGame.menuLayer.RefreshResults1OkButtons();
			CGame.menuLayer.RefreshStartGameModeGUIOkButtons();
			return;
		}
		// Compares lastProgress rather than calling IsCompleted, so the row shows its state from
		// before this run.
		bool completed = Missions.currentMissions[0].lastProgress >= Missions.currentMissions[0].goal;

		lbl_mission_1_info.SetText(Missions.currentMissions[0].info);

		// Size follows text length: under 35 characters gives 34, 35 to 41 gives 31, and 42 or
		// more gives 27; a 40-character text gets 31.
		if (lbl_mission_1_info.GetText().Length < 35){
			lbl_mission_1_info.SetCharacterSize(34f);
		} else if (lbl_mission_1_info.GetText().Length < 42){
			lbl_mission_1_info.SetCharacterSize(31f);
		} else{
			lbl_mission_1_info.SetCharacterSize(27f);
		}

		// The MISSION_to_go template receives goal minus lastProgress, formatted by
		// Util.FormatCash.
		lbl_mission_1_remaining.SetText(
			string.Format(Localization.Localize("MISSION_to_go"),
				Util.FormatCash(Missions.currentMissions[0].goal - Missions.currentMissions[0].lastProgress))
		);
		pb_mission_1.Value = Missions.currentMissions[0].lastProgress / Missions.currentMissions[0].goal;
		// The skip cost label carries the yellow colour prefix.
		lbl_mission_1_skipvalue.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + Util.FormatCash(Missions.currentMissions[0].skipValue));

		lbl_mission_1_info.gameObject.SetActive(true);
		lbl_mission_1_remaining.gameObject.SetActive(!completed);
		lbl_mission_1_completed.gameObject.SetActive(completed);


		completed = Missions.currentMissions[1].lastProgress >= Missions.currentMissions[1].goal;
		lbl_mission_2_info.SetText(Missions.currentMissions[1].info);

		if (lbl_mission_2_info.GetText().Length < 35) {
			lbl_mission_2_info.SetCharacterSize(34f);
		} else if (lbl_mission_2_info.GetText().Length < 42){
			lbl_mission_2_info.SetCharacterSize(31f);
		} else {
			lbl_mission_2_info.SetCharacterSize(27f);
		}

		lbl_mission_2_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[1].goal - Missions.currentMissions[1].lastProgress)));
		pb_mission_2.Value = Missions.currentMissions[1].lastProgress / Missions.currentMissions[1].goal;
		lbl_mission_2_skipvalue.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + Util.FormatCash(Missions.currentMissions[1].skipValue));

		lbl_mission_2_info.gameObject.SetActive(true);
		lbl_mission_2_remaining.gameObject.SetActive(!completed);
		lbl_mission_2_completed.gameObject.SetActive(completed);


		completed = Missions.currentMissions[2].lastProgress >= Missions.currentMissions[2].goal;
		lbl_mission_3_info.SetText(Missions.currentMissions[2].info);

		if (lbl_mission_3_info.GetText().Length < 35) {
			lbl_mission_3_info.SetCharacterSize(34f);
		} else if (lbl_mission_3_info.GetText().Length < 42){
			lbl_mission_3_info.SetCharacterSize(31f);
		} else {
			lbl_mission_3_info.SetCharacterSize(27f);
		}

		lbl_mission_3_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[2].goal - Missions.currentMissions[2].lastProgress)));
		pb_mission_3.Value = Missions.currentMissions[2].lastProgress / Missions.currentMissions[2].goal;
		lbl_mission_3_skipvalue.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + Util.FormatCash(Missions.currentMissions[2].skipValue));

		lbl_mission_3_info.gameObject.SetActive(true);
		lbl_mission_3_remaining.gameObject.SetActive(!completed);
		lbl_mission_3_completed.gameObject.SetActive(completed);

	
		// Animation time is 0 for forceShow or skip, otherwise 0.75 s per row; the OK buttons
		// below refresh without waiting for it.
		CGame.Instance.StartCoroutine(AnimateMissionProgress(_forceShow || skip ? 0f : 0.75f));
		CGame.menuLayer.RefreshResults1OkButtons();
		CGame.menuLayer.RefreshStartGameModeGUIOkButtons();
	}

	/// <summary>
	/// Moves the rows from lastProgress to progress, commits the run unless _dontLevelup is set,
	/// updates the skip buttons and handles level-up when all missions are complete.
	/// </summary>
	IEnumerator AnimateMissionProgress(float animTime) {


		// Only animated runs wait 1 s before starting.
		if(animTime != 0f) {
			yield return new WaitForSeconds(1f);
		}

		float elapsedTime = 0f;

		// progress holds the displayed value per row; wasChange becomes true if any mission moved
		// during the run.
		float[] progress = {0,0,0};
		bool wasChange = false;
		for (int i = 0; i < 3; i++) {
			progress[i] = Missions.currentMissions[i].lastProgress;
			if(Missions.currentMissions != null && Missions.currentMissions[i].lastProgress != Missions.currentMissions[i].progress) {
				wasChange = true;
			}
		}

		// Nothing moved: commit, save and set the buttons without animating, then run the same
		// level-up sequence as the animated path.
		if (!wasChange) {
			isAllAnimationsCompleted = true;
			if (!_dontLevelup) {
				Missions.SetLastProgress();
				Missions.EndRun();
				Missions.SaveMissions();
			}

			btn_buy_mission_1.gameObject.SetActive(!Missions.currentMissions[0].IsCompleted());
			btn_buy_mission_2.gameObject.SetActive(!Missions.currentMissions[1].IsCompleted());
			btn_buy_mission_3.gameObject.SetActive(!Missions.currentMissions[2].IsCompleted());

			// Waits for the level-up popup, refills energy, raises the level and loads that
			// level's missions. It redraws the rows instantly, which starts another pass of this
			// coroutine with zero time, and shows unlock popups unless the unlock-all purchase is
			// owned.
			if (Missions.IsAllCompleted() && !_dontLevelup) {
				yield return CGame.Instance.StartCoroutine(CGame.popupLayer.ShowLevelUpGUI());
				CGame.Instance.player.FullRechargeEnergy();
				CGame.Instance.player.Level += 1;
				CGame.menuLayer.ReInitStartGameModeGUI();
				Missions.InitMissionsForLevel(CGame.Instance.player.Level);
				InitMissionInfos(true);
				Gamelogic.Instance.gameMode.vehicle.UpdateAvailableWeapons();

				if(!CGame.Instance.player.Has_IAP_UnlockedAllItem) {
					yield return CGame.Instance.StartCoroutine(ShowUnlockedItems(CGame.Instance.player.Level));
				}
			} 

			yield break;
		}
		bool completed = false;
		// Rows animate one after another, each for animTime; with a zero time the code falls
		// through to the final snap below.
		if(animTime > 0f) {
			bool isMissionCompletedSfxPlayed = false;
			while(elapsedTime <= animTime) {
			
				if(lbl_mission_1_completed.gameObject.activeSelf) {
					// Pulse factor 1 - |t - T/2| / (T/2) rises from 0 to 1 and back. With T =
					// 0.75, t = 0.375 gives scale 1.2 and t = 0 gives 1.0. This applies only when
					// the label was already shown from lastProgress.
					lbl_mission_1_completed.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one*1.2f, 1f-Mathf.Abs(elapsedTime-animTime/2f)/(animTime/2f));
				}
				// Mathf.Lerp clamps t to 0..1, so a frame whose elapsed time overshoots still
				// lands exactly on progress.
				progress[0] = Mathf.Lerp(Missions.currentMissions[0].lastProgress, Missions.currentMissions[0].progress, elapsedTime/animTime);
				// Distance-type missions show the fractional remainder; other types truncate to
				// int first, so 12.7 shows as 12.
				lbl_mission_1_remaining.SetText(
					string.Format(Localization.Localize("MISSION_to_go"), 
					(Missions.currentMissions[0].type == Missions.eMissionType.ReachDistance || Missions.currentMissions[0].type == Missions.eMissionType.DontHitRoadObjectForXKMeters) ? Util.FormatCash(Missions.currentMissions[0].goal - progress[0]) : Util.FormatCash((int)(Missions.currentMissions[0].goal - progress[0])))
				);
				// progress[0] is a float, so 300 of a 1000 goal gives a bar value of 0.3.
				pb_mission_1.Value = progress[0] / Missions.currentMissions[0].goal;
				elapsedTime += Time.deltaTime;

				// The flag is set after the first frame, so this check can pass only once per row:
				// the mission is complete now, moved this run, and not all missions are complete.
				if(!Missions.IsAllCompleted() && !isMissionCompletedSfxPlayed && Missions.currentMissions[0].IsCompleted() && Missions.currentMissions[0].lastProgress != Missions.currentMissions[0].progress) {
					SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Mission_Completed, false);
				}
				isMissionCompletedSfxPlayed = true;
				if(!_forceShow) {
					// Yields one frame so the bar advances with Time.deltaTime.
					yield return 0;
				}
			}

			// Snaps to the exact final value, since the last lerp frame can stop short of it.
			lbl_mission_1_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[0].goal - Missions.currentMissions[0].progress)));
			pb_mission_1.Value = Missions.currentMissions[0].progress / Missions.currentMissions[0].goal;

			completed = Missions.currentMissions[0].IsCompleted();
			lbl_mission_1_info.gameObject.SetActive(true);
			lbl_mission_1_remaining.gameObject.SetActive(!completed);
			lbl_mission_1_completed.gameObject.SetActive(completed);

			// Resets the timer so row 2 starts its own full animTime after row 1 ends.
			elapsedTime = 0f;

			isMissionCompletedSfxPlayed = false;
			while(elapsedTime <= animTime) {
			
				if(lbl_mission_2_completed.gameObject.activeSelf) {
					lbl_mission_2_completed.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one*1.2f, 1f-Mathf.Abs(elapsedTime-animTime/2f)/(animTime/2f));
				}
				progress[1] = Mathf.Lerp(Missions.currentMissions[1].lastProgress, Missions.currentMissions[1].progress, elapsedTime/animTime);
				lbl_mission_2_remaining.SetText(
					string.Format(Localization.Localize("MISSION_to_go"), 
						(Missions.currentMissions[1].type == Missions.eMissionType.ReachDistance || Missions.currentMissions[1].type == Missions.eMissionType.DontHitRoadObjectForXKMeters) ? Util.FormatCash(Missions.currentMissions[1].goal - progress[1]) : Util.FormatCash((int)(Missions.currentMissions[1].goal - progress[1])))
					);
				pb_mission_2.Value = progress[1] / Missions.currentMissions[1].goal;
				elapsedTime += Time.deltaTime;

				if(!Missions.IsAllCompleted() && !isMissionCompletedSfxPlayed && Missions.currentMissions[1].IsCompleted() && Missions.currentMissions[1].lastProgress != Missions.currentMissions[1].progress) {
					SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Mission_Completed, false);
				}
				isMissionCompletedSfxPlayed = true;
				if(!_forceShow) {
					yield return 0;
				}
			}

			// Final values for row 2, as for row 1.
			lbl_mission_2_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[1].goal - Missions.currentMissions[1].progress)));
			pb_mission_2.Value = Missions.currentMissions[1].progress / Missions.currentMissions[1].goal;

			completed = Missions.currentMissions[1].IsCompleted();
			lbl_mission_2_info.gameObject.SetActive(true);
			lbl_mission_2_remaining.gameObject.SetActive(!completed);
			lbl_mission_2_completed.gameObject.SetActive(completed);

			// Timer reset for row 3.
			elapsedTime = 0f;

			isMissionCompletedSfxPlayed = false;
			while(elapsedTime <= animTime) {
			
				if(lbl_mission_3_completed.gameObject.activeSelf) {
					lbl_mission_3_completed.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one*1.2f, 1f-Mathf.Abs(elapsedTime-animTime/2f)/(animTime/2f));
				}
				progress[2] = Mathf.Lerp(Missions.currentMissions[2].lastProgress, Missions.currentMissions[2].progress, elapsedTime/animTime);
				lbl_mission_3_remaining.SetText(
					string.Format(Localization.Localize("MISSION_to_go"), 
						(Missions.currentMissions[2].type == Missions.eMissionType.ReachDistance || Missions.currentMissions[2].type == Missions.eMissionType.DontHitRoadObjectForXKMeters) ? Util.FormatCash(Missions.currentMissions[2].goal - progress[2]) : Util.FormatCash((int)(Missions.currentMissions[2].goal - progress[2])))
					);
				pb_mission_3.Value = progress[2] / Missions.currentMissions[2].goal;

				elapsedTime += Time.deltaTime;
				if(!Missions.IsAllCompleted() && !isMissionCompletedSfxPlayed && Missions.currentMissions[2].IsCompleted() && Missions.currentMissions[2].lastProgress != Missions.currentMissions[2].progress) {
					SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Mission_Completed, false);
				}
				isMissionCompletedSfxPlayed = true;
				if(!_forceShow) {
					yield return 0;
				}
			}
			// Final values for row 3.
			lbl_mission_3_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[2].goal - Missions.currentMissions[2].progress)));
			pb_mission_3.Value = Missions.currentMissions[2].progress / Missions.currentMissions[2].goal;

			completed = Missions.currentMissions[2].IsCompleted();
			lbl_mission_3_info.gameObject.SetActive(true);
			lbl_mission_3_remaining.gameObject.SetActive(!completed);
			lbl_mission_3_completed.gameObject.SetActive(completed);
		}

		// Final snap for all rows; the zero-time path reaches only this point, so it must set the
		// bars and labels itself.
		lbl_mission_1_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[0].goal - Missions.currentMissions[0].progress)));
		pb_mission_1.Value = Missions.currentMissions[0].progress / Missions.currentMissions[0].goal;

		lbl_mission_2_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[1].goal - Missions.currentMissions[1].progress)));
		pb_mission_2.Value = Missions.currentMissions[1].progress / Missions.currentMissions[1].goal;

		lbl_mission_3_remaining.SetText(string.Format(Localization.Localize("MISSION_to_go"), Util.FormatCash(Missions.currentMissions[2].goal - Missions.currentMissions[2].progress)));
		pb_mission_3.Value = Missions.currentMissions[2].progress / Missions.currentMissions[2].goal;


		completed = Missions.currentMissions[0].IsCompleted();
		lbl_mission_1_info.gameObject.SetActive(true);
		lbl_mission_1_remaining.gameObject.SetActive(!completed);
		lbl_mission_1_completed.gameObject.SetActive(completed);

		completed = Missions.currentMissions[1].IsCompleted();
		lbl_mission_2_info.gameObject.SetActive(true);
		lbl_mission_2_remaining.gameObject.SetActive(!completed);
		lbl_mission_2_completed.gameObject.SetActive(completed);

		completed = Missions.currentMissions[2].IsCompleted();
		lbl_mission_3_info.gameObject.SetActive(true);
		lbl_mission_3_remaining.gameObject.SetActive(!completed);
		lbl_mission_3_completed.gameObject.SetActive(completed);

		// Commits the run, SetLastProgress then EndRun, only when level-up is allowed.
		if (!_dontLevelup) {
			Missions.SetLastProgress();
			Missions.EndRun();
		}
		// Skip buttons appear only for missions that are still incomplete.
		btn_buy_mission_1.gameObject.SetActive(!Missions.currentMissions[0].IsCompleted());
		btn_buy_mission_2.gameObject.SetActive(!Missions.currentMissions[1].IsCompleted());
		btn_buy_mission_3.gameObject.SetActive(!Missions.currentMissions[2].IsCompleted());

		// Same level-up sequence as the no-change branch above.
		if (Missions.IsAllCompleted() && !_dontLevelup) {
			yield return CGame.Instance.StartCoroutine(CGame.popupLayer.ShowLevelUpGUI());
			CGame.Instance.player.FullRechargeEnergy();
			CGame.Instance.player.Level += 1;
			CGame.menuLayer.ReInitStartGameModeGUI();
			Missions.InitMissionsForLevel(CGame.Instance.player.Level);
			InitMissionInfos(true);
			Gamelogic.Instance.gameMode.vehicle.UpdateAvailableWeapons();

			if(!CGame.Instance.player.Has_IAP_UnlockedAllItem) {
				yield return CGame.Instance.StartCoroutine(ShowUnlockedItems(CGame.Instance.player.Level));
			}
		} 

		// After a level-up the list can be null; InitMissionInfos has already shown the
		// all-completed rows, so saving and button updates are skipped.
		if(Missions.currentMissions==null) {
			isAllAnimationsCompleted = true;
			yield break;
		}

		// Saves after the commit and any level-up, then re-evaluates the buttons against the
		// current missions.
		Missions.SaveMissions();
		btn_buy_mission_1.gameObject.SetActive(!Missions.currentMissions[0].IsCompleted());
		btn_buy_mission_2.gameObject.SetActive(!Missions.currentMissions[1].IsCompleted());
		btn_buy_mission_3.gameObject.SetActive(!Missions.currentMissions[2].IsCompleted());
		isAllAnimationsCompleted = true;
	}

	/// <summary>
	/// Buttons hidden here return only when AnimateMissionProgress runs again, for example after a
	/// skip.
	/// </summary>
	public void HideSkipButtons() {
		btn_buy_mission_1.gameObject.SetActive(false);
		btn_buy_mission_2.gameObject.SetActive(false);
		btn_buy_mission_3.gameObject.SetActive(false);
	}

	#region Unlock items
	/// <summary>
	/// For each vehicle, weapon and perk whose unlock level equals newLevel, opens one popup and
	/// polls every 0.2 s until info and unlock popups are closed. Owned vehicles and weapons are
	/// skipped; perks are not checked for ownership.
	/// </summary>
	IEnumerator ShowUnlockedItems(int newLevel) {
		foreach (Vehicle.VehicleParams vhc in Vehicle.vehicleParams.Values) {
			if (vhc.unlockLevel == newLevel && !CGame.Instance.player.HasVehicle(vhc.ID)) {
				CGame.popupLayer.ShowUnlockPopupGUI(Localization.Localize("UNLOCKPOPUP_vehicle_title"), vhc.ID, Weapon.eWeaponID.None, PerkItem.eID.none);
				while (CGame.popupLayer.HasActiveInfoPopup() || CGame.popupLayer.HasActiveUnlockPopupGUI()) {
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
		foreach (Weapon.WeaponParams weapon in Weapon.weaponParams.Values) {
			if (weapon.unlockLevel == newLevel && !CGame.Instance.player.ownedWeapons.ContainsKey(weapon.ID)) {
				CGame.popupLayer.ShowUnlockPopupGUI(Localization.Localize("UNLOCKPOPUP_weapon_title"), Vehicle.eVehicleID.None, weapon.ID, PerkItem.eID.none);
				while (CGame.popupLayer.HasActiveInfoPopup() || CGame.popupLayer.HasActiveUnlockPopupGUI()) {
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
		foreach (PerkItem perk in PerkItem.PerkItems) {
			if (perk.RequiredLevel == newLevel) {
				CGame.popupLayer.ShowUnlockPopupGUI(Localization.Localize("UNLOCKPOPUP_perk_title"), Vehicle.eVehicleID.None, Weapon.eWeaponID.None, perk.ID);
				while (CGame.popupLayer.HasActiveInfoPopup() || CGame.popupLayer.HasActiveUnlockPopupGUI()) {
					yield return new WaitForSeconds(0.2f);
				}
			}
		}
	}
	#endregion

	#region Button delegates
	/// <summary>
	/// Both release and tap trigger the skip.
	/// </summary>
	void OnBtn_BuyMission1_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				OnSkip1();
				break;
		}
	}
	void OnSkip1() {
		SoundManager.Instance.PlayMenuButtonSound();
		SkipMission(0);
		return;
	}
	void OnBtn_BuyMission2_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				OnSkip2();
				break;
		}
	}
	void OnSkip2() {
		SoundManager.Instance.PlayMenuButtonSound();
		SkipMission(1);
		return;
	}
	void OnBtn_BuyMission3_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:
				OnSkip3();
				break;
		}
	}
	void OnSkip3() {
		SoundManager.Instance.PlayMenuButtonSound();
		SkipMission(2);
		return;
	}

	/// <summary>
	/// Cash equal to the cost is enough: with 500 cash and a cost of 200, the mission is skipped
	/// and 300 remains. Otherwise the not-enough-money popup opens. On success it saves and redraws
	/// instantly, which starts AnimateMissionProgress and can lead to commit and level-up.
	/// </summary>
	void SkipMission(int index) {
		if (Missions.currentMissions[index].skipValue <= CGame.Instance.player.Cash) {
			Missions.currentMissions[index].Skip();
			CGame.Instance.player.Cash -= Missions.currentMissions[index].skipValue;
			if(!Missions.IsAllCompleted()) {
				SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Mission_Completed, false);
			}
			Missions.SaveMissions();
			InitMissionInfos(true);
		} else {
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
		}
	}
	#endregion
}
