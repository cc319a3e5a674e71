// Stands in for the device plug-in's native full-screen movie player. There is no movie player
// here: a movie ends at once, not skipped.
using UnityEngine;

/// <summary>
/// Plays movies full screen and tells whether the last one was skipped.
/// </summary>
public static class NativeMoviePlayer
{
	#region Properties
	/// <summary>True when the player skipped the last movie played: with no player, a movie always ends unskipped.</summary>
	public static bool LastMovieSkipped
	{
		get { return false; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays a movie; with no player it ends at once, unskipped.
	/// </summary>
	public static void PlayMovie(string moviePath)
	{
		Debug.Log("NativeMoviePlayer: no movie player, " + moviePath + " ends at once");
	}
	#endregion
}
