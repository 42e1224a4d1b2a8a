/*
 * Static store for highscores and achievements, kept in PlayerPrefs. Each Load method runs once,
 * guarded by a flag. The Save methods write nothing in trial mode or when nothing has been loaded.
 * Highscores are kept sorted by SortScores before each save or insert. Unlocking an achievement
 * shows a notification the first time only.
 */
using UnityEngine;

public class ScoreSystem {
	/// <summary>
	/// With a single slot, every highscore operation works on highscores[0].
	/// </summary>
	const int maxHighscores = 1;
	
	private static HighScore[]	highscores;
	private static Achievement[]	achievements;
	
	private static bool			highscoresLoaded;
	private static bool			achievementsLoaded;
	
	private static string achievementsFile = "achievements";
	
	public static void LoadHighscores() {
		if (highscoresLoaded)
			return;
		
		highscores = new HighScore[maxHighscores];
		for (int i = 0; i < highscores.Length; ++i) {
			// Keys are "score" plus the slot index, for example "score0"; PlayerPrefs.GetInt
			// returns 0 for a missing key.
			highscores[i].score = PlayerPrefs.GetInt("score" + i);
		}
		// SortScores swaps whenever the left score is greater, which gives ascending order.
		SortScores();
		
		highscoresLoaded = true;
	}

	/// <summary>
	/// One achievement per AchievementID, named and described from the strings table; unlocked
	/// where "ach" plus its number holds 1, as SaveAchievements writes it.
	/// </summary>
	public static void LoadAchievements() {
		if (achievementsLoaded)
			return;
		
		// The achievements array follows the order in which GetValues returns the enum members.
		AchievementID[] ids = (AchievementID[])System.Enum.GetValues(typeof(AchievementID));
		achievements = new Achievement[ids.Length];
		for (int i = 0; i < ids.Length; ++i) {
			achievements[i] = new Achievement(LocalizationSystem.GetString("ACH_" + ids[i]), ids[i], ids[i].ToString());
			achievements[i].description = LocalizationSystem.GetString("ACH_" + ids[i] + "_DESC");
			if (PlayerPrefs.GetInt("ach" + (int)ids[i]) == 1)
				achievements[i].Unlock();
		}
		
		achievementsLoaded = true;
	}

	public static void SaveHighscores() {
		if (W8_Handler.isTrial)
			return;
		
		if (highscores == null)
			return;
		
		SortScores();
		for (int i = 0; i < highscores.Length; ++i) {
			PlayerPrefs.SetInt("score" + i, highscores[i].score);
		}
		// Only this method flushes PlayerPrefs; SaveAchievements sets its keys without calling
		// Save.
		PlayerPrefs.Save();
	}
	
	public static int GetTopScore() {
		// -1 separates "no table loaded" from a stored score of 0.
		if (highscores == null || highscores.Length == 0)
			return -1;
		
		return highscores[0].score;
	}
	
	public HighScore GetTopRecord() {
		// Returns a default HighScore when there is no table.
		if (highscores == null || highscores.Length == 0)
			return new HighScore();
		
		return highscores[0];
	}
	
	public static void PublishTopRecord() {
		if (highscores == null || highscores.Length == 0)
			return;
		
		// Scores of zero or less are never published.
		if (highscores[0].score <= 0)
			return;
		
		GameServicesHUB.PublishScore(Leaderboard.topScoresLeaderboard, highscores[0].score);
	}
	
	// Returns true if record is new
	// otherwise returns false
	public static bool InsertRecord(int score, out int placement) {
		HighScore record;
		record.score = score;
		
		return InsertRecord(record, out placement);
	}
	
	// Returns true if record is new
	// otherwise returns false
	public static bool InsertRecord(HighScore newRecord, out int placement) {
		// Before LoadHighscores runs, no insert happens and placement is -1.
		if (highscores == null) {
			placement = -1;
			return false;
		}
		
		SortScores();
		
		var temp = new System.Collections.Generic.List<HighScore>();
		
		for (int i = 0; i < highscores.Length; ++i) {
				temp.Add(highscores[i]);
		}
		placement = -1;
		// Example: with the table [500], a score of 800 gives placement 0; inserting gives [800,
		// 500], and only the first entry is copied back, leaving [800]. A score of 500 is not
		// greater, so the loop breaks and the method returns false.
		for (int i = highscores.Length - 1; i >= 0; --i) {
			if (newRecord.score > highscores[i].score) {
				placement = i;
			}
			else {
				break;
			}		
		}
		
		if (placement > -1) {
			temp.Insert(placement, newRecord);
			for (int i = 0; i < highscores.Length; ++i) {
				highscores[i] = temp[i];
			}
			// The callback fires only when the table actually changed.
			W8_Handler.ScoreChangedCallback();
			return true;
		}
		return false;
	}
	
	private static void SortScores(){
		bool swapped;
		HighScore aux;
		if (highscores == null)
			return;
		
		do { 
			swapped = false;
			
			// Bubble sort: passes repeat until one pass makes no swap.
			for (int i = 0; i < highscores.Length - 1; ++i) { 
				if (highscores[i].score > highscores[i+1].score) {
					aux = highscores[i];
					highscores[i] = highscores[i+1];
					highscores[i+1] = aux;
					swapped = true;
				}
			}
		}
		while (swapped);
	}
	

	public static void SaveAchievements() {
		if (W8_Handler.isTrial)
			return;
		
		if (achievements == null)
			return;
		
		int unlocked;
		for (int i = 0; i < achievements.Length; ++i) {
			if (achievements[i].Unlocked)
				unlocked = 1;
			else
				unlocked = 0;
			
			// The key is "ach" plus the numeric id, which is what LoadAchievements reads back.
			// Locked achievements are written as 0.
			PlayerPrefs.SetInt("ach" + (int)achievements[i].id, unlocked);
		}
	}
	
	public static void UnlockAchievement(AchievementID id) {
		Achievement achievement = GetAchievement(id);
		// An achievement that is already unlocked produces no second notification.
		if (achievement != null && !achievement.Unlocked) {
			achievement.Unlock();
			
			if(GameGlobals.notificationBar != null) {
				GameGlobals.notificationBar.guiMessage.text =
					LocalizationSystem.GetString("ACH_UNLOCK") + ": " + achievement.name;
				GameGlobals.notificationBar.Show();
			}
		}
	}
	
	public static bool PublishUnlockedAchievements() {
		if (achievements == null)
			return false;
		
		for (int i = 0; i < achievements.Length; ++i) {
			if (achievements[i].Unlocked) {
				// Stops at the first failed publish. An empty or fully locked list returns true.
				if (!GameServicesHUB.PublishAchievement(achievements[i], false)) {
					return false;
				}
			}
		}
		return true;
	}
	
	public static Achievement[] GetAchievementsArray() {
		return achievements;
	}
	
	public static Achievement GetAchievement(AchievementID id) {
		if (achievements == null)
			return null;
		
		for (int i = 0; i < achievements.Length; ++i) {
			// Null entries are skipped, and the first matching id wins.
			if (achievements[i] != null && achievements[i].id == id)
				return achievements[i];
		}
		return null;
	}
}
