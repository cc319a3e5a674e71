/// <summary>
/// Type-safe ids for the four main menu states. The implicit string conversion passes the string to
/// ImplicitOperator, and the result is null if it is not an eMainMenuStateId.
/// </summary>
public class eMainMenuStateId : TypeSafeEnum
{
	public static readonly eMainMenuStateId CHARACTER_SELECT_STATE = new eMainMenuStateId();
	public static readonly eMainMenuStateId ZOOM_IN_STATE = new eMainMenuStateId();
	public static readonly eMainMenuStateId ZOOM_OUT_STATE = new eMainMenuStateId();
	public static readonly eMainMenuStateId LOCATION_SELECT_STATE = new eMainMenuStateId();

	public static implicit operator eMainMenuStateId(string value) {
		return ImplicitOperator(value) as eMainMenuStateId;
	}
}
