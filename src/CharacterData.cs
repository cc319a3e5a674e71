using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PersistentData;

/// <summary>
/// Data is a container for all the important information that gets stored permanently for each persistent object.
/// </summary>
public class CharacterData : ObjectData
{
    // This is where we store all of the character's different accessory themes and colors.
    private Dictionary<string, string> m_DataContainer = new Dictionary<string, string>();

    /// <summary>
    /// Gets the container for storing the character's look.
    /// </summary>
    /// <value>The data.</value>
    public Dictionary<string, string> Data
    {
        // Returns the live dictionary, so callers can change saved data directly.
        get { return m_DataContainer; }
    }

 
    /// <summary>
    /// Gets the specified data by key.
    /// </summary>
    /// <returns>The specified data.</returns>
    /// <param name="key">Key for dataEntry.</param>
    public string Get(string key)
    {
        if(m_DataContainer.ContainsKey(key))
        {
            return m_DataContainer[key];
        }
        
        return null;
    }
    
    /// <summary>
    /// Set the specified data by key.
    /// </summary>
    /// <param name="key">Key for the dataEntry.</param>
    /// <param name="value">Value.</param>
    public void Set(string key, string value)
    {
        // Adds or overwrites; null values are kept in memory but skipped on save.
        if(!m_DataContainer.ContainsKey(key))
        {
            m_DataContainer.Add(key, value); 
        }
        else
        {
            m_DataContainer[key] = value; 
        }
    }
    
    /// <summary>
    /// Saves the attributes.
    /// </summary>
    /// <param name="attributeHashtable">Reference to the save hashtable.</param>
    protected override void SaveAttributes (ref Hashtable attributeHashtable)
    {
        base.SaveAttributes (ref attributeHashtable);

        // Null entries are never written, so a cleared entry keeps its old value in the hashtable
        // it was previously saved to.
        foreach (var kvp in m_DataContainer)
        {
            if(kvp.Value !=  null)
            {
                if (attributeHashtable.ContainsKey(kvp.Key))
                {
                    attributeHashtable[kvp.Key] = kvp.Value;
                }
                else
                {
                    attributeHashtable.Add(kvp.Key, kvp.Value);
                }
            }
        }
    }
    
    /// <summary>
    /// Loads the attributes.
    /// </summary>
    /// <param name="attributeHashtable">The attribute hashtable.</param>
    protected override void LoadAttributes(Hashtable attributeHashtable)
    {
        base.LoadAttributes(attributeHashtable);
        // Every key in the hashtable is copied, base attributes included; non-string values become
        // null and are then skipped by SetCharacterLook.
        foreach (string key in attributeHashtable.Keys)
        {
            if (!m_DataContainer.ContainsKey(key))
            {
                m_DataContainer.Add(key, attributeHashtable[key] as string);
            }
            else
            {
                m_DataContainer[key] = attributeHashtable[key] as string;
            }
        }
    }
}
