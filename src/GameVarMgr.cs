/*
 * Keeps a static registry of named game variables and their defaults. Each register call records
 * the default and loads the stored value from PlayerPrefs, falling back to the default. The store
 * key is the bare name for global vars and localVarPrefix plus the name for local ones. Gets and
 * sets work only on names already registered; other names are logged and return 0, null or false.
 * Setters change only the in-memory GameVar. saveGameVars writes vars flagged persist back to
 * PlayerPrefs, and resetVars sets them back to their registered defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameVarMgr
{		
	/// <summary>
	/// Live value of each registered var, keyed by its name.
	/// </summary>
	protected static Dictionary<string,GameVar> gameVars = new Dictionary<string, GameVar>(); 
	
	/// <summary>
	/// Registered default per name, boxed: the string, int or float itself, 1/0 for bools, and the
	/// default index for option vars.
	/// </summary>
	protected static Dictionary<string,object> gameVarDefaults = new Dictionary<string,object>();
	
	/// <summary>
	/// Prefix for local store keys: a local var "score" is stored as "SLOT1_score".
	/// </summary>
	public static string localVarPrefix = "SLOT1_";
	
	/// <summary>
	/// Shared out target for every TryGetValue below, so it holds only the var found by the most
	/// recent lookup.
	/// </summary>
	protected static GameVar gameVarScratch;	
	
	// ------------------------------------------------	
	public static bool isValidGameVar(string key) {
		// Null is checked first because Dictionary.ContainsKey throws on a null key.
		if (key==null) return false;
		if (key==string.Empty) return false;
		if (gameVars.ContainsKey(key)) return true;
		return false;
	}		
	
	
	public static void resetVars() {
		// The setters change fields of the existing GameVar and leave the dictionary entries in
		// place, so enumeration stays valid. Option vars match none of these branches and keep
		// their current value.
		foreach (KeyValuePair<string, GameVar> pair in gameVars) {
			if (pair.Value.varType == GameVar.GameVarType.STRING) {
				setString(pair.Key,gameVarDefaults[pair.Key].ToString());
			}
			else if (pair.Value.varType == GameVar.GameVarType.INT) {			
				// The unbox needs the default stored as an int, which registerInt does.
				setInt(pair.Key,(int)gameVarDefaults[pair.Key]);
			}
			else if (pair.Value.varType == GameVar.GameVarType.FLOAT) {
				setFloat(pair.Key,(float)gameVarDefaults[pair.Key]);
			}
			else if (pair.Value.varType == GameVar.GameVarType.BOOL) {
				// Bool defaults are stored as 1/0 ints and turned back into bools here.
				setBool(pair.Key,intToBool((int)gameVarDefaults[pair.Key]));			
			}			
		}
	}
	
	// ------------------------------------------------	
	// Registration. Variables must the registered.
	public static void registerString(string key,string defaultVal) {
		registerString(key,defaultVal,true);
	}
	
	
	public static void registerString(string key,string defaultVal, bool isGlobal) {
		gameVarDefaults[key] = defaultVal;
		
		// A value already in PlayerPrefs wins; defaultVal is used only when the store key is
		// absent.
		string storeVal = PlayerPrefs.GetString(getStoreKey(key,isGlobal),defaultVal);

		gameVars[key] = new GameVar(storeVal);
			// globalVar decides which store key saveGameVars writes to later.
			gameVars[key].globalVar = isGlobal;
	}

	public static void registerInt(string key,int defaultVal) {
		registerInt(key,defaultVal,true);
	}
	public static void registerInt(string key,int defaultVal, bool isGlobal) {
		gameVarDefaults[key] = defaultVal;
		int storeVal = PlayerPrefs.GetInt(getStoreKey(key,isGlobal),defaultVal);
		gameVars[key] = new GameVar(storeVal);
			gameVars[key].globalVar = isGlobal;
	}

	public static void registerFloat(string key,float defaultVal) {
		registerFloat(key,defaultVal,true);
	}
	public static void registerFloat(string key,float defaultVal, bool isGlobal) {
		gameVarDefaults[key] = defaultVal;
		
		float storeVal = PlayerPrefs.GetFloat(getStoreKey(key,isGlobal),defaultVal);
		gameVars[key] = new GameVar(storeVal);
			gameVars[key].globalVar = isGlobal;
	}
	
	public static void registerBool(string key,bool defaultVal) {
		registerBool(key,defaultVal,true);
	}
	public static void registerBool(string key,bool defaultVal,bool isGlobal) {
		gameVarDefaults[key] = boolToInt(defaultVal);	
		int storeVal = PlayerPrefs.GetInt(getStoreKey(key,isGlobal),boolToInt(defaultVal));	
		// The stored 1/0 is turned back into a bool: a stored 0 registers as false even if the
		// default is true.
		gameVars[key] = new GameVar(intToBool(storeVal));
			gameVars[key].globalVar = isGlobal;
	}		
	
	/// <summary>
	/// The default and the stored value are option indexes into the two arrays, not option values.
	/// The store key is always the global one, and globalVar is not set here.
	/// </summary>
	public static void registerOptionInt(string key, string[] optionDesc, int[] optionValue, int defaultIndex) {
		gameVarDefaults[key] = defaultIndex;
		
		int storeVal = PlayerPrefs.GetInt(getStoreKey(key,true),defaultIndex);
		
		gameVars[key] = new GameVar(optionDesc,optionValue,storeVal);
	}
	
	
	public static void registerOptionFloat(string key, string[] optionDesc, float[] optionValue, int defaultIndex) {
		gameVarDefaults[key] = defaultIndex;
		
		int storeVal = PlayerPrefs.GetInt(getStoreKey(key,true),defaultIndex);

		gameVars[key] = new GameVar(optionDesc,optionValue,storeVal);
	}	


	// ------------------------------------------------	
	// retrieval
	static string getStoreKey(string key, bool isGlobal) {
		// Global vars use the name unchanged; local ones get localVarPrefix in front.
		if (isGlobal)
			return getGlobalStoreKey(key);		
		return getLocalStoreKey(key);			
	}
	
	static string getLocalStoreKey(string key) {
		return localVarPrefix+key;
	}
	
	static string getGlobalStoreKey(string key) {
		return key;
	}
	
	public static string getOptionDesc(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getOptionDesc();
		}
		else {
			Debug.Log("Unregistered game var retrieval: "+key);
			return null;
		}
	}
	public static string getString(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.sVal;
		}
		else {
			Debug.Log("Unregistered game var retrieval: "+key);
			return null;
		}
	}
	
	public static float getFloat(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getFloatValue();
		}
		else {
			Debug.Log("Unregistered game var retrieval: "+key);
			return 0;
		}
	}

	public static int getInt(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getIntValue();
		}
		else {
			Debug.Log("Unregistered game var retrieval: "+key);
			return 0;
		}		
	}	
	
	public static bool getBool(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			return gameVarScratch.getBoolValue();
		}
		else {		
			Debug.Log("Unregistered game var retrieval: "+key);
			return false;
		}		
	}	
	
	// ------------------------------------------------	
	// store
	public static void setString(string key,string val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			// Only memory changes here; PlayerPrefs is written only by saveGameVars.
			gameVarScratch.sVal = val;			
		}
		else {
			Debug.Log("Unregistered game var set: "+key);
		}
	}		
	
	public static void setInt(string key,int val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.nVal = val;			
		}
		else {
			Debug.Log("Unregistered game var set: "+key);
		}
	}
	
	public static void modifyInt(string key,int amount) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			// Adds to the current value: nVal 5 with amount -2 becomes 3.
			gameVarScratch.nVal += amount;			
		}
		else {
			Debug.Log("Unregistered game var modify: "+key);
		}
	}	
	
	public static void setFloat(string key,float val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.fVal = val;			
		}
		else {
			Debug.Log("Unregistered game var set: "+key);
		}
	}
	
	public static void setBool(string key,bool val) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			// Bools live in nVal as 1/0, the same int that saveGameVars writes for BOOL vars.
			gameVarScratch.nVal = boolToInt(val);			
		}
		else {
			Debug.Log("Unregistered game var set: "+key);
		}
	}	
	
	public static void cycleOptionVar(string key) {
		if (gameVars.TryGetValue(key, out gameVarScratch)) {
			gameVarScratch.nextOption();
		}
		else {
			Debug.Log("Unregistered game var cycle: "+key);
		}
	}	
	
	
	// ------------------------------------------------	
	// Persistence
	public static void saveGameVars() {
		// Only vars flagged persist are written, each under the key chosen by its globalVar flag.
		foreach (KeyValuePair<string, GameVar> pair in gameVars) {

			if (pair.Value.persist) { 
				if (pair.Value.varType == GameVar.GameVarType.STRING) {
					PlayerPrefs.SetString(getStoreKey(pair.Key,pair.Value.globalVar),pair.Value.sVal);
				}
				else if (pair.Value.varType == GameVar.GameVarType.INT) {			
					PlayerPrefs.SetInt(getStoreKey(pair.Key,pair.Value.globalVar),pair.Value.nVal);
				}
				else if (pair.Value.varType == GameVar.GameVarType.FLOAT) {			
					PlayerPrefs.SetFloat(getStoreKey(pair.Key,pair.Value.globalVar),pair.Value.fVal);
				}
				else if (pair.Value.varType == GameVar.GameVarType.BOOL) {			
					PlayerPrefs.SetInt(getStoreKey(pair.Key,pair.Value.globalVar),pair.Value.nVal);			
				}	
				else if (pair.Value.varType == GameVar.GameVarType.OPTION_INT) {					
					// Option vars save nVal with SetInt, matching the GetInt that reads them at
					// registration.
					PlayerPrefs.SetInt(getStoreKey(pair.Key,pair.Value.globalVar),pair.Value.nVal);						
				
				}
				else if (pair.Value.varType == GameVar.GameVarType.OPTION_FLOAT) {					
					PlayerPrefs.SetInt(getStoreKey(pair.Key,pair.Value.globalVar),pair.Value.nVal);					
				}				
			}	
		}
		// Every var is logged after saving, including those not written.
		printGameVars();
	}
	
	// ------------------------------------------------	
	// Debug
	public static void printGameVars() {
		Debug.Log("Game Vars:");
		foreach (KeyValuePair<string, GameVar> pair in gameVars) {
			Debug.Log(pair.Key+" = "+pair.Value.ToString());
		}
	}

	// ------------------------------------------------	
	// PlayerPrefs doesn't support bool, need to map bool to int
	public static int boolToInt(bool b) {
		// Maps true to 1 and false to 0 for storage in PlayerPrefs.
		if (b==true) return 1;
		return 0;
	}
	
	public static bool intToBool(int n) {
		if (n==0) return false;
		return true;
	}	
}
