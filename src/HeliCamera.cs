/*
 * Switches the global RenderSettings fog between the scene's own settings and a custom linear fog,
 * and can show or hide an overlay at the same time. Start saves the scene fog and sets the custom
 * end distance to the camera's far clip plane. RestoreFogSettings and SetCustomFog are called from
 * outside.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

public class HeliCamera : MonoBehaviour
{

    public Color fogColor;

    FogMode fogMode = FogMode.Linear;

    /// <summary>
    /// linearFogStart is never assigned, so the custom fog starts at distance 0.
    /// </summary>
    private float linearFogStart;
    private float linearFogEnd;

    private Color defaultFogColor;
    private FogMode defaultFogMode;
    private float defaultFogDensity;
    private float defaultLinearFogStart;
    private float defaultLinearFogEnd;
    public bool disableOverlay = false;
    public GameObject overlay;

	private Camera cam;

    void Start(){
		cam = GetComponent<Camera>();

        GetDefaultFog();

        //Set view distance
       linearFogEnd = cam.farClipPlane;
    }

    /// <summary>
    /// Saves the density for non-linear modes and the start and end distances for linear mode.
    /// RestoreFogSettings writes back the same set.
    /// </summary>
    void GetDefaultFog(){
        defaultFogColor = RenderSettings.fogColor;
        defaultFogMode = RenderSettings.fogMode;
        if (defaultFogMode != FogMode.Linear)
            defaultFogDensity = RenderSettings.fogDensity;
        else {
            defaultLinearFogStart = RenderSettings.fogStartDistance;
            defaultLinearFogEnd = RenderSettings.fogEndDistance;
        }
    }

    public void RestoreFogSettings(){
        RenderSettings.fogColor = defaultFogColor;
        RenderSettings.fogMode = defaultFogMode;
        if (defaultFogMode != FogMode.Linear)
            RenderSettings.fogDensity = defaultFogDensity;
        else {
            RenderSettings.fogStartDistance = defaultLinearFogStart;
            RenderSettings.fogEndDistance = defaultLinearFogEnd;
        }

    if(disableOverlay){
        overlay.SetActive(false);
    }
    }

    /// <summary>
    /// Relies on Start having run. Before that, linearFogEnd is still 0.
    /// </summary>
    public void SetCustomFog(){
    RenderSettings.fogColor = fogColor;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogStartDistance = linearFogStart;
        RenderSettings.fogEndDistance = linearFogEnd;

    if(disableOverlay){
        overlay.SetActive(true);
    }
    }
}
