/// <summary>
/// Holds the mentor taken from GameConstants.MENTOR_LIST by request index, plus a shown flag that
/// Initialize resets to false.
/// </summary>
public class GameFlowReminder {
	private GameEnums.eMentor m_Mentor;
	private bool m_WillBeShown;

	public GameEnums.eMentor Mentor {
		get {
			return m_Mentor;
		}
	}

	public bool WillBeShown {
		get {
			return m_WillBeShown;
		}

		set {
			m_WillBeShown = value;
		}
	}

	public void Initialize(int indexOfRequest) {
		m_Mentor = GameConstants.MENTOR_LIST[indexOfRequest];
		m_WillBeShown = false;
	}
}
