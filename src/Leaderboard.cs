/// <summary>
/// Wraps a Google leaderboard id, with one shared static instance used for top scores.
/// </summary>
public class Leaderboard {

    public static Leaderboard topScoresLeaderboard = new Leaderboard("YOUR_LEADERBOARD_ID");

    public string googleID;

    public Leaderboard(string googleID) {
        this.googleID = googleID;
    }
}
