/*
 * Lets the user spin objTarget about its own up axis by dragging with the left mouse button, after
 * switching its GameModel, if it has one, to kinematic at start.
 */
using UnityEngine;

public class AnimationTool : MonoBehaviour 
{
	public GameObject objTarget;
	public GameObject objPrimary;
	public GameObject objSecondary;
	
	protected bool showPrimary = true;
	protected bool showSecondary = true;
	
	private bool pan;	
	private Vector2 lastTouchPosMouse;
	private bool loopAnim;
	private string animName;
	
	void Start () {
		GameModel m = objTarget.GetComponent<GameModel>();
		if (m != null) {
			m.setKinematic(true);
		}
	}
	
	void Update () {
		// Update the pan action for mouse events
		if (pan == true) {
			Vector2 curTouchPosMouse = Input.mousePosition;
			Vector2 deltaTouchPos = curTouchPosMouse - lastTouchPosMouse;
			lastTouchPosMouse = Input.mousePosition;
			
			// The angle scales with pixels moved and frame time: a 10 pixel drag to the right in a
			// 0.02 s frame turns the target by 10 * 0.02 * -30 = -6 degrees.
			objTarget.transform.Rotate(Vector3.up, (deltaTouchPos.x * Time.deltaTime * -30));
		}

		// Press and release are checked after the pan step, so the press frame only records the
		// start point and rotation begins on the next frame.
		if (Input.GetMouseButtonDown(0)) {
			pan = true;
			lastTouchPosMouse = Input.mousePosition;
		}
		
		if (Input.GetMouseButtonUp(0)) {
			pan = false;
		}		
	}
}
