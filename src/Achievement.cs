/*
 * Holds one achievement's names and ids plus an unlocked flag that starts false; Unlock can only
 * set it, never clear it.
 */
using UnityEngine;

public class Achievement {

	public string name;
	public AchievementID id;
	public string googleID;
	public string description;
	
	private bool unlocked;

	public Achievement(string name, AchievementID id, string googleID) {
		unlocked = false;
		this.name = name;
		this.id = id;
		this.googleID = googleID;
	}

	public bool Unlocked {
		get {return unlocked;}
	}

	public void Unlock() {
		unlocked = true;
	}

}
