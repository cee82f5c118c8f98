/*
 * Scrolls the named texture's offset along U, V or both each frame; with neither flag set, the
 * material is left untouched.
 */
using UnityEngine;

public class MaterialAnimationCustom : MonoBehaviour
{
	public float scrollSpeed = 0.5F;
	public string texName = "_Detail";
	
	public bool u = false;
	public bool v = false;
	
	protected Vector2 vOffset = Vector2.zero;
	
	protected float offset;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// At the default speed of 0.5, the offset climbs from 0 to just under 1 and restarts every
		// 2 s.
		offset = (Time.time * scrollSpeed) % 1;
		
		if(u && v) {
			vOffset.x = offset;
			vOffset.y = offset;
			renderer.material.SetTextureOffset(texName, vOffset);			
		} else if(u) {
			vOffset.x = offset;
			vOffset.y = 0;
			renderer.material.SetTextureOffset(texName, vOffset);			
		} else if(v) {
			vOffset.x = 0;
			vOffset.y = offset;
			renderer.material.SetTextureOffset(texName, vOffset);			
		}
	}
}
