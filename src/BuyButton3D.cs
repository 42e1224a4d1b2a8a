/*
 * A Button3D that exists only while W8_Handler reports a trial. Once the trial flag is cleared,
 * Update destroys the object and Show does nothing. A click uses the same 0.3 s blink, but it
 * opens the marketplace instead of notifying the owner.
 */
using UnityEngine;

public class BuyButton3D : Button3D
{
    protected override void Awake()
    {
        base.Awake();
    }

    
    protected override void Start()
    {
        base.Start();
    }


    protected override void Update()
    {
        // Checked every frame, so the button goes away as soon as the trial ends. Destroy is
        // deferred to the end of the frame, which is why the component is also disabled and this
        // frame's work is skipped.
        if (!W8_Handler.isTrial)
        {
            Destroy(gameObject);
            enabled = false;
            return;
        }

        if (clicked)
        {
            if (Time.realtimeSinceStartup - lastBlinkTime >= 0.06f)
            {
                textRenderer.enabled = !textRenderer.enabled;
                lastBlinkTime = Time.realtimeSinceStartup;
            }

            if (Time.realtimeSinceStartup - clickTime >= 0.3f)
            {
                textRenderer.enabled = true;
                clicked = false;

                W8_Handler.ShowMarketplace();
            }
        }
        else if (textBlink && Time.realtimeSinceStartup - lastBlinkTime >= blinkRate)
        {
            textRenderer.enabled = !textRenderer.enabled;
            lastBlinkTime = Time.realtimeSinceStartup;
        }
    }


    public override void Show()
    {
        if (!W8_Handler.isTrial)
        {
            return;
        }

        base.Show();
    }
}
