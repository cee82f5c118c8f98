/// <summary>
/// A value kept by GameVarMgr. Ints, bools (0 / 1) and option indexes live in nVal.
/// </summary>
public class GameVar
{
	public enum GameVarType
	{
		STRING,
		INT,
		FLOAT,
		BOOL,
		OPTION_INT,
		OPTION_FLOAT
	}
	
	public GameVarType varType;
	// stored under the global key; option vars are read from it
	public bool globalVar = true;
	public bool persist = true;
	
	public string sVal;
	public int nVal;
	public float fVal;
	
	protected string[] optionDesc;
	protected int[] optionInt;
	protected float[] optionFloat;
	
	public GameVar(string s)
	{
		varType = GameVarType.STRING;
		sVal = s;
	}
	
	public GameVar(int n)
	{
		varType = GameVarType.INT;
		nVal = n;
	}
	
	public GameVar(float f)
	{
		varType = GameVarType.FLOAT;
		fVal = f;
	}
	
	public GameVar(bool b)
	{
		varType = GameVarType.BOOL;
		if (b) nVal = 1;
	}
	
	public GameVar(string[] desc, int[] values, int index)
	{
		varType = GameVarType.OPTION_INT;
		optionDesc = desc;
		optionInt = values;
		nVal = index;
	}
	
	public GameVar(string[] desc, float[] values, int index)
	{
		varType = GameVarType.OPTION_FLOAT;
		optionDesc = desc;
		optionFloat = values;
		nVal = index;
	}
	
	// the selected option's text; the value for other vars
	public string getOptionDesc()
	{
		if (optionDesc == null) {
			return ToString();
		}
		return optionDesc[nVal];
	}
	
	public float getFloatValue()
	{
		if (varType == GameVarType.FLOAT) return fVal;
		if (varType == GameVarType.OPTION_FLOAT) return optionFloat[nVal];
		return getIntValue();
	}
	
	public int getIntValue()
	{
		if (varType == GameVarType.FLOAT) return (int)fVal;
		if (varType == GameVarType.OPTION_INT) return optionInt[nVal];
		if (varType == GameVarType.OPTION_FLOAT) return (int)optionFloat[nVal];
		return nVal;
	}
	
	public bool getBoolValue()
	{
		return nVal != 0;
	}
	
	// the next option, wrapping to the first
	public void nextOption()
	{
		nVal = (nVal + 1) % optionDesc.Length;
	}
	
	public override string ToString()
	{
		if (varType == GameVarType.STRING) return sVal;
		if (varType == GameVarType.FLOAT) return fVal.ToString();
		if (varType == GameVarType.BOOL) return getBoolValue().ToString();
		if (varType == GameVarType.INT) return nVal.ToString();
		return optionDesc[nVal] + " (" + getFloatValue() + ")";
	}
}
