/*
 * Rebinds the key shared by a set of buttons: a press opens the capture key panel with this
 * handler, setKey writes a key to every mapped button, refreshes the label and saves it under
 * "KEY_" plus desc, and Awake restores any saved key through setKey.
 */
using UnityEngine;


public class BtnCaptureKey : SimpleEventHandler
{
	public string desc;
	public SimpleButton[] btnKeyMap;
	
	protected SimplePushButton myButton;
	
	
	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();
		loadKeyPref();
	}
	
	
	protected virtual void loadKeyPref()
	{
		if (PlayerPrefs.HasKey("KEY_" + desc))
		{
			int iKey = PlayerPrefs.GetInt("KEY_" + desc);
			setKey((KeyCode)iKey);
		}
	}
	
	
	protected virtual void saveKeyPref()
	{
		PlayerPrefs.SetInt("KEY_" + desc, (int)btnKeyMap[0].inputKey);
	}
	
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		myButton.setLabelText(getKeyDesc());
	}


	public override void onEvent(SimpleGUIElement elem)
	{
		CaptureKeyPanel.instance.showCaptureKeyPanel(this);
	}
	
	
	public virtual void setKey(KeyCode key)
	{
		for (int i = 0; i < btnKeyMap.Length; i++)
		{
			btnKeyMap[i].inputKey = key;
		}
		
		myButton.setLabelText(getKeyDesc());
		
		saveKeyPref();
	}
	
	
	public virtual string getKeyDesc()
	{
		// Pads so the name and key fill 24 characters: "Jump" and "Space" give 15 spaces; a total
		// of 24 or more gets none.
		int len = desc.Length + btnKeyMap[0].inputKey.ToString().Length;
		int padcount = 0;
		
		if (len < 24)
			padcount = 24 - len;
		
		string keyDesc = desc;
		for (int i = 0; i < padcount; i++)
		{
			keyDesc += " ";
		}
		
		keyDesc += btnKeyMap[0].inputKey.ToString();
		
		return keyDesc;
	}
	
	
}
