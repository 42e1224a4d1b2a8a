/*
 * Keeps one static game-services platform object and forwards each sign-in, score, achievement and
 * display call to it. Awake stores this component as the singleton and calls Init for Google Play.
 * Init disposes any previous platform before building and initializing the new one. Every
 * forwarding method dereferences the platform, so Init must run before any of them.
 */
using UnityEngine;

public class GameServicesHUB : MonoBehaviour {
    public static PlayerInfo playerInfo;
    static GameServicesPlatformTypes gameServicesPlatformType;
    static GameServicesPlatform gameServicesPlatform;

    public static GameServicesHUB singleton = null;

    // Init platform with specified platform type
    void Awake() {
        singleton = this;
        Init(GameServicesPlatformTypes.GOOGLE_PLAY_GAME_SERVICES);
    }

    void Start() {
    }

    // Select specified platform and create a platform instance
    public static void Init(GameServicesPlatformTypes platformType) {
        // Select a game services system
        gameServicesPlatformType = platformType;
        // Dispose the old one if it exists
        if (gameServicesPlatform != null) {
            gameServicesPlatform.Dispose();
        }

        // Only GOOGLE_PLAY_GAME_SERVICES has a case, so no other type creates a new platform here.
        switch (gameServicesPlatformType) {
            case GameServicesPlatformTypes.GOOGLE_PLAY_GAME_SERVICES:
                gameServicesPlatform = new GooglePlayGameServices_platform();
                break;
        }

        // Init the new one
        if (gameServicesPlatform != null) {
            gameServicesPlatform.Init();
        }
    }

    public static void Authenticate() {
        // The first-connection flag is cleared before the platform is asked to sign in, so it
        // stays cleared whatever the sign-in result.
        GameSettings.firstGameServicesConnection = false;
        gameServicesPlatform.Authenticate();
    }

    public static void SignOut() {
        gameServicesPlatform.SignOut();
    }

    public static void PublishScore(Leaderboard leaderboard, long score) {
        gameServicesPlatform.PublishScore(leaderboard, score);
    }

    public static bool PublishAchievement(Achievement achievement, bool showNotification) {
        return gameServicesPlatform.PublishAchievement(achievement, showNotification);
    }

    public static void ShowAchievements() {
        gameServicesPlatform.ShowAchievements();
    }

    public static void ShowLeaderboard(Leaderboard leaderboard) {
        gameServicesPlatform.ShowLeaderboard(leaderboard);
    }

    public static void ShowAllLeaderboards() {
        gameServicesPlatform.ShowAllLeaderboards();
    }

    public static bool IsSignedIn() {
        bool isSignedIn = gameServicesPlatform.IsSignedIn();
        // A false answer also drops the cached playerInfo.
        if (!isSignedIn) {
            playerInfo = null;
        }
        return isSignedIn;
    }
}

/// <summary>
/// Holds a player's display name and id, exactly as passed to the constructor.
/// </summary>
public class PlayerInfo {
    public string name;
    public string playerId;

    public PlayerInfo(string name, string id) {
        this.name = name;
        this.playerId = id;
    }
}
