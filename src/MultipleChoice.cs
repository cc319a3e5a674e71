using System.Security;

/// <summary>
/// Reponsible for containing infos about each multiple choice item.
/// </summary>
public class MultipleChoice
{
	/// <summary>
	/// Values are parsed by name from the choice's action attribute, so renaming a member breaks
	/// existing data.
	/// </summary>
	public enum eActionType
	{
		SKIP_STEP,
		SELECT,
		NOTHING
	}

	// Consts
	protected const string MULTIPLE_CHOICE_NAME_ATTRIBUTE = "name";
	protected const string MULTIPLE_CHOICE_ACTION_ATTRIBUTE = "action";

	// Variables
	protected eActionType m_Action;
	protected string m_Id;

	public MultipleChoice(SecurityElement choiceAttributes)
	{
		// A null element, or one that lacks an attribute, leaves Id null and Action at SKIP_STEP,
		// the first enum value.
		if (choiceAttributes != null)
		{
			if (choiceAttributes.Attributes.ContainsKey(MULTIPLE_CHOICE_NAME_ATTRIBUTE))
			{
				m_Id = choiceAttributes.Attribute(MULTIPLE_CHOICE_NAME_ATTRIBUTE);
			}

			if (choiceAttributes.Attributes.ContainsKey(MULTIPLE_CHOICE_ACTION_ATTRIBUTE))
			{
				// Enum.Parse throws on any value that AssetNameToEnum does not map to a member
				// name.
				m_Action = (eActionType)System.Enum.Parse(typeof(eActionType), StepActivitiesEnums.AssetNameToEnum(choiceAttributes.Attribute(MULTIPLE_CHOICE_ACTION_ATTRIBUTE)));
			}
		}
	}

	// Properties
	/// <summary>
	/// Gets the action type, what should we do once we chose this multiple choice.
	/// </summary>
	/// <value>The action.</value>
	public eActionType Action
	{
		get
		{
			return m_Action;
		}
	}

	/// <summary>
	/// Gets the identifier of this mutliple choice.
	/// </summary>
	/// <value>The identifier.</value>
	public string Id
	{
		get
		{
			return m_Id;
		}
	}
}
