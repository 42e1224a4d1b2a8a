/*
 * A credits screen with no setup of its own. The Back button, or a button whose text_ID is BACK,
 * returns to MenuTypes.MAIN through owner, which must be set before either runs.
 */
using UnityEngine;

public class CreditsMenu : Menu3D, UnityEngine.IUnitySerializable
{
  [UnityEngine.HideInInspector()]
  public MainMenuManager owner;
  
  protected override void Start()
  {
    base.Start();
    Initialize();
  }
  
  /// <summary>
  /// Start calls this after base.Start. It is empty because the screen needs no setup.
  /// </summary>
  public override void Initialize()
  {
  }
  
  /// <summary>
  /// Polled every frame, so a held Back triggers only on the frame GetButtonDown reports it.
  /// </summary>
  private void Update()
  {
    if (VirtualPad.GetButtonDown("Back"))
    {
      owner.SetMenu(MenuTypes.MAIN);
    }
  }
  
  public override void OnButtonClick(Button3D button)
  {
    switch (button.text_ID)
    {
      case "BACK":
        owner.SetMenu(MenuTypes.MAIN);
        break;
      default:
        break;
    }
  }
  
  public CreditsMenu()
  {
  }
  
  public CreditsMenu(System.UIntPtr dummy) : base(dummy)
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
  /// The item count and items are written first, then owner. Unity_Deserialize reads them in this
  /// same order.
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
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(owner);
  }
  
  public override void Unity_Deserialize()
  {
    items = new MenuItem3D[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
    for (int i = 0;i < items.Length; i++)
    {
      items[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as MenuItem3D;
    }
    
    owner = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as MainMenuManager;
  }

  /// <summary>
  /// Only non-null references are remapped. The items array is walked without a per-element null
  /// check.
  /// </summary>
  public override void Unity_RemapPPtrs()
  {
    if (items != null)
    {
      for (int i = 0;i < items.Length; i++)
      {
        items[i] = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(items[i]) as MenuItem3D;
      }
      
    }
    if (owner != null)
    {
      owner = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(owner) as MainMenuManager;
    }
  }
}
