/*
 * Holds static references to the scene's managers and the player ship, filled in at runtime
 * (GameAudioManager sets audioManager in Awake), and drives the game's state machine. SetGameState
 * first undoes the audio pause of the state being left. It then sets the cursor, time scale, ship
 * control, GUI and audio for the new state and records the previous state for ResumeOldState.
 * Flags guard the loading of strings and settings, so repeated calls do nothing, and LoadAllData
 * loads both before the scores.
 */
using UnityEngine;

public class GameGlobals 
{
	public static string mainSceneName = "main";
	public static string stringsResourceAsset = "strings";
	public static string trialMessage = string.Empty;
	public static MouseCursor mouseCursor;
	
	/// <summary>
	/// These flags are only ever set to true, so once loading has run the loaders return early for
	/// the rest of the session.
	/// </summary>
	static bool stringsLoaded = false;
	static bool settingsLoaded = false;
	
	public static LoadingIconObject loadingIcon;
	public static SceneManager sceneManager;
	public static GameAudioManager audioManager;
	public static MenuAudioManager menuAudioManager;
	public static GUI_3D gui3D;
	public static NotificationBar notificationBar;
	public static PlayerShip playerShip;
	/// <summary>
	/// This property is read-only, so every change goes through SetGameState and its side effects
	/// and oldGameState stay in step.
	/// </summary>
	public static GameStates GameState
	{
		get
		{
			return gameState;
		}
	}

	static GameStates gameState;
	static GameStates oldGameState;
	
	public static GameArea gameArea;
	public static ApplicationStates applicationState;
	

	public static void LoadGameSettings()
	{
		if (settingsLoaded == true)
		{
			return;
		}

		GameSettings.Load();

		settingsLoaded = true;
	}


	public static void LoadStrings()
	{
		if (stringsLoaded == true)
		{
			return;
		}

		LocalizationSystem.SetLanguageAuto();
		LocalizationSystem.LoadStrings(stringsResourceAsset);
		// This lookup needs the strings that the line before loads.
		trialMessage = LocalizationSystem.GetString("WP8_TRIAL");

		stringsLoaded = true;
	}
	
	public static void SaveAllData()
	{
		GameSettings.Save();
		// saving highscores and achievements
		ScoreSystem.SaveHighscores();
		ScoreSystem.SaveAchievements();
	}
	
	public static void LoadAllData()
	{
		LoadStrings();
		LoadGameSettings();
		// Load highscores and achievements
		ScoreSystem.LoadHighscores();
		ScoreSystem.LoadAchievements();
		
		W8_Handler.ScoreChangedCallback();
		PopupGUI.Instantiate();
	}

	public static void ResumeOldState()
	{
		SetGameState(oldGameState);
	}
	
	public static void SetGameState(GameStates state)
	{
		// This value is captured before any nested call, because the SNAPPED_VIEW branch calls
		// SetGameState(PLAYING) recursively and that call overwrites gameState.
		GameStates previousState = gameState;
		// Leaving PAUSED lifts the global audio pause before the new state's settings apply.
		// SNAPPED_VIEW has nothing to undo here.
		switch(gameState)
		{
		case GameStates.PAUSED:
			audioManager.ResumeAll();
			break;
		case GameStates.SNAPPED_VIEW:
			break;
		}
		
		// The cases use mouseCursor, playerShip, gui3D, audioManager and sceneManager without null
		// checks, so these must be assigned before any call that reaches them.
		switch(state)
		{
			case GameStates.INTRO:
				mouseCursor.Hide();
				SetSleepTimeout(5f);
				Time.timeScale = 1f;
				playerShip.Disable();
				gui3D.DisablePauseButton();
				audioManager.ResumeAll();
				break;
			case GameStates.PLAYING:
				mouseCursor.Hide();
				SetSleepTimeout(0);
				Time.timeScale = 1f;
				playerShip.Enable();
				gui3D.Resume();
				playerShip.shipCamera.Resume();
				sceneManager.CalibrateAccelerometer();
				audioManager.ResumeAll();
				break;
			case GameStates.PAUSED:
				mouseCursor.Show();
				SetSleepTimeout(5f);
				playerShip.shipCamera.SetPause();
				Time.timeScale = 0f;
				playerShip.Disable();
				gui3D.SetPause();
				audioManager.PauseAll();
				break;
			case GameStates.SNAPPED_VIEW:
				// From PAUSED the code first passes through PLAYING, which resumes the GUI and
				// camera from the pause, and the lines below freeze the game again. The recursive
				// call sets gameState to PLAYING, and the outer call then overwrites it.
				if( gameState == GameStates.PAUSED )
					SetGameState(GameStates.PLAYING);
				SetSleepTimeout(5f);
				playerShip.shipCamera.SetPause();
				Time.timeScale = 0f;
				playerShip.Disable();
				audioManager.PauseAll();
				break;
			case GameStates.DEATH:
				mouseCursor.Show();
				SetSleepTimeout(10f);
				gui3D.DisablePauseButton();
				audioManager.ResumeAll();
				break;
			case GameStates.FADE_OUT:
				// This only starts the screen fade and leaves ship, time and audio as they are.
				sceneManager.fadeScreen.FadeIn();
				break;
		}
		// oldGameState holds the state this call left (not the PLAYING that SNAPPED_VIEW passes
		// through), so ResumeOldState can return to it. Calling it twice swaps back and forth.
		oldGameState = previousState;
		gameState = state;
	}
	
	public static void PauseAudioManager()
	{
		// audioManager is null until a GameAudioManager has run Awake, and then the call is
		// skipped.
		if (audioManager != null)
		{
			audioManager.PauseAll();
		}
	}
	
	public static void ResumeAudioManager()
	{
		if (audioManager != null)
		{
			audioManager.ResumeAll();
		}
	}

	public static void LoadMainScene()
	{
		// Restores normal time and audio before loading, because the time scale and the audio pause
		// carry over and would leave the new scene frozen and silent after a pause.
		Time.timeScale = 1f;
		ResumeAudioManager();
		Application.LoadLevel(mainSceneName);
	}
	
	public static void OpenInGooglePlay()
	{
		Application.OpenURL("market://details?id=com.antabstudio.gridd");
	}

	public static byte [] GetScreenshot()
	{
		// custom build-in function to take a screenshot
		return TakeScreenshot.FromCamera(Camera.main);
	}

	public static void SetSleepTimeout(float timeout)
	{
	}
}
