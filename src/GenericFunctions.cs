using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using FTD.Utilities;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's views and minigames: renderer fades, transform lookups, activity
/// play counts and difficulty, pack and bubble-colour lookups, and a few shortcuts to popups.
/// </summary>
public static class GenericFunctions
{
	#region Constants
	/// <summary>
	/// Save key prefix of an activity's played count, followed by the activity's asset name
	/// (e.g. "PlayedCount_ShootToBlow").
	/// </summary>
	private const string PLAYED_COUNT_SAVE_KEY_PREFIX = "PlayedCount_";

	/// <summary>
	/// Configuration key suffix of an activity's highest difficulty (e.g. "ShootToBlow_MaxDifficulty").
	/// </summary>
	private const string MAX_DIFFICULTY_CONFIG_KEY_SUFFIX = "_MaxDifficulty";
	private const int MIN_DIFFICULTY = 0;
	private const int DEFAULT_MAX_DIFFICULTY = 3;

	/// <summary>
	/// Flow action opening the popup that tells the player the internet cannot be reached.
	/// </summary>
	private const string INTERNET_UNREACHABLE_POPUP_ACTION = "GO_TO_INTERNET_UNREACHABLE_POPUP";

	/// <summary>
	/// Key of that popup's message in the localized strings.
	/// </summary>
	private const string INTERNET_UNREACHABLE_MESSAGE_KEY = "INTERNET_UNREACHABLE_MSG";
	#endregion

	#region Renderer fades
	/// <summary>
	/// Fades the alpha of the renderer's material from its current value to the given one over
	/// the given seconds (at once for 0 or less). Stops if the renderer is destroyed.
	/// </summary>
	public static IEnumerator FadeRenderer(Renderer renderer, float alpha, float time)
	{
		IEnumerator fade = FadeMaterials(new Renderer[] { renderer }, alpha, time, false);
		while (fade.MoveNext())
		{
			yield return fade.Current;
		}
	}

	/// <summary>
	/// Fades the alpha of each renderer's material from its own current value to the given one over
	/// the given seconds (at once for 0 or less). Null or destroyed renderers are skipped.
	/// </summary>
	public static IEnumerator FadeRenderers(Renderer[] renderers, float alpha, float time)
	{
		IEnumerator fade = FadeMaterials(renderers, alpha, time, false);
		while (fade.MoveNext())
		{
			yield return fade.Current;
		}
	}

	/// <summary>
	/// As FadeRenderers, on the renderers' shared materials: every renderer using one of those
	/// materials fades with them, and no material copy is made.
	/// </summary>
	public static IEnumerator FadeRenderersUsingSharedMaterial(Renderer[] renderers, float alpha, float time)
	{
		IEnumerator fade = FadeMaterials(renderers, alpha, time, true);
		while (fade.MoveNext())
		{
			yield return fade.Current;
		}
	}

	/// <summary>
	/// The renderers of the object and of all its children, active or not; none for a null object.
	/// </summary>
	public static Renderer[] RenderersToFade(GameObject gameObject)
	{
		if (gameObject == null)
		{
			return new Renderer[0];
		}

		return gameObject.GetComponentsInChildren<Renderer>(true);
	}
	#endregion

	#region Transforms and text
	/// <summary>
	/// Looks through the root and its descendants, depth first, for the first transform whose name
	/// contains the given text, and puts it in found. Found is left as it was when none matches.
	/// </summary>
	public static void FindTransformContainingName(string namePart, Transform root, ref Transform found)
	{
		Transform match = FindTransformContainingName(namePart, root);
		if (match != null)
		{
			found = match;
		}
	}

	/// <summary>
	/// Writes the text into the main text mesh and each of its shadow copies.
	/// </summary>
	public static void UpdateTextAndShadowMeshes(TextMesh[] textMeshes, string text)
	{
		if (textMeshes == null)
		{
			return;
		}

		foreach (TextMesh textMesh in textMeshes)
		{
			if (textMesh != null)
			{
				textMesh.text = text;
			}
		}
	}
	#endregion

	#region Activities
	/// <summary>
	/// How many times the activity has been played to the end, kept between runs.
	/// </summary>
	public static int GetPlayedCountForActivity(GameEnums.eActivities activity)
	{
		string savedCount = SaveManager.Instance.Load(GetPlayedCountSaveKey(activity), string.Empty);

		int playedCount;
		if (int.TryParse(savedCount, NumberStyles.Integer, CultureInfo.InvariantCulture, out playedCount))
		{
			return playedCount;
		}

		return 0;
	}

	/// <summary>
	/// The played counts of all activities added up.
	/// </summary>
	public static int GetPlayedCountForAllActivities()
	{
		int playedCount = 0;
		foreach (GameEnums.eActivities activity in Enum.GetValues(typeof(GameEnums.eActivities)))
		{
			playedCount += GetPlayedCountForActivity(activity);
		}

		return playedCount;
	}

