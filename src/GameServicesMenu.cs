/*
 * Signs the player in and out of the game services: a button click starts the request and enters a
 * busy state, then Update polls the sign-in status each frame until it matches the request or ten
 * real seconds pass, and returns to idle. It also shows the signed-in player's name, or a
 * placeholder while none is known.
 */
using UnityEngine;

public class GameServicesMenu : Menu3D
{
	private const float timeout = 10; // 10s timeout limit
	
	private enum ConnectionState { IDLE, SIGN_IN, SIGN_OUT };
	
	// PUBLIC DATA
	public Button3D signInButton;
	public Button3D signOutButton;
	public Button3D playerName;
	
	[HideInInspector] public MainMenuManager	owner;
	
	// PRIVATE DATA
	private ConnectionState connectionState;
	private float connectionStartTime;
	
	protected override void Start ()
	{
		base.Start();
		
		Initialize();
	}
	
	public override void Initialize ()
	{
	}
	
	private void Update ()
	{	
		if (VirtualPad.GetButtonDown("Back"))
		{
			owner.SetMenu(MenuTypes.MAIN);
		}
		
		switch(connectionState)
		{
		case ConnectionState.SIGN_IN:
			// Real time is used so the timeout still elapses when the time scale is zero; a
			// successful sign-in ends the wait without the notice.
			if (Time.realtimeSinceStartup - connectionStartTime >= timeout || (GameServicesHUB.IsSignedIn()))
			{
				// If timeout ...
				if (Time.realtimeSinceStartup - connectionStartTime >= timeout)
				{
					GameGlobals.notificationBar.ShowText("TIMEOUT");	
				}
				
				SetConnectionState(ConnectionState.IDLE);
			}
			break;
			
		case ConnectionState.SIGN_OUT:
			if (Time.realtimeSinceStartup - connectionStartTime >= timeout || (!GameServicesHUB.IsSignedIn()))
			{
				SetConnectionState(ConnectionState.IDLE);
			}
			break;
		}
		
		if (GameServicesHUB.playerInfo != null)
		{
			playerName.textMesh.text = GameServicesHUB.playerInfo.name;
		}
		else
		{
			playerName.textMesh.text = "[...]";
		}
	}
	
	private void SetConnectionState(ConnectionState state)
	{
		switch(state)
		{
		// Both busy states hide both buttons and show the loading icon, so no second request can
		// start until IDLE undoes this.
		case ConnectionState.SIGN_IN:
			signInButton.Hide ();
			signOutButton.Hide();
			
			connectionStartTime = Time.realtimeSinceStartup;
			
			GameGlobals.loadingIcon.Show();
			break;	
			
		case ConnectionState.SIGN_OUT:
			signOutButton.Hide();
			signInButton.Hide();
			
			connectionStartTime = Time.realtimeSinceStartup;
			
			GameGlobals.loadingIcon.Show();
			break;
			
		case ConnectionState.IDLE:
			GameGlobals.loadingIcon.Hide();
			
			signInButton.Show();
			signOutButton.Show();
			break;
		}
		
		connectionState = state;
	}
	
	public override void OnButtonClick(Button3D button)
	{
		switch(button.text_ID)
		{
		case "SIGN_IN":
			// Signs out before authenticating, so a sign-in request always starts from a
			// signed-out state.
			GameServicesHUB.SignOut();
			GameServicesHUB.Authenticate();
			SetConnectionState(ConnectionState.SIGN_IN);
			break;
			
		case "SIGN_OUT":
			GameServicesHUB.SignOut();
			SetConnectionState(ConnectionState.SIGN_OUT);
			break;
			
		case "BACK":
			SetConnectionState(ConnectionState.IDLE);
			owner.SetMenu(MenuTypes.MAIN);
			break;
		}
	}
	
	public override void Hide ()
	{
		base.Hide ();
	}
}
