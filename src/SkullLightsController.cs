/*
 * Animates two groups of light transforms and cross-fades two sets of light renderers as the main
 * menu zooms in and out. ZoomIn and ZoomOut start a short first phase and assign the private
 * methods below as callbacks on the zoom-in or zoom-out state objects. Those callbacks run the
 * longer second phase and the final fade. ZoomIn saves the lights' local height and x scale, and
 * OnZoomOutCompleted tweens back to those saved values, so a ZoomIn must come first for the
 * restore to return to the earlier pose.
 */
using TelraTia.Extensions;
using System.Collections;
using UnityEngine;

public class SkullLightsController : MonoBehaviour
{
    private const float FRONT_LIGHTS_ZOOM_OUT_HEIGHT = 0f;
    private const float FRONT_LIGHTS_ZOOM_OUT_SCALE = 1.1f;
    private const float BACK_LIGHTS_ZOOM_OUT_HEIGHT = 155f;
    private const float BACK_LIGHTS_ZOOM_OUT_SCALE = 0.71f;

    private const float APPROX_SMALL_ZOOM_TIME = 0.175f;
    private const float APPROX_ZOOM_TIME = 0.25f;

    [SerializeField]
    private MainMenuZoomInState m_ZoomInState;
    [SerializeField]
    private MainMenuZoomOutState m_ZoomOutState;

    [SerializeField]
    private Transform m_FrontLights;
    [SerializeField]
    private Transform m_BackLights;

    [SerializeField]
    private MeshRenderer[] m_ZoomedInLights;
    [SerializeField]
    private MeshRenderer[] m_ZoomedOutLights;
    
    private StoppableCoroutine m_FadeOutRenderer;
    private StoppableCoroutine m_FadeInRenderer;

    private float m_FrontLightsOriginalHeight;
    private float m_BackLightsOriginalHeight;

    private float m_FrontLightsOriginalScale;
    private float m_BackLightsOriginalScale;

    /// <summary>
    /// Index 0 is the target for the short first phase in ZoomIn; index 1 is the target for the
    /// longer phase in OnSmallZoomOutCompleted.
    /// </summary>
    private readonly float[] FRONT_LIGHTS_ZOOM_IN_HEIGHT = new float[2] { 5f, 200f };
    private readonly float[] FRONT_LIGHTS_ZOOM_IN_SCALE = new float[2] { 1.3f, 1.3f };

    private readonly float[] BACK_LIGHTS_ZOOM_IN_HEIGHT = new float[2] { 35, 0f };
    private readonly float[] BACK_LIGHTS_ZOOM_IN_SCALE = new float[2] { 1.1f, 1.1f };
    
    /// <summary>
    /// Zooms the lights in
    /// </summary>
    public void ZoomIn()
    {
        if (m_ZoomInState != null)
        {
            // Assigned with =, so these replace any callbacks set earlier on the state.
            m_ZoomInState.m_OnSmallZoomOutCompleted = OnSmallZoomOutCompleted;
            m_ZoomInState.m_OnZoomInCompleted = OnZoomInCompleted;
        }

        //Change the alpha of the front light when we start zooming in
        SetAlphaOfFrontLights(1f, APPROX_SMALL_ZOOM_TIME);

        //Move and scale the front lights
        m_FrontLightsOriginalHeight = m_FrontLights.localPosition.y;
        // Only x is saved, and ScaleTo later writes it to both x and y, so the restore assumes the
        // lights had equal x and y scale.
        m_FrontLightsOriginalScale = m_FrontLights.localScale.x;

        ScaleTo(m_FrontLights.gameObject, FRONT_LIGHTS_ZOOM_IN_SCALE[0], APPROX_SMALL_ZOOM_TIME, iTween.EaseType.easeOutQuad);
        MoveTo(m_FrontLights.gameObject, FRONT_LIGHTS_ZOOM_IN_HEIGHT[0], APPROX_SMALL_ZOOM_TIME);

        //Move and scale the back lights
        m_BackLightsOriginalHeight = m_BackLights.localPosition.y;
        m_BackLightsOriginalScale = m_BackLights.localScale.x;

        ScaleTo(m_BackLights.gameObject, BACK_LIGHTS_ZOOM_IN_SCALE[0], APPROX_SMALL_ZOOM_TIME, iTween.EaseType.easeOutQuad);
        MoveTo(m_BackLights.gameObject, BACK_LIGHTS_ZOOM_IN_HEIGHT[0], APPROX_SMALL_ZOOM_TIME);
    }

    /// <summary>
    /// Zooms the lights out
    /// </summary>
    public void ZoomOut()
    {
        if (m_ZoomOutState != null)
        {
            m_ZoomOutState.m_OnSmallZoomInCompleted = OnSmallZoomInCompleted;
            m_ZoomOutState.m_OnZoomOutCompleted = OnZoomOutCompleted;
        }

        // Only fades here; the lights move later, in OnSmallZoomInCompleted and
        // OnZoomOutCompleted.
        SetAlphaOfFrontLights(0f, APPROX_SMALL_ZOOM_TIME);
    }


