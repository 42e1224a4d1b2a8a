/*
 * The main-menu options screen shows the music and sound settings as on/off checkboxes and writes
 * them back as full or zero volume. Button and checkbox clicks are sorted by each control's
 * text_ID. Navigation goes through the owning MainMenuManager, which must be assigned before any
 * click or Back press.
 */
using UnityEngine;

public class OptionsMenu : Menu3D
{
	public CheckBox3D autoconnect;
	public CheckBox3D music;
	public CheckBox3D sound;
	public Button3D gameServices;
	
	[HideInInspector] public MainMenuManager owner;
	private int connectionTestCount;

	protected override void Start()
	{
		base.Start();
		Initialize();
	}
	
	public override void Initialize()
	{
		// A volume below 0.05 counts as off, so a stored volume near zero shows unchecked. The
		// checkboxes themselves only ever write 0 or 1.
		if(GameSettings.musicVolume < 0.05f)
		{
			music.Checked = false;
		}
		else
		{
			music.Checked = true;
		}
		
		if(GameSettings.soundVolume < 0.05f)
		{
			sound.Checked = false;
		}
		else
		{
			sound.Checked = true;
		}
		
		// Both controls are hidden on every Initialize, including the one after DEFAULTS.
		autoconnect.Hide();
		gameServices.Hide();
	}

	private void Update()
	{
		if(Input.GetButtonDown("Back"))
		{
			owner.SetMenu(MenuTypes.MAIN);
		}
	}
	
	public override void OnButtonClick (Button3D button)
	{
		switch(button.text_ID)
		{
		case "HOW_TO_PLAY":
			owner.SetHowToPlayMenu(MenuTypes.OPTIONS);
			break;
		case "DEFAULTS":
			// Resets the stored settings, reads them back into the checkboxes and pushes the new
			// volumes to the menu audio.
			GameSettings.SetDefault();
			Initialize();
			GameGlobals.menuAudioManager.ApplyVolumeChanges();
			break;
		case "CONTROLS":
			owner.SetMenu(MenuTypes.CONTROLS);
			break;
		case "GAME_SERVICES":
			owner.SetMenu(MenuTypes.GAME_SERVICES);
			break;
		case "BACK":
			owner.SetMenu(MenuTypes.MAIN);
			break;
		}
	}
	
	public override void OnCheckBoxClick(CheckBox3D checkBox)
	{
		switch(checkBox.text_ID)
		{
		case "MUSIC":
			if(music.Checked)
				GameSettings.musicVolume = 1f;
			else
				GameSettings.musicVolume = 0f;
			// The new volume takes effect only when the menu audio manager applies it.
			GameGlobals.menuAudioManager.ApplyVolumeChanges();
			break;
		case "SOUND":
			if(sound.Checked)
				GameSettings.soundVolume = 1f;
			else
				GameSettings.soundVolume = 0f;
			GameGlobals.menuAudioManager.ApplyVolumeChanges();
			break;
		case "AUTOCONNECT":
			GameSettings.autoConnect = autoconnect.Checked;
			if(autoconnect.Checked && !GameGlobals.loadingIcon.Visible)
			{
				connectionTestCount = 0;
			}
			break;
		}
	}
}
