using UnityEngine;

/// <summary> The tap button of the HUD and menus: a SimpleButton (release events; press events with sendActivateEvent). </summary>
[AddComponentMenu("SimpleGUI/SimplePushButton")]
public class SimplePushButton : SimpleButton
{
}
