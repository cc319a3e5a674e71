using UnityEngine;

namespace ResourceAssetLoader
{
	/// <summary>
	/// Loads the assets of one Resources folder by name (the folder is set on the component), and
	/// instantiates prefabs of that folder under a parent. An asset no file holds loads as null.
	/// </summary>
	public class Loader : MonoBehaviour
	{
		#region Consts
		private const string CLONE_SUFFIX = "(Clone)";
		#endregion

		#region Fields
		/// <summary>
		/// The Resources folder the assets are loaded from, e.g. "Audio/SFX/" (empty: the root).
		/// </summary>
		[SerializeField]
		protected string m_ResourcePath = string.Empty;
		#endregion

		#region Public Methods
		/// <summary>
		/// The asset of that name and type in the folder, or null. A component type is taken from
		/// the prefab of that name.
		/// </summary>
		public T GetAsset<T>(string assetName) where T : Object
		{
			string path = GetPath(assetName);
			T asset = Resources.Load(path, typeof(T)) as T;

			if (asset == null && typeof(Component).IsAssignableFrom(typeof(T)))
			{
				GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
				if (prefab != null)
				{
					asset = prefab.GetComponent(typeof(T)) as T;
				}
			}

			if (asset == null)
			{
				Debug.LogWarning("No asset named " + assetName + " of type " + typeof(T).Name + " at " + path);
			}

			return asset;
		}

		/// <summary>
		/// Instantiates the prefab of that name under the parent and returns it, or null (with an
		/// error) when there is no such prefab.
		/// resetLocalTransform puts it on the parent's origin with no rotation and unit scale;
		/// worldPositionStays keeps its world placement when parenting (otherwise its local
		/// values are kept); keepCloneName leaves the engine's "(Clone)" at the end of its name.
		/// </summary>
		public GameObject LoadAndAssignAssetAsChildren(string assetName, Transform parent, bool resetLocalTransform, bool worldPositionStays, bool keepCloneName)
		{
			GameObject prefab = Resources.Load(GetPath(assetName), typeof(GameObject)) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("No prefab named " + assetName + " at " + GetPath(assetName));
				return null;
			}

			GameObject instance = Instantiate(prefab) as GameObject;
			instance.transform.SetParent(parent, worldPositionStays);

			if (resetLocalTransform)
			{
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localRotation = Quaternion.identity;
				instance.transform.localScale = Vector3.one;
			}

			if (!keepCloneName && instance.name.EndsWith(CLONE_SUFFIX))
			{
				instance.name = instance.name.Substring(0, instance.name.Length - CLONE_SUFFIX.Length);
			}

			return instance;
		}
		#endregion

		#region Private Methods
		private string GetPath(string assetName)
		{
			return string.IsNullOrEmpty(m_ResourcePath) ? assetName : m_ResourcePath.TrimEnd('/') + "/" + assetName;
		}
		#endregion
	}
}
