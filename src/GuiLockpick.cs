/*
 * Runs the lock-picking minigame: the player aims a pick around the lock's center and turns the
 * lock, and the pick either opens it or breaks. setKeyLock must run before the element is enabled,
 * because it picks a random sweet-spot direction and turn angle and computes the threshold that
 * aim has to reach. Each frame Update sends input to a mouse path or a touch path; touch positions
 * come from the process* callbacks through swipeTouchInfo. Both paths compare the aim with the
 * sweet spot, turn the lock, then either unlock, start the doPickBreak coroutine, or let the lock
 * spring back.
 */
using UnityEngine;
using System.Collections;

public class GuiLockpick : SimpleGUIElement
{
	public static GuiLockpick instance;
	
	public SimpleObject objLock;
	public SimpleObject objLockpick1;
	
	public AudioClip clipUnlock;
	public AudioClip clipLockpickBreak;
	public SimpleText txtTitle;
	
	public float minRelY = 0f;
	public float maxRelY = 1f;
	
	public float sensitivity = 30;
	public int Xlimit = 30;//set picks X axis turning limit
	
	protected float screenYMin;
	protected float screenYMax;
	
	protected static int SMOOTHING = 10;
	private float ymove = 0;
	private float xmove = 0;
			
	private int iteration = 0;
	public float xaggregate;
	private float yaggregate;
	
	/// <summary>
	/// Ring buffers of the last SMOOTHING touch deltas, filled by processActiveContinued and
	/// averaged there.
	/// </summary>
	protected float[] xDeltas = new float[SMOOTHING];
	protected float[] yDeltas = new float[SMOOTHING];
	
	protected Transform tCamMain;
	protected float tmp = 0;
	protected float tmp2 = 0;
	protected Ray ray = new Ray(Vector3.zero, Vector3.forward);
	/// <summary>
	/// One entry per finger id, indexed directly by the fingerId passed to the process* callbacks.
	/// </summary>
	protected SwipeTouchInfo[] swipeTouchInfo = new SwipeTouchInfo[InputHandler.MAX_TOUCHES];
	protected RaycastHit hitInfo;
	
	protected int touchCount = 0;
	protected KeyLock keyLock;
	
	protected Vector2 vUnlockDir = Vector2.zero;
	
	protected float timeShowGameGui;
	
	protected int activeFinger1 = -1;
	protected int activeFinger2 = -1;
	protected Vector2 scratchDiff1 = new Vector2(0,0);
	protected Vector2 scratchDiff2 = new Vector2(0,0);
	protected float scratchDistance1 = 0;
	protected float scratchDistance2 = 0;
	
	protected float turnSpeed = 0.25f;
	protected Vector2 lastPosTurn = new Vector2(0, 0);
	
	protected Vector2 center;
	protected Vector2 pickDir;
	/// <summary>
	/// Cosine threshold: the aim must point within acos(minDotUnlock) of vUnlockDir for the lock to
	/// open; calcMinDot overwrites this value.
	/// </summary>
	protected float minDotUnlock = 0.90f;
	protected float dot;
	
	/// <summary>
	/// Final z rotation the opened lock eases to, set to +35 or -35 in setKeyLock; its sign also
	/// picks which turning direction the spring-back pulls harder against.
	/// </summary>
	protected float unlockAngle = 45f;
	/// <summary>
	/// Cleared while a broken pick is dropping, and when none are left, which stops aiming and
	/// turning.
	/// </summary>
	protected bool lockPickReady = false;

	protected float timeLastSkillIncrease;
	
	protected Vector2 lastMousePos = Vector2.zero;
	protected Vector2 mouseDelta;
	protected Vector2 mousePos;

	void Awake()
	{
		// Fills every touch slot up front so the callbacks can index swipeTouchInfo without null
		// checks.
		instance = this;
		for (int i = 0; i < InputHandler.MAX_TOUCHES; i++)
		{
			swipeTouchInfo[i] = new SwipeTouchInfo();
		}
	}

