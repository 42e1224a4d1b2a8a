/*
 * A text button in a 3D menu. A mouse press plays a click sound and starts a 0.3 s rapid blink,
 * and only after that is the click passed to the owner's OnButtonClick. Hide and Show switch the
 * component, text, extra renderers, background and collider together. An optional idle blink
 * toggles the text every blinkRate seconds. Awake caches the renderer and collider that later
 * calls rely on.
 */
using UnityEngine;

public class Button3D : MenuItem3D
{
	public string text_ID;
    public bool useLocalizationSystem = true;
	public Transform background;
	public bool textBlink;
	public float blinkRate = 0.2f;
    public Renderer[] additionalRenderer;

	[HideInInspector]
	public TextMesh textMesh;
	[HideInInspector]
	public Collider buttonCollider;

	protected Renderer textRenderer;	
	protected float lastBlinkTime;	

	protected bool clicked;
	protected float clickTime;

	
	protected virtual void Awake()
	{
		useGUILayout = false;
		textMesh = GetComponent<TextMesh>();
		textRenderer = renderer;
		buttonCollider = collider;
	}


	protected virtual void Start()
	{
        if (useLocalizationSystem)
        {
            // With localization on, the mesh shows the string for text_ID; with it off, the text
            // set in the scene stays.
            textMesh.text = LocalizationSystem.GetString(text_ID);
        }
	}


	protected virtual void Update()
	{
        if (clicked)
        {
			// Real time is not scaled by Time.timeScale, so the click feedback still runs while
			// the game is paused that way.
			if(Time.realtimeSinceStartup - lastBlinkTime >= 0.06f)
			{
				textRenderer.enabled = !textRenderer.enabled;
				lastBlinkTime = Time.realtimeSinceStartup;
			}

            // After 0.3 s, which is roughly five toggles at 0.06 s, the text is forced visible
            // before the owner hears of the click, so an odd toggle count cannot leave it hidden.
            if (Time.realtimeSinceStartup - clickTime >= 0.3f)
            {
                textRenderer.enabled = true;
                clicked = false;

                if (owner != null)
                {
                    owner.OnButtonClick(this);
                }
            }
        }
        else if (textBlink && Time.realtimeSinceStartup - lastBlinkTime >= blinkRate)
		{
			textRenderer.enabled = !textRenderer.enabled;
			lastBlinkTime = Time.realtimeSinceStartup;
		}
	}


	public override void Hide()
	{
        // Disabling the component also stops Update, so a hidden button neither blinks nor
        // finishes a pending click until Show enables it again.
        enabled = false;
		textRenderer.enabled = false;

        if (additionalRenderer != null)
        {
            for (int s = 0; s < additionalRenderer.Length; s++)
            {
                additionalRenderer[s].enabled = false;
            }
        }

        if (background != null)
		{
			background.renderer.enabled = false;
		}
		if (buttonCollider != null)
		{
			buttonCollider.enabled = false;
		}
	}


	public override void Show()
	{
        enabled = true;
		textRenderer.enabled = true;

        if (additionalRenderer != null)
        {
            for(int s = 0; s < additionalRenderer.Length; s++)
            {
                additionalRenderer[s].enabled = true;
            }
        }
		if(background != null)
		{
			background.renderer.enabled = true;
		}
		if(buttonCollider != null)
		{
			buttonCollider.enabled = true;
		}

		// Restarts the idle-blink timer, so the text stays visible for a full blinkRate after
		// showing.
		lastBlinkTime = Time.realtimeSinceStartup;
	}


	protected virtual void OnMouseDown()
	{
        // Presses are ignored while a popup is visible or while an earlier click is still
        // blinking, so a single press sends one notification.
        if (PopupGUI.singleton.IsVisible())
        {
            return;
        }
        
        if (clicked)
        {
            return;
        }

        // The menu audio manager comes first, with the in-game one as the fallback; with neither
        // present, no sound plays.
        if (GameGlobals.menuAudioManager != null)
        { 
            GameGlobals.menuAudioManager.clickSound.Play(Vector3.zero);
        }
        else if(GameGlobals.audioManager != null)
        {
            GameGlobals.audioManager.clickSound.Play(Vector3.zero);
        }

        clickTime = Time.realtimeSinceStartup;
		clicked = true;
	}
}
