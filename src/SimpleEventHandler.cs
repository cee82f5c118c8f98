using UnityEngine;

/// <summary>
/// Receives the events of the GUI elements it is attached to (on the element's object or on its
/// objHandler object).
/// </summary>
public class SimpleEventHandler : MonoBehaviour
{
	/// <summary> The element fired: pressed, released, changed, or a dialog reply. </summary>
	public virtual void onEvent(SimpleGUIElement elem)
	{
	}
	
	/// <summary> The element is being shown (handlers load saved values, labels, ...). </summary>
	public virtual void onShowElement(SimpleGUIElement elem)
	{
	}
}
