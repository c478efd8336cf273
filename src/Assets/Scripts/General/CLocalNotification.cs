/*
 * Schedules reminder notifications through the plugin layer when the app goes to the background or
 * quits. Three messages are scheduled at one, two and three days. A fourth is added only while
 * energy is below its maximum, timed for when energy should be full again. The paused flag stops a
 * quit that follows a pause from scheduling the same set a second time.
 */
using UnityEngine;

public class LocalNotification : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened component.
    /// </summary>
    public static LocalNotification Instance;

    bool paused = false;

	void Awake () {
        Instance = this;
    }
	
	void OnApplicationPause (bool pause)
    {
        paused = pause;
        if (paused)
        {
            // Each delay is a whole number of days counted in seconds: 1 * 24 * 60 * 60 = 86400.
            PluginManager.core.SendLocalNotification(1 * 24 * 60 * 60, Localization.Localize("LOCALNOTI_24h"));
            PluginManager.core.SendLocalNotification(2 * 24 * 60 * 60, Localization.Localize("LOCALNOTI_48h"));
            PluginManager.core.SendLocalNotification(3 * 24 * 60 * 60, Localization.Localize("LOCALNOTI_72h"));
            if (CGame.Instance.player.GetEnergy() < CGame.Instance.player.GetMaxEnergy())
            {
                // Time until full is the countdown on the unit now recharging plus one full
                // recharge period for each further missing unit. For example, max 5, energy 2 and
                // countdown 100 give 100 + ENERGY_RECHARGE_TIME * 2. Mathf.Max keeps the
                // multiplier from going negative.
                int energyFullTime = (int)CGame.Instance.player.GetRechargeCountdown() +
                    (Player.ENERGY_RECHARGE_TIME * Mathf.Max(0, CGame.Instance.player.GetMaxEnergy() - CGame.Instance.player.GetEnergy() - 1));

                // Chooses one of the two message texts with roughly equal odds.
                if (Random.value < 0.5f)
                    PluginManager.core.SendLocalNotification(energyFullTime, Localization.Localize("LOCALNOTI_keys_full_1"));
                else
                    PluginManager.core.SendLocalNotification(energyFullTime, Localization.Localize("LOCALNOTI_keys_full_2"));
            }
        }
	}

    void OnApplicationQuit()
    {
        // Skipped after a pause, because the pause handler has already scheduled these
        // notifications.
        if (!paused)
        {
            PluginManager.core.SendLocalNotification(1 * 24 * 60 * 60, Localization.Localize("LOCALNOTI_24h"));
            PluginManager.core.SendLocalNotification(2 * 24 * 60 * 60, Localization.Localize("LOCALNOTI_48h"));
            PluginManager.core.SendLocalNotification(3 * 24 * 60 * 60, Localization.Localize("LOCALNOTI_72h"));

            if (CGame.Instance.player.GetEnergy() < CGame.Instance.player.GetMaxEnergy())
            {
                int energyFullTime = (int)CGame.Instance.player.GetRechargeCountdown() +
                    (Player.ENERGY_RECHARGE_TIME * Mathf.Max(0, CGame.Instance.player.GetMaxEnergy() - CGame.Instance.player.GetEnergy() - 1));

                if (Random.value < 0.5f)
                    PluginManager.core.SendLocalNotification(energyFullTime, Localization.Localize("LOCALNOTI_keys_full_1"));
                else
                    PluginManager.core.SendLocalNotification(energyFullTime, Localization.Localize("LOCALNOTI_keys_full_2"));
            }
        }
    }

}
