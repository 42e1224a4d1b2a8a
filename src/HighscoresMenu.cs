/*
 * Shows the stored top score and routes button clicks to the leaderboard, the achievements menu or
 * back to the main menu.
 */
using UnityEngine;

public class HighscoresMenu : Menu3D
{
	// PUBLIC DATA
	public Button3D score;
	public Button3D leaderboards;
	
	[HideInInspector] public MainMenuManager	owner;
	
	protected override void Start ()
	{
		base.Start();
		
		Initialize();
	}
	
	public override void Initialize ()
	{
		score.textMesh.text = ScoreSystem.GetTopScore().ToString();
		
		leaderboards.Hide();
	}
	
	private void Update ()
	{	
		if (VirtualPad.GetButtonDown("Back"))
		{
			owner.SetMenu(MenuTypes.MAIN);
		}
	}
	
	public override void OnButtonClick(Button3D button)
	{
		switch(button.text_ID)
		{
		case "LEADERBOARD":
			// Authenticates only when needed, then publishes the top record before opening the
			// leaderboard.
			if (!GameServicesHUB.IsSignedIn())
			{
				GameServicesHUB.Authenticate();
			}
			
			ScoreSystem.PublishTopRecord();
			GameServicesHUB.ShowLeaderboard(Leaderboard.topScoresLeaderboard);
			
			break;
		case "ACHIEVEMENTS":
			owner.SetMenu(MenuTypes.ACHIEVEMENTS);
			break;
		case "BACK":
			owner.SetMenu(MenuTypes.MAIN);
			break;
		}
	}
	
	public override void Hide ()
	{
		base.Hide ();
	}
}
