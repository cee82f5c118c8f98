using UnityEngine;

// Camera LookAt for First Person Shooter using simple GUI.  
// 
// Camera must be in a child object of the object that it is looking at.
// This allows us to control it when the object it is looking at is turned by Unity physics.
//
// Player is created with a blank object without any renderers under it to be the target this elem
// controls.  Note we cannot use basic Unity GUI since we use the test touches, which 
// don't interact with basic Unity GUI.
//
// This also provides a simple example of a subclassed generic SimpleGUIElement.
[AddComponentMenu("SimpleGUI/FpsLook")]
public class FpsLook : SimpleGUIElement {
	
	public GameObject target;
	public bool invertY;
	
	public float turnSpeed = 20f;

	protected float screenYMin;
	protected float screenYMax;
	
	
	//Y values in percent.  0 means screen bottom, 1 mean screen top.
	//used to not allow touches at extremes bottom or top of screen.
	public float minRelY = 0.2f;
	public float maxRelY = 0.85f;
	
	//private vars
	protected Transform t;
	protected float angleUp;
	protected float angleY;
	protected float lastTurnSpeed;
	protected Vector2 targetAngles;
	protected Vector2 currentAngleUp;
	protected Quaternion qTarget;
	protected float yawDelta;
	
	
	//initialize this GUI element
	public override void init(){
		guiLayer = -1;//give this -1 gui layer, gives it precedence of all normal gui elements, but not above withheld msgs
		// Bounds are in pixels, taken once at init, so a later screen resize doesn't change them.
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		
		SimpleGUI.instance.addElement(this);//add this to the gui object.  This will have it traverse children, invoke init on the children, etc.
		
		//get target transform.
		t = target.transform;
		qTarget = t.rotation;
		angleY = t.eulerAngles.y;

	}
	
	//override playerControl when touch is moving so we can turn.
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId){
		
		// Horizontal drag yaws around world Y; its speed scales with frame time.
		if (Mathf.Abs(posDelta.x) > 0){
			//do turn around global Y axis
			yawDelta = posDelta.x * turnSpeed * Time.deltaTime;
			lastTurnSpeed = yawDelta;
			angleY += yawDelta;
	
		}
		
		if (Mathf.Abs(posDelta.y) > 0){
			if (MyGameMgr.optionInvertY){
				// Inverted mode flips the sign, so dragging up raises the view.
				angleUp -= -posDelta.y * Time.deltaTime * this.turnSpeed;
			}
			else{
				angleUp -= posDelta.y * Time.deltaTime * this.turnSpeed;
			}
		}
		
		// Pitch is clamped to between -30 and 50 degrees, so the view can't flip over.
		if (angleUp > 50){
			angleUp = 50;
		}
		else if (angleUp < -30){
			angleUp = -30;
		}
		
		qTarget = Quaternion.Euler(angleUp, angleY, 0);
		
		// Returning true tells the caller the touch was handled here.
		return(true);
	}
	
	void Update(){
		// Eases toward qTarget each frame; at a 60 fps frame time, 20 * 0.0167 ≈ 0.33 of the gap
		// per frame.
		t.rotation = Quaternion.Lerp(t.rotation,qTarget,20*Time.smoothDeltaTime);
	}
	
	//check if the position on the screen is in the bounds
	public override bool isInBounds(Vector2 pos, int fingerId){
		
		// Touches in the bottom 20% and top 15% of the screen (by default) are left to other
		// elements.
		if (pos.y < screenYMin){
			return(false);
		}
		else if (pos.y > screenYMax){
			return(false);
		}
		return (true);
	}
}
