/*
 * Event handler whose onEvent body is empty, so events are ignored.
 */
using UnityEngine;


public class BtnCM : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		
	}
}
