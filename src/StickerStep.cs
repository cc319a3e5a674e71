using System.Security;

/// <summary>
/// This step is designed for adding stickers on a background or a video.
/// </summary>
public class StickerStep : Step
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="child">Child.</param>
	// ------------------------------------------------------------------------
	public StickerStep(SecurityElement child) : base(child)
	{
	}
}
