/*
 * Keeps one shared in-memory cache of ObjectData records keyed by ID and persists the whole cache
 * as a single JSON string under DATA_SAVE_KEY through SaveManager. Initialize reads that string
 * back and rebuilds each record from its stored class name, so it must run before loaded records
 * can be fetched. Records fetched or created by callers change the cache only through
 * SavePersistentData, and reach disk only when SaveDataToDisk or ClearData writes the whole cache
 * again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object=UnityEngine.Object;

namespace PersistentData
{
	public class DataManager 
	{
		public static string DATA_SAVE_KEY = "DataSaveKey";
		
		/// <summary>
		/// Holds every known record, keyed by the ID each record carries.
		/// </summary>
		private Dictionary<string, ObjectData> m_PersistentData = new Dictionary<string, ObjectData>();
		
		private static DataManager m_Instance;
		
		public static DataManager Instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = new DataManager();
				}

				return m_Instance;
			}
		}

		public static bool IsInstanceNull
		{
			get{ return m_Instance == null;}
		}
		
		/// <summary>
		/// Returns the cached record cast to T, or null when the cached record is another type; an
		/// unknown ID yields a fresh T that is not cached until passed to SavePersistentData.
		/// </summary>
		public T GetPersistentData<T>(string id) where T : ObjectData
		{
			if(String.IsNullOrEmpty(id))
			{
				return null;
			}
			
			if(m_PersistentData.ContainsKey(id))
			{
				return m_PersistentData[id] as T;
			}
			else
			{
				return CreatePersistentData<T>(id);
			}
		}

		/// <summary>
		/// Unlike the generic overload, an unknown ID logs an error and returns null instead of
		/// creating a record.
		/// </summary>
		public ObjectData GetPersistentData(string id)
		{
			if(String.IsNullOrEmpty(id))
			{
				return null;
			}
			
			if(m_PersistentData.ContainsKey(id))
			{
				return m_PersistentData[id];
			}
			else
			{
				Debug.LogError("Could not load the entity named "+id+" as it has not been defined in the DataManager");
				return null;
			}
		}
		
		/// <summary>
		/// Inserts or replaces by ID in memory only.
		/// </summary>
		public void SavePersistentData(ObjectData persistentData)
		{
			if(m_PersistentData.ContainsKey(persistentData.ID))
			{
				m_PersistentData[persistentData.ID] = persistentData;
			}
			else
			{
				m_PersistentData.Add(persistentData.ID, persistentData);
			}
		}
		
		public void SaveDataToDisk()
		{
			Hashtable jsonData = new Hashtable();
			
			foreach(var item in m_PersistentData.Values)
			{
				if(item != null)
				{
				    // Each entry keeps the record's own Hashtable form, which Load later reads
				    // back.
				    jsonData.Add(item.ID, item.GetHashtable());
				}
			}
			
			string jsonString = MiniJSON.jsonEncode(jsonData, false, false);
			
			SaveManager.Instance.Save(DATA_SAVE_KEY, jsonString);
		}
		
		public void Initialize()
		{			
			LoadEntitiesData();
		}
		
		public void ClearAllData()
		{
			// An empty string makes LoadEntitiesData skip parsing on the next start.
			SaveManager.Instance.Save(DATA_SAVE_KEY, string.Empty);
			
			m_PersistentData.Clear();
		}

		public void ClearData(string id)
		{
			if(m_PersistentData.ContainsKey(id))
			{
				m_PersistentData.Remove(id);
				// Removal rewrites the saved JSON at once, so the deleted record stays gone after
				// a restart.
				SaveDataToDisk();
			}
			else
			{
				Debug.LogError("Could not clear the entity named "+id+" as it has not been defined in the DataManager");
			}
		}

		private void LoadEntitiesData()
		{
			string jsonString = SaveManager.Instance.Load<string>(DATA_SAVE_KEY, string.Empty);
			
			if(!string.IsNullOrEmpty(jsonString))
			{
			    Hashtable jsonData = MiniJSON.jsonDecode(jsonString) as Hashtable;
				
				if(jsonData != null)
				{
				    foreach(string entityName in jsonData.Keys)
				    {
				        Hashtable entityInfo = jsonData[entityName] as Hashtable;
					
					    if(entityInfo != null)
					    {
						    if(entityInfo.ContainsKey("DataClassType"))
						    {
						        string dataType = entityInfo["DataClassType"] as string;
						        // Type.GetType resolves this stored class name; records whose name
						        // does not resolve are skipped.
						        Type type = Type.GetType(dataType);
								
								// A type name that no longer resolves skips that record alone.
								if (type != null)
								{
									// Passing true allows non-public parameterless constructors.
									ObjectData persistentData = Activator.CreateInstance(type, true) as ObjectData;
									persistentData.Load(entityInfo);
									
									// Dictionary.Add throws on a duplicate ID, so this load fails
									// if the cache already holds a saved ID.
									m_PersistentData.Add(persistentData.ID, persistentData);
								}
						    }
					    }
				    }
				}
			}
		}

		private T CreatePersistentData<T>(string id) where T : ObjectData
		{
			T persistentData = Activator.CreateInstance(typeof(T), true) as T;
			persistentData.ID = id;
			
			return persistentData;
		}
	}
}
