/*
 * Google Play platform in which every override is empty. Calls made through the hub therefore do
 * nothing, and IsSignedIn and PublishAchievement answer false. The client id constant is not read
 * anywhere in this code.
 */
using UnityEngine;

public class GooglePlayGameServicesListener : MonoBehaviour {
}

public class GooglePlayGameServices_platform : GameServicesPlatform {
    private const string clientID = "YOUR_CLIENT_ID.apps.googleusercontent.com";

    public override void Init()
    {
    }

    public override void Authenticate()
    {
    }

    public override void SignOut()
    {
    }

    public override void PublishScore(Leaderboard leaderboard, long score)
    {
    }

    public override bool PublishAchievement(Achievement achievement, bool showNotification)
    {
        return false;
    }

    public override void ShowAchievements() {
    }

    public override void ShowLeaderboard(Leaderboard leaderboard) {
    }

    public override void ShowAllLeaderboards()
    {
    }

    public override bool IsSignedIn()
    {
        // Because this always answers false, the hub's IsSignedIn clears playerInfo on every call.
        return false;
    }

    public override void Dispose()
    {
    }
}
