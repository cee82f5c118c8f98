using UnityEngine;

//Adjust size of texture to maximize resolution while fitting in screen width. Time to do this from a scaled down version, like billboard.
//Seems to work as long as you don't use GUI.matrix, which modifies the pixelInset values.
public class DynamicGuiTexture : MonoBehaviour {
	public float screenFactor = 1.0f;//scale relative to screen width
	
	void Start(){
		// guiTexture is the GUITexture on this GameObject.
		configure(guiTexture, screenFactor);
	}
	
	//set pixelInset equal to original times a multiple based on scaling screenFactor of the original texture size.
	//Useful for textures created at small size so that they can be scaled up to a multiple that fits in one or more dimensions
	//of the screen.
	public static void configure(GUITexture tex, float fScale){
		Rect r = tex.pixelInset;
		int m = getTexSizeMultiplier(tex, fScale);
		r.width = m * r.width;
		r.height = m * r.height;
		// Centers the inset on the transform position; for example, width 512 gives x = -256.
		r.x = -r.width * 0.5f;
		r.y = -r.height * 0.5f;
		tex.pixelInset = r;
	}
	
	//determine the multiple of the texture width that leads us to be just greater than or equal to the desired screen percentage.
	protected static int getTexSizeMultiplier(GUITexture tex, float fScale){
		bool success = false;
		int c = 1;
		// Loops forever if the texture width is 0 and the target width is positive.
		while (!success){
			// Smallest whole multiple that reaches the target; for example, a 100 px texture,
			// Screen.width 1024 and fScale 0.5 need 512, so c = 6.
			if (c * tex.texture.width >= Screen.width * fScale){
				//we've found a successful multiple
				success = true;
			}
			else{
				c++;
			}
		}
		return c;
	}
}
