/*
 * DataTable is a key/value store over a Hashtable with typed getters and setters. Bools are kept
 * as the ints 1 and 0. Getters that take a default write that default into the table when the key
 * is missing. DataMgr maps table ids to DataTables, can create a table on request, and can drop
 * every table whose persistent flag is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataStringList : List<string> {}

public class DataTable {
	public static byte TYPE_STRING = 0;
	public static byte TYPE_INT = 1;	
	public static byte TYPE_FLOAT = 2;	
	public static byte TYPE_VECTOR3 = 3;	
	
	public static byte TYPE_DATA_STRING_LIST = 4;	
	public static byte TYPE_DATA_STRING_NULL = 5;		
	
	protected Hashtable htData;
	public bool persistent;
	
	public DataTable() {
		htData = new Hashtable();
		persistent = true;
	}
	
	public DataTable(bool persistent) {
		htData = new Hashtable();
		this.persistent = persistent;
	}
	
	/// <summary>
	/// The given Hashtable is kept as is, so changes through this table show in the caller's
	/// Hashtable.
	/// </summary>
	public DataTable(Hashtable ht, bool persistent) {
		htData = ht;
		this.persistent = persistent;
	}
	
	public Hashtable getHashtable() {
		return htData;
	}
	
	public void clear() {
		htData.Clear();
	}
	
	public bool hasKey(string key) {
		return htData.ContainsKey(key);
	}
	
	public string getString(string key) {
		// A missing key gives null, because the Hashtable indexer returns null for absent keys.
		return (string)htData[key];
	}
	
	public string getString(string key,string defaultValue) {
		if (htData[key]==null) {
			// Storing the default means later calls see the key as present, even without a
			// default.
			htData[key] = defaultValue;
		}		
		return (string)htData[key];
	}	
	
	public int getInt(string key) {
		if (htData[key]==null) return 0;
		// The cast unboxes, so the stored value must be a boxed int.
		return (int)htData[key];
	}

	public int getInt(string key,int defaultValue) {
		if (htData[key]==null) {
			htData[key] = defaultValue;
		}
		return (int)htData[key];
	}	
	
	public Vector3 getVector3(string key) {
		if (htData[key]==null) return Vector3.zero;
		return (Vector3)htData[key];
	}	
	
	public bool getBool(string key) {
		if (htData[key]==null) return false;
		// Reads the 1/0 int written by setBool. Any nonzero int counts as true.
		int iResult = (int) htData[key];
		if (iResult == 0) return false;
		return true;
	}	
	
	public bool getBool(string key, bool defaultValue) {
		int iDefaultValue = 0;
		if (defaultValue) {
			iDefaultValue = 1;
		}
		if (htData[key]==null) {
			// The default is stored as 1 or 0, so a later getBool without a default reads it the
			// same way.
			htData[key] = iDefaultValue;
		}
		iDefaultValue = (int) htData[key];
		if (iDefaultValue == 0) return false;
		return true;
	}		
		
	public float getFloat(string key) {
		if (htData[key]==null) return 0;
		return (float)htData[key];
	}	

	public float getFloat(string key, float defaultValue) {
		if (htData[key]==null) {
			htData[key] = defaultValue;
		}		
		return (float)htData[key];
	}	

	public void setString(string key,string val) {
		htData[key] = val;
	}
	
	public void setInt(string key,int val) {
		htData[key] = val;
	}

	public void setBool(string key,bool val) {
		if (val) {
			setInt(key, 1);
		}
		else {
			setInt(key, 0);
		}
	}

	public void setFloat(string key,float val) {
		htData[key] = val;
	}	

	public void setVector3(string key, Vector3 val) {
		htData[key] = val;
	}

	public void setDataStringList(string key, DataStringList val) {
		htData[key] = val;
	}		

    public override string ToString()
    {
        string retVal = string.Empty;

        // Gives one "key=value" line per entry, in the Hashtable's enumeration order.
        IDictionaryEnumerator e = htData.GetEnumerator();
        while (e.MoveNext())
        {
            string k = e.Key.ToString();
            retVal += k + "=";
            // A null value, which setString with null can store, shows as empty.
            retVal += e.Value;
            retVal += "\n";
        }
        return retVal;
    }
}

public class DataMgr
{

	public Dictionary<string, DataTable> htDataTable = new Dictionary<string, DataTable>();

	public DataTable getDataTable(string tableId) {		
		return getDataTable(tableId,false);
	}
	
	/// <summary>
	/// With create false, a missing id returns null. With create true, a new persistent table is
	/// stored under that id and returned.
	/// </summary>
	public DataTable getDataTable(string tableId,bool create) {
		DataTable dt = null;
		
		if (htDataTable.TryGetValue(tableId, out dt) == false) {
			dt = null;
			if (create) {
				dt = createDataTable(tableId);
			}
		}	
		return dt;
	}
	
	public DataTable createDataTable(string tableId) {
		DataTable dt = new DataTable();
		// Dictionary.Add throws on an id that already exists, so a direct call for an existing
		// table fails.
		htDataTable.Add(tableId,dt);
		return dt;
	}
	
	public void removeDataTable(string tableId) {
		htDataTable.Remove(tableId);
	}	
	
	public bool hasDataTable(string tableId) {
		if (getDataTable(tableId) != null) return true;
		return false;
	}	
	
	// ------------------------------------------------	
	// useful convenience methods
	public void clearAllData() {
		htDataTable.Clear();
	}	
	
	public void clearNonPersistentData() {
		List<string> removeList = new List<string>();
		
		// Ids are collected first and removed afterwards, because removing entries while
		// enumerating a Dictionary invalidates the enumerator.
		IDictionaryEnumerator e = (IDictionaryEnumerator)htDataTable.GetEnumerator();
		while (e.MoveNext()) {
			
			string dtKey = (string)e.Key;
			DataTable  dt = (DataTable)e.Value;
			
			if (dt.persistent == false) {
				removeList.Add(dtKey);
			}
		}
		foreach (string key in removeList) {
			removeDataTable(key);
		}
		removeList.Clear();
	}

	// reserved keys start as PROP_
	public static string PROP_PERSIST_ALWAYS = "PROP_PERSIST_ALWAYS";
}
