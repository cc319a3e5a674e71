using System;
using System.Security;

/// <summary>
/// Provides a definition for a coloring step on the parent record step type.
/// </summary>
public class ColoringStep : Step
{
	#region Constant variables.
	protected const string TOOL_PREFAB_PATH_ATTRIBUTE = "toolPrefabPath";
	protected const string USE_MASK_HINT_ATTRIBUTE = "useMaskHint";
	
	protected bool m_MaskHint = false;
	
	protected string m_ToolPrefabPath = string.Empty;
	public string ToolPrefabPath
	{
		get { return m_ToolPrefabPath; }
	}

	public bool MaskHint
	{
		get { return m_MaskHint; }
	}
	#endregion
	
	/// <summary>
	/// Attributes are read by LoadStep, which the base constructor is expected to call.
	/// </summary>
	public ColoringStep(SecurityElement child)
		: base(child)
	{
    }
    
    /// <summary>
	/// Load step from given element.
	/// </summary>
    protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		
		if (child.Attributes != null)
		{
			if (child.Attributes.ContainsKey(TOOL_PREFAB_PATH_ATTRIBUTE))
			{
				m_ToolPrefabPath = child.Attribute(TOOL_PREFAB_PATH_ATTRIBUTE);
			}
			
			// An unparseable value leaves the flag false, because TryParse writes false on
			// failure.
			if (child.Attributes.ContainsKey(USE_MASK_HINT_ATTRIBUTE))
			{
				bool.TryParse(child.Attribute(USE_MASK_HINT_ATTRIBUTE), out m_MaskHint);
			}
		}
	}
}
