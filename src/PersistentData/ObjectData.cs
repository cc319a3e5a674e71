using System;
using System.Collections;

namespace PersistentData
{
	/// <summary>
	/// Base of the records DataManager keeps. A record turns into a Hashtable of attributes to be
	/// saved, and is re-created from one: the attributes hold its ID and its class (DataClassType),
	/// which DataManager uses to create a record of the right type when the data is read back.
	/// Derived records add their own attributes by overriding SaveAttributes and LoadAttributes.
	/// </summary>
	public class ObjectData
	{
		#region Constants
		protected const string ID_ATTRIBUTE = "ID";
		protected const string DATA_CLASS_TYPE_ATTRIBUTE = "DataClassType";
		#endregion

		#region Protected fields
		protected string m_ID;

		/// <summary>
		/// The attribute table last loaded or saved; later saves write into the same table, so an
		/// attribute a record no longer writes keeps its last value.
		/// </summary>
		protected Hashtable m_Attributes;
		#endregion

		#region Properties
		/// <summary>
		/// The key the record is stored under.
		/// </summary>
		public string ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The record's attributes, ready to be saved.
		/// </summary>
		public Hashtable GetHashtable()
		{
			if (m_Attributes == null)
			{
				m_Attributes = new Hashtable();
			}

			SaveAttributes(ref m_Attributes);
			return m_Attributes;
		}

		/// <summary>
		/// Fills the record from a saved attribute table.
		/// </summary>
		public void Load(Hashtable attributeHashtable)
		{
			m_Attributes = attributeHashtable;
			LoadAttributes(attributeHashtable);
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Writes the ID and the record's class (type and assembly name, as Type.GetType reads it).
		/// </summary>
		protected virtual void SaveAttributes(ref Hashtable attributeHashtable)
		{
			Type type = GetType();
			attributeHashtable[ID_ATTRIBUTE] = m_ID;
			attributeHashtable[DATA_CLASS_TYPE_ATTRIBUTE] = type.FullName + ", " + type.Assembly.GetName().Name;
		}

		/// <summary>
		/// Reads the ID.
		/// </summary>
		protected virtual void LoadAttributes(Hashtable attributeHashtable)
		{
			if (attributeHashtable.ContainsKey(ID_ATTRIBUTE))
			{
				m_ID = attributeHashtable[ID_ATTRIBUTE] as string;
			}
		}
		#endregion
	}
}
