/*
 * The game-over menu. Initialize tries to insert the player's total score into ScoreSystem. If the
 * score is not inserted, it removes the leaderboard button and shows the best score; if it is
 * inserted, it removes the best-score text. Button clicks only set a pending command and start a
 * fade-in, and Update carries the command out frame by frame. Submit blows up the button, while
 * restart or quit waits for the fade to finish and then reloads the scene or loads the main scene.
 * GameGlobals.SaveAllData runs on every frame while a command is pending.
 */
using UnityEngine;

public class EndMenu : Menu3D, UnityEngine.IUnitySerializable
{
  /// <summary>
  /// NULL means nothing is pending. Once a command is set, the code here never puts it back to
  /// NULL.
  /// </summary>
  private enum Commands
  {
    NULL,
    SUBMIT_SCORE,
    RESTART,
    QUIT
  }
  
  
  public UnityEngine.Transform scoreExplosionPrefab;
  public Button3D SendToLeaderboard;
  public UnityEngine.TextMesh bestScore;
  private Commands command;
  private Button3D submitButton;
  private UnityEngine.Transform emitter;
  /// <summary>
  /// Filled by ScoreSystem.InsertRecord. Only placement 0 publishes the record and achievements
  /// when submit is clicked.
  /// </summary>
  private int placement;
  /// <summary>
  /// Set when the submit explosion plays. After that, every QUIT click shows the rate message box.
  /// </summary>
  private bool newRecord;
  
  protected override void Start()
  {
    base.Start();
    command = Commands.NULL;
  }
  
  public override void Initialize()
  {
    if (!ScoreSystem.InsertRecord((int)GameGlobals.playerShip.TotalScore, out placement))
    {
      // Destroy takes effect at the end of the frame, and submitButton is cleared so Update has no
      // button to explode.
      Object.Destroy(SendToLeaderboard.gameObject);
      submitButton = null;
      bestScore.text = LocalizationSystem.GetString("BEST_SCORE") + ": " + ScoreSystem.GetTopScore();
    }
    else
    {
      Object.Destroy(bestScore.gameObject);
    }
  }
  
  private void Update()
  {
    // Acts only while the game state is END_MENU and no restart is already pending, so repeated
    // presses do not restart the fade.
    if (Input.GetButtonDown("Back") && (GameGlobals.GameState == GameStates.END_MENU) && (command != Commands.RESTART))
    {
      GameGlobals.sceneManager.fadeScreen.FadeIn();
      command = Commands.RESTART;
    }
    if (command != Commands.NULL)
    {
      switch (command)
      {
        case Commands.SUBMIT_SCORE:
          // Unity makes a destroyed object compare equal to null from the next frame. This block
          // therefore runs once, and later frames only reposition the emitter.
          if (submitButton != null)
          {
            emitter = Object.Instantiate(scoreExplosionPrefab, submitButton.transform.position, Quaternion.identity) as Transform;
            GameGlobals.sceneManager.AddExplosionDisk(submitButton.transform.position);
            GameGlobals.audioManager.explosionSound.Play(submitButton.transform.position);
            Object.Destroy(submitButton.gameObject);
            newRecord = true;
            if (W8_Handler.isTrial)
            {
              W8_Handler.SystemMessageBoxBuyCancel.Invoke(GameGlobals.trialMessage, "GRIDD 2");
            }
          }
          if (emitter != null)
          {
            Vector3 tempPos = emitter.transform.position;
            // Keeps the explosion at the GUI's depth so it draws in the menu plane.
            tempPos.z = GameGlobals.gui3D.guiTransform.position.z;
            emitter.transform.position = tempPos;
          }
          break;
        case Commands.RESTART:
          // Runs every frame until the fade screen reports FADE_IN_FINISHED, then loads the scene.
          GameGlobals.audioManager.UpdateListenerFadeOut();
          if (GameGlobals.sceneManager.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED)
          {
            GameGlobals.sceneManager.ReloadScene();
          }
          break;
        case Commands.QUIT:
          GameGlobals.audioManager.UpdateListenerFadeOut();
          if (GameGlobals.sceneManager.fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED)
          {
            GameGlobals.LoadMainScene();
          }
          break;
      }
      GameGlobals.SaveAllData();
    }
  }
  
  public override void OnButtonClick(Button3D button)
  {
    switch (button.text_ID)
    {
      case "SUBMIT_SCORE":
        // Submit is ignored while any other command is pending.
        if (command == Commands.NULL)
        {
          if (placement == 0)
          {
            submitButton = button;
            if (!GameServicesHUB.IsSignedIn())
            {
              GameServicesHUB.Authenticate();
            }
            ScoreSystem.PublishTopRecord();
            ScoreSystem.PublishUnlockedAchievements();
          }
          else
          {
            // When placement is not 0, the button is removed without an explosion. submitButton
            // stays null, so newRecord is never set.
            Object.Destroy(button.gameObject);
            submitButton = null;
          }
          command = Commands.SUBMIT_SCORE;
        }
        break;
      case "RESTART":
        if (command != Commands.RESTART)
        {
          GameGlobals.sceneManager.fadeScreen.FadeIn();
          command = Commands.RESTART;
        }
        break;
      case "QUIT":
        // This runs before the pending-command check, so the rate box appears on every QUIT click
        // after a new record, even if quit is already pending.
        if (newRecord)
        {
          W8_Handler.ShowRateMessageBox();
        }
        // A click can replace a different pending command, for example quit after restart, and
        // each switch starts a fresh fade-in.
        if (command != Commands.QUIT)
        {
          GameGlobals.sceneManager.fadeScreen.FadeIn();
          command = Commands.QUIT;
        }
        break;
      default:
        break;
    }
  }
  
  public EndMenu()
  {
  }
  
  public EndMenu(System.UIntPtr dummy) : base(dummy)
  {
  }

  public override void UnityFastInvoke_Update()
  {
    try {
      this.Update();
    } catch (System.Exception __exception) {
      UnityEngine.MonoBehaviour.HandleFastCallException(__exception);
    }
  }
  
  /// <summary>
  /// Writes the item count and items, then SendToLeaderboard, bestScore and scoreExplosionPrefab.
  /// Unity_Deserialize must read them in the same order.
  /// </summary>
  public override void Unity_Serialize()
  {
    if (items == null)
    {
      UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(0);
    }
    else
    {
      UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(items.Length);
      for (int i = 0;i < items.Length; i++)
      {
        UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(items[i]);
      }
      
    }
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(SendToLeaderboard);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(bestScore);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(scoreExplosionPrefab);
  }
  
  public override void Unity_Deserialize()
  {
    items = new MenuItem3D[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
    for (int i = 0;i < items.Length; i++)
    {
      items[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as MenuItem3D;
    }
    
    SendToLeaderboard = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Button3D;
    bestScore = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.TextMesh;
    scoreExplosionPrefab = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Transform;
  }

  public override void Unity_RemapPPtrs()
  {
    if (items != null)
    {
      for (int i = 0;i < items.Length; i++)
      {
        items[i] = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(items[i]) as MenuItem3D;
      }
      
    }
    if (SendToLeaderboard != null)
    {
      SendToLeaderboard = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(SendToLeaderboard) as Button3D;
    }
    if (bestScore != null)
    {
      bestScore = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(bestScore) as UnityEngine.TextMesh;
    }
    if (scoreExplosionPrefab != null)
    {
      scoreExplosionPrefab = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(scoreExplosionPrefab) as UnityEngine.Transform;
    }
  }
}
