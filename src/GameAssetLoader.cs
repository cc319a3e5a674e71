/*
 * Loads a prefab from Resources under a fixed root folder, instantiates it, and returns either the
 * clone or one of its components. When no custom path is given, the generic and Type-based entry
 * points both use the requested type's name as the subfolder.
 */
using UnityEngine;
using System.IO;

public static class GameAssetLoader 
{
	private const string PREFABS_PATH = "Prefabs/GameScene/";

	public static T LoadAssetItem<T>( string itemName, string customPath = "" ) where T : class
	{
		if(string.IsNullOrEmpty(customPath))
		{
			return LoadAsset<T>(itemName, typeof(T).Name + "/");
		}
		return LoadAsset<T>(itemName, customPath);
	}

	public static object LoadAssetItem( System.Type type, string itemName, string customPath = "" )
	{
		if(string.IsNullOrEmpty(customPath))
		{
			return LoadAsset(type, itemName, type.Name);
		}
		return LoadAsset(type, itemName, customPath);
	}

	private static object LoadAsset( System.Type type, string assetName, string assetPath )
	{
		// For example, the generic call with type Foo, item "Door" and no custom path resolves to
		// Prefabs/GameScene/Foo/Door.
		string targetPath = Path.Combine(Path.Combine(PREFABS_PATH, assetPath), assetName);

		GameObject newObj = null;

		Object obj = Resources.Load(targetPath);
		
		if(obj != null)
        {
			newObj = Object.Instantiate(obj) as GameObject;
		}
		
		if(newObj == null)
		{
			Debug.LogError("Resource doesn't exist in this path " + targetPath);
			return null;
		}
		
		// A null type returns the clone itself; otherwise it returns the clone's component of that
		// type, which is null if the clone has none.
		return (type != null ?  (object)newObj.GetComponent (type) : newObj);
	}

	private static T LoadAsset<T>( string assetName, string assetPath ) where T : class
	{
		return LoadAsset(typeof(T), assetName, assetPath) as T;
	}
}