	public override void init()
	{
		// Touch bounds in pixels for isInBounds, e.g. minRelY 0.2 and maxRelY 0.8 on a 1080-pixel
		// screen give 216 to 864.
		screenYMin = minRelY * Screen.height;
		screenYMax = maxRelY * Screen.height;
		
		SimpleGUI.instance.addElement(this, true);
		tCamMain = Camera.main.transform;
		
		// Screen center in pixels; aiming and turning are both measured relative to this point.
		center = new Vector2(Screen.width * .5f, Screen.height * .5f);
		
		myCam = SimpleGUI.instance.getCamera();
	}
	
	public void resetInputDeltas()
	{
		// Fresh arrays are all zero, so a new touch's average builds up from zero instead of
		// carrying the last drag's motion.
		xDeltas = new float[SMOOTHING];
		yDeltas = new float[SMOOTHING];
	}
	
	public void resetSwipeTouches()
	{
		for(int i = 0; i < InputHandler.MAX_TOUCHES; i++)
		{
			swipeTouchInfo[i].isActivated = false;
		}		
	}

	public void resetSwipeTouchPositions()
	{
		for(int i = 0; i < InputHandler.MAX_TOUCHES; i++)
		{
			swipeTouchInfo[i].posActivateStart = swipeTouchInfo[i].posCurrent;
		}		
	}
	
	/// <summary>
	/// Resets lock rotation and pick position, then randomizes the puzzle, so each call starts a
	/// new attempt on the given lock.
	/// </summary>
	public void setKeyLock(KeyLock keyLock)
	{
		this.keyLock = keyLock;
		
		objLock.transform.rotation = Quaternion.identity;
		objLockpick1.myObject.transform.localPosition = Vector3.zero;
		
		if(Random.Range(0, 100) < 50)
		{
			unlockAngle = -35f;
		}
		else 
		{
			unlockAngle = 35;
		}
		
		// insideUnitCircle can return the zero vector, which cannot be normalized into a
		// direction, so a fixed right direction is used then.
		vUnlockDir = Random.insideUnitCircle;
		if(vUnlockDir == Vector2.zero) vUnlockDir = Vector2.right;
		else vUnlockDir.Normalize();
		
		calcMinDot();
		
		txtTitle.setText("Pick Lock (" + keyLock.lockLevel.ToString() + ")");
		
		lockPickReady = true;
		
		// Seeds the previous mouse position so the first frame's mouseDelta is not a jump from an
		// old position.
		lastMousePos = Input.mousePosition;
	}
	
	/// <summary>
	/// Threshold = 0.5 - lock-pick skill share + 0.1 per lock level - stealth share, clamped to
	/// 0..1. For example, both shares at 0.2 with a lock level whose integer value is 2 give 0.5 -
	/// 0.2 + 0.2 - 0.2 = 0.3, so the aim must fall within about 72.5 degrees of the sweet spot.
	/// </summary>
	protected void calcMinDot()
	{
		minDotUnlock = .50f;
		minDotUnlock -= GameActorPlayer.instance.attMgr.getAttributeValueAsPercent(Attribute.AttributeId.PICK_LOCK);
		minDotUnlock += (int)keyLock.lockLevel*.10f;
		minDotUnlock -= GameActorPlayer.instance.attMgr.getAttributeValueAsPercent(Attribute.AttributeId.STEALTH_ACTION);
		minDotUnlock = Mathf.Clamp(minDotUnlock, 0f, 1f);
	}
	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		swipeTouchInfo[fingerId].posActivateStart = pos;
		swipeTouchInfo[fingerId].isActivated = true;
		resetInputDeltas();
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		touchCount++;//debug keep track of how many times this function is called
		
		swipeTouchInfo[fingerId].posCurrent = pos;
		swipeTouchInfo[fingerId].posDelta = posDelta;
		
