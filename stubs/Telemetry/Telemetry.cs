// Stands in for the game's Telemetry analytics class: every event is sent, with its name and
// arguments, to Debug.Log instead of an analytics service.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events. Timed events log the seconds between their start and their end.
/// </summary>
public static class Telemetry
{
	#region Fields
	/// <summary>
	/// Each event method passes a fixed event name and its string arguments to LogEvent, which
	/// joins the arguments with ", " into one log line. The two colour events first join their
	/// array with "," into a single argument. Timers share s_TimerStarts, keyed by timer name.
	/// StartTimer stores Time.realtimeSinceStartup, overwriting any earlier start of the same
	/// timer. EndTimer removes that entry, so a second end logs no duration. For a start at 10.0
	/// and an end at 12.5, a culture with a point decimal separator logs "Telemetry:
	/// Timer_Character_End_Timer(2.50s)". An engine reset clears all stored starts.
	/// </summary>
	private static Dictionary<string, float> s_TimerStarts = new Dictionary<string, float>();
	#endregion

	#region Constructors
	static Telemetry()
	{
		EngineHost.Resetting += () => s_TimerStarts.Clear();
	}
	#endregion

	#region Events
	public static void AccessoriesComplete(string colorId, string accessoryId)
	{
		LogEvent("AccessoriesComplete", colorId, accessoryId);
	}

	public static void BottomComplete(string colorId, string accessoryId)
	{
		LogEvent("BottomComplete", colorId, accessoryId);
	}

	public static void Character_Completed(string value)
	{
		LogEvent("Character_Completed", value);
	}

	public static void Character_Completed_Paid(string value)
	{
		LogEvent("Character_Completed_Paid", value);
	}

	public static void Character_Completed_Trial(string value)
	{
		LogEvent("Character_Completed_Trial", value);
	}

	public static void Character_Location_Completed(string value)
	{
		LogEvent("Character_Location_Completed", value);
	}

	public static void Character_Location_Completed_Paid(string value)
	{
		LogEvent("Character_Location_Completed_Paid", value);
	}

	public static void Character_Location_Completed_Trial(string value)
	{
		LogEvent("Character_Location_Completed_Trial", value);
	}

	public static void Character_Location_Started(string value)
	{
		LogEvent("Character_Location_Started", value);
	}

	public static void Character_Location_Started_Paid(string value)
	{
		LogEvent("Character_Location_Started_Paid", value);
	}

	public static void Character_Location_Started_Trial(string value)
	{
		LogEvent("Character_Location_Started_Trial", value);
	}

	public static void Character_Selected(string value)
	{
		LogEvent("Character_Selected", value);
	}

	public static void Character_Selected_Paid(string value)
	{
		LogEvent("Character_Selected_Paid", value);
	}

	public static void Character_Selected_Trial(string value)
	{
		LogEvent("Character_Selected_Trial", value);
	}

	public static void Character_Started(string value)
	{
		LogEvent("Character_Started", value);
	}

	public static void Character_Started_Paid(string value)
	{
		LogEvent("Character_Started_Paid", value);
	}

	public static void Character_Started_Trial(string value)
	{
		LogEvent("Character_Started_Trial", value);
	}

	public static void EyesComplete_Colours(string[] colours)
	{
		LogEvent("EyesComplete_Colours", string.Join(",", colours));
	}

	public static void EyesComplete_Style(string value)
	{
		LogEvent("EyesComplete_Style", value);
	}

	public static void Gallery(string value)
	{
		LogEvent("Gallery", value);
	}

	public static void Gallery_SavetoDevice(string value)
	{
		LogEvent("Gallery_SavetoDevice", value);
	}

	public static void Game_Complete()
	{
		LogEvent("Game_Complete");
	}

	public static void Game_Complete_Paid()
	{
		LogEvent("Game_Complete_Paid");
	}

	public static void Game_Complete_Trial()
	{
		LogEvent("Game_Complete_Trial");
	}

	public static void HairComplete_Colours(string[] colours)
	{
		LogEvent("HairComplete_Colours", string.Join(",", colours));
	}

	public static void HairComplete_Style(string value)
	{
		LogEvent("HairComplete_Style", value);
	}

	public static void Intro_Budge(string value)
	{
		LogEvent("Intro_Budge", value);
	}

	public static void Intro_Game(string value)
	{
		LogEvent("Intro_Game", value);
	}

	public static void JudgesItems_Complete(string requestValue, string character)
	{
		LogEvent("JudgesItems_Complete", requestValue, character);
	}

	public static void JudgesItems_Served(string spriteName, string character)
	{
		LogEvent("JudgesItems_Served", spriteName, character);
	}

	public static void Location_Selected(string value)
	{
		LogEvent("Location_Selected", value);
	}

	public static void Location_Selected_Paid(string value)
	{
		LogEvent("Location_Selected_Paid", value);
	}

	public static void Location_Selected_Trial(string value)
	{
		LogEvent("Location_Selected_Trial", value);
	}

	public static void MainMenu_PrivacyPolicy()
	{
		LogEvent("MainMenu_PrivacyPolicy");
	}

	public static void RewardUnlocked(string rewardName, string character)
	{
		LogEvent("RewardUnlocked", rewardName, character);
	}

	public static void Session_UserType(string value)
	{
		LogEvent("Session_UserType", value);
	}

	public static void ShoesComplete(string colorId, string accessoryId)
	{
		LogEvent("ShoesComplete", colorId, accessoryId);
	}

	public static void TopComplete(string colorId, string accessoryId)
	{
		LogEvent("TopComplete", colorId, accessoryId);
	}
	#endregion

	#region Timers
	public static void Timer_Character_Start_Timer()
	{
		StartTimer("Character");
	}

	public static void Timer_IAPFirstServed_Start_Timer()
	{
		StartTimer("IAPFirstServed");
	}

	public static void Timer_Locations_Start_Timer()
	{
		StartTimer("Locations");
	}

	public static void Timer_MainMenu_Start_Timer()
	{
		StartTimer("MainMenu");
	}

	public static void Timer_Character_End_Timer()
	{
		EndTimer("Character");
	}

	public static void Timer_Locations_End_Timer()
	{
		EndTimer("Locations");
	}

	public static void Timer_MainMenu_End_Timer()
	{
		EndTimer("MainMenu");
	}
	#endregion

	#region Private Methods
	private static void LogEvent(string eventName, params string[] arguments)
	{
		Debug.Log("Telemetry: " + eventName + "(" + string.Join(", ", arguments) + ")");
	}

	private static void StartTimer(string timerName)
	{
		s_TimerStarts[timerName] = Time.realtimeSinceStartup;
		LogEvent("Timer_" + timerName + "_Start_Timer");
	}

	/// <summary>
	/// Logs the time since the timer's start; a timer never started logs no duration.
	/// </summary>
	private static void EndTimer(string timerName)
	{
		float startTime;
		if (s_TimerStarts.TryGetValue(timerName, out startTime))
		{
			s_TimerStarts.Remove(timerName);
			LogEvent("Timer_" + timerName + "_End_Timer", (Time.realtimeSinceStartup - startTime).ToString("0.00") + "s");
		}
		else
		{
			LogEvent("Timer_" + timerName + "_End_Timer");
		}
	}
	#endregion
}
