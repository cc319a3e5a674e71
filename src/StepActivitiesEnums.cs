using System.Text;

/// <summary>
/// Converts between enum member names (FRANKIE_STEIN, SHOOT_TO_BLOW_STEP) and the asset names
/// built from them (FrankieStein, ShootToBlowStep).
/// </summary>
public static class StepActivitiesEnums
{
	#region Public methods
	/// <summary>
	/// "FRANKIE_STEIN" gives "FrankieStein": each underscore-separated word keeps its first letter
	/// in upper case and the rest in lower case, and the underscores are dropped.
	/// </summary>
	public static string EnumToAssetName(string enumName)
	{
		if (string.IsNullOrEmpty(enumName))
		{
			return enumName;
		}

		StringBuilder assetName = new StringBuilder(enumName.Length);
		foreach (string word in enumName.Split('_'))
		{
			if (word.Length == 0)
			{
				continue;
			}

			assetName.Append(char.ToUpperInvariant(word[0]));
			assetName.Append(word.Substring(1).ToLowerInvariant());
		}

		return assetName.ToString();
	}

	/// <summary>
	/// "ShootToBlowStep" gives "SHOOT_TO_BLOW_STEP": an underscore goes before each capital that
	/// follows a lower-case letter or a digit, and everything is put in upper case. A name already
	/// in that form comes back unchanged.
	/// </summary>
	public static string AssetNameToEnum(string assetName)
	{
		if (string.IsNullOrEmpty(assetName))
		{
			return assetName;
		}

		StringBuilder enumName = new StringBuilder(assetName.Length + 8);
		for (int i = 0; i < assetName.Length; i++)
		{
			char c = assetName[i];
			if (i > 0 && char.IsUpper(c) && (char.IsLower(assetName[i - 1]) || char.IsDigit(assetName[i - 1])))
			{
				enumName.Append('_');
			}

			enumName.Append(char.ToUpperInvariant(c));
		}

		return enumName.ToString();
	}
	#endregion
}
