using UnityEngine;

public class BtnApplyProfession : SimpleEventHandler
{
    // called when the event is triggered
    public override void onEvent(SimpleGUIElement elem)
    {

        // Looks up the profession chosen by the cycle control and applies its bonuses each press.
        ProfessionInfo p = ProfessionInfo.professions[ProfessionInfo.PROFESSIONS[CycleProfession.currentProfession]];

        p.applyBonuses();
    }
}
