/*
 * Switches the SmoothTrail on the same object to simple size and colour, clamping size to 0–10 and
 * opacity to 0–1, so a size of 12 becomes 10.
 */
using UnityEngine;

public class WeaponTrailVisuals : MonoBehaviour
{
    public void SetTrailVisuals(float size, float opacity)
    {
        var trailComponent = this.GetComponent<MeltaRa.Effects.Trails.SmoothTrail>();
        size = Mathf.Clamp(size, 0.0f, 10.0f);
        opacity = Mathf.Clamp01(opacity);
        trailComponent.TrailData.UsingSimpleSize = true;
        trailComponent.TrailData.SimpleSizeOverLifeStart = size;
        trailComponent.TrailData.UsingSimpleColor = true;
        trailComponent.TrailData.SimpleColorOverLifeStart = new Color(0.99f, 1.0f, 0.8f, opacity);
        // The end colour is fully transparent, so the trail fades out over its life.
        trailComponent.TrailData.SimpleColorOverLifeEnd = new Color(1f, 1f, 1f, 0f);
    }
}
