/// <summary>
/// Base platform whose operations are all virtual and empty. The two queries answer false, so a
/// subclass that overrides nothing reports signed out and every achievement publish as failed.
/// </summary>
public class GameServicesPlatform {



    public virtual void Init() {}
    public virtual void Authenticate() {}
    public virtual void SignOut() {}
    public virtual void PublishScore(Leaderboard leaderboard, long score) {}
    public virtual bool PublishAchievement(Achievement achievement, bool showNotification) { return false; }
    public virtual void ShowAchievements() {}
    public virtual void ShowLeaderboard(Leaderboard leaderboard) {}
    public virtual void ShowAllLeaderboards() {}
    public virtual bool IsSignedIn() { return false; }
    public virtual void Dispose() {}
}
