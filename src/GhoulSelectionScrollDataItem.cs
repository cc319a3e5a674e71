/*
 * Crossfades a character's four sprites, sharp and blurred versions of a light and a dark pose,
 * from the item's horizontal distance to the centre and from how far it moved since the last
 * frame. Initialize and Update both pin the sprites' depths, pass a movement delta to
 * SetCharacter, and store the light sprite's position for the next frame. SetCharacter turns
 * position and speed into weights, and SetLightCharacter and SetDarkCharacter multiply them into
 * alphas. Initialize should run before the first Update so the first delta is not measured from
 * the origin.
 */
using TelraTia.Extensions;
using UnityEngine;

public class GhoulSelectionScrollDataItem : ScrollDataItem
{
    [Header("Character")]
    [SerializeField]
    private GameEnums.eCharacter m_Character;
    [SerializeField]
    private BudgeSprite m_LightSprite;
    [SerializeField]
    private BudgeSprite m_BlurredLightSprite;
    [SerializeField]
    private BudgeSprite m_DarkSprite;
    [SerializeField]
    private BudgeSprite m_BlurredDarkSprite;
    [SerializeField]
    private Transform m_BlurredAnchor;

    private const float FORWARD_Z_POSITION = -0.2f;
    private const float BACK_Z_POSITION = 0.2f;
    private const float BASE_DELTA_MOVEMENT = 12f;

    [Header("Buttons")]
    [SerializeField]
    private UIButton m_OpenLocationSelectionButton;

    /// <summary>
    /// When set false through the setter, Update does nothing and m_PreviousPosition is not
    /// refreshed, so the first delta after re-enabling spans the whole paused stretch.
    /// </summary>
    private bool m_CanLightAndDarkCrossfade = true;

    private Vector3 m_PreviousPosition = Vector3.zero;

    [SerializeField]
    private float m_MaxDeltaMovement = BASE_DELTA_MOVEMENT;

    public GameEnums.eCharacter Character
    {
        get { return m_Character; }
    }

    public string NameForBackplate
    {
        get
        {
            // Builds the key from the prefix plus the enum name, so every character needs a
            // matching localization entry.
            string localizationKey = GameConstants.LOCALIZED_CHAR_NAME_PREFIX + m_Character;
            return LocalizationManager.Instance.GetLocalizedString(localizationKey);
        }
    }

    public bool CanLightAndDarkCrossfade { set { m_CanLightAndDarkCrossfade = value; } }

    private void Update()
    {
        if(PauseManager.Instance.IsPaused) { return; }

        if (m_CanLightAndDarkCrossfade)
        {
            SetCharacterPositions();
            // The delta is the light sprite's world-space x distance over one frame, not divided
            // by time. The position is stored only after this call, so the measurement spans
            // exactly one frame.
            SetCharacter(Mathf.Abs(m_PreviousPosition.x - m_LightSprite.transform.position.x));
            m_PreviousPosition = m_LightSprite.transform.position; 
        }
    }

    public void Initialize (bool isSelectedComponent)
    {
        SetCharacterPositions();
        SetCharacter(0);
        m_PreviousPosition = m_LightSprite.transform.position;
    }

    public void FadeLightCharacter(float fadeTo, float fadeTime)
    {
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderer(m_LightSprite.GetComponent<Renderer>(), fadeTo, fadeTime));
    }

    private void SetCharacter(float deltaMovement)
    {
        // Lighting weights depend on the item's |x|: the sharp pair takes 1 minus the ratio over
        // 125–250, and the dark pair takes the ratio itself over the narrower 125–200. Growing |x|
        // therefore pushes the two pairs in opposite directions.
        float lightingRatioNormal = 1 - InterpolationAnimation.GetInterpolationRatio(125f, 250f, Mathf.Abs(m_ToBeDisplayed.transform.position.x), InterpolationAnimation.EaseInOutType.Expo);
        float lightingRatioBlurr = InterpolationAnimation.GetInterpolationRatio(125f, 200f, Mathf.Abs(m_ToBeDisplayed.transform.position.x), InterpolationAnimation.EaseInOutType.Expo);

        // Speed weights use the same easing. The sharp sprites take 1 minus the ratio over 0 to
        // 1.8×m_MaxDeltaMovement, and the blurred sprites take the plain ratio over 0 to
        // m_MaxDeltaMovement. With the default 12, a 12-unit jump gives the blurred sprites their
        // full weight, while the sharp ones have not fully faded until 21.6.
        float speedRatioInverseNormal = 1 - InterpolationAnimation.GetInterpolationRatio(0, m_MaxDeltaMovement * 1.8f, deltaMovement, InterpolationAnimation.EaseInOutType.Expo);
        float speedRatioInverseBlurr = InterpolationAnimation.GetInterpolationRatio(0, m_MaxDeltaMovement, deltaMovement, InterpolationAnimation.EaseInOutType.Expo);

        SetLightCharacter(lightingRatioNormal, speedRatioInverseNormal, speedRatioInverseBlurr);
        SetDarkCharacter(lightingRatioBlurr, speedRatioInverseNormal, speedRatioInverseBlurr);
    }

    private void SetLightCharacter(float lightingRatio, float speedRatioNormal, float speedRatioBlurr)
    {
        // Each alpha is the product of a position weight and a speed weight, so either one at zero
        // hides the sprite.
        m_LightSprite.Alpha = lightingRatio * speedRatioNormal;
        m_BlurredLightSprite.Alpha = lightingRatio * speedRatioBlurr;
    }

    private void SetDarkCharacter(float lightingRatio, float speedRatioNormal, float speedRatioBlurr)
    {
        m_DarkSprite.Alpha = lightingRatio * speedRatioNormal;
        m_BlurredDarkSprite.Alpha = lightingRatio * speedRatioBlurr;
    }

    private void SetCharacterPositions ()
    {
        m_LightSprite.transform.localPosition = new Vector3(m_LightSprite.transform.localPosition.x, m_LightSprite.transform.localPosition.y, FORWARD_Z_POSITION);
        m_DarkSprite.transform.localPosition = new Vector3(m_DarkSprite.transform.localPosition.x, m_DarkSprite.transform.localPosition.y, BACK_Z_POSITION);
        // The blurred sprites follow the light sprite's x and y through this anchor, at the light
        // sprite's forward depth, so they stay overlaid on it.
        m_BlurredAnchor.transform.localPosition = new Vector3(m_LightSprite.transform.localPosition.x, m_LightSprite.transform.localPosition.y, FORWARD_Z_POSITION);
    }
}
