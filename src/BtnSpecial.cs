/*
 * Caches its push button on wake; its event handler does nothing.
 */
using UnityEngine;

public class BtnSpecial : SimpleEventHandler
{
	protected SimplePushButton myButton;


	void Awake()
	{
		myButton = GetComponent<SimplePushButton>();	
	}
	

	public override void onEvent(SimpleGUIElement elem)
	{ 
	}
}
