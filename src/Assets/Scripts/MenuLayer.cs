using UnityEngine;
using System.Collections;


/// <summary>
/// Manage the different GUI depending on the current running state.
/// </summary>
public class MenuLayer : MonoBehaviour
{
    
    // Common GUI controllers prefabs references
    public StartGameModeGUI p_startGameModeGUI_p;
    /// <summary>
    /// Prefabs assigned in the inspector. The main menu and garage have no such field and are
    /// loaded by name from Resources instead.
    /// </summary>
    public ResultsGUI p_resultsGUI_p;
    public Results1GUI p_results1GUI_p;
    public HUD p_HUD_p;
    public GameLoadingGUI p_gameLoadingGUI_p;
    public FadeGUI p_fadeGUI_p;
    
    // Common GUI controllers instances
    private MainMenuGUI mainMenuGUI;
    private StartGameModeGUI startGameModeGUI;
    private GarageGUI garageGUI;
    private ResultsGUI resultsGUI;
    private Results1GUI results1GUI;
    /// <summary>
    /// Public so other code can reach the live HUD, but kept out of Unity serialization. It is set
    /// only by ShowHUD and cleared by CloseHUD.
    /// </summary>
    [System.NonSerialized]
    public HUD hud;
    private GameLoadingGUI gameLoadingGUI;
    private FadeGUI fadeGUI;


    
    // Common GUI controllers prefabs references
    public MainMenuGUI p_mainMenuGUI { get { return Resources.Load<MainMenuGUI>("MainMenuGUI"); } }
    /// <summary>
    /// p_mainMenuGUI and p_garageGUI call Resources.Load on every read. The other properties only
    /// return the inspector fields and are null if those fields were left unassigned.
    /// </summary>
    public StartGameModeGUI p_startGameModeGUI { get { return p_startGameModeGUI_p; } }
    public GarageGUI p_garageGUI { get { return Resources.Load<GarageGUI>("GarageGUI"); } }
    public ResultsGUI p_resultsGUI { get { return p_resultsGUI_p; } }
    public Results1GUI p_results1GUI { get { return p_results1GUI_p; } }
    public HUD p_HUD { get { return p_HUD_p; } }
    public GameLoadingGUI p_gameLoadingGUI { get { return p_gameLoadingGUI_p; } }
    public FadeGUI p_fadeGUI { get { return p_fadeGUI_p; } }
    
    
    
    
    
    /// <summary>
    /// Show the MAIN menu GUI
    /// </summary>
    public void ShowMainMenuGUI()
    {
        // Set flags
        CGame.lastGarageMenu = 0;
        
        // Close the current MAIN menu if exists (to prevent from duplicate menu)
        this.CloseMainMenuGUI();
        
        // Instantiate the main menu GUI instance
        this.mainMenuGUI = Instantiate(p_mainMenuGUI) as MainMenuGUI;
        
        // Initialize the  main menu GUI instance
        this.mainMenuGUI.Init();
        
        // Stop all sounds if the sound manager exists
        if(SoundManager.Instance!=null) SoundManager.Instance.stopSounds();
        
        // StartGameModeCam
        Camera.main.gameObject.GetComponent<GarageCamera>().Rotate = false;
    }
    
    
    
    
    
