/*
 * A coloring tool that takes the chosen pastille's color and plays a start, loop and end sound
 * under one key while a stroke is drawn.
 */
using UnityEngine;

/// <summary>
/// Provides methods for a coloring tool.
/// </summary>
public class ColoringTool : ColorableSelection
{
    protected const string COLORING_LOOP_SFX_KEY = "ColoringLoop";
    
    [SerializeField]
    protected AudioClip m_ColoringToolSfxStart;
    
    [SerializeField]
    protected AudioClip m_ColoringToolSfxLoop;
    
    [SerializeField]
    protected AudioClip m_ColoringToolSfxEnd;
    
    protected virtual void OnDestroy()
    {
        StopToolSFX();
    }
	
	/// <summary>
	/// Sets the tool properties.
	/// </summary>
	public virtual void SetToolProperties(ColoringStepScrollDataItem dataItem)
	{
        SetColor(dataItem.Color, null);
	}
    
    public virtual void StartToolSFX()
    {
        // Plays a single looping sound under COLORING_LOOP_SFX_KEY with its start, loop and end
        // clips at volume 1.
        AudioManager.Instance.PlayLoopingSFX(COLORING_LOOP_SFX_KEY, m_ColoringToolSfxStart, m_ColoringToolSfxLoop, m_ColoringToolSfxEnd, 1f, false);
    }
    
    public virtual void StopToolSFX()
    {
        // Checks that the AudioManager still exists, as during OnDestroy, and that the loop is
        // playing before stopping it.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying(COLORING_LOOP_SFX_KEY))
        {
            AudioManager.Instance.StopLoopingSFX(COLORING_LOOP_SFX_KEY, false);
        }
    }
}
