/*
 * Holds one request entry (its type, value, item path, prefab flag, position index and
 * accomplished flag) and converts it to and from a Hashtable of strings. RetrieveTable writes the
 * fields as strings into a nested table filed under the request value. The Hashtable constructor
 * reads such a table back through BuildInstanceFromTable, so the two share the key constants
 * below. Only IsAccomplished changes after construction, through its setter or Reset.
 */
using System.Collections;
using System.Xml.XPath;

public class RequestItem
{
	/// <summary>
	/// Keys of the per-item table; RetrieveTable and BuildInstanceFromTable must use the same names
	/// for a saved entry to load back.
	/// </summary>
	protected const string ACCOMPLISH_KEY = "IsAccomplished";
	protected const string REQUEST_TYPE_KEY = "RequestType";
	protected const string REQUEST_VALUE_KEY = "RequestValue";
	protected const string ITEM_PATH_KEY = "ItemPath";
	protected const string USES_PREFAB_KEY = "UsesPrefab";
	protected const string POSITION_INDEX_KEY = "PositionIndex";
	
	private bool m_IsAccomplished = false;
	private string m_RequestType = string.Empty;
	private string m_RequestValue = string.Empty;
	private string m_ItemPath = string.Empty;
	private bool m_UsesPrefab = false;
	private int m_PositionIndex = -1;
	
	
	
	public RequestItem( string requestType, string requestValue, string itemPath, bool usesPrefabs, int positionIndex )
	{
		m_RequestType = requestType;
		m_RequestValue = requestValue;
		m_ItemPath = itemPath;
		m_UsesPrefab = usesPrefabs;
		m_PositionIndex = positionIndex;
	}
	/// <summary>
	/// Leaves item path empty, prefab flag false and position index -1.
	/// </summary>
	public RequestItem( string requestType, string requestValue )
	{
		m_RequestType = requestType;
		m_RequestValue = requestValue;
	}
	/************************************************************************/
	public RequestItem( Hashtable requestItemTable )
	{
		BuildInstanceFromTable( requestItemTable );
	}
	/************************************************************************/
	public bool IsAccomplished
	{
		get{return ( m_IsAccomplished );}
		set{ m_IsAccomplished = value; }
	}
	/************************************************************************/
	public string RequestType
	{
		get{return ( m_RequestType );}
	}
	/************************************************************************/
	public string RequestValue
	{
		get{return ( m_RequestValue );}
	}
	/************************************************************************/
	public string ItemPath
	{
		get{return ( m_ItemPath );}
	}
	/************************************************************************/
	public bool UsesPrefab
	{
		get{return ( m_UsesPrefab );}
	}
	/************************************************************************/
	public void RetrieveTable( ref Hashtable requestItemsTable )
	{
		Hashtable itemTable = new Hashtable();
		// Bools and the index go in as ToString text, e.g. true becomes "True", which the Parse
		// calls in BuildInstanceFromTable read back.
		itemTable.Add( ACCOMPLISH_KEY, m_IsAccomplished.ToString() );
		itemTable.Add( REQUEST_TYPE_KEY, m_RequestType );
		itemTable.Add( REQUEST_VALUE_KEY, m_RequestValue );
		itemTable.Add( ITEM_PATH_KEY, m_ItemPath );
		itemTable.Add( POSITION_INDEX_KEY, m_PositionIndex.ToString() );
		itemTable.Add( USES_PREFAB_KEY, m_UsesPrefab.ToString() );
		requestItemsTable.Add( m_RequestValue, itemTable );
	}
	/**********************************************************************/
	~RequestItem()
	{
		
	}
	/**********************************************************************/
	public void Reset()
	{
		m_IsAccomplished = false;
	}
	/**********************************************************************/
	protected void BuildInstanceFromTable( Hashtable table )
	{
		if ( table != null )
		{
			if ( table.ContainsKey( ACCOMPLISH_KEY ) )
			{
				// The value must be the string "True" or "False" (case ignored); a non-string
				// value gives null from the as cast, and bool.Parse then throws.
				m_IsAccomplished = bool.Parse( table[ ACCOMPLISH_KEY ] as string );
			}
			
			if ( table.ContainsKey( REQUEST_TYPE_KEY ) )
			{
				m_RequestType = ( string )table[ REQUEST_TYPE_KEY ];
			}
			
			if ( table.ContainsKey( REQUEST_VALUE_KEY ) )
			{
				m_RequestValue = ( string )table[ REQUEST_VALUE_KEY ];
			}
			
			if ( table.ContainsKey( ITEM_PATH_KEY ) )
			{
				m_ItemPath = ( string )table[ ITEM_PATH_KEY ];
			}
			
			if ( table.ContainsKey( POSITION_INDEX_KEY ) )
			{
				m_PositionIndex = int.Parse( ( string )table[ POSITION_INDEX_KEY ] );
			}
			
			if ( table.ContainsKey( USES_PREFAB_KEY ) )
			{
				m_UsesPrefab = bool.Parse( table[ USES_PREFAB_KEY ] as string );
			}
			
			
		}
	}
}
