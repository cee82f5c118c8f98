/*
 * Sizes a GUITexture bar to currentProgress times its full width, clamped only from above. For
 * example, screen width 1000, relWidth 0.4 and progress 0.5 give a 200-pixel bar whose left edge
 * sits 200 pixels left of the bar's centre.
 */
using UnityEngine;

public class ProgressBarGuiTexture : GuiTextureRelative {
	
	public float currentProgress = 0;
	
	void OnEnable()
	{
		
	}
	
	public void setProgress(float f)
	{
		currentProgress = f;
		updateDimensions();
	}
	
	public override void updateDimensions()
	{
		Rect r = guiTexture.pixelInset;
		r.height = Screen.height*relHeight;
		
		float rw = Screen.width*relWidth;
		r.width = currentProgress*rw;
		if (r.width>rw) r.width= rw;
		
		Vector2 v = new Vector2((relPos.x-.5f)*Screen.width, relPos.y*Screen.height);
		
		r.x = v.x - rw*.5f;
		r.y = v.y - r.height*.5f;
		
		guiTexture.pixelInset = r;
	}
}
