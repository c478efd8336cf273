/*
 * Plays the game's sounds by enum value, each on its own AudioSource created on first use as a
 * child of Sound2dSource, with its clip loaded from Resources/Sounds/ under the enum name. Sounds
 * from Music_Menu on obey the player's music setting, and all earlier ones obey the voice setting.
 * Several methods test enum ranges, so the order of eSounds decides which sounds count as music
 * and which as the ambient loops that stopSounds ends. Sound2dSource and CGame.Instance.player
 * must exist before the first sound plays.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public enum eSounds
	{
		Menu_Button,
		Menu_Shot,
		Menu_Upgrade,
		Menu_Metal_Popup,
		Ingame_AmmoPickUp,
		Ingame_Beast_Mode_Off,
		Ingame_Buy_Cash,
		Ingame_Coin,
		Ingame_Coin_Spin_Up,
		Ingame_Combo_Alert,
		Ingame_Crown_Effect,
		Ingame_Electric_Spark,
		Ingame_Explosion,
		Ingame_ExplosionBig,
		Ingame_Fuel,
		Ingame_Jumper_Land,
		Ingame_Mission_Completed,
		Ingame_Mission_Completed2,
		Ingame_NitroPickUp,
		Ingame_RepairKit,
		Ingame_Revive_Counter,
		Ingame_Revive_Effect,
		// the sounds of the world around the car, stopped by stopSounds
		Ingame_Beast_Loop,
		Ingame_Car_Hit,
		Ingame_Car_Skidding,
		Ingame_Zombies,
		// music
		Music_Menu,
		Music_Ingame,
		Music_EndGame
	}

	public static float ZOMBIE_SOUND_DISTANCE = 30f;

	public static SoundManager Instance;

	// the object the 2D sounds play on
	public GameObject Sound2dSource;

	Dictionary<eSounds, AudioSource> sources = new Dictionary<eSounds, AudioSource>();

	void Awake()
	{
		Instance = this;
	}

	// One AudioSource for each sound, on a child of Sound2dSource, with its clip from Resources/Sounds
	AudioSource Source(eSounds sound)
	{
		AudioSource src;
		// Sources are built lazily, so stopSound or PauseIngameMusic on a sound never played
		// creates its source first.
		if (!sources.TryGetValue(sound, out src))
		{
			GameObject go = new GameObject(sound.ToString());
			go.transform.parent = Sound2dSource.transform;
			src = go.AddComponent<AudioSource>();
			src.clip = Resources.Load<AudioClip>("Sounds/" + sound);
			sources.Add(sound, src);
		}
		return src;
	}

	bool IsEnabled(eSounds sound)
	{
		return sound >= eSounds.Music_Menu ? CGame.Instance.player.IsMusicEnabled : CGame.Instance.player.IsVoiceEnabled;
	}

	public AudioSource Play2DSound(eSounds sound, Transform t, float volume = 1f, float pitch = 1f, bool loop = false)
	{
		// A disabled sound returns null and leaves its source untouched.
		if (!IsEnabled(sound)) return null;

		AudioSource src = Source(sound);
		// PlaySound passes the manager's own transform, so the source is moved onto the manager.
		if (t != null) src.transform.position = t.position;
		src.volume = volume;
		src.pitch = pitch;
		src.loop = loop;
		src.Play();
		return src;
	}

	public AudioSource PlaySound(eSounds sound, bool loop = false)
	{
		return Play2DSound(sound, transform, 1f, 1f, loop);
	}

	public void stopSound(eSounds sound)
	{
		Source(sound).Stop();
	}

	public void stopSounds()
	{
		foreach (KeyValuePair<eSounds, AudioSource> s in sources)
		{
			// Only the range from Ingame_Beast_Loop up to but excluding Music_Menu is stopped;
			// music and one-shot effects keep playing.
			if (s.Key >= eSounds.Ingame_Beast_Loop && s.Key < eSounds.Music_Menu) s.Value.Stop();
		}
	}

	public void PlayMenuButtonSound()
	{
		PlaySound(eSounds.Menu_Button);
	}

	public void playShowMetalPopupSound()
	{
		PlaySound(eSounds.Menu_Metal_Popup);
	}

	// Plays a looping sound unless it already plays
	void PlayLoop(eSounds sound)
	{
		// An already playing loop is not restarted from its beginning.
		if (!Source(sound).isPlaying) PlaySound(sound, true);
	}

	void PlayMusic(eSounds music)
	{
		for (eSounds m = eSounds.Music_Menu; m <= eSounds.Music_EndGame; m++)
		{
			// Every other music track stops first, so only one plays at a time.
			if (m != music) Source(m).Stop();
		}
		PlayLoop(music);
	}

	public void PlayMenuMusic()
	{
		PlayMusic(eSounds.Music_Menu);
	}

	// The music switch: stops whatever music plays (the menu's, a run's or the end game's)
	public void StopMenuMusic()
	{
		for (eSounds m = eSounds.Music_Menu; m <= eSounds.Music_EndGame; m++)
			stopSound(m);
	}

	public void PlayIngameMusic()
	{
		PlayMusic(eSounds.Music_Ingame);
	}

	public void PauseIngameMusic()
	{
		Source(eSounds.Music_Ingame).Pause();
	}

	public void playEndGameMusic()
	{
		PlayMusic(eSounds.Music_EndGame);
	}

	public void stopEndGameMusic()
	{
		stopSound(eSounds.Music_EndGame);
	}

	public void playBeastLoop()
	{
		PlayLoop(eSounds.Ingame_Beast_Loop);
	}

	public void stopBeastLoop()
	{
		stopSound(eSounds.Ingame_Beast_Loop);
	}

	public void playCarHitSounds()
	{
		PlaySound(eSounds.Ingame_Car_Hit);
	}

	public void StopCarSkidding()
	{
		stopSound(eSounds.Ingame_Car_Skidding);
	}

	// The zombies' groans play while a live zombie is near the car
	public void UpdateZombieSound()
	{
		GameMode gm = Gamelogic.GameMode();
		bool near = false;
		if (gm != null && gm.vehicle != null && RoadObjectGenerator.instance != null)
		{
			foreach (RoadObject ro in RoadObjectGenerator.instance.zombieList)
			{
				// The first active zombie within ZOMBIE_SOUND_DISTANCE starts the loop; when none
				// is near, the loop stops.
				if (ro.isActive && Vector3.Distance(ro.transform.position, gm.vehicle.transform.position) < ZOMBIE_SOUND_DISTANCE)
				{
					near = true;
					break;
				}
			}
		}
		if (near) PlayLoop(eSounds.Ingame_Zombies);
		else stopSound(eSounds.Ingame_Zombies);
	}
}
