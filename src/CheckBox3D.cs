/*
 * A clickable 3D checkbox menu item. It has a text mesh label, which can be filled from
 * LocalizationSystem by text_ID, and a background whose material texture switches between
 * checkTexture and uncheckTexture. Show and Hide turn the label, background, collider and any
 * extra renderers on or off together. A mouse click flips the state and then reports it to the
 * owning menu through OnCheckBoxClick. Awake caches the renderer, collider and background
 * material, so Checked, Show and Hide need Awake to have run first.
 */
using UnityEngine;

public class CheckBox3D : MenuItem3D, UnityEngine.IUnitySerializable
{
  public string text_ID;
  public UnityEngine.Transform background;
  public UnityEngine.Texture2D checkTexture;
  public UnityEngine.Texture2D uncheckTexture;
  public UnityEngine.Renderer[] additionalRenderer;
  public bool useLocalizationSystem = true;
  /// <summary>
  /// Real time of the last click that passed the 0.3 second debounce. It is stored before the popup
  /// check, so a click blocked by the popup still restarts the window.
  /// </summary>
  private float lastClickTime;
  [UnityEngine.HideInInspector()]
  public UnityEngine.TextMesh textMesh;
  [UnityEngine.HideInInspector()]
  public UnityEngine.Collider checkBoxCollider;
  private UnityEngine.Renderer textRenderer;
  private bool isChecked;
  /// <summary>
  /// Taken from background.renderer.material in Awake, which gives this renderer its own material
  /// instance. Texture swaps therefore change only this checkbox, but background must be assigned
  /// before Awake runs.
  /// </summary>
  private UnityEngine.Material checkMaterial;
  
  /// <summary>
  /// Setting this only swaps the texture. Unlike a click, it never calls owner.OnCheckBoxClick, so
  /// menus can set state without triggering their click logic.
  /// </summary>
  public bool Checked
  {
    get
    {
      return isChecked;
    }
    
    set
    {
      isChecked = value;
      ApplyTexture();
    }
  }
  
  private void Awake()
  {
    // Turning off GUI layout skips Unity's OnGUI layout pass for this behaviour.
    this.useGUILayout = false;
    textMesh = GetComponent<UnityEngine.TextMesh>();
    textRenderer = renderer;
    checkBoxCollider = collider;
    checkMaterial = background.renderer.material;
  }
  
  private void Start()
  {
    // Start runs after Awake. When useLocalizationSystem is false, the text set on the mesh in the
    // editor is kept.
    if (useLocalizationSystem)
    {
      textMesh.text = LocalizationSystem.GetString(text_ID);
    }
  }
  
  public override void Hide()
  {
    // The text renderer is not null-checked, while the other parts are. Each entry of
    // additionalRenderer must also be non-null.
    textRenderer.enabled = false;
    if (background != null)
    {
      background.renderer.enabled = false;
    }
    if (checkBoxCollider != null)
    {
      checkBoxCollider.enabled = false;
    }
    if (additionalRenderer != null)
    {
      for (int i = 0;i < additionalRenderer.Length;i++)
      {
        additionalRenderer[i].enabled = false;
      }
    }
  }
  
  /// <summary>
  /// Mirrors Hide. Re-enabling the collider is what lets OnMouseDown fire again.
  /// </summary>
  public override void Show()
  {
    textRenderer.enabled = true;
    if (background != null)
    {
      background.renderer.enabled = true;
    }
    if (checkBoxCollider != null)
    {
      checkBoxCollider.enabled = true;
    }
    if (additionalRenderer != null)
    {
      for (int i = 0;i < additionalRenderer.Length;i++)
      {
        additionalRenderer[i].enabled = true;
      }
    }
  }
  
  private void ApplyTexture()
  {
    if (isChecked)
    {
      checkMaterial.mainTexture = checkTexture;
    }
    else
    {
      checkMaterial.mainTexture = uncheckTexture;
    }
  }
  