	/// <summary>
	/// Counts one more play of the activity and saves it.
	/// </summary>
	public static void IncrementPlayedCountForActivity(GameEnums.eActivities activity)
	{
		int playedCount = GetPlayedCountForActivity(activity) + 1;
		SaveManager.Instance.Save(GetPlayedCountSaveKey(activity), playedCount.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// The difficulty the activity is played at for a challenge level (the character's tier, from
	/// 0): the level itself, kept between 0 and the activity's highest difficulty in the
	/// configuration (key "&lt;Activity&gt;_MaxDifficulty", 3 when missing). An unknown level (-1)
	/// gives 0. The configuration keys of the activity's settings end with this number.
	/// </summary>
	public static int GetDifficultyForActivity(GameEnums.eActivities activity, int challengeLevel)
	{
		string configKey = StepActivitiesEnums.EnumToAssetName(activity.ToString()) + MAX_DIFFICULTY_CONFIG_KEY_SUFFIX;
		int maxDifficulty = Math.Max(MIN_DIFFICULTY, ConfigurationManager.Instance.GetIntValue(configKey, DEFAULT_MAX_DIFFICULTY));

		return Mathf.Clamp(challengeLevel, MIN_DIFFICULTY, maxDifficulty);
	}
	#endregion

	#region Packs
	/// <summary>
	/// True when the pack data marks the pack free (it needs no purchase).
	/// </summary>
	public static bool IsPackFree(string packName)
	{
		PackDefinitionData pack = PackDefinition.Instance.GetPackDefinition(packName);
		return pack != null && pack.IsFree;
	}
	#endregion

	#region Mentors and bubble colours
	/// <summary>
	/// The bubble colour of a mentor's requests: Cleo de Nile blue, Headmistress Bloodgood green,
	/// Moanatella Ghostier red (the lock each keeps on its bubble chain).
	/// </summary>
	public static string MentorToBubbleColor(GameEnums.eMentor mentor)
	{
		switch (mentor)
		{
			case GameEnums.eMentor.CLEO_DE_NILE:
				return GameConstants.BUBBLE_BLUE_NAME;
			case GameEnums.eMentor.HEADMISTRESS_BLOODGOOD:
				return GameConstants.BUBBLE_GREEN_NAME;
			case GameEnums.eMentor.MOANATELLA_GHOSTIER:
				return GameConstants.BUBBLE_RED_NAME;
		}

		throw new ArgumentException("No bubble colour for mentor " + mentor);
	}

	/// <summary>
	/// The mentor whose requests use that bubble colour (the inverse of MentorToBubbleColor). A
	/// colour no mentor uses, such as the bad bubble, is an error.
	/// </summary>
	public static GameEnums.eMentor BubbleColorToMentor(string bubbleColor)
	{
		foreach (GameEnums.eMentor mentor in Enum.GetValues(typeof(GameEnums.eMentor)))
		{
			if (MentorToBubbleColor(mentor) == bubbleColor)
			{
				return mentor;
			}
		}

		throw new ArgumentException("No mentor uses the bubble colour " + bubbleColor);
	}
	#endregion

	#region Popups
	/// <summary>
	/// Opens the popup telling the player, in the current language, that the internet cannot be
	/// reached.
	/// </summary>
	public static void ShowInternetUnreachablePopup()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(DialogView.MESSAGE_KEY, LocalizationManager.Instance.GetLocalizedString(INTERNET_UNREACHABLE_MESSAGE_KEY));
		FlowManager.Instance.TriggerAction(INTERNET_UNREACHABLE_POPUP_ACTION, parameters);
	}

	/// <summary>
	/// Called when the rate-this-app screen gets the focus back from the age gate it opened for its
	/// rate button: the voice-over paused under the gate plays on. The rating itself is the rate
	/// view's, on a passed gate.
	/// </summary>
	public static void OnReturnFromRateThisAppAgeGate(bool playVO)
	{
		if (playVO)
		{
			AudioManager.Instance.ResumeAll();
		}
	}
	#endregion

	#region Private methods
	private static string GetPlayedCountSaveKey(GameEnums.eActivities activity)
	{
		return PLAYED_COUNT_SAVE_KEY_PREFIX + StepActivitiesEnums.EnumToAssetName(activity.ToString());
	}

	private static Transform FindTransformContainingName(string namePart, Transform transform)
	{
		if (transform == null)
		{
			return null;
		}

		if (transform.name.Contains(namePart))
		{
			return transform;
		}

		for (int i = 0; i < transform.childCount; i++)
		{
			Transform match = FindTransformContainingName(namePart, transform.GetChild(i));
			if (match != null)
			{
				return match;
			}
		}

		return null;
	}

	private static IEnumerator FadeMaterials(Renderer[] renderers, float alpha, float time, bool useSharedMaterial)
	{
		if (renderers == null)
		{
			yield break;
		}

		float[] startAlphas = new float[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			Material material = GetMaterial(renderers[i], useSharedMaterial);
			startAlphas[i] = material != null ? material.color.a : alpha;
		}

		float elapsed = 0f;
		while (elapsed < time)
		{
			float ratio = elapsed / time;
			for (int i = 0; i < renderers.Length; i++)
			{
				SetAlpha(GetMaterial(renderers[i], useSharedMaterial), Mathf.Lerp(startAlphas[i], alpha, ratio));
			}

			yield return null;
			elapsed += Time.deltaTime;
		}

		for (int i = 0; i < renderers.Length; i++)
		{
			SetAlpha(GetMaterial(renderers[i], useSharedMaterial), alpha);
		}
	}

	private static Material GetMaterial(Renderer renderer, bool useSharedMaterial)
	{
		if (renderer == null)
		{
			return null;
		}

		return useSharedMaterial ? renderer.sharedMaterial : renderer.material;
	}

	private static void SetAlpha(Material material, float alpha)
	{
		if (material == null)
		{
			return;
		}

		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}
	#endregion
}
