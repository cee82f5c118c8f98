using UnityEngine;

//
// Generic GUI State Effect for SimpleGUI
//
[AddComponentMenu("SimpleGUI/GUIEffect")]
public class GUIEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Base effect does nothing; subclasses override it to act on the element.
	/// </summary>
	public virtual void execute(SimpleGUIElement elem){
		
	}
}