		// iteration % SMOOTHING wraps the write index, overwriting the oldest of the ten samples.
		yDeltas[iteration%SMOOTHING] = posDelta.y;
		xDeltas[iteration%SMOOTHING] = posDelta.x;
		iteration++;
		
		
		xaggregate = 0;
		foreach(float x in xDeltas)
		{
			xaggregate+=x;
		}
		// Average times sensitivity, made frame-rate independent below; ten deltas of 2 give 20 /
		// 10 * 30 = 60 units per second.
		xaggregate = xaggregate / SMOOTHING * sensitivity;
		xaggregate *= Time.deltaTime;
		
		yaggregate = 0;
		foreach(float y in yDeltas)
		{
			yaggregate+=y;
		}
		yaggregate = yaggregate / SMOOTHING * sensitivity;
		yaggregate *= Time.deltaTime;
	

		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		swipeTouchInfo[fingerId].posCurrent = pos;
		swipeTouchInfo[fingerId].isActivated = false;
		return true;
	}
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		swipeTouchInfo[fingerId].posCurrent = pos;
		swipeTouchInfo[fingerId].isActivated = false;
		return false;
	}
	
	public override bool processSingleTap(Vector2 pos, int fingerId)
	{
		return false;
	}
	
	public override bool processDoubleTap(Vector2 pos, int fingerId)
	{
		return true;
	}
	
	protected void Update()
	{
		// keyLock is dereferenced below, so setKeyLock must have run before this element is
		// enabled.
		if(!isEnabled) return;
		
		if(keyLock.isLocked())
		{
			updateLockpicking();
		}
		else
		{
			// Once opened, the lock eases toward unlockAngle instead of running the picking logic.
			objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.Euler(0, 0, this.unlockAngle), 2f * Time.deltaTime);
			
			if(Time.time > timeShowGameGui)
			{
				SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
				// Pushes the deadline far ahead so switching back to the game GUI happens once per
				// unlock.
				timeShowGameGui = Time.time + (9999f);
			}
		}
		
		touchCount = 0;
	}
	
	protected bool verifyHasLockpick()
	{
		ItemInstance itemInstance = GameActorPlayer.instance.inventory.findItembyId("Lockpick");
		
		if(itemInstance != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}	
	
	/// <summary>
	/// The global input mode picks between mouse/keyboard and touch handling; both paths share the
	/// same unlock, break and spring-back rules.
	/// </summary>
	protected void updateLockpicking()
	{
		if(InputHandler.inputMode == InputHandler.InputMode.MOUSE_AND_KEY)
		{
			updateLockpickingMouseAndKey();
			return;
		}
		else
		{
			updateLockpickingTouch();
			return;
		}
	}
	
	protected void updateLockpickingMouseAndKey()
	{
		// The finger scan below is repeated here, but this path reads only the mouse.
		activeFinger1 = -1;
		activeFinger2 = -1;
		
		if(lockPickReady)
		{
			for(int i = 0; i < InputHandler.MAX_TOUCHES; i++)//find which fingers are on the screen
			{
				if(swipeTouchInfo[i].isActivated == true)
				{
					if(activeFinger1 < 0) activeFinger1 = i;//find the first one that is activated
					else if(activeFinger2 < 0) activeFinger2 = i;//find the second one that is activated
				}
			}
		}
		
		dot = 0;
		mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		mouseDelta = mousePos-lastMousePos;
		lastMousePos = mousePos;
		
		// With the button up the pick follows the mouse and pickDir updates; while it is held,
		// pickDir stays frozen and mouse motion turns the lock instead.
		if(Input.GetMouseButton(0) == false)
		{
			// rotate lockpick to mouse dir
			Vector3 pt = getWorldPos(mousePos) + objLock.transform.position;
		
			Vector3 lockCenter = objLock.transform.position;
			Vector3 dir = pt-lockCenter;
		
			objLockpick1.myObject.transform.LookAt(dir);
						
			pickDir = (mousePos - center);
		}
		
		dot = Vector2.Dot(pickDir.normalized, vUnlockDir.normalized);
	
		if(mouseDelta != Vector2.zero)
		{
			if(!objLockpick1.audio.isPlaying)
			{
				// Maps dot from -1..1 to volume 0..1, so the pick sounds louder as it nears the
				// sweet spot.
				objLockpick1.audio.volume = .5f * (dot + 1);
				objLockpick1.audio.Play();
			}
		}
		
		if(lockPickReady && Input.GetMouseButton(0))
		{
			    Vector2 posDelta = mouseDelta;
	
			    float rotAmt = 0;
			    // Matches the drag to a turn around the center: on the right half upward motion
			    // turns one way, on the bottom half rightward motion turns the same way, so a
			    // circular drag in one direction keeps adding up.
			    if(mousePos.x > center.x)
				{
					rotAmt += posDelta.y * turnSpeed * Time.deltaTime;
				}
				else
				{
					rotAmt -= posDelta.y * turnSpeed * Time.deltaTime;
				}
				
				if(mousePos.y < center.y)
				{
					rotAmt += posDelta.x * turnSpeed * Time.deltaTime;
				}
				else
				{
					rotAmt -= posDelta.x * turnSpeed * Time.deltaTime;
				}

				if(Mathf.Abs(rotAmt) > 0)
				{
					if(!objLock.audio.isPlaying)
					{
						objLock.audio.Play();
					}
					objLock.transform.RotateAround(Vector3.forward, rotAmt);
				}
				
				// The unlock check only needs dot at or above the threshold, so a well-aimed pick
				// opens on the first held frame.
				if(checkUnlock())
				{
					// Skill reward grows with the lock's level; after that the lock level becomes
					// Unlocked, which sends Update to its opened branch.
					GameActorPlayer.instance.onSkillSuccess(Attribute.AttributeId.PICK_LOCK, GameActorPlayer.instance.level + (int)keyLock.lockLevel);
					keyLock.lockLevel = KeyLock.LockLevel.Unlocked;
					
					audio.clip = clipUnlock;
					audio.Play ();
					
					if(MyGameMgr.getInstance().isCrimeWitnessed())
					{
						GameActorPlayer.instance.modifyReputation(-100);
					}
					// Gives the unlock sound and rotation one second before the game GUI replaces
					// this screen.
					timeShowGameGui = Time.time + 1f;
				}
				else if(checkLockpickBreak())
				{
					// Cleared before the coroutine starts so no more turning or a second break can
					// happen while the pick drops.
					lockPickReady = false;
					
					if(objLockpick1.audio.isPlaying) objLockpick1.audio.Stop();
					
					if(Time.time - timeLastSkillIncrease > 5f)//limit skill improvement chances to one per 5 seconds
					{
						GameActorPlayer.instance.onSkillSuccess(Attribute.AttributeId.PICK_LOCK, GameActorPlayer.instance.level);
						timeLastSkillIncrease = Time.time;
						
						//re-calc the key unlock chance
						calcMinDot();
					}
					
					StartCoroutine(doPickBreak());
				}
		
			}
			
			// Spring-back: pulls the lock toward its rest rotation by a random fraction from 0.1
			// to |threshold - dot|, clamped to 0.1..1. With a threshold of 0.3, a dot of -0.5
			// pulls up to 0.8 per frame, while a dot of 0.25 gives exactly 0.1.
			if(keyLock.isLocked())
			{
				float slurpMod = Mathf.Abs(minDotUnlock - dot);
				slurpMod = Mathf.Clamp(slurpMod, 0.1f, 1f);
			
				objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(0.1f, slurpMod));
				
				// Turning against the sign of unlockAngle gets an extra pull back toward rest.
				if(unlockAngle > 0 && getCurrentAngle() < 0)//if we're close to the new pos, then snap it back
				{
					objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(0.1f, 1f));
				}
				else if(unlockAngle < 0 && getCurrentAngle() > 0)//if we're close to the new pos, then snap it back
				{
					objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(0.1f,1f));
				}
			}
	}
	
	/// <summary>
	/// Touch version: the first active finger aims the pick and the second finger's drag turns the
	/// lock, with the same unlock, break and spring-back rules as the mouse path.
	/// </summary>
	protected void updateLockpickingTouch()
	{
		activeFinger1 = -1;
		activeFinger2 = -1;
		
		if(lockPickReady)
		{
			for(int i = 0; i < InputHandler.MAX_TOUCHES; i++)//find which fingers are on the screen
			{
				if(swipeTouchInfo[i].isActivated == true)
				{
					if(activeFinger1 < 0) activeFinger1 = i;//find the first one that is activated
					else if(activeFinger2 < 0) activeFinger2 = i;//find the second one that is activated
				}
			}
		}
		
		dot = 0;
		if(activeFinger1 > -1)
		{
			// In the editor, aiming pauses while a second finger is down.
			if(Application.isEditor && activeFinger2 > -1)
			{
				// do nothing
			}
			else
			{
				// rotate lockpick to mouse dir
				Vector3 pt = getWorldPos(swipeTouchInfo[activeFinger1].posCurrent) + objLock.transform.position;
			
				Vector3 lockCenter = objLock.transform.position;
				Vector3 dir = pt-lockCenter;
			
				objLockpick1.myObject.transform.LookAt(dir);
				
				pickDir = (swipeTouchInfo[activeFinger1].posCurrent - center);
			}
			
			if(objLockpick1.audio.isPlaying == false)
			{
				objLockpick1.audio.Play();
			}
			
			// dot stays 0 when no finger is active, and the spring-back below uses that value.
			dot = Vector2.Dot(pickDir.normalized, vUnlockDir.normalized);
			
			if(activeFinger2 > -1)
			{
			    // Per-callback delta stored by processActiveContinued, not the smoothed
			    // aggregates.
			    Vector2 posDelta = swipeTouchInfo[activeFinger2].posDelta;
	
			    float rotAmt = 0;
			    if(swipeTouchInfo[activeFinger2].posCurrent.x > center.x)
				{
					rotAmt += posDelta.y * turnSpeed * Time.deltaTime;
				}
				else
				{
					rotAmt -= posDelta.y * turnSpeed * Time.deltaTime;
				}
				
				if(swipeTouchInfo[activeFinger2].posCurrent.y < center.y)
				{
					rotAmt += posDelta.x * turnSpeed * Time.deltaTime;
				}
				else
				{
					rotAmt -= posDelta.x * turnSpeed * Time.deltaTime;
				}

				if(Mathf.Abs(rotAmt) > 0)
				{
					if(!objLock.audio.isPlaying)
					{
						objLock.audio.Play();
					}
					objLock.transform.RotateAround(Vector3.forward, rotAmt);
				}
				
				if(checkUnlock())
				{
					GameActorPlayer.instance.onSkillSuccess(Attribute.AttributeId.PICK_LOCK, GameActorPlayer.instance.level + (int)keyLock.lockLevel);
					keyLock.lockLevel = KeyLock.LockLevel.Unlocked;
					
					audio.clip = clipUnlock;
					audio.Play ();
					
					if(MyGameMgr.getInstance().isCrimeWitnessed())
					{
						GameActorPlayer.instance.modifyReputation(-100);
					}
					
					timeShowGameGui = Time.time + 1f;
					
				}
				else if(checkLockpickBreak())
				{
					lockPickReady = false;
					
					if(objLockpick1.audio.isPlaying) objLockpick1.audio.Stop();
					
					if(Time.time - timeLastSkillIncrease > 5f)//limit skill improvement chances to one per 5 seconds
					{
						GameActorPlayer.instance.onSkillSuccess(Attribute.AttributeId.PICK_LOCK, GameActorPlayer.instance.level);
						timeLastSkillIncrease = Time.time;
						
						//re-calc the key unlock chance
						calcMinDot();
					}

					StartCoroutine(doPickBreak());
				}
		
			}
		}
		
		
		
		if(keyLock.isLocked())
			{
				float slurpMod = Mathf.Abs(minDotUnlock - dot);
				slurpMod = Mathf.Clamp(slurpMod, 0.1f, 1f);
			
				objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(0.1f, slurpMod));
				
				if(unlockAngle > 0 && getCurrentAngle() < 0)//if we're close to the new pos, then snap it back
				{
					objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(0.1f, 1f));
				}
				else if(unlockAngle < 0 && getCurrentAngle() > 0)//if we're close to the new pos, then snap it back
				{
					objLock.transform.rotation = Quaternion.Slerp(objLock.transform.rotation, Quaternion.identity, Random.Range(0.1f,1f));
				}
			}
	}
	
	/// <summary>
	/// Converts Unity's 0..360 euler z into -180..180, e.g. 350 becomes -10.
	/// </summary>
	protected float getCurrentAngle()
	{
		float cuAngle = objLock.transform.eulerAngles.z;
		if(cuAngle > 180)
		{
			cuAngle -= 360;
		}
		
		return cuAngle;
	}
	
	protected bool checkUnlock()
	{
		if(dot >= minDotUnlock)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Breaks only when the aim misses the threshold and the lock has been turned more than 15
	/// degrees either way; the angle is wrapped the same way as in getCurrentAngle.
	/// </summary>
	protected bool checkLockpickBreak()
	{
		if(dot < minDotUnlock)
		{
			float cuAngle = objLock.transform.eulerAngles.z;
			if(cuAngle > 180)
			{
				cuAngle -= 360;
			}
		
			if(Mathf.Abs(cuAngle) > 15)
			{
				print("break angle: " + cuAngle + " > 15");
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the point where the GUI camera's ray through the screen position starts at the near
	/// clip plane; callers add the lock position and make the pick look at it.
	/// </summary>
	protected Vector3 getWorldPos(Vector2 touchPos)
	{
		ray = myCam.ScreenPointToRay(new Vector3(touchPos.x, touchPos.y, myCam.nearClipPlane));
		return ray.origin;
	}
	
	protected IEnumerator doPickBreak()
	{
		print("Lockpick broke");
		
		audio.clip = clipLockpickBreak;
		audio.Play ();
		
		Vector3 dropPosLocal = new Vector3(0, -10, 0);
		float timeElapsed = 0;
		bool done = false;
		float t = 0;
		// Over one second the pick lerps toward 10 units below its rest spot; t grows as the lerp
		// starts from the current position each frame, so the drop speeds up.
		while(done == false)
		{
			timeElapsed += Time.deltaTime;
			t = timeElapsed / 1f;
			if(t >= 1)
			{
				t = 1;
				done = true;
			}
			
			objLockpick1.myObject.transform.localPosition = Vector3.Lerp(objLockpick1.myObject.transform.localPosition, dropPosLocal, t);
			yield return null;
		}
		
		// Uses up one lockpick after the animation; with none left the minigame closes and a
		// message is shown, otherwise the pick is reset and picking resumes.
		ItemInstance itemBroke = GameActorPlayer.instance.inventory.findItembyId("Lockpick");
		if(itemBroke != null)
		{
			GameActorPlayer.instance.inventory.consumeItemInstance(itemBroke);
		}
		
		if(verifyHasLockpick() == false)
		{
			lockPickReady = false;
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			MyGameMgr.getInstance().showMessage("You need a lockpick.");
		}
		else
		{
			objLockpick1.myObject.transform.localPosition = Vector3.zero;
			lockPickReady = true;
		}
	}
	
	
	/// <summary>
	/// Only the vertical band from init counts; x is not checked.
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if(pos.y < screenYMin) return false;
		if(pos.y > screenYMax) return false;
		
		return true;
	}
}
