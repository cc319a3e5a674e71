/// <summary>
/// A gauge the scream-to-burst minigame fills with the player's input: Fill reports whether the
/// input counted, GetCurrentRatio how full the gauge is, from 0 to 1.
/// </summary>
public interface IGauge
{
	/// <summary>
	/// Takes one input; true when it counted (the gauge was in its zone).
	/// </summary>
	bool Fill();

	/// <summary>
	/// How full the gauge is, 0 empty and 1 full.
	/// </summary>
	float GetCurrentRatio();

	/// <summary>
	/// Freezes the gauge until Resume.
	/// </summary>
	void Pause();

	void Resume();

	/// <summary>
	/// Starts the gauge over.
	/// </summary>
	void Reset();
}
