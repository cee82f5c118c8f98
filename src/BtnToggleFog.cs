/*
 * Flips Unity's global fog setting on each press.
 */
using UnityEngine;


public class BtnToggleFog : SimpleEventHandler
{
	public override void onEvent(SimpleGUIElement elem)
	{
		RenderSettings.fog = !RenderSettings.fog;
	}
}
