using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A view that plays a movie full screen through the native movie player when it opens, and when
/// the movie is over (played to the end or skipped) carries out its resource's
/// OnSkipOrCompleteAction.
/// </summary>
public class VideoView : View
{
	#region Types
	/// <summary>
	/// The movie a video view plays and where the flow goes after it.
	/// </summary>
	[System.Serializable]
	public class VideoResource
	{
		/// <summary>
		/// Path of the movie file, as the native player takes it.
		/// </summary>
		public string m_MoviePath = string.Empty;

		/// <summary>
		/// Flow action carried out once the movie is over.
		/// </summary>
		public string OnSkipOrCompleteAction = "GO_TO_MAIN_MENU";
	}
	#endregion

	#region Inspector Members
	[SerializeField]
	protected VideoResource m_VideoResource = new VideoResource();
	#endregion

	#region View
	/// <summary>
	/// Plays the movie once the view is open; the native player returns when it is over.
	/// </summary>
	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		NativeMoviePlayer.PlayMovie(m_VideoResource.m_MoviePath);
		OnMovieFinished();
	}

	/// <summary>
	/// Goes on with the flow after the movie.
	/// </summary>
	protected virtual void OnMovieFinished()
	{
		if (!string.IsNullOrEmpty(m_VideoResource.OnSkipOrCompleteAction))
		{
			FlowManager.Instance.TriggerAction(m_VideoResource.OnSkipOrCompleteAction);
		}
	}
	#endregion
}