  /// <summary>
  /// Unity calls this on a press over the collider, so a hidden checkbox gets no clicks. Example:
  /// clicks at 10.0 s and 10.2 s give a gap of 0.2, which is under 0.3, so the second click is
  /// dropped.
  /// </summary>
  private void OnMouseDown()
  {
    if ((Time.realtimeSinceStartup - lastClickTime) < 0.3f)
    {
      return;
    }
    lastClickTime = Time.realtimeSinceStartup;
    if (PopupGUI.singleton.IsVisible())
    {
      return;
    }
    // The state flips even if owner is null. A menu that wants radio behaviour must re-check the
    // box itself in OnCheckBoxClick.
    isChecked = !isChecked;
    ApplyTexture();
    if (owner != null)
    {
      owner.OnCheckBoxClick(this);
    }
  }
  
  public CheckBox3D()
  {
  }
  
  public CheckBox3D(System.UIntPtr dummy) : base(dummy)
  {
  }

  /// <summary>
  /// Runs Start and routes any exception to HandleFastCallException instead of letting it
  /// propagate.
  /// </summary>
  public override void UnityFastInvoke_Start()
  {
    try {
      this.Start();
    } catch (System.Exception __exception) {
      UnityEngine.MonoBehaviour.HandleFastCallException(__exception);
    }
  }
  
  public override void UnityFastInvoke_Awake()
  {
    try {
      this.Awake();
    } catch (System.Exception __exception) {
      UnityEngine.MonoBehaviour.HandleFastCallException(__exception);
    }
  }
  
  /// <summary>
  /// Fields are written in a fixed order that Unity_Deserialize reads back one for one. The Align
  /// after the boolean keeps the following object references aligned.
  /// </summary>
  public override void Unity_Serialize()
  {
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(owner);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteString(text_ID);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteBoolean(useLocalizationSystem);
    UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(background);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(checkTexture);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(uncheckTexture);
    // A null array is written as count 0, so after a reload additionalRenderer is an empty array
    // rather than null.
    if (additionalRenderer == null)
    {
      UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(0);
    }
    else
    {
      UnityEngine.Serialization.SerializedStateWriter.Instance.WriteInt32(additionalRenderer.Length);
      for (int i = 0;i < additionalRenderer.Length; i++)
      {
        UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(additionalRenderer[i]);
      }
      
    }
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(textMesh);
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(checkBoxCollider);
  }
  
  public override void Unity_Deserialize()
  {
    owner = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Menu3D;
    text_ID = UnityEngine.Serialization.SerializedStateReader.Instance.ReadString();
    useLocalizationSystem = UnityEngine.Serialization.SerializedStateReader.Instance.ReadBoolean();
    UnityEngine.Serialization.SerializedStateReader.Instance.Align();
    background = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Transform;
    checkTexture = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Texture2D;
    uncheckTexture = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Texture2D;
    // The count is read first, then that many references. A reference of the wrong type becomes
    // null through the as cast.
    additionalRenderer = new UnityEngine.Renderer[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
    for (int i = 0;i < additionalRenderer.Length; i++)
    {
      additionalRenderer[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Renderer;
    }
    
    textMesh = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.TextMesh;
    checkBoxCollider = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.Collider;
  }

  /// <summary>
  /// Each non-null reference is swapped for its replacement instance. Array entries are remapped
  /// without a per-element null check.
  /// </summary>
  public override void Unity_RemapPPtrs()
  {
    if (owner != null)
    {
      owner = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(owner) as Menu3D;
    }
    if (background != null)
    {
      background = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(background) as UnityEngine.Transform;
    }
    if (checkTexture != null)
    {
      checkTexture = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(checkTexture) as UnityEngine.Texture2D;
    }
    if (uncheckTexture != null)
    {
      uncheckTexture = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(uncheckTexture) as UnityEngine.Texture2D;
    }
    if (additionalRenderer != null)
    {
      for (int i = 0;i < additionalRenderer.Length; i++)
      {
        additionalRenderer[i] = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(additionalRenderer[i]) as UnityEngine.Renderer;
      }
      
    }
    if (textMesh != null)
    {
      textMesh = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(textMesh) as UnityEngine.TextMesh;
    }
    if (checkBoxCollider != null)
    {
      checkBoxCollider = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(checkBoxCollider) as UnityEngine.Collider;
    }
  }
}
