using UnityEngine;

// Button that steps through the professions, showing the one chosen.
public class CycleProfession : SimpleEventHandler
{
	public static int currentProfession = 0;
	
	public override void onEvent(SimpleGUIElement elem)
	{
		currentProfession = (currentProfession + 1) % ProfessionInfo.PROFESSIONS.Length;
		elem.setLabelText(ProfessionInfo.PROFESSIONS[currentProfession]);
	}
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		elem.setLabelText(ProfessionInfo.PROFESSIONS[currentProfession]);
	}
}
