/*
 * Connects game state to a hosting app view through static fields and delegates.
 * CurrentSizeChanged records the view. SNAPPED pauses the game, or in menus freezes time and
 * audio; FILLED resumes them. The Show and Score methods forward to delegates assigned elsewhere,
 * only when set. SettingsRequest pauses play or opens the options menu.
 */
using UnityEngine;
using System;

public static class W8_Handler
{
		private static W8_AppView 	w8AppView;
	public	static bool					isTrial;
	public	static bool					keyboardPresent;
	public	static bool					mousePresent;
	public	static bool					touchPresent;

	public	static VoidDelegate 		ShowMarketplaceDelegate;
	public	static VoidDelegate 		ShowRatingPageDelegate;
	public	static VoidDelegate 		ScoreChangedDelegate;
	public	static MessageBoxDelegate	SystemMessageBoxOKMethod;
	public	static MessageBoxDelegate	SystemMessageBoxBuyCancel;
	public	static MessageBoxDelegate	SystemMessageBoxRate;

	public static W8_AppView W8AppView
	{
		get
		{
			return w8AppView;
		}
	}

		static float	musicVolumeBackup;

		static bool 	gameHasMusicControl = true;
	public	static bool	GameHasMusicControl
	{
		get
		{
			return gameHasMusicControl;
		}

		set
		{
			gameHasMusicControl = value;
			// Setting true saves GameSettings.musicVolume and mutes it, and setting false writes
			// the saved value back. For example, 0.8, then true, then false returns 0.8. Setting
			// true twice saves 0 instead.
			if(gameHasMusicControl == true)
			{
				musicVolumeBackup = GameSettings.musicVolume;
				GameSettings.musicVolume = 0.0f;
			}
			else
			{
				GameSettings.musicVolume = musicVolumeBackup;
			}
		}
	}

	public static void CurrentSizeChanged(W8_AppView viewSizeType)
	{
		w8AppView = viewSizeType;
		// View values other than SNAPPED and FILLED only update w8AppView.
		switch(w8AppView)
		{
			case W8_AppView.SNAPPED:
				if(PopupGUI.singleton != null)
				{
					PopupGUI.singleton.ShowGreyScreen(String.Empty);
				}

				// In game, the pause goes through SetGameState, and FILLED undoes it with
				// ResumeOldState.
				if(GameGlobals.applicationState == ApplicationStates.GAME)
				{
					GameGlobals.SetGameState(GameStates.SNAPPED_VIEW);
				}
				else 
				{
					GameGlobals.mouseCursor.Show();
					GameGlobals.mouseCursor.Hide();
					// Time scale 0 freezes time-driven menu logic until FILLED sets it back to 1.
					Time.timeScale = 0.0f;
					GameGlobals.PauseAudioManager();
					if(GameGlobals.menuAudioManager != null)	GameGlobals.menuAudioManager.PauseAll();
				}
				break;
			case W8_AppView.FILLED:
				if(PopupGUI.singleton != null)
				{
					PopupGUI.singleton.Hide();
				}

				if(GameGlobals.applicationState == ApplicationStates.GAME)
				{
					GameGlobals.ResumeOldState();
				}
				else 
				{
					GameGlobals.mouseCursor.Hide();
					Time.timeScale = 1.0f;

					GameGlobals.ResumeAudioManager();
					if(GameGlobals.menuAudioManager != null)	GameGlobals.menuAudioManager.ResumeAll();
				}
				break;
		}
	}

	public static void ShowRatingPage()
	{
		if(ShowRatingPageDelegate != null)
		{
			ShowRatingPageDelegate();
		}
	}

	public static void ShowRateMessageBox()
	{
		// Nothing is shown once the rate button was pressed. Otherwise SystemMessageBoxRate must
		// already be assigned.
		if(GameSettings.rateButtonPressed == true)	return;
		SystemMessageBoxRate(LocalizationSystem.GetString("RATE_MSG"), "GRIDD 2");
	}

	public static void ShowMarketplace()
	{
		if(ShowMarketplaceDelegate != null)
		{
			ShowMarketplaceDelegate();
		}
	}

	public static void ScoreChangedCallback()
	{
		if(ScoreChangedDelegate != null)
		{
			ScoreChangedDelegate();
		}
	}

	public static void SettingsRequest()
	{
		// Acts only while playing or on the displayed main menu; any other state ignores the
		// request.
		switch(GameGlobals.applicationState)
		{
			case ApplicationStates.GAME:
				if(GameGlobals.GameState == GameStates.PLAYING)
				{
					GameGlobals.SetGameState(GameStates.PAUSED);
				}
				break;
			case ApplicationStates.MENU:
				if(MainMenuManager.singleton.CurrentState == MainMenuManagerStates.DISPLAY_MENU)
				{
					MainMenuManager.singleton.SetMenu(MenuTypes.OPTIONS);
				}
				break;
		}
	}
}