    /// <summary>
    /// Close the MAIN menu GUI
    /// </summary>
    public void CloseMainMenuGUI()
    {
        // Camera rotation is turned back on below even when no main menu exists. ShowMainMenuGUI
        // calls this first and only then turns rotation off, so that order must stay. Camera.main
        // must carry a GarageCamera, or this throws.
        if (this.mainMenuGUI != null)
        {
            // Destroy the main menu GUI instance
            Destroy(this.mainMenuGUI.gameObject);
            // Destroy only takes effect at the end of the frame. Clearing the field now makes
            // every null guard in this class see the menu as gone at once. The unload waits one
            // frame so that the destroyed object no longer holds its assets when it runs.
            this.mainMenuGUI = null;

            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
        
        // StartGameModeCam
        Camera.main.gameObject.GetComponent<GarageCamera>().Rotate = true;
    }
    
    
    
    
    
    
    /// <summary>
    /// Show the START GAME MODE menu GUI
    /// </summary>
    public void ShowStartGameModeGUI()
    {
        // Close the current START GAME MODE menu if exists (to prevent from duplicate menu)
        this.CloseStartGameModeGUI();
        
        // Instantiate the Start game mode menu GUI instance
        this.startGameModeGUI = Instantiate(p_startGameModeGUI) as StartGameModeGUI;
        
        // Initialize the  Start game mode menu GUI instance
        this.startGameModeGUI.Init();
    }





    /// <summary>
    /// Refreshes the OK buttons of the START GAME MODE menu.
    /// </summary>
    public void RefreshStartGameModeGUIOkButtons()
    {
        // Safe to call at any time; nothing happens when the start game mode screen is not open.
        if (this.startGameModeGUI != null)
        {
            // Initialize the rank menu GUI ok buttons
            this.startGameModeGUI.InitOkButtons();
        }
    }




    /// <summary>
    /// Reinitializes the START GAME MODE menu.
    /// </summary>
    public void ReInitStartGameModeGUI()
    {
        // ReInit is skipped when the screen is closed. The OK-button refreshes below still run,
        // and each one is a no-op on its own when its screen is absent.
        if (this.startGameModeGUI != null)
        {
            // ReInitialize the rank menu GUI
            this.startGameModeGUI.ReInit();
        }

        // Refresh the OK buttons
        this.RefreshStartGameModeGUIOkButtons();
        // The results 1 screen's OK buttons are refreshed together with the start game mode ones.
        this.RefreshResults1OkButtons();
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Close the START GAME MODE menu GUI
    /// </summary>
    public void CloseStartGameModeGUI()
    {
        // Safe to call when no start game mode screen exists. Show relies on this to avoid
        // duplicate instances.
        if (this.startGameModeGUI != null)
        {
            // Destroy the start game mode menu GUI instance
            Destroy(this.startGameModeGUI.gameObject);
            this.startGameModeGUI = null;

            // Only the start game mode, garage and results closes remove tutorials. Closing the
            // main menu, results 1, HUD, loading or fade leaves them in place.
            TutorialSystem.RemoveTutorials();

            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Show the GARAGE menu GUI
    /// </summary>
    public void ShowGarageGUI()
    {
        // Set flags
        CGame.lastGarageMenu = 1;
        
        // Close the current GARAGEmenu if exists (to prevent from duplicate menu)
        this.CloseGarageGUI();
        
        // Instantiate the garage menu GUI instance
        this.garageGUI = Instantiate(p_garageGUI) as GarageGUI;
        
        // Initialize the  garage menu GUI instance
        this.garageGUI.Init(true);
        
        // Stop all sounds if the sound manager exists
        if(SoundManager.Instance!=null) SoundManager.Instance.stopSounds();
    }







    /// <summary>
    /// Show the GARAGE menu GUI
    /// </summary>
    public void ShowGarageGUI(bool animateCam)
    {
        // Set flags
        CGame.lastGarageMenu = 1;

        // Close the current GARAGEmenu if exists (to prevent from duplicate menu)
        this.CloseGarageGUI();

        // Instantiate the garage menu GUI instance
        this.garageGUI = Instantiate(p_garageGUI) as GarageGUI;

        // Initialize the  garage menu GUI instance
        this.garageGUI.Init(animateCam);

        // Stop all sounds if the sound manager exists
        if (SoundManager.Instance != null) SoundManager.Instance.stopSounds();
    }







    /// <summary>
    /// Refresh the garage menu gui
    /// </summary>
    public void RefreshGarageGUI()
    {
        // It has to be initialized before we can call this method
        if (this.garageGUI != null)
        {
            // Calls made while no garage screen is open are dropped, not queued.
            this.garageGUI.Refresh();
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Refresh the garage menu gui
    /// </summary>
    public void RefreshGarageGUI_EnergiePanel()
    {
        // It has to be initialized before we can call this method
        if (this.garageGUI != null)
        {
            this.garageGUI.RefreshEnergiePanelGUI();
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Refresh the garage menu gui
    /// </summary>
    public void ReInitGarageGUIVehicleInfo()
    {
        // It has to be initialized before we can call this method
        if (this.garageGUI != null)
        {
            this.garageGUI.InitVehicleInfos();
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Close the GARAGE menu GUI
    /// </summary>
    public void CloseGarageGUI()
    {
        // Both ShowGarageGUI overloads close through here first. The parameterless one is the same
        // as passing true.
        if (this.garageGUI != null)
        {
            // Destroy the garage menu GUI instance
            Destroy(this.garageGUI.gameObject);
            this.garageGUI = null;
            TutorialSystem.RemoveTutorials();
            
            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }
    
    
    
    
    
    /// <summary>
    /// Show the result menu GUI
    /// </summary>
    public void ShowResultsGUI(Results results)
    {
        // Close the current results GUI if exists (to prevent from duplicate menu)
        this.CloseResultsGUI();
        
        // Instantiate the results menu GUI instance
        this.resultsGUI = Instantiate(p_resultsGUI) as ResultsGUI;
        
        // Initialize the results menu GUI instance
        this.resultsGUI.Init(results);
    }
    
    
    
    
    
    
    /// <summary>
    /// Refresh the results menu gui
    /// </summary>
    public void RefreshResultsGUI_GameCenterButton()
    {
        // It has to be initialized before we can call this method
        if (this.resultsGUI != null)
        {
            // Dropped, not queued, when no results screen is open. The Game Center refresh is not
            // repeated when the screen is shown later.
            this.resultsGUI.RefreshGameCenterButton();
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Refresh the results menu gui
    /// </summary>
    public void RefreshResultsGUI_GameCenterFriends()
    {
        // It has to be initialized before we can call this method
        if (this.resultsGUI != null)
        {
            this.resultsGUI.RefreshGameCenterFriends();
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Refresh the results menu gui
    /// </summary>
    public void RefreshResultsGUILevel()
    {
        // It has to be initialized before we can call this method
        if (this.resultsGUI != null)
        {
            this.resultsGUI.RefreshLevel();
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Always passes true. Nothing plays when no results screen is open.
    /// </summary>
    public void PlayResultsRemeges()
    {
        // It has to be initialized before we can call this method
        if (this.resultsGUI != null)
        {
            this.resultsGUI.PlayRemeges(true);
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Close the results menu GUI
    /// </summary>
    public void CloseResultsGUI()
    {
        // Also called by ShowResultsGUI, so showing results again removes tutorials as well.
        if (this.resultsGUI != null)
        {
            // Destroy the results menu GUI instance
            Destroy(this.resultsGUI.gameObject);
            this.resultsGUI = null;
            TutorialSystem.RemoveTutorials();
            
            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }
    
    
    
    
    
    
    // *************************************************** RESULTS 1 **************************************************************************
    
    
    
    /// <summary>
    /// Show the result menu GUI
    /// </summary>
    public void ShowResults1GUI(Results results)
    {
        // Close the current results GUI if exists (to prevent from duplicate menu)
        this.CloseResults1GUI();
        
        // Instantiate the results menu GUI instance
        this.results1GUI = Instantiate(p_results1GUI) as Results1GUI;
        
        // Initialize the results menu GUI instance
        this.results1GUI.Init(results);
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Refresh the results menu gui
    /// </summary>
    public void RefreshResults1GUILevel()
    {
        // It has to be initialized before we can call this method
        if (this.results1GUI != null)
        {
            this.results1GUI.RefreshLevel();
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Always passes true. Nothing plays when no results 1 screen is open.
    /// </summary>
    public void PlayResults1Remeges()
    {
        // It has to be initialized before we can call this method
        if (this.results1GUI != null)
        {
            this.results1GUI.PlayRemeges(true);
        }
    }



    /// <summary>
    /// Refresh the OK buttons
    /// </summary>
    public void RefreshResults1OkButtons()
    {
        // It has to be initialized before we can call this method
        if (this.results1GUI != null)
        {
            // No-op when the results 1 screen is closed.
            this.results1GUI.InitOkButtons();
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Close the results menu GUI
    /// </summary>
    public void CloseResults1GUI()
    {
        // Results 1 is closed without removing tutorials, unlike the results screen.
        if (this.results1GUI != null)
        {
            // Destroy the results menu GUI instance
            Destroy(this.results1GUI.gameObject);
            this.results1GUI = null;
            
            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }





    // *************************************** HUD ******************************************

    
    
    /// <summary>
    /// Show the hud GUI
    /// </summary>
    public void ShowHUD()
    {
        // Close the current HUD if exists (to prevent from duplicate hud)
        this.CloseHUD();
        
        // Instantiate the HUD GUI instance
        this.hud = Instantiate(p_HUD) as HUD;
        
        // Initialize the  HUD GUI instance
        this.hud.Init();
    }
    
    
    
    
    
    /// <summary>
    /// Set start game in the hud
    /// </summary>
    public void SetHUDStartGame()
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            this.hud.SetStartGame();
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Set damage taken in the hud
    /// </summary>
    public void SetDamageTaken(int val)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            // The coroutine is started on CGame.Instance rather than on this component, so
            // disabling or destroying this layer does not stop it. It can keep running after
            // CloseHUD destroys the HUD.
            CGame.Instance.StartCoroutine(this.hud.SetDamageTaken(val));
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Set the hud combo
    /// </summary>
    public void SetHUDCombo(int comboVal)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            this.hud.SetCombo(comboVal);
        }
    }
    
    
    
    
    
    
    
    
    /// <summary>
    /// Forwards the score to the HUD. Ignored when no HUD exists.
    /// </summary>
    public void SetHUDComboLost(int score)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            this.hud.SetComboLost(score);
        }
    }







    /// <summary>
    /// Set the hud combo progress
    /// </summary>
    public void SetHUDComboProgress(float actual, float max)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            this.hud.SetComboProgress(actual, max);
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Set the hud score
    /// </summary>
    public void SetHUDScore(int score)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            // Score updates sent while no HUD exists are lost. A later ShowHUD starts from
            // whatever HUD.Init sets.
            this.hud.SetScore(score);
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Set the hud distance
    /// </summary>
    public void SetHUDDistance(int distance)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            this.hud.SetDistance(distance);
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Add score value to the actual score
    /// </summary>
    public void AddHUDScore(int score)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            // Adds to the HUD's own total. Nothing is accumulated here while no HUD exists.
            this.hud.AddScore(score);
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Set the hud plus score
    /// </summary>
    public void SetHUDPlusScore(int plusscore, string reason)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            this.hud.SetPlusScore(plusscore, reason);
        }
    }
    
    
    
    
    
    
    /// <summary>
    /// Hide the hud revive GUI
    /// </summary>
    public void HideReviveGUI()
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            // Both resets happen only while a HUD exists. With no HUD the death type is left as it
            // is.
            this.hud.ResetDeathType();
            this.hud.hideReviveGUI();
        }
    }
    
    
    
    
    
    /// <summary>
    /// Add message the hud
    /// </summary>
    public void AddIngameMessage(IngameMessage message)
    {
        // It has to be initialized before we can call this method
        if (this.hud != null)
        {
            // Messages sent while no HUD exists are discarded.
            this.hud.AddIngameMessage(message);
        }
    }
    
    
    
    
    
    /// <summary>
    /// Close the HUD
    /// </summary>
    public void CloseHUD()
    {
        // Closing the HUD does not touch tutorials or the camera.
        if (this.hud != null)
        {
            // Destroy the HUD instance
            Destroy(this.hud.gameObject);
            this.hud = null;
            
            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }
    
    
    
    
    
    






    /// <summary>
    /// Show the GameLoading GUI
    /// </summary>
    public IEnumerator ShowGameLoadingGUI()
    {
        // Close the current GameLoading if exists (to prevent from duplicate menu)
        this.CloseGameLoadingGUI();
        
        // Instantiate the GameLoading GUI instance
        this.gameLoadingGUI = Instantiate(p_gameLoadingGUI) as GameLoadingGUI;

        this.gameLoadingGUI.transform.localPosition = new Vector3(0, 0, -100);
        
        // Initialize the  GameLoading GUI instance
        yield return CGame.Instance.StartCoroutine(this.gameLoadingGUI.Init());
    }








    /// <summary>
    /// Close the GameLoading GUI
    /// </summary>
    public void CloseGameLoadingGUI()
    {
        // Closing a loading screen that was never shown is a no-op, so this can be called
        // unconditionally.
        if (this.gameLoadingGUI != null)
        {
            // Destroy the GameLoading menu GUI instance
            Destroy(this.gameLoadingGUI.gameObject);
            this.gameLoadingGUI = null;
            
            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }






    /// <summary>
    /// Show the Fade GUI
    /// </summary>
    public IEnumerator ShowFadeGUI(bool show)
    {
        // Close the current Fade GUI if exists (to prevent from duplicate menu)
        this.CloseFadeGUI();
        
        // Instantiate the Fade GUI instance
        this.fadeGUI = Instantiate(p_fadeGUI) as FadeGUI;
        
        // Set the menu layer as the parent of the Fade GUI
        this.fadeGUI.transform.parent = transform;
        // The fade is parented to this layer, so this position is relative to the layer. This
        // method also runs only when driven as a coroutine.
        this.fadeGUI.transform.localPosition = new Vector3(0, 0, -1500);
        
        // Every call builds a fresh fade instance, so Hide runs on a new object rather than the
        // one a previous Show left. The fade stays alive after the wait until CloseFadeGUI is
        // called.
        if (show)
        {
            // Show the fade (and wait for the result)
            yield return CGame.Instance.StartCoroutine(this.fadeGUI.Show());
        } else
        {
            // Hide the fade (and wait for the result)
            yield return CGame.Instance.StartCoroutine(this.fadeGUI.Hide());
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Close the Fade GUI
    /// </summary>
    public void CloseFadeGUI()
    {
        // The fade instance is only destroyed here or by the next ShowFadeGUI.
        if (this.fadeGUI != null)
        {
            // Destroy the Fade menu GUI instance
            Destroy(this.fadeGUI.gameObject);
            this.fadeGUI = null;
            
            // Unload the unused assets (GUI and 3d models for instance)
            Util.CallWithOneFrameDelay(() => { Resources.UnloadUnusedAssets(); });
        }
    }
    
    
    
    
    
    
    
    /// <summary>
    /// Refreshes the user cash info GUI found in the multi menu gui
    /// </summary>
    public void RefreshUserCashInfoGUI()
    {
        // It has to be initialized before we can call this method
        if (this.garageGUI != null)
        {
            // Refresh the user cash info GUI
            this.garageGUI.RefreshUserCashInfoGUI();
        }
        // Unlike GetUserCashInfoGUI, every open screen is refreshed, not just the first one found.
        if (this.resultsGUI != null)
        {
            // Refresh the user cash info GUI
            this.resultsGUI.RefreshUserCashInfoGUI();
        }
        if (this.results1GUI != null)
        {
            // Refresh the user cash info GUI
            this.results1GUI.RefreshUserCashInfoGUI();
        }
        if (this.startGameModeGUI != null)
        {
            // Refresh the user cash info GUI
            this.startGameModeGUI.RefreshUserCashInfoGUI();
        }
    }
    
    
    
    
    
    /// <summary>
    /// Returns the user cash info GUI found in the multi menu gui
    /// </summary>
    public UserCashInfoGUI GetUserCashInfoGUI()
    {
        // It has to be initialized before we can call this method
        if (this.garageGUI != null)
        {
            // Return the user cash info GUI
            return this.garageGUI.GetUserCashInfoGUI();
        }
        // Returns the first open screen in priority order: garage, results, results 1, then start
        // game mode. When several screens are open, the later ones are never asked.
        if (this.resultsGUI != null)
        {
            // Return the user cash info GUI
            return this.resultsGUI.GetUserCashInfoGUI();
        }
        if (this.results1GUI != null)
        {
            // Return the user cash info GUI
            return this.results1GUI.GetUserCashInfoGUI();
        }
        if (this.startGameModeGUI != null)
        {
            // Return the user cash info GUI
            return this.startGameModeGUI.GetUserCashInfoGUI();
        }
        // No screen with a cash display is open. Callers must handle null.
        return null;
    }
}
