/*
 * Keeps a scene-wide singleton that owns the current GameMode and a start-scene object, and passes
 * each frame's Update on to that mode. InitGameMode must run before StartGameMode or
 * RestartGameMode, because those two use gameMode without a null check.
 */
using UnityEngine;

public class Gamelogic : MonoBehaviour {
    public static Gamelogic Instance;
    [HideInInspector]
    public Map map;
    [HideInInspector]
    public GameMode gameMode;
    //StartGameScene
    public GameObject StartGameScenePrefab;
    [HideInInspector]
    public GameObject startGameScene;

#region UnityCallTimming
    void Awake()
    {
        Instance = this;
    }

    void Start () {
	
	}
	
	void Update () {
        if (gameMode != null)
            gameMode.Update();
	}
    #endregion

    public static GameMode GameMode()
    {
        // Returns null until some Gamelogic has run Awake.
        return Instance != null ? Instance.gameMode : null;
    }

    public void InitGameMode()
    {
        if (startGameScene != null)
        {
            // Destroys the previous start scene, so repeated calls leave only one instance.
            DestroyImmediate(startGameScene);
        }
        startGameScene = Instantiate(StartGameScenePrefab) as GameObject;
        startGameScene.transform.position = new Vector3(0.0f,0.0f,-10.5f);

        gameMode = new GameMode();
        gameMode.Init();
    }

    public void StartGameMode()
    {

        gameMode.StartGame();

    }
    public void RestartGameMode()
    {
        gameMode.DeInit();
        gameMode.reviveCount = 0;
        // Reruns the level-load handler for the level that is loaded now.
        CGame.Instance.OnLevelWasLoaded1(Application.loadedLevel);
    }
}
