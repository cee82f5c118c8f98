/*
 * Ping-pongs the main texture offset along U, V or both every frame; when neither flag is set, the
 * material is left untouched.
 */
using UnityEngine;

public class MaterialAnimation3 : MonoBehaviour
{
	public float scrollSpeed = 0.5F;
	public float maxOffset = 0.1f;
	
	public bool u = false;
	public bool v = false;
	
	protected Vector2 vOffset = Vector2.zero;
	
	protected float offset;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// PingPong sweeps from 0 to maxOffset and back; with the defaults, one half cycle takes
		// 0.2 s.
		offset = Mathf.PingPong(Time.time * scrollSpeed, maxOffset);
		
		if(u && v) {
			vOffset.x = offset;
			vOffset.y = offset;
			renderer.material.SetTextureOffset("_MainTex", vOffset);			
		} else if(u) {
			vOffset.x = offset;
			vOffset.y = 0;
			renderer.material.SetTextureOffset("_MainTex", vOffset);			
		} else if(v) {
			vOffset.x = 0;
			vOffset.y = offset;
			renderer.material.SetTextureOffset("_MainTex", vOffset);			
		}
	}
}
