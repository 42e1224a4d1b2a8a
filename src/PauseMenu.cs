/*
 * Pause screen where clicks only record a pending command and Update carries it out. Resume
 * happens on the next frame. Restart and Quit first start the screen fade and wait for it to
 * report FADE_IN_FINISHED before reloading or leaving the scene.
 */
using UnityEngine;

public class PauseMenu : Menu3D
{
	private enum Commands{NULL, RESUME, RESTART, QUIT}
	public CheckBox3D invertAxisCheckBox;

	private Commands command;
	
	protected override void Start()
	{
		base.Start();
		command = Commands.NULL;
		// The checkbox shows the stored setting, and a click toggles the setting through
		// GameSettings.InvertAxis without reading the box.
		invertAxisCheckBox.Checked = GameSettings.InvertedAxis();
	}
	
	private void Update()
	{
		// RESUME is cleared once it runs. RESTART and QUIT stay pending and are checked each frame
		// until the fade has finished.
		if(command != Commands.NULL)
		{
			switch(command)
			{
			case Commands.RESUME:
				GameGlobals.SetGameState(GameStates.PLAYING);
				command = Commands.NULL;
				break;
			case Commands.RESTART:
				if(GameGlobals.sceneManager.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED)
				{
					GameGlobals.sceneManager.ReloadScene();
				}
				break;
			case Commands.QUIT:
				if(GameGlobals.sceneManager.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED)
				{
					GameGlobals.LoadMainScene();
				}
				break;
			}
		}
	}
	
	public override void OnButtonClick (Button3D button)
	{
		switch(button.text_ID)
		{
		case "RESUME":
			// Only one command can be pending, so clicks made while one waits are ignored and no
			// second fade starts.
			if(command == Commands.NULL)
				command = Commands.RESUME;
			break;
		case "RESTART":
			if(command == Commands.NULL)
			{
				GameGlobals.sceneManager.fadeScreen.FadeIn();
				command = Commands.RESTART;
			}
			break;
		case "QUIT":
			if(command == Commands.NULL)
			{
				GameGlobals.sceneManager.fadeScreen.FadeIn();
				command = Commands.QUIT;
			}
			break;
		}
	}
	
	public override void OnCheckBoxClick(CheckBox3D checkBox)
	{
		switch(checkBox.text_ID)
		{
			case "INVERT_Y":
				GameSettings.InvertAxis();
				break;
			default:
				break;
		}
	}
}
