/*
 * Scales this object's transform uniformly in x and y, once in Awake, from the screen's DPI
 * relative to a target DPI and native resolution.
 */
using UnityEngine;

public class DPIScaling : MonoBehaviour {

    public enum Orient
    {
        Landscape,
        Portrait
    }

    public Orient mOrientation = Orient.Landscape;

    public float mMinScale = 0.8f;
    public float mMaxScale = 1.2f;
    public float mTargetDPI = 96f;
    public int mTargetNativeResolution = 1080;

    void Awake()
    {
        // Landscape uses the height-based factor and portrait the width-based one.
        float scale = mOrientation == Orient.Landscape ? 
            ScreenUtils.getDPIHeightScaling(mTargetDPI, mTargetNativeResolution) :
            ScreenUtils.getDPIWidthScaling(mTargetDPI, mTargetNativeResolution)
            ;
        
        // Example: with the default bounds, a computed 1.5 is limited to 1.2 and 0.5 is raised to
        // 0.8.
        scale = Mathf.Clamp(scale, mMinScale, mMaxScale);

        // z stays 1, so depth is not scaled.
        transform.localScale = new Vector3(scale, scale, 1);
    }
}
