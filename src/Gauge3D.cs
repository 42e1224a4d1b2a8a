/*
 * Shows a percentage by scaling a bar's x between zero and its starting width, and shows or hides
 * its renderer.
 */
using UnityEngine;

public class Gauge3D : MonoBehaviour {

public Transform barObject;

private  Vector3 fullScale, emptyScale;

void Awake() {
    this.fullScale = barObject.transform.localScale;
    this.emptyScale = fullScale;
    this.emptyScale.x = 0;
}

public void SetPercentage(float percentage)
{
    // Vector3.Lerp clamps its factor, so 50 gives half width, and anything past 0–100 pins the bar
    // empty or full.
    barObject.localScale = Vector3.Lerp(this.emptyScale, this.fullScale, percentage/100f);
}

public void Show()
{
    barObject.renderer.enabled = true;
}

public void Hide()
{
    barObject.renderer.enabled = false;
}

}
