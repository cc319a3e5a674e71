/// <summary>
/// This class holds information about the step item that can be set through the scene loading.
/// </summary>
public class StepItemData
{
	// These variables are at the basis of the scene loading description. They are tightly coupled with the scene loading
	protected string m_Name = string.Empty; // Name of the step item this object represent

	// Those variables are optional and are use by view controller to determine if a step item should be shown as part of a view
	protected bool	m_IsActiveOnStart = true;
	/// <summary>
	/// When true, the item is shown once something is selected.
	/// </summary>
	protected bool	m_IsActiveOnSelection = false;
	/// <summary>
	/// Marks the item as part of the primary view, and only the long constructor can set this.
	/// </summary>
	protected bool	m_IsPrimaryView = false;		
	/// <summary>
	/// An empty key means no extra condition.
	/// </summary>
	protected string m_ActivationKey = string.Empty; // name of key use along with activationValue as a condition for showing this object as part of a view or not
	protected string m_ActivationValue = string.Empty; // value use along with activationKey as a condition for showing this object as part of a view or not
	
	// Stores the identifier of the StepAnchor that this StepItem is connected too, as well as wether to transition
	// using the corresponding StepNavigationMode or not.
	protected string m_AnchorId = string.Empty;
	/// <summary>
	/// Defaults to true, and neither constructor sets this or the anchor id.
	/// </summary>
	protected bool m_TransitionToAnchor = true;

	/// <summary>
	/// Constructor using to add an object in the scene with some default behavior
	/// </summary>
	/// <param name="name">the name of the object we wish to add to the scene</param>
	public StepItemData(string name)
	{
		// All other fields keep their field defaults.
		m_Name = name;
	}

	/// <summary>
	/// Constructor having optional arguments
	/// </summary>
	/// <param name="name">the name of the object we wish to add to the scene</param>
	/// <param name="isPrimaryView">determine if this item is part of the primary view</param>
	/// <param name="isActiveOnStart">determine if this item is active on load or not</param>
	/// <param name="isActiveOnSelection">determine if this object should be activated when an item is selected in the CloudDisplayArea</param>
	/// <param name="activationKey">key use to represent a condition to meet to show this object as part of a view</param>
	/// <param name="activationValue">value use along side activationKey to represent a condition to meet to show this object as part of a view</param>
	public StepItemData(string name, bool isPrimaryView = false, bool isActiveOnStart = true, bool isActiveOnSelection = false, string activationKey = "", string activationValue = "")
	{
		m_Name = name;
		m_IsActiveOnStart = isActiveOnStart;
		m_IsActiveOnSelection = isActiveOnSelection;
		m_ActivationKey = activationKey;
		m_ActivationValue = activationValue;
		m_IsPrimaryView = isPrimaryView;
	}

	// Properties
	/// <summary>
	/// name of object that this object data reference
	/// </summary>
	/// <value>The name.</value>
	public string Name
	{
		get
		{
			return m_Name;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="StepItemData"/> is active by default.
	/// </summary>
	/// <value><c>true</c> if is active on start; otherwise, <c>false</c>.</value>
	public bool IsActiveOnStart
	{
		get
		{
			return m_IsActiveOnStart;
		}
		set
		{
			m_IsActiveOnStart = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="StepItemData"/> is active on selection.
	/// </summary>
	/// <value><c>true</c> if is active on selection; otherwise, <c>false</c>.</value>
	public bool IsActiveOnSelection
	{
		get
		{
			return m_IsActiveOnSelection;
		}
		set
		{
			m_IsActiveOnSelection = value;
		}
	}

	/// <summary>
	/// Gets or sets the activation key.
	/// </summary>
	/// <value>The activation key.</value>
	public string ActivationKey
	{
		get
		{
			return m_ActivationKey;
		}
		set
		{
			m_ActivationKey = value;
		}
	}

	/// <summary>
	/// Gets or sets the activation value.
	/// </summary>
	/// <value>The activation value.</value>
	public string ActivationValue
	{
		get
		{
			return m_ActivationValue;
		}
		set
		{
			m_ActivationValue = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="StepItemData"/> is a primary view.
	/// </summary>
	/// <value><c>true</c> if is primary view; otherwise, <c>false</c>.</value>
	public bool IsPrimaryView
	{
		get
		{
			return m_IsPrimaryView;
		}
	}

	/// <summary>
	/// Gets or sets the anchor identifier which present this step item anchor.
	/// </summary>
	/// <value>The anchor identifier.</value>
	public string AnchorId
	{
		get
		{
			return m_AnchorId;
		}
		set
		{
			m_AnchorId = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="StepItemData"/> transition to anchor.
	/// </summary>
	/// <value><c>true</c> if transition to anchor; otherwise, <c>false</c>.</value>
	public bool TransitionToAnchor
	{
		get
		{
			return m_TransitionToAnchor;
		}
		set
		{
			m_TransitionToAnchor = value;
		}
	}
}
