/*
 * A full-screen GUITexture fade. FadeIn raises alpha from 0 to 1 and FadeOut lowers it from 1 to
 * 0, at 0.5 per real second, so a full fade takes about two seconds. Timing uses
 * Time.realtimeSinceStartup, so the fade ignores game time scaling. Callers start a fade and then
 * poll FadeState for FADE_IN_FINISHED or FADE_OUT_FINISHED. FadePause freezes the fade at its
 * current alpha, and FadeStop clears the texture and hides it.
 */
using UnityEngine;

public class FadeScreen : UnityEngine.MonoBehaviour, UnityEngine.IUnitySerializable
{
  public UnityEngine.GUITexture fadeTexture;
  public UnityEngine.Color fadeColor;
  private FadeStates _fadeState;
  private float lastRealTime;
  /// <summary>
  /// Set when a fade starts, so the first Update measures its delta from the fade start rather than
  /// from an old frame.
  /// </summary>
  private float currentRealTime;
  private float deltaTime;
  
  public FadeStates FadeState
  {
    get
    {
      return _fadeState;
    }
  }
  
  private void Awake()
  {
    this.useGUILayout = false;
  }
  
  private void Start()
  {
    ComputeSize();
  }
  
  private void ComputeSize()
  {
    // Example: a 1280x720 screen gives a 1380x820 rect inset by (-690, -410). That centres it on
    // the texture's position, with a 50 pixel margin on every side.
    Vector2 tempSize = new Vector2(Screen.width + 100f, Screen.height + 100f);
    fadeTexture.pixelInset = new Rect(-(tempSize.x) / 2f, -(tempSize.y) / 2f, tempSize.x, tempSize.y);
  }
  
  /// <summary>
  /// The size is recomputed on each fade so a changed resolution is still covered.
  /// </summary>
  public void FadeIn()
  {
    fadeColor.a = 0f;
    _fadeState = FadeStates.FADE_IN;
    ComputeSize();
    ApplyFadeStart();
  }
  
  public void FadeOut()
  {
    fadeColor.a = 1f;
    _fadeState = FadeStates.FADE_OUT;
    ComputeSize();
    ApplyFadeStart();
  }
  
  /// <summary>
  /// Leaves the texture enabled at its current alpha, so the screen stays tinted while paused.
  /// </summary>
  public void FadePause()
  {
    _fadeState = FadeStates.IDLE;
    this.enabled = false;
  }
  
  public void FadeStop()
  {
    fadeColor.a = 0f;
    fadeTexture.color = fadeColor;
    fadeTexture.enabled = false;
    _fadeState = FadeStates.IDLE;
    this.enabled = false;
  }
  
  private void ApplyFadeStart()
  {
    fadeTexture.enabled = true;
    fadeTexture.color = fadeColor;
    currentRealTime = Time.realtimeSinceStartup;
    // Re-enables the behaviour so Update runs again after FadePause or FadeStop turned it off.
    this.enabled = true;
  }
  
  private void Update()
  {
    // In the finished states the switch changes nothing, and the same color is applied again each
    // frame.
    if (_fadeState != FadeStates.IDLE)
    {
      lastRealTime = currentRealTime;
      currentRealTime = Time.realtimeSinceStartup;
      deltaTime = currentRealTime - lastRealTime;
      switch (_fadeState)
      {
        case FadeStates.FADE_IN:
          if (fadeColor.a < 1f)
          {
            // Example: a 0.016 s frame adds 0.008 alpha. When a step passes 1, alpha is clamped to
            // 1 and the state becomes FADE_IN_FINISHED.
            fadeColor.a += 0.5f * deltaTime;
            if (fadeColor.a > 1f)
            {
              fadeColor.a = 1f;
              _fadeState = FadeStates.FADE_IN_FINISHED;
            }
          }
          break;
        case FadeStates.FADE_OUT:
          if (fadeColor.a > 0f)
          {
            fadeColor.a -= 0.5f * deltaTime;
            if (fadeColor.a < 0f)
            {
              fadeColor.a = 0f;
              _fadeState = FadeStates.FADE_OUT_FINISHED;
            }
          }
          break;
      }
      fadeTexture.color = fadeColor;
    }
  }
  
  public FadeScreen()
  {
  }
  
  public FadeScreen(System.UIntPtr dummy) : base(dummy)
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
  /// Writes fadeTexture, then fadeColor, then aligns the stream. Unity_Deserialize reads them in
  /// the same order.
  /// </summary>
  public override void Unity_Serialize()
  {
    UnityEngine.Serialization.SerializedStateWriter.Instance.WriteUnityEngineObject(fadeTexture);
    fadeColor.Unity_Serialize();
    UnityEngine.Serialization.SerializedStateWriter.Instance.Align();
  }
  
  public override void Unity_Deserialize()
  {
    fadeTexture = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as UnityEngine.GUITexture;
    fadeColor.Unity_Deserialize();
    UnityEngine.Serialization.SerializedStateReader.Instance.Align();
  }

  public override void Unity_RemapPPtrs()
  {
    if (fadeTexture != null)
    {
      fadeTexture = UnityEngine.Serialization.PPtrRemapper.Instance.GetNewInstanceToReplaceOldInstance(fadeTexture) as UnityEngine.GUITexture;
    }
  }
}
