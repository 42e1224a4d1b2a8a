/*
 * Scene display for one achievement. At Start it fetches the data from ScoreSystem by id, shows
 * the name, and swaps the icon texture if already unlocked; Unlock does the same swap live.
 */
using UnityEngine;

public class AchievementObject : MonoBehaviour {

    #region PUBLIC
    public AchievementID id;
    public Transform iconTransform;
    public Texture2D achievementTexture;
    public TextMesh textMesh;
    #endregion

    #region PRIVATE
    Achievement achievement;
    Material material;
    #endregion

    public string Name {
        get { return achievement.name; }
    }

    public string Description {
        get { return achievement.description; }
    }

    public bool Unlocked {
        get { return achievement.Unlocked;  }
    }

    void Awake() {
        // Cached in Awake so the material exists before Start or Unlock use it.
        material = iconTransform.renderer.material;
    }

    void Start() {
        achievement = ScoreSystem.GetAchievement(id);

        // A missing id fails here; otherwise Name, Description and Unlocked would throw on the
        // null achievement later.
        if (achievement == null) throw new System.Exception("achievement with id: "+id+" not found!!");

        if(achievement.Unlocked) material.mainTexture = achievementTexture;
        textMesh.text = achievement.name;
    }

    public void Unlock() {
        achievement.Unlock();
        material.mainTexture = achievementTexture;
    }
}
