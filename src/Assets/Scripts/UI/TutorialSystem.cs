using UnityEngine;
using System.Collections.Generic;

// Shows one menu tutorial at a time on a GUI, pointing at the objects it keeps active,
// until the step that completes it is done (completed tutorials are kept in the PlayerPrefs)
public class TutorialSystem
{
	static Tutorial.eID activeId;
	static GUILayer activeGUI;
	static List<GameObject> activeObjects;
	static bool activeShowsObjects;

	// The step that completes a tutorial: the map choice ends with a map picked, the start screen with play
	static Tutorial.eID CompletedBy(Tutorial.eID id)
	{
		switch (id)
		{
			case Tutorial.eID.select_map: return Tutorial.eID.select_desert;
			case Tutorial.eID.startgamemode: return Tutorial.eID.play_on_startgamemode;
		}
		return id;
	}

	static bool IsCompleted(Tutorial.eID id)
	{
		return PlayerPrefs.GetInt("Tutorial_" + CompletedBy(id), 0) == 1;
	}

	// showObjects: the objects are the tutorial's own markers, shown only while it runs
	public static void Show(Tutorial.eID id, GUILayer gui, List<GameObject> keepActive, bool showObjects = false)
	{
		bool show = !IsCompleted(id) && (activeGUI == null || (activeGUI == gui && activeId == id));

		if (showObjects)
		{
			foreach (GameObject go in keepActive)
			{
				if (go != null) go.SetActive(show);
			}
		}
		if (!show) return;

		activeId = id;
		activeGUI = gui;
		activeObjects = keepActive;
		activeShowsObjects = showObjects;
	}

	public static void Complete(Tutorial.eID id)
	{
		PlayerPrefs.SetInt("Tutorial_" + id, 1);

		if (activeGUI != null && CompletedBy(activeId) == id)
		{
			RemoveTutorials();
		}
	}

	public static bool HasActiveTutorialOnGUI(GUILayer gui)
	{
		return activeGUI != null && activeGUI == gui;
	}

	public static bool HasActiveTutorialOnGUIById(Tutorial.eID id, GUILayer gui)
	{
		return HasActiveTutorialOnGUI(gui) && activeId == id;
	}

	public static void RemoveTutorials()
	{
		if (activeShowsObjects && activeObjects != null)
		{
			foreach (GameObject go in activeObjects)
			{
				if (go != null) go.SetActive(false);
			}
		}
		activeGUI = null;
		activeObjects = null;
	}
}
