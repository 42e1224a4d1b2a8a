/*
 * Runs the achievements screen. Clicking an achievement entry writes that achievement's name and
 * description into the text mesh. The game-services button signs in if needed, publishes unlocked
 * achievements and opens the platform achievements view. Back, from the button or the pad, returns
 * to the highscores menu. Initialize clears the description and hides the game-services button,
 * and Start calls it after the base Start.
 */
using UnityEngine;

public class AchievementsMenu : Menu3D
{
    public TextMesh descriptionTextMesh;
    public Button3D gameServices;
    [HideInInspector]
    public MainMenuManager owner;

    private AchievementObject achievement;


    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        Initialize();
    }


    public override void Initialize()
    {
        descriptionTextMesh.text = string.Empty;
        gameServices.Hide();
    }

    
    private void Update()
    {
        if (VirtualPad.GetButtonDown("Back"))
        {
            owner.SetMenu(MenuTypes.HIGHSCORES);
        }
    }


    public override void OnButtonClick(Button3D button)
    {
        switch (button.text_ID)
        {
            case "GAME_SERVICES":
                if (!GameServicesHUB.IsSignedIn())
                {
                    GameServicesHUB.Authenticate();
                }

                ScoreSystem.PublishUnlockedAchievements();
                GameServicesHUB.ShowAchievements();
                break;
            case "BACK":
                owner.SetMenu(MenuTypes.HIGHSCORES);
                break;
            default:
                // Any other button counts as an achievement entry: the AchievementObject is read
                // from the button's parent, and a button without one leaves the description text
                // unchanged.
                achievement = button.transform.parent.gameObject.GetComponent<AchievementObject>();

                if (achievement != null)
                {
                    descriptionTextMesh.text = achievement.Name + ": " + achievement.Description;
                }
                break;
        }
    }
}