    private void OnSmallZoomOutCompleted(GameObject animatedObject)
    {
        //Change the alpha of the front light when we start zooming in
        SetAlphaOfFrontLights(0f, APPROX_ZOOM_TIME);

        //Move and scale the front lights
        ScaleTo(m_FrontLights.gameObject, FRONT_LIGHTS_ZOOM_IN_SCALE[1], APPROX_ZOOM_TIME, iTween.EaseType.easeInOutQuad);
        MoveTo(m_FrontLights.gameObject, FRONT_LIGHTS_ZOOM_IN_HEIGHT[1], APPROX_ZOOM_TIME);

        //Move and scale the back lights
        ScaleTo(m_BackLights.gameObject, BACK_LIGHTS_ZOOM_IN_SCALE[1], APPROX_ZOOM_TIME, iTween.EaseType.easeInOutQuad);
        MoveTo(m_BackLights.gameObject, BACK_LIGHTS_ZOOM_IN_HEIGHT[1], APPROX_ZOOM_TIME);
    }

    private void OnZoomInCompleted(GameObject animatedObject)
    {
        // Leaves the zoomed-out set faint and the zoomed-in set mostly visible once the zoom-in
        // finishes.
        SetAlphaOfFrontLights(0.1f, APPROX_SMALL_ZOOM_TIME);
    }

    private void OnSmallZoomInCompleted(GameObject animatedObject)
    {
        SetAlphaOfFrontLights(1f, APPROX_ZOOM_TIME);

        //Move and scale the front lights
        ScaleTo(m_FrontLights.gameObject, FRONT_LIGHTS_ZOOM_OUT_SCALE, APPROX_ZOOM_TIME, iTween.EaseType.easeInOutQuad);
        MoveTo(m_FrontLights.gameObject, FRONT_LIGHTS_ZOOM_OUT_HEIGHT, APPROX_ZOOM_TIME);

        //Move and scale the back lights
        ScaleTo(m_BackLights.gameObject, BACK_LIGHTS_ZOOM_OUT_SCALE, APPROX_ZOOM_TIME, iTween.EaseType.easeInOutQuad);
        MoveTo(m_BackLights.gameObject, BACK_LIGHTS_ZOOM_OUT_HEIGHT, APPROX_ZOOM_TIME);
    }

    private void OnZoomOutCompleted(GameObject animatedObject)
    {
        // Fades the zoomed-out set back to 0.9 while both groups tween back to the heights and
        // scales saved in ZoomIn.
        SetAlphaOfFrontLights(0.9f, APPROX_SMALL_ZOOM_TIME);

        //Move and scale the front lights
        ScaleTo(m_FrontLights.gameObject, m_FrontLightsOriginalScale, APPROX_ZOOM_TIME, iTween.EaseType.easeInOutQuad);
        MoveTo(m_FrontLights.gameObject, m_FrontLightsOriginalHeight, APPROX_ZOOM_TIME);

        //Move and scale the back lights
        ScaleTo(m_BackLights.gameObject, m_BackLightsOriginalScale, APPROX_ZOOM_TIME, iTween.EaseType.easeInOutQuad);
        MoveTo(m_BackLights.gameObject, m_BackLightsOriginalHeight, APPROX_ZOOM_TIME);
    }


    /// <summary>
    /// Fades every non-null zoomed-out renderer to targetAlpha and every non-null zoomed-in
    /// renderer to 1 minus targetAlpha. For example, 0.1 sends the zoomed-out set to 0.1 and the
    /// zoomed-in set to 0.9.
    /// </summary>
    private void SetAlphaOfFrontLights(float targetAlpha, float fadeTime)
    {
        //If we don't stop before starting a new one then we run the risk of overlapping
        StopRunningCoroutines();

        foreach (var lights in m_ZoomedOutLights)
        {
            if (lights != null)
            {
                m_FadeOutRenderer = this.StartStoppableCoroutine(GenericFunctions.FadeRenderer(lights, targetAlpha, fadeTime), singleton: true);
            }
        }
        foreach (var lights in m_ZoomedInLights)
        {
            if (lights != null)
            {
                m_FadeInRenderer = this.StartStoppableCoroutine(GenericFunctions.FadeRenderer(lights, 1f - targetAlpha, fadeTime), singleton: true);
            }
        }
    }


    /// <summary>
    /// Stops the fade coroutines recorded in the two fields and sets each field to null, so a
    /// stopped fade is not stopped twice.
    /// </summary>
    private void StopRunningCoroutines()
    {
        if (m_FadeOutRenderer != null)
        {
            m_FadeOutRenderer.Stop();
            m_FadeOutRenderer = null;
        }
        if (m_FadeInRenderer != null)
        {
            m_FadeInRenderer.Stop();
            m_FadeInRenderer = null;
        }
    }

    /// <summary>
    /// Tweens only the local y coordinate and always uses easeInOutQuad, unlike ScaleTo, which lets
    /// the caller choose the ease type.
    /// </summary>
    private void MoveTo(GameObject obj, float newHeight, float tweenTime)
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", tweenTime);
        hash.Add("y", newHeight);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.MoveTo(obj, hash);
    }

    /// <summary>
    /// Writes the same value to local x and y, giving a uniform 2D scale; the caller picks the ease
    /// type.
    /// </summary>
    private void ScaleTo(GameObject obj, float newScale, float tweenTime, iTween.EaseType easeType = iTween.EaseType.easeInOutQuad)
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", tweenTime);
        hash.Add("x", newScale);
        hash.Add("y", newScale);
        hash.Add("islocal", true);
        hash.Add("easetype", easeType);

        iTween.ScaleTo(obj, hash);
    }
}
