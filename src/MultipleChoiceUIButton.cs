using UnityEngine;

/// <summary>
/// Custom class for multiple choice buttons :
/// Dedicated to containing all infos about each multiple choice button.
/// 
/// This class is linked to the MultipleChoice button factory :
/// the factory is reponsible for loading the button with the correct data.
/// </summary>
public class MultipleChoiceUIButton : UIButton
{
	/// <summary>
	/// Must match the name used to load the prefab, because the popup reports this value rather
	/// than the choice's Id.
	/// </summary>
	[SerializeField]
	protected string m_Id;

	/// <summary>
	/// What should we do once we chose this multiple choice.
	/// </summary>
	protected MultipleChoice.eActionType m_Action;

	/// <summary>
	/// The custom lock item childed to this button. We should be hiding it
	/// depending of the button availability.
	/// </summary>
	[SerializeField]
	protected GameObject m_CustomLock;

	// Properties
	/// <summary>
	/// Gets the identifier of this button. Correspond to the
	/// built item button id.
	/// </summary>
	/// <value>The identifier.</value>
	public string Id
	{
		get
		{
			return m_Id;
		}
		set
		{
			m_Id = value;
		}
	}

	/// <summary>
	/// Gets or sets the action type, what should we do once we chose this multiple choice.
	/// </summary>
	/// <value>The action.</value>
	public MultipleChoice.eActionType Action
	{
		get
		{
			return m_Action;
		}
		set
		{
			m_Action = value;
		}
	}

	/// <summary>
	/// Gets the custom lock.
	/// </summary>
	/// <value>The custom lock.</value>
	public GameObject CustomLock
	{
		get
		{
			return m_CustomLock;
		}
	}
}
