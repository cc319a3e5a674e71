using UnityEngine;

public class UINextButton : FadeableUIButton {

    public delegate void OnNextButtonHiddenDelegate();
    public OnNextButtonHiddenDelegate m_OnNextButtonHidden;

    #region Custom animation
    public virtual void Show() {
        gameObject.SetActive(true);

        PulseHint pulse = gameObject.GetComponent<PulseHint>();
        if (pulse != null) {
            pulse.StartPulsing(flashOnly: true, flashFade: true);
        }
    }

    public virtual void Hide() {
        PulseHint pulse = gameObject.GetComponent<PulseHint>();
        if (pulse != null) {
            pulse.StopPulsing(flashFade: true);
        }

        // The callback is invoked after the button is already inactive.
        gameObject.SetActive(false);

        if (m_OnNextButtonHidden != null) {
            m_OnNextButtonHidden();
            // Cleared after one call, so a waiting caller is told once per registration and later
            // hides notify nobody.
            m_OnNextButtonHidden = null;
        }
    }
    #endregion
}
