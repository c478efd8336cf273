/*
 * Drives the in-game HUD: score, distance, armor, fuel, combo, nitro, ammo, mission-completed
 * banners and the revive offer shown after death. The game calls the Set* methods each frame or on
 * events, and each one redraws its widget only when the value changed since the last call. Init
 * must run first: it wires buttons, clears labels, creates the mission queue and starts the
 * mission coroutine before subscribing to mission completions. Update counts down the combo and
 * plus-score timers. SetEndGame starts ShowRevive, which offers a paid refuel or a repair until a
 * 3-second countdown expires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUD : GUIMenu
{
    #region members
    public GameObject go_top_comps;
    public GameObject go_bottom_comps;
    public GameObject go_left_comps;
    public GameObject go_right_comps;

    public PackedSprite ps_pause_comp;

    public UIButton btn_pause;
    public UIButton btn_ammo_3;

    public SpriteText lbl_ammo_3;

    public PackedSprite ps_fuelbar;
    public PackedSprite ps_fuelArrow;

    public UIProgressBar pb_combo;
    public GameObject go_comboRank;

    public SpriteText lbl_armor_value;
    public SpriteText lbl_plusscore;
    public SpriteText lbl_plusscore_anim;
    public SpriteText lbl_score;
    public Transform ps_score;
    public SpriteText lbl_distance;
    public SpriteText lbl_combo_val;
    public UIProgressBar pb_nitro;
    public ParticleSystem fx_nitro;

    public GameObject go_speed_comp;
    public GameObject go_score_comp;
    public GameObject go_combo_comp;

    public GameObject go_consumables_comp;
    public GameObject go_mission_completed_comp;
    public GameObject go_revive_comps;

    public GameObject go_beastMode_blur;

    public SpriteText lbl_mission_name;
    public SpriteText lbl_mission_completed;
    public Animation anim_mission_completed;

    public Animation anim_combo;

    public SpriteText lbl_damagetaken;

    public GameObject go_armor_pic_active;

    public SpriteText lbl_outoffuel;
    public SpriteText lbl_lowfuel;

    public UIButton btn_revive_repair;
    public UIButton btn_revive_refuel;
    public SpriteText lbl_revive_repair_value;
    public SpriteText lbl_revive_refuel_value;

    public UIProgressBar pb_revive_refuel;
    public UIProgressBar pb_revive_repair;
    public ParticleSystem fx_revive;

    /// <summary>
    /// Cached last shown values. A setter rewrites its label only when the new value differs, and
    /// the -1 starts make Init's first SetScore(0) and SetAmmo(0) draw.
    /// </summary>
    private int lastScore = -1;
    private int lastDistance = -1;
    private float lastArmor = 0;
    private float lastAmmo = -1;
    private int lastPlusScore = 0;
    private float lastFuel = 0;
    private float lastNitro = 0;
    private float lastCombo = 0;
    /// <summary>
    /// Seconds left before the combo resets, or -1 when no combo is running; Update counts it down.
    /// </summary>
    private float _comboTime = -1;
    /// <summary>
    /// Seconds left before the plus-score label hides, or -1 when idle.
    /// </summary>
    private float _scorePlusTime = -1;
    private bool exit = true;


    public IngameMessageSystem ingameMessageSystem;

    /// <summary>
    /// Death type of the current revive offer. ResetDeathType sets it to cleared, and ShowRevive
    /// treats that as a signal to cancel the offer.
    /// </summary>
    private GameMode.eDeathType _deathType;
    /// <summary>
    /// Cash price of the refuel revive, set by ShowRevive and charged by OnRefuel.
    /// </summary>
    private int _reviveValue;

    private bool coin = false;
    #endregion

    #region 2D-GUI-controls
    public void Init()
    {
        // Buttons and labels are set up before the Set* calls below, which write to those labels.
        InitButtons();
        InitLabels();

        // The queue must exist before MissionHandler starts and before MissionCompleted is
        // subscribed, since both use it.
        missionQueue = new Queue<string>();
        go_mission_completed_comp.SetActive(false);
        
        this.SetScore(0);
        this.SetCombo(0);
        this.SetAmmo(0);
        base.StartCoroutine(SetDamageTaken(0));
        PositionThis();

        if (this.go_beastMode_blur != null)
        {
            // Scaled to the screen size plus 2 in each axis so the blur overlay covers the whole
            // screen.
            go_beastMode_blur.transform.localScale = new Vector3(GfxSettings.Instance().GetScreenWidth() + 2, GfxSettings.Instance().GetScreenHeight() + 2, 1);
        }

        StartCoroutine(MissionHandler());

        Missions.OnMissionCompleted += new Missions.MissionCompletedDelegate(MissionCompleted);

        CGame.Instance.StartCoroutine(PlayShowAnim());

    }
    void Update()
    {
        // The combo alert sound starts once, when the timer enters its last second while the game
        // is in progress. It stops when a new combo pushes the timer back above 1 or when the
        // timer is exactly 0.
        if (_comboTime >= 0)
        {
            if (Gamelogic.GameMode().State == GameMode.eState.inprogress && !isComboAlert && (_comboTime > 0 && _comboTime <= 1.0f))
            {
                isComboAlert = true;
                SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Combo_Alert, SoundManager.Instance.gameObject.transform, 1.0f, 1.0f, true);
            }
            else if (_comboTime > 1.0f || _comboTime == 0)
            {
                SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Combo_Alert);
            }
            
            _comboTime -= Time.deltaTime;
            // When the 5-second window runs out, SetCombo(0) hides the combo and resets the timer
            // to -1.
            if (_comboTime < 0)
            {
                SetCombo(0);
            }
        }
        else if (this.isComboAlert)
        {
            SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Combo_Alert);
        }

        if (_scorePlusTime >= 0)
        {
            _scorePlusTime -= Time.deltaTime;
            // When the plus-score time expires, the label is hidden and the score widget plays its
            // animation.
            if (_scorePlusTime < 0)
            {
                SetPlusScore(0, string.Empty);
                this.ps_score.animation.Play("Remeges");
            }
        }
    }
    #endregion

    #region HUD
    /// <summary>
    /// Info texts of completed missions, waiting for MissionHandler to show them one at a time.
    /// </summary>
    private Queue<string> missionQueue;

    /// <summary>
    /// Reacts to result strings: "OnRepair" runs the repair revive, while "-1" and "-2" restore
    /// normal time. Every branch re-shows only the revive button that matches the stored death
    /// type.
    /// </summary>
    public void msg(string str)
    {
        Debug.Log("!!!" + str + "@@@@");
        
        if (str == "OnRepair")
        {
            OnRepair();
            exit = false;
            Time.timeScale = 1.0f;
            Debug.Log("OnRepair_updown");

            btn_revive_refuel.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_fuel);
            btn_revive_repair.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_life);

        }
        if (str == "-1")
        {
            // On "-1", buys the Hotrod vehicle with the rmb buy type.
            CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Hotrod, Player.eBuyType.rmb);

            Debug.Log("HUD_return_cancel!!!!");

            btn_revive_refuel.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_fuel);
            btn_revive_repair.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_life);
            Time.timeScale = 1.0f;
        }
        if (str == "-2")
        {
            Time.timeScale = 1.0f;
            Debug.Log("HUD_return_fail!!!!");


            btn_revive_refuel.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_fuel);
            btn_revive_repair.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_life);
        }	
    }

    IEnumerator PlayShowAnim()
    {
        // Each screen-edge group plays its own show animation; the revive and combo-rank groups
        // start hidden.
        this.go_top_comps.animation.Play("ShowAnimTop");
        this.go_bottom_comps.animation.Play("ShowAnimBottom");
        this.go_left_comps.animation.Play("ShowAnimLeft");
        this.go_right_comps.animation.Play("ShowAnimRight");
        this.go_revive_comps.SetActive(false);
        this.go_comboRank.SetActive(false);

        // Back and pause both route to OnPause, which acts only while the pause button is active.
        InitBackButton(OnBack);
        InitPauseButton(OnPause);

        yield return new WaitForSeconds(0.5f);
    }

    private void InitButtons()
    {
        this.btn_pause.SetInputDelegate(this.OnBtn_Pause_Input);
        this.btn_revive_refuel.SetInputDelegate(this.OnBtn_ReviveRefuel_Input);
        this.btn_revive_repair.SetInputDelegate(this.OnBtn_ReviveRepair_Input);

        // Hidden until SetStartGame, so pausing is unavailable before the run begins.
        this.btn_pause.gameObject.SetActive(false);

    }

    void InitLabels()
    {
        this.lbl_plusscore.Text = "";
        this.lbl_plusscore_anim.Text = "";
        this.lbl_combo_val.Text = "";
        this.lbl_ammo_3.Text = "0";
        this.lbl_mission_name.SetText("");
        this.lbl_mission_completed.SetText("");

        // Fuel warnings are localized and upper-cased once here; SetFuel only toggles their
        // visibility.
        this.lbl_lowfuel.SetText(Localization.Localize("HUD_low_fuel").ToUpper());
        this.lbl_outoffuel.SetText(Localization.Localize("HUD_out_of_fuel").ToUpper());
    }
    public void InitOkButtons()
    {
        coin = true;
        // Pressing the refuel button calls OnRefuel directly, in addition to its input delegate.
        this.btn_revive_refuel.OnPressInput = OnRefuel;

        List<UIButton> listButton = new List<UIButton>() { btn_revive_refuel, btn_revive_repair };
        // Passes both revive buttons to the base ok-button handling and keeps the previous
        // selection, falling back to index 0 when none is selected.
        base.InitOkButtons(listButton, _selectedOkButton >= 0 ? _selectedOkButton : 0);
    }

    public void SetStartGame()
    {
        this.btn_pause.gameObject.SetActive(true);
    }

    public void ResetDeathType()
    {
        // Makes a pending ShowRevive cancel itself after its 1-second wait.
        _deathType = GameMode.eDeathType.cleared;
    }

    public Vector3 GetComboPosition()
    {
        return this.pb_combo.transform.position;
    }

    public Vector3 GetArmorPosition()
    {
        return this.lbl_armor_value.transform.position;
    }

    public Vector3 GetBeastPosition()
    {
        return this.pb_nitro.transform.position;
    }

    private bool needComboAnim = false;
    private bool isComboAlert = false;
    public void SetCombo(int comboVal)
    {
        // A value of zero or less ends the combo: the panel hides, the timer goes to -1 and the
        // alert sound stops.
        if (comboVal <= 0)
        {
            this.go_combo_comp.SetActive(false);
            this.lastPlusScore = 0;
            this.isComboAlert = false;
            this._comboTime = -1;
            SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Combo_Alert);
        }
        else
        {
            // Checked before activation so the intro animation plays only when the panel appears,
            // not on every combo increase.
            this.needComboAnim = !this.go_combo_comp.activeSelf;
            this.go_combo_comp.SetActive(true);
            if (this.needComboAnim)
            {
                this.anim_combo.Play();
            }
			this.lbl_combo_val.Text="X"+comboVal;
            // Each new combo value restarts the 5-second window; Update starts the alert when less
            // than a second remains.
            _comboTime = 5f;
            isComboAlert = false;
            SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Combo_Alert);
        }
    }

    public void SetComboLost(int score)
    {
        this.lbl_plusscore_anim.Text = Util.FormatCash(score);
        base.StartCoroutine(AnimComboScoreOnLost());
    }

    /// <summary>
    /// Animates the lost combo score in three phases. It grows from plus-score size to score size
    /// (t advances at 6 per second, about 1/6 s), shrinks back over about 0.5 s, pauses 0.1 s, then
    /// moves from the plus-score row to the score row while growing over about 0.5 s. Finally it
    /// snaps back and hides.
    /// </summary>
    private IEnumerator AnimComboScoreOnLost()
    {
        //RESIZE + MOVE AND STOP
        this.lbl_plusscore_anim.gameObject.SetActive(true);
        float y0 = this.lbl_plusscore.transform.position.y;
        float y1 = this.lbl_score.transform.position.y;

        float size0 = this.lbl_plusscore.characterSize;
        float size1 = this.lbl_score.characterSize;

        float t = 0;
        while (t < 1.0f)
        {
            this.lbl_plusscore_anim.SetCharacterSize(Util.Berp(size0, size1, t));
            t += Time.deltaTime * 6.0f;
            yield return new WaitForEndOfFrame();
        }

        t = 0;
        while (t < 1.0f)
        {
            this.lbl_plusscore_anim.SetCharacterSize(Util.Berp(size1, size0, t));
            t += Time.deltaTime * 2.0f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);
        t = 0;
        while (t < 1.0f)
        {
            this.lbl_plusscore_anim.transform.position = new Vector3(this.lbl_plusscore_anim.transform.position.x, Util.Berp(y0, y1, t), this.lbl_plusscore_anim.transform.position.z);
            this.lbl_plusscore_anim.SetCharacterSize(Util.Berp(size0, size1, t));
            t += Time.deltaTime * 2.0f;
            yield return new WaitForEndOfFrame();
        }
        // Restores position and size so the next run starts from the plus-score row.
        this.lbl_plusscore_anim.transform.position = new Vector3(this.lbl_plusscore_anim.transform.position.x, y0, this.lbl_plusscore_anim.transform.position.z);
        this.lbl_plusscore_anim.characterSize = size0;
        this.lbl_plusscore_anim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Coroutine: a positive value shows "-val", restarts the label animation and highlights the
    /// armor icon for 1 second. Zero or less clears both at once.
    /// </summary>
    public IEnumerator SetDamageTaken(int val)
    {
        if (val > 0)
        {
            this.lbl_damagetaken.Text = "-" + val;
            this.lbl_damagetaken.animation.Stop();
            this.lbl_damagetaken.animation.Play();
            this.go_armor_pic_active.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            // The object is checked again because it may no longer exist after the 1-second wait.
            if (this.go_armor_pic_active != null)
            {
                this.go_armor_pic_active.SetActive(false);
            }
        }
        else
        {
            this.lbl_damagetaken.Text = "";
            this.go_armor_pic_active.SetActive(false);
        }

    }
    public void SetPlusScore(int plusscore, string reason)
    {
        if (plusscore > 0)
        {
            lastPlusScore = plusscore;
            this.lbl_plusscore.gameObject.SetActive(true);
            this.lbl_plusscore.Text = "+" + Util.FormatCash(lastPlusScore);
            this.lbl_plusscore.animation.Play("Remeges");
            // Keeps the plus-score visible for 5 seconds unless another positive value restarts
            // the timer.
            _scorePlusTime = 5f;
        }
        else
        {
            this.lbl_plusscore.gameObject.SetActive(false);
            lastPlusScore = 0;
        }
    }

    public void AddScore(float addScore)
    {
        // Builds on the cached total; Init's SetScore(0) moves it off the initial -1 before any
        // AddScore.
        this.SetScore(lastScore + addScore);
    }

    public void SetScore(float newScore)
    {
        // Compares before clamping, so -5 against a cached 0 still passes and is clamped to 0,
        // which rewrites the same text.
        if (lastScore != (int)newScore)
        {
            if (newScore < 0) newScore = 0;
            lastScore = (int)newScore;
            this.lbl_score.Text = Util.FormatCash(lastScore);
        }
    }

    public void SetDistance(int newDistance)
    {
        if (lastDistance != newDistance)
        {
            if (newDistance < 0) newDistance = 0;
            lastDistance = newDistance;
            // Meters are shown as kilometers with two decimals, e.g. 1234 becomes "1.23 km".
            this.lbl_distance.Text = ((float)lastDistance / 1000.00f).ToString("0.00") +" km";
        }
    }
    public void SetSpeed(float newSpeed)
    {
    }
    public void SetArmor(int actual, int max)
    {
        if (lastArmor != actual)
        {


            lastArmor = actual;
            // Negative armor is shown as 0.
            this.lbl_armor_value.Text = "" + Mathf.Max(0, actual);
        }
    }
    public void SetFuel(float actual, float max)
    {
        if (lastFuel != actual)
        {
            lastFuel = actual;

            // Maps the fuel fraction onto the gauge's x range -158..166. For example, half fuel
            // gives -158 + 0.5 * 324 = 4.
            this.ps_fuelArrow.transform.localPosition = new Vector3(Mathf.Lerp(-158, 166, actual / max), -15, -1);

            this.lbl_outoffuel.gameObject.SetActive(actual <= 0.01f);
            // "Low fuel" shows below 10% of max, but only while above 0.01; at 0.01 or less "out
            // of fuel" shows instead.
            this.lbl_lowfuel.gameObject.SetActive(actual > 0.01f && actual / max < 0.1f);
        }
    }
    public void SetComboProgress(float actual, float max)
    {
        if (lastCombo != actual)
        {
            lastCombo = actual;
            this.pb_combo.Value = actual / max;
        }
    }
    public void SetNitro(float actual, float max, bool isInNitro)
    {
        if (lastNitro != actual)
        {
            // Fraction of full nitro, which drives the bar and the particle intensity below.
            float f = actual / max;
            lastNitro = actual;
            this.pb_nitro.Value = f;

            if (isInNitro)
            {
                //PLAYER IS IN NITRO; ACTIVATE NITRO FX
                if (!this.fx_nitro.isPlaying)
                {
                    this.fx_nitro.Play(true);
                }
                if (!this.go_speed_comp.animation.isPlaying)
                {
                    this.go_speed_comp.animation.Play();
                }
                // Effects scale with the remaining nitro; at f = 0.5: speed 30 + 80 = 110, rate 2
                // + 10 = 12, lifetime 0.5 + 0.75 = 1.25.
                this.fx_nitro.startSpeed = 30 + 160 * f;
                this.fx_nitro.emissionRate = 2 + f * 20;
                this.fx_nitro.startLifetime = .5f + f * 1.5f;
            }
            else
            {
                //PLAYER IS NOT IN NITRO; STOP NITRO FX
                if (this.fx_nitro.isPlaying)
                {
                    this.fx_nitro.Stop();
                }
                if (this.go_speed_comp.animation.isPlaying)
                {
                    this.go_speed_comp.animation.Stop();
                    // After stopping its animation, the speed widget is put back to its rest
                    // position.
                    this.go_speed_comp.transform.localPosition = new Vector3(0, -10, -1);
                }
            }

            //SEND MESSAGE TO CAMERA
            Camera.main.SendMessage("SetBeastMode", isInNitro);
            
            if (this.go_beastMode_blur != null)
            {
                this.go_beastMode_blur.SetActive(isInNitro);
            }



        }
    }
    public void SetAmmo(int newAmmo)
    {
        if (lastAmmo != newAmmo)
        {
            lastAmmo = newAmmo;
            // A color tag prefixes the count: orange when ammo remains, grey when empty. The
            // button is disabled at zero.
            string s = lastAmmo > 0 ? "[#FF9700]" : "[#777777]";
            this.btn_ammo_3.SetControlState(lastAmmo > 0 ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
            this.lbl_ammo_3.Text = s + lastAmmo;
            // At zero, the label is blanked and the game mode is told to stop the weapon firing.
            if (lastAmmo <= 0)
            {
                this.lbl_ammo_3.Text = string.Empty;
                Gamelogic.GameMode().StopShootWeapon();
            }
        }

    }

    public void AddIngameMessage(IngameMessage message)
    {
        ingameMessageSystem.Add(message);
    }

    public void SetEndGame(GameMode.eDeathType deathType)
    {
        // Hides run controls and starts the revive offer on CGame's coroutine runner.
        this.btn_pause.gameObject.SetActive(false);
        this.go_consumables_comp.SetActive(false);
        this.go_speed_comp.SetActive(false);
        CGame.Instance.StartCoroutine(
            ShowRevive(deathType, (int)(500 * Mathf.Pow(2, (float)Gamelogic.GameMode().reviveCount))));        
    }

    public void SetInGame()
    {
        this.btn_pause.gameObject.SetActive(true);
        this.go_consumables_comp.SetActive(true);
        base.StartCoroutine(SetDamageTaken(0));
        this.go_speed_comp.SetActive(true);
    }

    void PositionThis()
    {
        // Half screen sizes, so positions are offsets from the screen center. For example, width
        // 1024 places the score group at x 512 - 100 = 412.
        float width = GfxSettings.Instance().GetScreenWidth() / 2.0f;
        float height = GfxSettings.Instance().GetScreenHeight() / 2.0f;

        this.go_score_comp.transform.localPosition = new Vector3(width - 100, height - 128, -1);
        this.go_mission_completed_comp.transform.localPosition = new Vector3(width - 200, height - 280, -1);
        this.go_consumables_comp.transform.localPosition = new Vector3(0, -height + 60, -1);
        this.ps_pause_comp.transform.localPosition = new Vector3(-width + 20, height - 20, -1);
    }

    public IEnumerator ShowRevive(GameMode.eDeathType deathType, int pValue)
    {
        // The 1-second delay gives ResetDeathType a chance to cancel the offer before it appears.
        yield return new WaitForSeconds(1.0f);
        if (_deathType == GameMode.eDeathType.cleared)
        {
            _deathType = GameMode.eDeathType.none;
            hideReviveGUI();
            yield break;
        }

        _deathType = deathType;
        _reviveValue = pValue;

        this.go_revive_comps.SetActive(true);

        // Only the button and bar that match the death type are shown: refuel for out of fuel,
        // repair for out of life.
        this.btn_revive_refuel.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_fuel);
        this.btn_revive_repair.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_life);
        this.pb_revive_refuel.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_fuel);
        this.pb_revive_repair.gameObject.SetActive(_deathType == GameMode.eDeathType.out_of_life);

        this.lbl_revive_refuel_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash(pValue));
        // The refuel label shows the cash price; the repair label shows a fixed text.
        this.lbl_revive_repair_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "RMB1");

        this.InitOkButtons();
        SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Revive_Counter, SoundManager.Instance.Sound2dSource.transform, 1.0f, 1.0f, true);
        float actualReviveTime = Time.time;
        float startReviveTime = Time.time;
        float duration = 3f;

        // 3-second countdown: both bars drain from 1 to 0. For example, 1.5 s after the start the
        // value is (3 - 1.5) / 3 = 0.5. Time.time is used, so the countdown does not run while
        // timeScale is 0.
        while (actualReviveTime < startReviveTime + duration)
        {
            actualReviveTime = Time.time;

            if (pb_revive_repair != null)
            {
                this.pb_revive_repair.Value = (duration - Mathf.Min(duration, actualReviveTime - startReviveTime)) / duration;
            }

            if (pb_revive_refuel != null)
            {
                this.pb_revive_refuel.Value = (duration - Mathf.Min(duration, actualReviveTime - startReviveTime)) / duration;
            }
            
            yield return new WaitForSeconds(0.01f);
        }

        // When time runs out, the counter sound stops and the revive group hides. Whether the run
        // then ends is left to other code.
        SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Revive_Counter);
        if (this.go_revive_comps != null)
        {
            this.go_revive_comps.SetActive(false);
        }

        InitOkButtons();
    }

    public void MissionCompleted(Missions.Mission mission)
    {
        // Only queued here; MissionHandler shows the banner later.
        missionQueue.Enqueue(mission.info);
    }

    IEnumerator MissionHandler()
    {
        // Checks the queue once per frame and shows one banner for 3 seconds, so missions
        // completed close together are shown one after another.
        while (true)
        {
            if (missionQueue.Count > 0)
            {
                this.go_mission_completed_comp.gameObject.SetActive(true);
                this.lbl_mission_name.SetText(missionQueue.Dequeue());
                this.lbl_mission_completed.SetText(Localization.Localize("HUD_mission_completed"));

                // Long mission names get a smaller font: over 50 characters gives size 22, 31–50
                // gives 24, otherwise 33.
                if (this.lbl_mission_name.GetText().Length > 50)
                {
                    this.lbl_mission_name.SetCharacterSize(22);
                }
                else if (this.lbl_mission_name.GetText().Length > 30)
                {
                    this.lbl_mission_name.SetCharacterSize(24);
                }
                else
                {
                    this.lbl_mission_name.SetCharacterSize(33);
                }

                this.anim_mission_completed.Play();
                
                SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Mission_Completed2, false);

                yield return new WaitForSeconds(3f);
                this.go_mission_completed_comp.gameObject.SetActive(false);
            }
            yield return 0;
        }
    }

    #region INPUT
    private void OnBtn_Pause_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
            // Both tap and release events trigger the action, and it is skipped when the button
            // does not allow release.
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
        
           OnPause();
			break;
		}
	}
    private void OnPause()
    {
        // Acts only while the pause button is visible, so the back button does nothing before
        // SetStartGame or after SetEndGame.
        if (this.btn_pause.gameObject.activeInHierarchy)
        {
            SoundManager.Instance.PlayMenuButtonSound();
            Gamelogic.GameMode().ChangeState(GameMode.eState.paused);
            CGame.popupLayer.ShowPauseGUI();
        }
    }


   public void hideReviveGUI()
    {
        if (this.go_revive_comps != null)
        {
            this.go_revive_comps.SetActive(false);
        }
            
        InitOkButtons();
    }


    private void OnBtn_ReviveRefuel_Input(ref POINTER_INFO ptr)
    {
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
            OnRefuel();
            break;
        }
    }
    private void OnRefuel()
    {
        SoundManager.Instance.PlayMenuButtonSound();
        // With enough cash, the price is deducted and the game mode revives with the stored death
        // type.
        if (_reviveValue <= CGame.Instance.player.Cash)
        {
            CGame.Instance.player.Cash -= _reviveValue;
            this.go_revive_comps.SetActive(false);
            this.btn_revive_refuel.gameObject.SetActive(false);
            this.btn_revive_repair.gameObject.SetActive(false);
            SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Revive_Counter);
            Gamelogic.GameMode().Revive(_deathType);
            Missions.OnEvent(Missions.eMissionType.RefuelAfterDeath, 1);
            PluginManager.analytics.TrackEvent(eEvent.Repairing_Refueling, false);

            base.StartCoroutine(PlayReviveEffect());
            this.InitOkButtons();
        } 
		else
		{
			// Without enough cash, the game is frozen and the not-enough-money popup is shown
			// instead.
			UnityEngine.Time.timeScale = 0;
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
			
		}
    }

    private void OnBtn_ReviveRepair_Input(ref POINTER_INFO ptr)
    {
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
            // Freezes the game and calls OnRepair on the current Android activity; msg handles the
            // "OnRepair", "-1" and "-2" results.
            UnityEngine.Time.timeScale = 0;
            UnityEngine.Debug.Log("OnRepair");
            
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("OnRepair");
            
            break;
		}
    }

    private void OnRepair()
    {
        SoundManager.Instance.PlayMenuButtonSound();
        // Restores normal time, which was frozen when the repair button was pressed.
        Time.timeScale = 1.0f;
        this.go_revive_comps.SetActive(false);
        SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Revive_Counter);
        SoundManager.Instance.stopEndGameMusic();
        Gamelogic.GameMode().Revive(_deathType);
        Missions.OnEvent(Missions.eMissionType.RepairAfterDeath, 1);
        PluginManager.analytics.TrackEvent(eEvent.Repairing_Refueling, false);
        
        base.StartCoroutine(PlayReviveEffect());
        this.InitOkButtons();
    }

    /// <summary>
    /// Pauses the in-game music, plays the revive particles, animation and sound for 2 seconds,
    /// then resumes the music and hides the effect.
    /// </summary>
    IEnumerator PlayReviveEffect()
    {
        SoundManager.Instance.PauseIngameMusic();

        this.fx_revive.gameObject.SetActive(true);
        this.fx_revive.Play(true);
        this.fx_revive.animation.Play();

        SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Revive_Effect, false);

        yield return new WaitForSeconds(2f);

        SoundManager.Instance.PlayIngameMusic();

        this.fx_revive.gameObject.SetActive(false);
    }
    private void OnBack()
    {
        OnPause();
    }

    #endregion
    #endregion
}
