/*
 * Sizes a GUITexture as fractions of the screen and centres it at relPos.
 */
using UnityEngine;

public class GuiTextureRelative : MonoBehaviour {
	public Vector2 relPos;
	public float relHeight = 0.04f;
	public float relWidth = 0.6f;
	
	void Start(){
		updateDimensions();
	}
	
	public virtual void updateDimensions(){
		Rect r = guiTexture.pixelInset;
		r.height = Screen.height * relHeight;
		r.width = Screen.width * relWidth;
		r.x = -r.width * 0.5f;
		r.y = -r.height * 0.5f;
		
		// x is measured from screen centre, so relPos.x 0.5 gives 0. The centring values set just
		// above are replaced here.
		Vector2 v = new Vector2((relPos.x - 0.5f) * Screen.width, relPos.y * Screen.height);
		r.x = v.x - r.width * 0.5f;
		r.y = v.y - r.height * 0.5f;
		guiTexture.pixelInset = r;	
	}
}
