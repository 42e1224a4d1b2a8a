/*
 * An options screen for choosing one input method from a group of checkboxes that behave like
 * radio buttons. Initialize indexes the four checkboxes by their InputTypes value and hides
 * gamepad and keyboard. If the saved preference is one of those two hidden types, it moves it to
 * accelerometers, then checks the preferred box and records the current axis-inversion flag. A
 * click on a checkbox updates GameSettings.PreferredInput and adjusts axis inversion for that
 * method. The Back button, or a button whose text_ID is BACK, returns to MenuTypes.OPTIONS through
 * owner.
 */
using UnityEngine;

public class ControlsMenu : Menu3D, UnityEngine.IUnitySerializable
{
  public CheckBox3D touchControl;
  public CheckBox3D accelerometers;
  public CheckBox3D keyboard;
  public CheckBox3D gamepad;
  /// <summary>
  /// Sized by the number of InputTypes values and indexed by each value's int. Slots for types
  /// other than the four stay null, and UncheckAll skips those.
  /// </summary>
  private CheckBox3D[] ctrlOptions;
  [UnityEngine.HideInInspector()]
  public MainMenuManager owner;
  /// <summary>
  /// Axis inversion as it was when the menu initialized. Choosing tilt restores it; the other
  /// methods force inversion off.
  /// </summary>
  private bool savedInvertY;
  
  protected override void Start()
  {
    base.Start();
    Initialize();
  }
  
  public override void Initialize()
  {
    // Each of the four InputTypes values cast to int must be smaller than this count, or the
    // assignments below go out of range.
    ctrlOptions = new CheckBox3D[System.Enum.GetValues(typeof(InputTypes)).Length];
    ctrlOptions[(int)InputTypes.ACCELEROMETERS] = accelerometers;
    ctrlOptions[(int)InputTypes.TOUCHPAD] = touchControl;
    ctrlOptions[(int)InputTypes.GAMEPAD] = gamepad;
    ctrlOptions[(int)InputTypes.KEYBOARD] = keyboard;
    UncheckAll();
    //we do not provide this controls for now
    ctrlOptions[(int)InputTypes.GAMEPAD].Hide();
    ctrlOptions[(int)InputTypes.KEYBOARD].Hide();
    
    // Moving a hidden preference to accelerometers makes sure the box checked next is a visible
    // one.
    if ((GameSettings.PreferredInput == InputTypes.KEYBOARD) || (GameSettings.PreferredInput == InputTypes.GAMEPAD))
    {
      GameSettings.PreferredInput = InputTypes.ACCELEROMETERS;
    }
    // The Checked setter only changes the texture, so GameSettings is not re-applied here.
    ctrlOptions[(int)GameSettings.PreferredInput].Checked = true;
    savedInvertY = GameSettings.InvertedAxis();
  }
  
  private void UncheckAll()
  {
    for (int i = 0;i < ctrlOptions.Length; i++)
    {
      if (ctrlOptions[i] != null)
      {
        ctrlOptions[i].Checked = false;
      }
    }
    
  }
  
  private void Update()
  {
    if (VirtualPad.GetButtonDown("Back"))
    {
      owner.SetMenu(MenuTypes.OPTIONS);
    }
  }
  
  public override void OnButtonClick(Button3D button)
  {
    switch (button.text_ID)
    {
      case "BACK":
        owner.SetMenu(MenuTypes.OPTIONS);
        break;
      default:
        break;
    }
  }
  
  /// <summary>
  /// The click has already flipped the box, so clicking a checked box unchecks it. Unchecking
  /// everything and re-checking the clicked box leaves exactly one box checked. Any other text_ID
  /// still stays checked but changes no setting.
  /// </summary>
  public override void OnCheckBoxClick(CheckBox3D checkBox)
  {
    UncheckAll();
    checkBox.Checked = true;
    switch (checkBox.text_ID)
    {
      //===============CONTROLS==========================
      case "TOUCH_CTRLS":
        GameSettings.PreferredInput = InputTypes.TOUCHPAD;
        // InvertAxis is called only when the current flag differs from the one wanted, which here
        // is off.
        if (GameSettings.InvertedAxis())
        {
          GameSettings.InvertAxis();
        }
        break;
      case "TILT_CTRLS":
        GameSettings.PreferredInput = InputTypes.ACCELEROMETERS;
        // Example: savedInvertY is true. Picking touch turns inversion off. Picking tilt next
        // finds false != true and calls InvertAxis to restore it.
        if (GameSettings.InvertedAxis() != savedInvertY)
        {
          GameSettings.InvertAxis();
        }
        break;
      case "PAD_CTRLS":
        GameSettings.PreferredInput = InputTypes.GAMEPAD;
        if (GameSettings.InvertedAxis())
        {
          GameSettings.InvertAxis();
        }
        break;
      case "KEY_CTRLS":
        GameSettings.PreferredInput = InputTypes.KEYBOARD;
        if (GameSettings.InvertedAxis())
        {
          GameSettings.InvertAxis();
        }
        break;
      default:
        break;
    }
  }
  
  public ControlsMenu()
  {
  }
  
  public ControlsMenu(System.UIntPtr dummy) : base(dummy)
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
  /// Writes the item count and items, then the four checkboxes and owner. Unity_Deserialize reads
  /// them back in the same order, so the two must change together.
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
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(touchControl);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(accelerometers);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(keyboard);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(gamepad);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(owner);
  }
  
  public override void Unity_Deserialize()
  {
    // A null items array was written as count 0, so it comes back as an empty array.
    items = new MenuItem3D[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
    for (int i = 0;i < items.Length; i++)
    {
      items[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as MenuItem3D;
    }
    
    touchControl = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as CheckBox3D;
    accelerometers = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as CheckBox3D;
    keyboard = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as CheckBox3D;
    gamepad = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as CheckBox3D;
    owner = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as MainMenuManager;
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
    if (touchControl != null)
    {
      touchControl = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(touchControl) as CheckBox3D;
    }
    if (accelerometers != null)
    {
      accelerometers = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(accelerometers) as CheckBox3D;
    }
    if (keyboard != null)
    {
      keyboard = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(keyboard) as CheckBox3D;
    }
    if (gamepad != null)
    {
      gamepad = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(gamepad) as CheckBox3D;
    }
    if (owner != null)
    {
      owner = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(owner) as MainMenuManager;
    }
  }
}
