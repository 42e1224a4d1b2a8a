using UnityEngine;

public class MainMenu : Menu3D
{
	[HideInInspector]
	public MainMenuManager owner;
	
	private enum Commands
	{
		NULL = 0,
		PLAY,
		HIGHSCORES,
		OPTIONS,
	    CREDITS
	};
	private Commands command;
	
	protected override void Start ()
	{
		base.Start ();
		Initialize();
		items[ 0 ].renderer.sharedMaterial.color = owner.textColor;
	}
	
	public override void Initialize ()
	{
		command = Commands.NULL;
	}
	
	void Update()
	{
		if( VirtualPad.GetButtonDown( "Back" ) && command == Commands.NULL )
			PopupGUI.singleton.ShowQuitConfirmMessage();
		
		switch( command )
		{
			case Commands.PLAY:
			{
				if( owner.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED )
				{
					GameGlobals.mouseCursor.Hide();
					owner.mainSceneScript.LoadGameScene();
				}
			}
				break;
			default:
				break;
		}
	}
	
	public override void OnButtonClick( Button3D button )
	{
		switch( button.text_ID )
		{			
			case "PLAY":
			{
				if( command != Commands.PLAY )
				{
					if( GameSettings.firstExecution == true )
						owner.SetHowToPlayMenu( MenuTypes.MAIN );
					else
					{
						owner.fadeScreen.FadeIn();
						command = Commands.PLAY;
					}
				}
					
			}
			break;
			case "HIGHSCORES":
				owner.SetMenu( MenuTypes.HIGHSCORES );
				command = Commands.HIGHSCORES;
			break;				
			case "OPTIONS":
				owner.SetMenu( MenuTypes.OPTIONS );
				command = Commands.OPTIONS;
			break;
			case "CREDITS":
				owner.SetMenu( MenuTypes.CREDITS );
				command = Commands.CREDITS;
			break;
			case "QUIT":
					PopupGUI.singleton.ShowQuitConfirmMessage();
			break;
			case "RATE":
					GameSettings.rateButtonPressed = true;
					
					#if UNITY_WP8
					W8_Handler.ShowRatingPage();
					#endif
			break;
		}
	}
}
