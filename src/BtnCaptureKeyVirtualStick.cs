/*
 * Binds one direction of a virtual stick rather than button keys: dir selects which of the stick's
 * four key fields setKey writes, saveKeyPref saves and getKeyDesc shows, and the pref is keyed
 * "KEY_" plus the direction name, for example "KEY_Forward", instead of the desc used by the base
 * class.
 */
using UnityEngine;


public class BtnCaptureKeyVirtualStick : BtnCaptureKey
{
	public enum STICK_DIR
	{
		Forward,
		Backward,
		Left,
		Right
	}

	public VirtualStick virtualStick;
	public STICK_DIR dir;

	
	protected override void loadKeyPref()
	{
		if (PlayerPrefs.HasKey("KEY_" + dir))
		{
			int iKey = PlayerPrefs.GetInt("KEY_" + dir);
			setKey((KeyCode)iKey);
		}
	}
	

	protected override void saveKeyPref()
	{
		string key = "KEY_" + dir;
		// Remains 0 if dir matches none of the four values, and that 0 is then saved.
		KeyCode code = 0;
		
		if (dir == STICK_DIR.Forward)
		{
			code = virtualStick.keyForward;
		}
		else if (dir == STICK_DIR.Backward)
		{
			code = virtualStick.keyBackward;
		}
		else if (dir == STICK_DIR.Left)
		{
			code = virtualStick.keyLeft;
		}
		else if (dir == STICK_DIR.Right)
		{
			code = virtualStick.keyRight;
		}
		
		PlayerPrefs.SetInt(key, (int)code);
	}
	
	
	public override void setKey(KeyCode key)
	{
		if (dir == STICK_DIR.Forward)
		{
			virtualStick.keyForward = key;
		}
		else if (dir == STICK_DIR.Backward)
		{
			virtualStick.keyBackward = key;
		}
		else if (dir == STICK_DIR.Left)
		{
			virtualStick.keyLeft = key;
		}
		else if (dir == STICK_DIR.Right)
		{
			virtualStick.keyRight = key;
		}
		myButton.setLabelText(getKeyDesc());
		
		saveKeyPref();
	}
	
	
	public override string getKeyDesc()
	{
		string keyName = string.Empty;
		
		if (dir == STICK_DIR.Forward)
		{
			keyName = virtualStick.keyForward.ToString();
		}
		else if (dir == STICK_DIR.Backward)
		{
			keyName = virtualStick.keyBackward.ToString();
		}
		else if (dir == STICK_DIR.Left)
		{
			keyName = virtualStick.keyLeft.ToString();
		}
		else if (dir == STICK_DIR.Right)
		{
			keyName = virtualStick.keyRight.ToString();
		}
		
		// Same 24-character padding as the base label, but using the direction name: "Left" plus
		// "A" is 5 characters, so 19 spaces.
		int len = dir.ToString().Length + keyName.Length;
		int padcount = 0;
		
		if (len < 24)
			padcount = 24 - len;
		
		string keyDesc = dir.ToString();
		for (int i = 0; i < padcount; i++)
		{
			keyDesc += " ";
		}
		
		keyDesc += keyName;
		
		return keyDesc;
	}
}
