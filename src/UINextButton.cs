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
            OnNextButtonHiddenDelegate onNextButtonHidden = m_OnNextButtonHidden;
            // Cleared before the call, so a waiting caller is told once per registration, later
            // hides notify nobody, and a caller registering from the callback is kept.
            m_OnNextButtonHidden = null;
            onNextButtonHidden();
        }
    }
    #endregion
}
