/*
 * Drives one scene-wide lens flare that its owner steps by calling Awake once and then Update
 * every frame, while Flash and FlashBoost light it up at a given transform's position. Its color
 * eases toward black, or toward maxBrightness while fadeToBright is set, and its x and y glide
 * toward the last flash position; a boost blocks ordinary flashes until it has faded.
 */
using System;
using UnityEngine;

[Serializable]
public class GlobalLightFlare
{
    public LensFlare flare;
    
    public Color maxBrightness;
    public Color boostColor;

    public bool fadeToBright;
    
    private Transform flareTransform;
    private Vector3 pos;
    private Vector3 desiredPos;
    private bool boost;
    
    public void Awake()
    {
        boost = false;
        fadeToBright = false;
        flareTransform = flare.transform;
        flare.color = maxBrightness;
        
        pos = flareTransform.position;
        desiredPos = pos;
    }
    
    public void Update()
    {
        if(fadeToBright)
        {
            // Lerp with t = deltaTime closes that share of the gap each frame: at 0.02 s per frame
            // the color moves 2% of the way.
            flare.color = Color.Lerp(flare.color, maxBrightness, Time.deltaTime);        
        }    
        else
        {
            flare.color = Color.Lerp(flare.color, Color.black, Time.deltaTime);
            if(boost)
            {
                if(flare.color.r <= 0.04f)
                {
                    boost = false;
                }
            }        
        }
        
        // At 0.02 s per frame, x and y close 10% of the remaining distance; z is kept as the
        // transform already has it.
        pos.x = Mathf.Lerp(pos.x, desiredPos.x, 5 * Time.deltaTime);
        pos.y = Mathf.Lerp(pos.y, desiredPos.y, 5 * Time.deltaTime);
        pos.z = flareTransform.position.z;
        
        flareTransform.position = pos;
    }

    /// <summary>
    /// Ignored while a boost is active; otherwise the color jumps to maxBrightness scaled by
    /// brightnessScale, so 0.5 gives half, and Update eases the flare toward the new target
    /// position.
    /// </summary>
    public void Flash(Transform transform, float brightnessScale)
    {
        if(boost)
        {
            return;
        }
        flare.color = maxBrightness * brightnessScale;
        desiredPos = transform.position;
    }
    
    /// <summary>
    /// Always applies, and blocks Flash until Update sees the red channel fade to 0.04 or less.
    /// </summary>
    public void FlashBoost(Transform transform)
    {
        boost = true;
        flare.color = boostColor;
        desiredPos = transform.position;
    }
}
