using UnityEngine;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

namespace CharacterCustomization
{
	/// <summary>
	/// Shows and hides the pieces of a character's outfit. The character sheet
	/// (XML/CharacterSheets/&lt;CharacterSheetName&gt;) lists, per theme (a look such as "1",
	/// "Makeup" or "Anchor"), the accessories it has ("Hair", "Hair_GRAY", "Face", ...) and the
	/// names of the objects under this component that make each one up. Initialize reads the
	/// sheet and finds those objects, inactive ones included.
	/// </summary>
	public class Customizer : MonoBehaviour
	{
		#region Consts
		public const string CHARACTER_SHEETS_PATH = "XML/CharacterSheets/";

		private const string THEME_TAG = "Theme";
		private const string ACCESSORY_TAG = "Accessory";
		private const string OBJECT_TAG = "Object";
		private const string NAME_ATTRIBUTE = "Name";
		#endregion

		#region Fields
		[SerializeField]
		protected string m_CharacterSheetName;

		/// <summary>
		/// Theme, then accessory, then the objects of that accessory in that theme; themes and
		/// accessories in sheet order.
		/// </summary>
		private Dictionary<string, Dictionary<string, List<GameObject>>> m_Themes = new Dictionary<string, Dictionary<string, List<GameObject>>>();
		private List<string> m_ThemeOrder = new List<string>();
		#endregion

		#region Properties
		/// <summary>
		/// The character whose sheet Initialize reads.
		/// </summary>
		public string CharacterSheetName
		{
			get { return m_CharacterSheetName; }
			set { m_CharacterSheetName = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Reads the character sheet and finds the objects it names; an object not found is
		/// left out with a warning.
		/// </summary>
		public void Initialize()
		{
			m_Themes.Clear();
			m_ThemeOrder.Clear();

			string path = CHARACTER_SHEETS_PATH + m_CharacterSheetName;
			TextAsset text = Resources.Load(path) as TextAsset;
			if (text == null)
			{
				Debug.LogError("The character sheet " + path + " doesn't exist");
				return;
			}

			SecurityParser parser = new SecurityParser();
			parser.LoadXml(text.text);
			SecurityElement root = parser.ToXml();
			if (root == null || root.Children == null)
			{
				return;
			}

			Dictionary<string, GameObject> objectsByName = new Dictionary<string, GameObject>();
			foreach (Transform child in GetComponentsInChildren<Transform>(true))
			{
				if (!objectsByName.ContainsKey(child.name))
				{
					objectsByName.Add(child.name, child.gameObject);
				}
			}

			foreach (SecurityElement themeElement in root.Children)
			{
				string theme = themeElement.Attribute(NAME_ATTRIBUTE);
				if (themeElement.Tag != THEME_TAG || theme == null)
				{
					continue;
				}

				Dictionary<string, List<GameObject>> accessories;
				if (!m_Themes.TryGetValue(theme, out accessories))
				{
					accessories = new Dictionary<string, List<GameObject>>();
					m_Themes.Add(theme, accessories);
					m_ThemeOrder.Add(theme);
				}

				if (themeElement.Children == null)
				{
					continue;
				}

				foreach (SecurityElement accessoryElement in themeElement.Children)
				{
					string accessory = accessoryElement.Attribute(NAME_ATTRIBUTE);
					if (accessoryElement.Tag != ACCESSORY_TAG || accessory == null)
					{
						continue;
					}

					List<GameObject> objects;
					if (!accessories.TryGetValue(accessory, out objects))
					{
						objects = new List<GameObject>();
						accessories.Add(accessory, objects);
					}

					if (accessoryElement.Children == null)
					{
						continue;
					}

					foreach (SecurityElement objectElement in accessoryElement.Children)
					{
						string objectName = objectElement.Attribute(NAME_ATTRIBUTE);
						GameObject found;
						if (objectElement.Tag == OBJECT_TAG && objectName != null && objectsByName.TryGetValue(objectName, out found))
						{
							objects.Add(found);
						}
						else if (objectElement.Tag == OBJECT_TAG)
						{
							Debug.LogWarning("The character " + m_CharacterSheetName + " has no object named " + objectName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the accessory of the theme and returns its objects (empty when the theme has no
		/// such accessory). hideOtherThemes first hides that accessory in every other theme.
		/// </summary>
		public List<GameObject> SetAccessory(string theme, string accessory, bool hideOtherThemes)
		{
			List<GameObject> objects = GetObjects(theme, accessory);
			if (objects.Count == 0)
			{
				return new List<GameObject>();
			}

			if (hideOtherThemes)
			{
				foreach (string otherTheme in m_ThemeOrder)
				{
					if (otherTheme != theme)
					{
						HideAccessory(otherTheme, accessory);
					}
				}
			}

			foreach (GameObject accessoryObject in objects)
			{
				accessoryObject.SetActive(true);
			}

			return new List<GameObject>(objects);
		}

		/// <summary>
		/// Hides the accessory of the theme.
		/// </summary>
		public void HideAccessory(string theme, string accessory)
		{
			foreach (GameObject accessoryObject in GetObjects(theme, accessory))
			{
				accessoryObject.SetActive(false);
			}
		}

		/// <summary>
		/// Hides the accessory in every theme.
		/// </summary>
		public void HideAccessory(string accessory)
		{
			foreach (string theme in m_ThemeOrder)
			{
				HideAccessory(theme, accessory);
			}
		}

		/// <summary>
		/// Shows every accessory of the theme (see SetAccessory for hideOtherThemes).
		/// </summary>
		public void EnableAllAccessoriesForTheme(string theme, bool hideOtherThemes)
		{
			foreach (string accessory in GetAllAccessoriesForTheme(theme))
			{
				SetAccessory(theme, accessory, hideOtherThemes);
			}
		}

		/// <summary>
		/// The accessories the theme has, in sheet order.
		/// </summary>
		public List<string> GetAllAccessoriesForTheme(string theme)
		{
			Dictionary<string, List<GameObject>> accessories;
			if (theme != null && m_Themes.TryGetValue(theme, out accessories))
			{
				return new List<string>(accessories.Keys);
			}

			return new List<string>();
		}

		/// <summary>
		/// The objects of the accessory in every theme.
		/// </summary>
		public List<GameObject> GetAllGameObjectForAccessory(string accessory)
		{
			List<GameObject> objects = new List<GameObject>();
			foreach (string theme in m_ThemeOrder)
			{
				objects.AddRange(GetObjects(theme, accessory));
			}

			return objects;
		}

		/// <summary>
		/// The themes that have the accessory, in sheet order.
		/// </summary>
		public string[] GetAllAccessoryThemes(string accessory)
		{
			List<string> themes = new List<string>();
			foreach (string theme in m_ThemeOrder)
			{
				if (accessory != null && m_Themes[theme].ContainsKey(accessory))
				{
					themes.Add(theme);
				}
			}

			return themes.ToArray();
		}
		#endregion

		#region Private Methods
		private List<GameObject> GetObjects(string theme, string accessory)
		{
			Dictionary<string, List<GameObject>> accessories;
			List<GameObject> objects;
			if (theme != null && accessory != null && m_Themes.TryGetValue(theme, out accessories) && accessories.TryGetValue(accessory, out objects))
			{
				return objects;
			}

			return new List<GameObject>();
		}
		#endregion
	}
}
