using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// <para>The MapLocationButton class is used by the MapLocation class to initialize button animations and setup button textures regarding
/// whether an availability button or a gold payoff button should be displayed</para>
/// </summary>
public class MapLocationButton : UIButton
{
	#region Object Members

	#region Const

	private const string DOWN_ICON_SUFFIX   = "ButtonPush";
	private const string CAMERA_ICON_SUFFIX = "CameraButton";
    private const string CAMERA_ICON_DOWN_SUFFIX = "CameraButtonPush";
    private const float CAMERA_BUTTON_WIDTH = 210f;

	#endregion

	[Header("Effects")]
	[SerializeField] private BouncyScale m_BouncyScale;
	[SerializeField] private PulseObject m_Pulse;

	#endregion

	#region Properties

	/// <summary>
    /// Get bouncy scale
    /// </summary>
    public BouncyScale BouncyScale { get { return m_BouncyScale; } }

	#endregion

	/// <summary>
	/// Starts the pulse.
	/// </summary>
	public void StartPulse()
	{
		if(m_Pulse != null)
		{
			m_Pulse.enabled = true;
			m_Pulse.StartPulse(0f);
		}
	}

	/// <summary>
	/// Stops the pulse.
	/// </summary>
	public void StopPulse()
	{
		if(m_Pulse != null)
		{
			m_Pulse.StopPulse(true);
			m_Pulse.enabled = false;
		}
	}

	/// <summary>
	/// Sets the button to the availability button sprite
	/// </summary>
	/// <param name="location">Location.</param>
	public void SetAvailableButton(GameEnums.eLocation location)
	{
		SwitchIconSprite(location.ToString().EnumToAssetName());
		m_ButtonUpSpriteName   = location.ToString().EnumToAssetName();
		m_ButtonDownSpriteName = location.ToString().EnumToAssetName() + DOWN_ICON_SUFFIX;
	}

	/// <summary>
	/// Sets the button to the gold rewards sprite
	/// </summary>
	/// <param name="location">Location.</param>
	public void SetGoldButton(GameEnums.eLocation location)
	{
		// The pulse is dropped for good here, so later StartPulse and StopPulse calls on this
		// button do nothing.
		if(m_Pulse)
		{
			m_Pulse.StopPulse(true);
			m_Pulse.enabled = false;
			m_Pulse = null;
		}

		// The collider is widened to the camera button's width and recentred so the wider gold
		// sprite stays clickable; the button needs a BoxCollider or this throws.
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.center = Vector3.zero;
		Vector3 colliderSize = boxCollider.size;
		colliderSize.x = CAMERA_BUTTON_WIDTH;
		boxCollider.size = colliderSize;

		SwitchIconSprite(location.ToString().EnumToAssetName() + CAMERA_ICON_SUFFIX);
		m_ButtonUpSpriteName   = location.ToString().EnumToAssetName() + CAMERA_ICON_SUFFIX;
		m_ButtonDownSpriteName = location.ToString().EnumToAssetName() + CAMERA_ICON_DOWN_SUFFIX;
	}

	/// <summary>
	/// Fires the button and sends the telemetry messages.
	/// </summary>
	public override void OnButtonFire()
	{
		base.OnButtonFire();
		TelemetryMessages();
	}


	/// <summary>
	/// Sends out telemetry message corresponding from location and how the player paid.
	/// </summary>
	private void TelemetryMessages()
	{
		Telemetry.Timer_Locations_End_Timer();
		Telemetry.Timer_Character_Start_Timer();

		// By just starting this character or location, then it is obvious that the user is starting the game without any power
		GameEnums.eCharacter character = StepManager.Instance.GameFlow.Character;
		string characterTelemetry = StepActivitiesEnums.EnumToAssetName(character.ToString());
		Telemetry.Character_Started(characterTelemetry);
		if (InAppStoreController.Instance.HasUserPurchasedProducts()) 
		{
			Telemetry.Character_Started_Paid(characterTelemetry);
		}
		else 
		{
			Telemetry.Character_Started_Trial(characterTelemetry);
		}

		string locationTelemetry = CharacterProgressionManager.Instance.GetCurrentLocation(character).ToString();
		Telemetry.Location_Selected(locationTelemetry);
		if (InAppStoreController.Instance.HasUserPurchasedProducts()) 
		{
			Telemetry.Location_Selected_Paid(locationTelemetry);
		}
		else 
		{
			Telemetry.Location_Selected_Trial(locationTelemetry);
		}

		// The combined event key joins the two names, for example a character and location joined
		// with an underscore.
		string characterLocation = characterTelemetry + "_" + locationTelemetry;
		Telemetry.Character_Location_Started(characterLocation);
		if (InAppStoreController.Instance.HasUserPurchasedProducts()) 
		{
			Telemetry.Character_Location_Started_Paid(characterLocation);
		}
		else 
		{
			Telemetry.Character_Location_Started_Trial(characterLocation);
		}
	}
}
