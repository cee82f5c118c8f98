/*
 * Drives an NPC through a set of named behaviour states, each run as a Unity coroutine on this
 * component. initStateRoutines fills a dictionary from state ids to state objects whose name
 * strings match the coroutine methods below; a state finishes by calling readyState, which only
 * records a request. On the next onUpdate, processStates stops running coroutines, calls onLeave
 * on the old state, picks the next id (the requested one, or getNextState when none was named,
 * with a dead actor forced into DEAD), stamps its entry time, calls onEnter and starts the
 * coroutine by name. Coroutines move the actor by setting actorController.seekPos and the actor's
 * move state, and share the timeout, target and scratch fields below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorStateMgr : GameBehaviour {

	/// <summary>
	/// Fractional spread passed to GameUtil.getRandomVariance for the defend duration.
	/// </summary>
	public static float DEFAULT_VARIANCE = 0.25f;
	/// <summary>
	/// State returned by getNextState whenever a finished state did not name a successor.
	/// </summary>
	public ActorState.StateId defaultStateId = ActorState.StateId.ROAM;
	/// <summary>
	/// Current combat target; melee, defend, retreat and flee states read it, and
	/// preferredAttackRange depends on whether it is set.
	/// </summary>
	public GameActor targetEnemy = null;
	/// <summary>
	/// Non-combat target used by approach, greet and lead; greet and lead overwrite it with the
	/// player.
	/// </summary>
	public GameActor targetOther = null;
	/// <summary>
	/// Multiplied by Time.deltaTime to give the Slerp fraction in faceTarget and seekAngleY, so
	/// turning slows as the remaining angle shrinks.
	/// </summary>
	public float turnRateMultiplier = 10f;
	/// <summary>
	/// Radius of the disc around homePos that roam picks points from; 0 or less skips moving and
	/// roam only waits.
	/// </summary>
	public float roamRange = 0.0f;
	/// <summary>
	/// Inspector-set single-value data, applied to matching states by initBasicStateData.
	/// </summary>
	public BasicStateData[] basicStateData;
	/// <summary>
	/// Applied after basicStateData, so an entry here replaces basic data for the same state id.
	/// </summary>
	public System.Collections.Generic.List<CustomStateData> listCustomStateData = new List<CustomStateData>();
	public LayerList effectLayerList = new LayerList();

	protected GameActor m_actor	= null;
	protected ActorController actorController = null;
	/// <summary>
	/// Starts as GUARD so the first transition in onGameInit calls onLeave on GUARD before entering
	/// the readied state.
	/// </summary>
	protected ActorState.StateId currentStateId = ActorState.StateId.GUARD;
	protected CharacterController cc = null;

	/// <summary>
	/// Filled once by initStateRoutines; Dictionary.Add throws on a repeated key, so that method
	/// must not run twice on one instance.
	/// </summary>
	protected Dictionary<ActorState.StateId, ActorState> dictStateRoutine = new Dictionary<ActorState.StateId, ActorState>();
	/// <summary>
	/// Pending-transition flag set by readyState and consumed by processStates; together with
	/// nextStateId it is the only handoff between a finishing coroutine and the next state.
	/// </summary>
	protected bool readyNextState = false;
	/// <summary>
	/// NONE here means let getNextState choose.
	/// </summary>
	protected ActorState.StateId nextStateId = ActorState.StateId.NONE;

	protected StateWeightInfoMgr meleeStateWeightInfoMgr = null;

	/// <summary>
	/// Spawn position captured at InitLevel.THREE; roam offsets are measured from here rather than
	/// from the current position.
	/// </summary>
	protected Vector3 homePos = Vector3.zero;
	/// <summary>
	/// Absolute Time.time deadline read by isTimeout and written by setTimeout, clearTimeout and
	/// forceTimeout; coroutines share it, so only one timed wait can be in use at a time.
	/// </summary>
	protected float timeout = 0f;
	/// <summary>
	/// Reused vector buffers that avoid per-frame allocations in the direction and capsule helpers.
	/// </summary>
	protected Vector3 vScratch = Vector3.zero;
	protected StateWeightInfo selectedStateWeightInfo = null;
	protected Vector3 p1 = Vector3.zero;
	protected Vector3 p2 = Vector3.zero;
	/// <summary>
	/// Created lazily by isValidRoamPos and reused for every navmesh query.
	/// </summary>
	protected NavMeshPath path = null;
	Vector2 offsetCircle = Vector2.zero;
	protected RaycastHit hitInfo = new RaycastHit();
	/// <summary>
	/// Shared by roam and patrol to limit isEnemyNearby checks to once per second while moving.
	/// </summary>
	protected float timeLastEnemyCheck = 0;
	protected float scratchDist = 0;

	/// <summary>
	/// Registers every state this component can run, keyed by id, then fills unset defaults and
	/// applies inspector data. Each name string must match a coroutine method here because
	/// processStates starts the coroutine by name. Derived classes override this to add or replace
	/// states. PATROL is registered with an ActorStateRoam object under the name patrol, so it runs
	/// the patrol coroutine.
	/// </summary>
	protected virtual void initStateRoutines()
	{
		//states, should be initialized by derived class
		dictStateRoutine.Add(ActorState.StateId.GUARD, new ActorState("guard"));
		dictStateRoutine.Add(ActorState.StateId.ROAM, new ActorStateRoam("roam"));
		dictStateRoutine.Add(ActorState.StateId.PATROL, new ActorStateRoam("patrol"));
		dictStateRoutine.Add(ActorState.StateId.APPROACH, new ActorState("approach"));
		dictStateRoutine.Add(ActorState.StateId.WORK, new ActorStateWork("work"));
		dictStateRoutine.Add(ActorState.StateId.WAIT, new ActorState("wait"));
		dictStateRoutine.Add(ActorState.StateId.LEAD, new ActorState("lead"));
		dictStateRoutine.Add(ActorState.StateId.JOURNEY, new ActorState("journey"));
		dictStateRoutine.Add(ActorState.StateId.FOLLOW, new ActorState("follow"));

		dictStateRoutine.Add(ActorState.StateId.TAUNT, new ActorState("taunt"));
		dictStateRoutine.Add(ActorState.StateId.CLOSE_MELEE, new ActorState("closeMelee"));
		dictStateRoutine.Add(ActorState.StateId.LUNGE, new ActorState("lunge"));
		dictStateRoutine.Add(ActorState.StateId.FLURRY, new ActorState("flurry"));
		dictStateRoutine.Add(ActorState.StateId.READY_MELEE, new ActorState("readyMelee"));
		dictStateRoutine.Add(ActorState.StateId.READY_RANGED, new ActorState("readyRanged"));
		dictStateRoutine.Add(ActorState.StateId.DEFEND, new ActorState("defend"));
		dictStateRoutine.Add(ActorState.StateId.CIRCLE_LEFT, new ActorState("circleLeft"));
		dictStateRoutine.Add(ActorState.StateId.CIRCLE_RIGHT, new ActorState("circleRight"));
		dictStateRoutine.Add(ActorState.StateId.RETREAT, new ActorState("retreat"));
		dictStateRoutine.Add(ActorState.StateId.FLEE, new ActorState("flee"));
		
		dictStateRoutine.Add(ActorState.StateId.DEAD, new ActorState("dead"));
		dictStateRoutine.Add(ActorState.StateId.DEAD_REMOVE, new ActorState("deadRemove"));

		dictStateRoutine.Add(ActorState.StateId.GREET, new ActorState("greet"));
		dictStateRoutine.Add(ActorState.StateId.TALK, new ActorState("talk"));
		dictStateRoutine.Add(ActorState.StateId.FORAGE, new ActorState("forage"));

		dictStateRoutine.Add(ActorState.StateId.FREEZE, new ActorStateFreeze("freeze"));

		//set a default if it hasn't been set in inspector
		if (defaultStateId == ActorState.StateId.NONE) {
			defaultStateId = ActorState.StateId.GUARD;
		}

		//this just assigns any basic data we've set up in the component
		initBasicStateData();
	}

	void Awake()
	{
		// Gathers sibling components; asNpc is dereferenced directly, so this component expects
		// its GameActor to be an NPC.
		m_actor = GetComponent<GameActor>();
		actorController = GetComponent<ActorController>();
		cc = GetComponent<CharacterController>();
		meleeStateWeightInfoMgr = m_actor.asNpc().meleeStateWeightInfoMgr;
		GameMgr.registerGameBehaviour(this, 0.25f);
	}

	void OnEnable()
	{
		// Queues a transition without naming a state, so the next processStates run asks
		// getNextState.
		readyState();
	}

	/// <summary>
	/// Pushes inspector data into the registered states; basic entries first, then custom entries,
	/// so for a repeated id the custom data is what remains stored.
	/// </summary>
	protected void initBasicStateData()
	{
		//setup the basic, standard 1-data param for simple states
		for (int i = 0; i < basicStateData.Length; i++) {
			setStateData(basicStateData[i].id, basicStateData[i].dataSimple);
		}

		//can also have a custom list of state data
		foreach(CustomStateData csd in listCustomStateData)
		{
			setStateData(csd.id, csd.data);
		}
	}

	/// <summary>
	/// Only InitLevel.THREE does anything: it registers the states, makes the current position both
	/// the movement target and homePos, so the actor does not walk off, and queues a restart of
	/// currentStateId.
	/// </summary>
	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE) {
			initStateRoutines();
			actorController.seekPos = m_actor.myTransform.position;
			homePos = m_actor.myTransform.position;
			readyState(currentStateId);
		}
	}
	
	/// <summary>
	/// Silently does nothing for an id that has no registered state.
	/// </summary>
	public void setStateData(ActorState.StateId stateId, ActorStateData data)
	{
		if (dictStateRoutine.ContainsKey(stateId)) {
			dictStateRoutine[stateId].setStateData(data);
		}
	}
	
	/// <summary>
	/// Returns null for an unregistered id as well as for a registered state with no data.
	/// </summary>
	public ActorStateData getStateData(ActorState.StateId stateId)
	{
		if (dictStateRoutine.ContainsKey(stateId)) {
			return dictStateRoutine[stateId].getStateData();
		}
		return null;
	}

	/// <summary>
	/// Returns the state's data as ActorStateDataSimple, replacing missing data or data of another
	/// type with a fresh instance. For an unregistered id setStateData stores nothing, so the
	/// returned object is not kept anywhere.
	/// </summary>
	public ActorStateDataSimple getStateDataSimple(ActorState.StateId stateId, bool create)
	{
		ActorStateData currStateData = getStateData(stateId);
		if (currStateData == null) {
			currStateData = new ActorStateDataSimple();
			setStateData(stateId, currStateData);
			return (ActorStateDataSimple)currStateData;
		}
		if ((currStateData as ActorStateDataSimple) == null) {
			currStateData = new ActorStateDataSimple();
			setStateData(stateId, currStateData);
			return (ActorStateDataSimple)currStateData;
		}
		return (ActorStateDataSimple)currStateData;
	}

	public GameActor getActor()
	{
		return m_actor;
	}
	
	public void playAttackSound()
	{
		// Plays the attack clip from the combat sound pool selected by this actor's model.
		SoundPoolMgr.instance.getSoundPoolCombatSource(m_actor.getGameModel().combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.ATTACK);
	}

	public void setCurrentStateId(ActorState.StateId stateId)
	{
		currentStateId = stateId;
	}

	public ActorState.StateId getCurrentStateId()
	{
		return currentStateId;
	}

	public ActorController getActorController()
	{
		return actorController;
	}

	public virtual void onHit(GameActor actorSource, int damage)
	{
	}

	public virtual void attackGameActor(GameActor actor)
	{
	}

	/// <summary>
	/// Distance from the target at which melee states stop advancing. With a target it is
	/// maxAttackRange minus 1 plus the target's capsule radius: maxAttackRange 2 and radius 0.5
	/// give 1.5. Without a target it is maxAttackRange minus 0.5, which is also 1.5 for a range of
	/// 2.
	/// </summary>
	protected float preferredAttackRange
	{
		get {
			if (targetEnemy != null) {
				//for melee, the preferred attack range is adjusted for the radius of the enemy 
				return m_actor.maxAttackRange - 1.0f + targetEnemy.getCharacterController().radius;
			}
			else {
				//adjust for length of the weapon
				return m_actor.maxAttackRange - 0.5f;
			}
		}
		set {
		}
	}

	/// <summary>
	/// Arrival test for movement toward an enemy: true when the controller reports reaching seekPos
	/// or the actor is already within preferredAttackRange of targetEnemy, whichever happens first.
	/// </summary>
	protected bool isAtSeekPosOrAttackPos()
	{
		//NOTE: calling code must readyState when finished so the next state can be chosen

		if (actorController.isAtSeekPos()) {
			return true;
		}

		//also consider attack position an arrival criterea
		if (targetEnemy != null) {
			if (m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange)) {
				return true;
			}
		}

		return false;
	}

	protected bool isAtSeekPos()
	{
		//NOTE: calling code must readyState when finished so the next state can be chosen

		if (actorController.isAtSeekPos()) {
			return true;
		}

		return false;
	}

	protected virtual bool isAtSeekPosWithHeight()
	{
		//NOTE: calling code must readyState when finished so the next state can be chosen

		if (actorController.isAtSeekPosWithHeight()) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Range-only variant of the check above; false whenever there is no enemy.
	/// </summary>
	protected bool isAttackPos()
	{
		//NOTE: calling code must readyState when finished so the next state can be chosen

		//also consider attack position an arrival criterea
		if (targetEnemy != null) {
			if (m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Hook for subclasses; here no enemy is ever found.
	/// </summary>
	protected virtual GameActor findEnemyInRange(float range)
	{
		return null;
	}

	/// <summary>
	/// Only the player is considered: returns the player when within range and not sneaking, and
	/// never returns anything for a dead actor.
	/// </summary>
	protected GameActor findActorInRange(float range)
	{
		if (m_actor.isDead()) {
			return null;
		}

		if (m_actor.isInRangePosition(GameActorPlayer.instance.myTransform.position, range) && !GameActorPlayer.instance.isSneaking) {
			return GameActorPlayer.instance;
		}
		return null;
	}

	/// <summary>
	/// Forwards movement collisions to the current state object; collisionFlags is the
	/// CharacterController's summary for the last Move, so side contact is tested first and below
	/// contact only counts against the player.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		//sides have collided
		if ((((int)cc.collisionFlags) & (int)CollisionFlags.Sides) != 0) {
			if (dictStateRoutine[currentStateId] != null) {
				dictStateRoutine[currentStateId].onMovementCollide(this, hit);
			}
			if (hit.gameObject.layer == MyGameMgr.LAYER_PLAYER) {
				//somehow get animation to save us from full on stop
				m_actor.clearAnimMove();
			}
		}
		else if ((((int)cc.collisionFlags) & (int)CollisionFlags.Below) != 0 && hit.gameObject.layer == MyGameMgr.LAYER_PLAYER) { //ignoring collisions with player in bottommost part of capsule means we can walk onto CC via triggered blockers, without stutter
			if (dictStateRoutine[currentStateId] != null) {
				dictStateRoutine[currentStateId].onMovementCollide(this, hit);
			}
			//somehow get animation to save us from full on stop
			m_actor.clearAnimMove();
		}
	}

	/// <summary>
	/// Leaves an already pending request untouched, so a specific state queued earlier in the same
	/// frame is not downgraded to NONE.
	/// </summary>
	public void readyState()
	{ 
		if (readyNextState == false) {
			readyState(ActorState.StateId.NONE); 
		} 
	}  

	/// <summary>
	/// Only records the request; the switch happens in the next processStates call, so code after
	/// this call in a coroutine still runs until then.
	/// </summary>
	public void readyState(ActorState.StateId targetStateId)
	{ 
		nextStateId = targetStateId; 
		readyNextState = true; 
	}

	public override void onUpdate()
	{
		processStates();
	}

	/// <summary>
	/// Performs one queued transition per call. StopAllCoroutines comes first so the old state's
	/// coroutine cannot queue another request after the switch. The dead check runs after the
	/// choice, so a dead actor lands in DEAD even if a state or getNextState asked for something
	/// else, while DEAD_REMOVE stays allowed for the body removal step.
	/// </summary>
	public void processStates()
	{
		if (readyNextState == true) {
			StopAllCoroutines();
			readyNextState = false;
			
			if (currentStateId != ActorState.StateId.NONE) {
				dictStateRoutine[currentStateId].onLeave(this);
			}

			if (nextStateId == ActorState.StateId.NONE) {
				currentStateId = getNextState();
			} else {
				currentStateId = nextStateId;
			}

			if (m_actor.isDead() && currentStateId != ActorState.StateId.DEAD && currentStateId != ActorState.StateId.DEAD_REMOVE) {
				currentStateId = ActorState.StateId.DEAD;
			}

			if(currentStateId != ActorState.StateId.NONE) {
				// Entry time is what selectCombatState's verifyInterval compares against to space
				// out repeats of the same state.
				dictStateRoutine[currentStateId].timeLastEnter = Time.time;
				dictStateRoutine[currentStateId].onEnter(this);
				StartCoroutine(dictStateRoutine[currentStateId].getRoutineName());
			}
		
			nextStateId = ActorState.StateId.NONE;
		}
	}

	/// <summary>
	/// Subclasses override this to choose states from context; here the inspector default is always
	/// returned.
	/// </summary>
	public virtual ActorState.StateId getNextState()
	{ 
		return defaultStateId;
	}

	/// <summary>
	/// Vector from the target toward this actor, scaled to len and including height difference.
	/// With no target it points backwards from the actor and forces a timeout so any waiting loop
	/// ends.
	/// </summary>
	protected Vector3 getDirFromTarget(GameActor targetActor, float len)
	{
		if (targetActor == null) {
			forceTimeout();
			return len * -m_actor.myTransform.forward;
		}
		return len * (m_actor.myTransform.position - targetActor.myTransform.position).normalized;
	}
	
	protected Vector3 getDirFromTarget(GameActor targetActor)
	{
		return getDirFromTarget(targetActor, 1.0f);
	}
	
	/// <summary>
	/// Point len units from the target on this actor's side. Actor at (0,0,0), target at (4,0,0),
	/// len 3: direction (-1,0,0)*3, result (1,0,0).
	/// </summary>
	protected Vector3 getPosFromTarget(GameActor targetActor, float len)
	{
		if (targetActor == null) {
			forceTimeout();
			return m_actor.myTransform.position;
		}
		return targetActor.myTransform.position + getDirFromTarget(targetActor, len);
	}
	
	protected Vector3 getDirToTarget(GameActor targetActor)
	{
		return getDirToTarget(targetActor, 1.0f);
	}
	
	/// <summary>
	/// Unit direction to the target flattened to this actor's height, so LookRotation on it only
	/// yaws; with no target it returns the actor's forward and forces a timeout.
	/// </summary>
	protected Vector3 getDirToTarget(GameActor targetActor, float len)
	{
		if (targetActor == null) {
			forceTimeout();
			return m_actor.myTransform.forward;
		}
		vScratch = targetActor.myTransform.position;
		vScratch.y = m_actor.myTransform.position.y;
		return (vScratch - m_actor.myTransform.position).normalized;
	}

	protected Vector3 getPosToTarget(GameActor targetActor, float len)
	{
		return m_actor.myTransform.position + getDirToTarget(targetActor, len);
	}

	/// <summary>
	/// Picks a flanking point around the target that no other NPC occupies, trying in order 2 units
	/// to its right, 2 to its left, then behind-left and behind-right (about 2.83 units away). If
	/// all four are taken it falls back to the point 2 units from the target toward this actor.
	/// </summary>
	public virtual Vector3 getBaseAttackPosition(GameActor targetActor)
	{
		if (targetActor == null) {
			return m_actor.myTransform.position;
		}
		//try circling around the target's sides
		if (!isNpcBlockingPos(targetActor.myTransform.position + targetActor.myTransform.right * 2f)) {
			return targetActor.myTransform.position + targetActor.myTransform.right * 2f;
		}
		if (!isNpcBlockingPos(targetActor.myTransform.position + targetActor.myTransform.right * -2f)) {
			return targetActor.myTransform.position + targetActor.myTransform.right * -2f;
		}
		//try 45 degree offsets behind target
		if (!isNpcBlockingPos(targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * -2))) {
			return targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * -2);
		}
		if (!isNpcBlockingPos(targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * 2))) {
			return targetActor.myTransform.position + (targetActor.myTransform.forward * -2 + targetActor.myTransform.right * 2);
		}

		//none of our ideas produced any valid positions, so pick position behind target
		return getPosFromTarget(targetActor, 2f);
	}

	public void clearTargets()
	{
		targetEnemy = null;
		targetOther = null;
	}

	public virtual void onCallForHelp(GameActorNpc srcActorNpc)
	{
		//allow sub classes to implement
	}

	public virtual void callForHelp()
	{
		//allow sub classes to implement
	}

	/// <summary>
	/// Requires targetEnemy to be set. In range, it draws up to 50 weighted candidates and takes
	/// the first whose verifyInterval accepts that state's last entry time; no acceptable
	/// candidate, or no weight manager, gives LUNGE. Out of range it closes in with CLOSE_MELEE.
	/// </summary>
	protected virtual ActorState.StateId selectCombatState()
	{
		if (m_actor.isInRangePosition(targetEnemy.myTransform.position, preferredAttackRange)) {
			if (meleeStateWeightInfoMgr != null) {
				selectedStateWeightInfo = null;
				// The weight manager's stateId is used as a dictionary key, so every state it can
				// produce must be registered.
				for (int i = 0; i < 50; i++) {
					selectedStateWeightInfo = meleeStateWeightInfoMgr.generate();
					if (selectedStateWeightInfo != null) {
						if (selectedStateWeightInfo.verifyInterval(dictStateRoutine[selectedStateWeightInfo.stateId].timeLastEnter)) {
							return selectedStateWeightInfo.stateId;
						}
					}
				}
			}
			//fallback
			return ActorState.StateId.LUNGE;
		} else {
			return ActorState.StateId.CLOSE_MELEE;
		}
	}

	/// <summary>
	/// Hook for subclasses; here it is always false, so the enemy checks in guard, roam and patrol
	/// never interrupt them unless overridden.
	/// </summary>
	protected virtual bool isEnemyNearby()
	{
		return false;
	}

	public void faceTarget(GameActor targetActor)
	{
		if (targetActor != null) {
			// Slerp by deltaTime times turnRateMultiplier: at 60 fps and 10 the actor covers about
			// 16 percent of the remaining angle each frame.
			m_actor.myTransform.rotation = Quaternion.Slerp(m_actor.myTransform.rotation, Quaternion.LookRotation(getDirToTarget(targetActor)), Time.deltaTime * turnRateMultiplier);
		}
	}

	protected bool isFacingTarget(GameActor targetActor)
	{
		if (targetActor != null && (m_actor.myTransform.rotation == Quaternion.LookRotation(getDirToTarget(targetActor))) ) {
			return true;
		}
		return false;
	}

	public void seekAngleY(float angleY)
	{
		m_actor.myTransform.rotation = Quaternion.Slerp(m_actor.myTransform.rotation, Quaternion.AngleAxis(angleY, Vector3.up), Time.deltaTime * turnRateMultiplier);
	}

	/// <summary>
	/// Deadline is Time.time plus t seconds from the moment of the call.
	/// </summary>
	protected void setTimeout(float t)
	{
		//should be called after seekPos is set
		timeout = Time.time + t;
	}

	protected void clearTimeout()
	{
		//basically set very far into the future
		timeout = Time.time + 9999999f;
	}

	/// <summary>
	/// Also true for a deadline set by forceTimeout, which is one second in the past.
	/// </summary>
	protected bool isTimeout()
	{
		if (Time.time >= timeout) {
			return true;
		}
		return false;
	}

	protected void forceTimeout()
	{
		timeout = Time.time - 1;
	}

	/// <summary>
	/// Stands still and checks for an enemy up to three times a second apart; an enemy plays the
	/// attack sound and ends the state at once, otherwise it ends after about three seconds.
	/// </summary>
	protected IEnumerator guard()
	{
		actorController.seekPos = m_actor.myTransform.position;
		for (int i = 0; i < 3; i++) {
			if (isEnemyNearby()) {
				playAttackSound();
				break;
			} else {
				yield return new WaitForSeconds(1f);
			}
		}
		readyState();
	}
	
	protected IEnumerator wait()
	{
		actorController.seekPos = m_actor.myTransform.position;

		bool done = false;

		//we set readyState at specific points/times in other states - 
		while (!done) {
			yield return new WaitForSeconds(1f);
		}
		readyState();
	}

	/// <summary>
	/// Walks at 40 percent speed to the point fData units from targetOther, recomputed each frame
	/// as the target moves, for at most 10 seconds, then restores full speed and waits. A null
	/// targetOther forces the timeout through getPosFromTarget.
	/// </summary>
	protected IEnumerator approach()
	{
		ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.APPROACH);	

		actorController.seekPos = getPosFromTarget(targetOther, dataSimple.fData);

		setTimeout(10);
		m_actor.setMoveSpeedScale(0.4f);

		while (!isAtSeekPos() && !isTimeout()) {
			actorController.seekPos = getPosFromTarget(targetOther, dataSimple.fData);
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

			yield return null;
		}
		m_actor.setMoveSpeedScale(1f);
		readyState(ActorState.StateId.WAIT);
	}

	/// <summary>
	/// True if any collider on the NPC layer mask overlaps the sphere, including this actor's own
	/// collider if it is on that layer.
	/// </summary>
	protected bool checkForNpc(float radius)
	{
		if (Physics.CheckSphere(m_actor.myTransform.position, radius, MyGameMgr.layerMaskNpc)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sweeps a capsule of the controller's radius, starting at its centre and reaching cc.height
	/// upwards, along dir against world geometry; returns the hit distance, or -1 when nothing is
	/// hit within distance.
	/// </summary>
	protected float checkForWorldObstacle(Vector3 dir, float distance)
	{
		//second two params create a capsule of height cc.height and radius equal to cc's
		p1 = m_actor.myTransform.position + cc.center;
		p2 = p1 + Vector3.up * cc.height;

		if (Physics.CapsuleCast(p1, p2, cc.radius, dir, out hitInfo, distance, MyGameMgr.layerMaskWorld)) {
			return hitInfo.distance;
		}

		return -1;
	}

	/// <summary>
	/// Accepts a point when NavMesh.CalculatePath with area mask 1 reports success from the current
	/// position.
	/// </summary>
	protected bool isValidRoamPos(Vector3 pos)
	{
		if (path == null) {
			path = new NavMeshPath();
		}

		if (NavMesh.CalculatePath(m_actor.myTransform.position, pos, 1, path)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Ignores this actor's own collider, so only another NPC within 0.5 units of pos counts as
	/// blocking.
	/// </summary>
	protected bool isNpcBlockingPos(Vector3 pos)
	{
		Collider[] listColliders = Physics.OverlapSphere(pos, 0.5f, MyGameMgr.layerMaskNpc);
		for (int c = 0; c < listColliders.Length; c++) {
			if (listColliders[c].gameObject != m_actor.gameObject) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks up to three random points on the disc around homePos and takes the first the navmesh
	/// accepts; after three failures it stays where it is. With roamRange 5 and insideUnitCircle
	/// (0.2,-0.6) the offset is (1,0,-3). It then walks there for at most 10 seconds.
	/// </summary>
	protected IEnumerator roam()
	{
		if (roamRange > 0 ) { 
			bool done = false;
			int attempts = 0;
			while (!done) {
				attempts++;
				offsetCircle = UnityEngine.Random.insideUnitCircle * roamRange;
				Vector3 vOffset = new Vector3(offsetCircle.x, 0, offsetCircle.y);
				if (isValidRoamPos(homePos + vOffset)) {
					actorController.seekPos = (homePos + vOffset);
					done = true;
				} else if (attempts == 3) {
					//fallback below, stop
					actorController.seekPos = m_actor.myTransform.position;
					done = true;
				}
			}

			//timeout 10 seconds, then we just do nothing
			setTimeout(10f);
			while (!actorController.isAtSeekPos() && !isTimeout()) {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return null;
				if (Time.time > timeLastEnemyCheck + 1f) {
					timeLastEnemyCheck = Time.time;
					if (isEnemyNearby()) {
						playAttackSound();
						break;
					}
				}
			}
		}
		// Int Random.Range excludes the upper bound, so the pause is 4 to 9 seconds; setting i to
		// 9999 ends it after the current second when an enemy shows up.
		int randomWait = Random.Range(4, 10);
		for (int i = 0; i < randomWait; i++) {
			if (isEnemyNearby()) {
				i = 9999;
			}
			yield return new WaitForSeconds(1f);
		}

		readyState();
	}

	/// <summary>
	/// Loops over route points until processStates stops it: wait, then walk to the next point for
	/// at most 60 seconds. Without PATROL data of type ActorStateDataPatrol it ends at once without
	/// queuing a new state.
	/// </summary>
	protected IEnumerator patrol()
	{
		ActorStateDataPatrol patrol = (ActorStateDataPatrol)getStateData(ActorState.StateId.PATROL);
		if (patrol != null && patrol.speedFactor > 0) {
			m_actor.setMoveSpeedScaleImmediate(patrol.speedFactor);
		}
		if (patrol != null) {
			while (true) {
				actorController.seekPos = m_actor.myTransform.position;
				bool isAtEnd;	//we'll get this out of the getNextPatrolPos call
				Vector3 nextPos = patrol.getNextPatrolPosition(m_actor.myTransform.position, out isAtEnd);

				//stay at current position for some seconds
				int waitSeconds = 0;
				if (isAtEnd) {
					// Delays are truncated to whole seconds, so 2.7 waits two seconds.
					waitSeconds = (int)patrol.delayAtEnd;
				} else {
					waitSeconds = (int)patrol.delayAtPoints;
				}
				for (int i = 0; i < waitSeconds; i++) {
					if (isEnemyNearby()) {
						i = 9999;
					}
					yield return new WaitForSeconds(1f);
				}

				setTimeout(60f);
				actorController.seekPos = nextPos;
			
				while (!actorController.isAtSeekPos() && !isTimeout()) {
					m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
					yield return null;
					
					if (Time.time > timeLastEnemyCheck + 1f) {
						timeLastEnemyCheck = Time.time;
						if (isEnemyNearby()) {
							playAttackSound();
							// Queues the next state but keeps running until processStates stops
							// this coroutine on the next update.
							readyState();
							break;
						}
					}
				}
				if (actorController.isAtSeekPos()) {
					//we may have reached a cutscene point, doorway, etc - handle
					//use distances to patrol points for now
					int patrolIndex = patrol.getClosestPatrolIndex(m_actor.myTransform.position);
					onReachedPatrol(patrol.tRoutePoints[patrolIndex]);
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// A route point carrying a WorldDoorway teleports the actor to that doorway's destination.
	/// </summary>
	public virtual void onReachedPatrol(Transform t)
	{
		WorldDoorway wd = t.GetComponent<WorldDoorway>();
		if (wd != null) {
			m_actor.myTransform.position = wd.tDestination.position;
		}
	}
	
	/// <summary>
	/// Advances to 75 percent of the preferred attack range from the enemy, re-aiming every frame
	/// and switching to a flanking point when another NPC holds the direct one; ends on arrival, on
	/// reaching attack range, or after 10 seconds.
	/// </summary>
	protected IEnumerator closeMelee()
	{
		//move towards the target, slowly
		actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange * 0.75f);

		//timeout 10 seconds, then we just do nothing
		setTimeout(10f);
		while (!isAtSeekPosOrAttackPos() && !isTimeout()) {
			actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange * 0.75f);

			if (isNpcBlockingPos(actorController.seekPos)) {
				actorController.seekPos = getBaseAttackPosition(targetEnemy);
			}
			m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			yield return null;
		}

		readyState();
	}
	
	protected IEnumerator flurry()
	{
		// Int Random.Range excludes the upper bound.
		int numAttacks = UnityEngine.Random.Range(2, 3);

		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

		//for now at least we don't worry about getting to the ideal point
		if (isAttackPos() == false) {
			actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);

			//timeout 5 seconds, then we just do nothing
			setTimeout(5f);
			while (!isAtSeekPosOrAttackPos() && !isTimeout()) {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

				yield return null;
			}
		}
		
		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		while (numAttacks > 0) {
			actorController.seekPos = m_actor.myTransform.position;
			if (actorController.isAtSeekPos()) {
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}

			faceTarget(targetEnemy);

			if (m_actor.timerAttack.isReady()) {
				m_actor.onAttack();
				numAttacks--;
			}
			
			yield return null;
		}

		readyState();
	}
	

	/// <summary>
	/// Same two phases as flurry with exactly one attack: close to attack range for at most 5
	/// seconds if needed, then hold, face and strike once.
	/// </summary>
	protected IEnumerator lunge()
	{
		int numAttacks = 1;

		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

		if (isAttackPos() == false) {
			actorController.seekPos = getPosFromTarget(targetEnemy, preferredAttackRange);
			//timeout 5 seconds, then we just do nothing
			setTimeout(5f);
			while (!isAtSeekPosOrAttackPos() && !isTimeout()) {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

				yield return null;
			}
		}

		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		while (numAttacks > 0) {
			actorController.seekPos = m_actor.myTransform.position;
			if (actorController.isAtSeekPos()) {
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else {
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}
			
			faceTarget(targetEnemy);
			
			if (m_actor.timerAttack.isReady()) {
				m_actor.onAttack();
				numAttacks--;
			}
			yield return null;
		}
		
		readyState();
	}

	/// <summary>
	/// Plays the next animation of the model's taunt group once on a layer two above the default
	/// attack layer, shakes the camera with that animation's settings, and waits its length plus
	/// one second.
	/// </summary>
	protected IEnumerator taunt()
	{
		print("running taunt state");
		actorController.seekPos = m_actor.myTransform.position;
		AnimGroup grp = m_actor.getGameModel().getModelDef().getGroup(GameModel.ANIM_GROUP_TAUNT);
		grp.configure(m_actor.getGameModel(), GameModel.DEFAULT_ATTACK_LAYER + 2, WrapMode.Once);
		AnimConfig animConfig = grp.getNextAnim();
		AnimationState animState = m_actor.getGameModel().queueAnimation(animConfig.name);
		CameraMgr.instance.shakeCamera(m_actor.myTransform.position, animConfig.shakePower, animConfig.shakeDuration);
		print("taunt anim playing: "+animState.name+" length"+animState.length);
		yield return new WaitForSeconds(animState.length + 1f);
		readyState();
	}

	/// <summary>
	/// Backs off toward the point 4 units from the enemy on this actor's side for about 3 seconds
	/// varied by DEFAULT_VARIANCE, blocking once there if a shield is equipped, then always follows
	/// with a lunge.
	/// </summary>
	protected IEnumerator defend()
	{
		actorController.seekPos = getPosFromTarget(targetEnemy, 4.0f);
		m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
		
		//for a short period we wait waiting to block again.
		float timeDone = Time.time + GameUtil.getRandomVariance(3f, DEFAULT_VARIANCE);
		while (Time.time < timeDone)
		{
			if (actorController.isAtSeekPos() && m_actor.hasShieldEquipped()) {
				m_actor.combatState = GameActor.CombatState.BLOCK;
			}
			m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
			faceTarget(targetEnemy);
			yield return null;
		}

		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		readyState(ActorState.StateId.LUNGE);
	}

	/// <summary>
	/// Strafes left to a point about 2 units to the side, varied by getRandomVariance, facing the
	/// enemy every frame; gives up after 3 seconds.
	/// </summary>
	protected IEnumerator circleLeft()
	{
		faceTarget(targetEnemy);
		actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * -GameUtil.getRandomVariance(2f, 0.5f);
		m_actor.moveStateBase = Actor.MoveState.STRAFE_LEFT;

		setTimeout(3f);
		while (!actorController.isAtSeekPos() && !isTimeout()) {
			faceTarget(targetEnemy);
			m_actor.moveStateBase = Actor.MoveState.STRAFE_LEFT;
			yield return null;
		}

		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		readyState();
	}
	
	/// <summary>
	/// Mirror of circleLeft using the actor's right vector.
	/// </summary>
	protected IEnumerator circleRight()
	{
		faceTarget(targetEnemy);
		actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * GameUtil.getRandomVariance(2f, 0.5f);
		m_actor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;

		setTimeout(3f);
		while (!actorController.isAtSeekPos() && !isTimeout()) {
			m_actor.moveStateBase = Actor.MoveState.STRAFE_RIGHT;
			faceTarget(targetEnemy);
			yield return null;
		}

		m_actor.combatState = GameActor.CombatState.MELEE_IDLE;
		readyState();
	}

	/// <summary>
	/// Backs up to 8 units from the enemy for at most 10 seconds; with an enemy still set and a
	/// ranged weapon equipped it asks for RANGED_ATTACK, otherwise lets getNextState decide.
	/// </summary>
	protected IEnumerator retreat()
	{
		m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
		//get a few meters away
		actorController.seekPos = getPosFromTarget(targetEnemy, 8.0f);

		setTimeout(10f);
		while (!isAtSeekPos() && !isTimeout()) {
			m_actor.moveStateBase = Actor.MoveState.MOVE_BACK;
			yield return null;
		}

		if (targetEnemy != null) {
			if (m_actor.hasRangedWeaponEquipped()) {
				readyState(ActorState.StateId.RANGED_ATTACK);
			} else {
				readyState();
			}
		} else {
			readyState();
		}
	}

	/// <summary>
	/// Runs for 5 seconds, re-aiming once a second at a point 10 units further from the enemy
	/// measured from the current position; if the navmesh rejects it the actor heads 10 units to
	/// its own right. Losing the enemy forces the timeout so the loop ends.
	/// </summary>
	protected IEnumerator flee()
	{
		m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;

		//move 10 meters away from the target. if that fails, then go 10 to our right
		actorController.seekPos = getPosFromTarget(targetEnemy, 10.0f);

		setTimeout(5f);
		while (!isTimeout()) {
			if (targetEnemy == null) {
				forceTimeout();
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return null;
			}
			else {
				actorController.seekPos = m_actor.myTransform.position + getDirFromTarget(targetEnemy, 10f);
				if (!isValidRoamPos(actorController.seekPos)) {
					actorController.seekPos = m_actor.myTransform.position + m_actor.myTransform.right * 10f;
				}
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				yield return new WaitForSeconds(1f);
			}
		}

		readyState();
	}

	/// <summary>
	/// Tilts the model to the ground normal found within 20 units below, then after one frame moves
	/// the body to the dead layer and switches to the death dissolve shader at full power. Loot, if
	/// any, goes into a pooled container that follows the body. After 5 seconds a ragdoll model is
	/// made kinematic, and removal waits until the loot is emptied.
	/// </summary>
	protected IEnumerator dead()
	{
		m_actor.moveStateBase = Actor.MoveState.DEAD;

		//align the body with the ground below
		RaycastHit hitInfo;
		if (Physics.Raycast(m_actor.myTransform.position, -Vector3.up, out hitInfo, 20f, MyGameMgr.layerMaskWorld)) {
			m_actor.getGameModel().transform.localRotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
		}

		yield return null;
		gameObject.layer = MyGameMgr.LAYER_DEAD;
		m_actor.getGameModel().setModelShader(m_actor.getGameModel().getDeathShader());
		m_actor.getGameModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1);
		m_actor.getGameModel().setModelShaderColor(GameModel.PROP_DISSOLVE_COLOR, m_actor.getGameModel().getDeathColor());

		// locking movement down
		m_actor.moveStateBase = Actor.MoveState.DEAD;

		if (!m_actor.inventory.isLootEmpty()) {
			GameObject objLoot = ObjectPoolMgr.instance.retrieveObject(LootDefMgr.POOL_LOOT_CONTAINER);
			objLoot.name = m_actor.name+" (dead)";
			objLoot.transform.position = m_actor.myTransform.position + Vector3.up;
			FollowTransformPos ftp = objLoot.GetComponent<FollowTransformPos>();
			if (ftp != null) {
				ftp.tFollow = m_actor.getGameModel().transform;
			}
			//try finding the mount point called spine for position
			if (m_actor.getGameModel().hasMountPoint(GameModel.MOUNT_SPINE)) {
				print("using model spine for loot posiiton");
				// Spine placement lifts the container by 30 percent of the controller height above
				// the spine mount and makes it follow that mount instead of the model root.
				objLoot.transform.position = m_actor.getGameModel().getMountPointByName(GameModel.MOUNT_SPINE).position + cc.height * 0.3f * Vector3.up;
				if (ftp != null && ftp.tFollow != null) {
					ftp.tFollow = m_actor.getGameModel().getMountPointByName(GameModel.MOUNT_SPINE).transform;
				}
			} else {
				 print("model has no spine for loot positioning");
			}

			LootContainer loot = objLoot.GetComponent<LootContainer>();
			loot.setInventory(m_actor.inventory);

			SphereCollider sphere = objLoot.GetComponent<SphereCollider>();
			if (sphere != null) {
				sphere.radius = m_actor.getCharacterController().radius;
			}
		}

		yield return new WaitForSeconds(5.0f);

		if (m_actor.getGameModel().getModelDef().ragdollDeath) {
			m_actor.getGameModel().setKinematic(true);
		}

		// Re-asserts the dead move state once a second while loot remains, so removal is deferred
		// until the player takes everything.
		while (!(m_actor.inventory.isLootEmpty())) {
			m_actor.moveStateBase = Actor.MoveState.DEAD;
			yield return new WaitForSeconds(1f);
		}


		readyState(ActorState.StateId.DEAD_REMOVE);


	}

	/// <summary>
	/// Fades the dissolve power from 1 down over about 1.1 seconds with shadows off, then reports
	/// completion. t is capped at 1.1, so the last value written is -0.1; at 0.5 seconds it is 0.5.
	/// No next state is queued here.
	/// </summary>
	protected IEnumerator deadRemove()
	{
		m_actor.moveStateBase = Actor.MoveState.DEAD;

		//set the transform to be ready to be removed.  animate dissipation of body effect.
		m_actor.notifyStartDeadRemove();

		//cause the body to dissipate over a short time
		float timeElapsed = 0f;
		bool done = false;
		float totalTime = 1f;
		m_actor.getGameModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1);
		m_actor.getGameModel().getSkinnedMeshRenderer().receiveShadows = false;
		m_actor.getGameModel().getSkinnedMeshRenderer().castShadows = false;

		while (!done) {
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / totalTime;
			if (t >= 1.1f) {
				t = 1.1f;
				done = true;
			}
			m_actor.moveStateBase = Actor.MoveState.DEAD;
			m_actor.getGameModel().setModelShaderFloat(GameModel.PROP_DISSOLVE_POWER, 1f - t);
			yield return null;
		}
		m_actor.notifyFinishDeadRemove();
	}

	/// <summary>
	/// Makes the player the target and turns toward them. With a valid dialog id it turns for up to
	/// one second, stopping early once the rotation exactly matches, then opens the dialog and
	/// switches to TALK; without one it turns for a second and lets getNextState decide.
	/// </summary>
	protected IEnumerator greet()
	{
		targetOther = GameActorPlayer.instance;
		faceTarget(targetOther);
		actorController.seekPos = m_actor.myTransform.position;
		m_actor.moveStateBase = Actor.MoveState.IDLE;

		//turn towards the player, then start the dialog if the npc has one
		if (Util.isValid(m_actor.asNpc().getNpcDef().getCurrentDialogId())) {
			setTimeout(1f);
			while (!isTimeout()) {
				faceTarget(targetOther);
				m_actor.moveStateBase = Actor.MoveState.IDLE;
				if (isFacingTarget(targetOther)) {
					//we're done early
					forceTimeout();
				}
				yield return null;
			}
			CutSceneDialog.instance.initDialog(m_actor.asNpc());
			readyState(ActorState.StateId.TALK);
		}
		else {
			//wait a second, same as above but no dialog
			setTimeout(1f);
			while (!isTimeout()) {
				faceTarget(targetOther);
				m_actor.moveStateBase = Actor.MoveState.IDLE;
				yield return null;
			}
			readyState();
		}
	}

	protected IEnumerator talk()
	{
		// Holds position; done is not changed, so the state lasts until a transition is queued
		// elsewhere.
		actorController.seekPos = m_actor.myTransform.position;
		yield return null;
		bool done = false;
		while (!done) {
			yield return new WaitForSeconds(1f);
		}
		readyState();
	}

	/// <summary>
	/// Idles every frame until processStates stops it.
	/// </summary>
	protected IEnumerator forage()
	{
		bool done = false;
		while (!done) {
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Stops model animation for fData seconds of the FREEZE data and turns it back on only if the
	/// actor is still alive, so a body that died while frozen keeps it off.
	/// </summary>
	protected IEnumerator freeze()
	{
		ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.FREEZE);
		actorController.seekPos = m_actor.myTransform.position;
		m_actor.getGameModel().getModelAnimation().enabled = false;

		yield return new WaitForSeconds(dataSimple.fData);

		if (!m_actor.isDead()) {
			m_actor.getGameModel().getModelAnimation().enabled = true;
		}
		readyState();
	}

	/// <summary>
	/// Turns toward world yaw fData degrees for one second, then idles until another state is
	/// queued elsewhere.
	/// </summary>
	protected IEnumerator work()
	{
		ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.WORK);

		//turn to face the work direction for one second
		setTimeout(1f);
		while (!isTimeout()) {
			seekAngleY(dataSimple.fData);
			yield return null;
		}

		bool done = false;
		while (!done) {
			yield return new WaitForSeconds(1f);
		}
		
		yield return null;
	}

	/// <summary>
	/// Leads the player to the object named sData, at speed scale fData when positive, deciding
	/// once a second. Checks run in order: arrival ignoring height ends the state; a cutscene or an
	/// unready move timer holds position; the player within 5 units means keep going; the actor
	/// farther from the goal than the player also means keep going; otherwise it stops and watches
	/// for the player.
	/// </summary>
	protected IEnumerator lead()
	{
		ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.LEAD);

		GameObject objDestination = GameObject.Find(dataSimple.sData);
		float moveSpeedScale = dataSimple.fData;
		if (moveSpeedScale > 0) {
			m_actor.setMoveSpeedScaleImmediate(moveSpeedScale);
		}
		
		Transform tDest = objDestination.transform;

		targetOther = GameActorPlayer.instance;

		bool done = false;
		bool destinationReached = false;
		// Pushes the deadline far ahead, so isTimeout only ends the loop if something forces it.
		clearTimeout();
		while (!done) {
			if (isTimeout()) {
				done = true;
			} else if (m_actor.isAtPositionIgnoreY(tDest.position)) {
				done = true;
				destinationReached = true;
			} else if (CutScene.cutSceneIsRunning) {
				actorController.seekPos = m_actor.myTransform.position;
			} else if (!m_actor.timerMove.isReady()) {
				actorController.seekPos = m_actor.myTransform.position;
			} else if (m_actor.isInRangePosition(targetOther.myTransform.position, 5f)) {
				actorController.resetPathTimer();
				actorController.seekPos = tDest.position;
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			} else if (Vector3.Distance(m_actor.myTransform.position, tDest.position) > Vector3.Distance(targetOther.myTransform.position, tDest.position)) {
				actorController.seekPos = tDest.position;
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			} else {
				//npc stops to wait on the target
				actorController.seekPos = m_actor.myTransform.position;
				yield return new WaitForSeconds(1f);
				if (!m_actor.isInRangePosition(targetOther.myTransform.position, 5f)) {
					//target is farther behind now, turn and keep an eye on it
					float turnTimeStart = Time.time;
					while ((Time.time - turnTimeStart) < 1.0f) {
						if (!m_actor.isInView(targetOther)) {
							actorController.seekPos = targetOther.myTransform.position;
							m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
						} else {
							actorController.seekPos = m_actor.myTransform.position;
							m_actor.moveStateBase = Actor.MoveState.IDLE;
						}
						yield return null;
					}
				}
				yield return null;
			}

			yield return new WaitForSeconds(1f);
		}

		if (destinationReached) {
			yield return new WaitForSeconds(1f);
		}

		readyState();
	}

	/// <summary>
	/// Travels to the object named sData, falling back to dataSimple.comp when it is a Transform,
	/// at speed scale fData when positive, re-deciding once a second. bData true lets it keep
	/// moving during cutscenes. A positive nData is a leash: farther than nData from the player, it
	/// keeps going only while the player is nearer the goal. With nData 10 at 12 from the player,
	/// 30 from the goal and the player 20 from it, it keeps going.
	/// </summary>
	protected IEnumerator journey()
	{
		ActorStateDataSimple dataSimple = (ActorStateDataSimple)getStateData(ActorState.StateId.JOURNEY);

		GameObject objDestination = GameObject.Find(dataSimple.sData);
		if (objDestination == null) {
			print("Could not find destination: *" + dataSimple.sData + "*");
			if (dataSimple.comp != null) {
				if (dataSimple.comp is Transform) {
					objDestination = dataSimple.comp.gameObject;
				}
			}
		}

		Transform tDest = objDestination.transform;
		float moveSpeedScale = dataSimple.fData;
		if (moveSpeedScale > 0) {
			m_actor.setMoveSpeedScaleImmediate(moveSpeedScale);
		}
		bool done = false;
		bool destinationReached = false;
		clearTimeout();
		while (!done) {
			if (isTimeout()) {
				done = true;
			} else if (m_actor.isAtPositionIgnoreY(tDest.position)) {
				done = true;
				destinationReached = true;
			} else if (CutScene.cutSceneIsRunning && dataSimple.bData == false) {
				actorController.seekPos = m_actor.myTransform.position;
			} else if (!m_actor.timerMove.isReady()) {
				actorController.seekPos = m_actor.myTransform.position;
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else if (dataSimple.nData > 0) {
				//we have a max distance from player param, handle it
				scratchDist = Vector3.Distance(m_actor.myTransform.position, GameActorPlayer.instance.myTransform.position);
				if (scratchDist > dataSimple.nData) {
					if (Vector3.Distance(m_actor.myTransform.position, tDest.position) > Vector3.Distance(GameActorPlayer.instance.myTransform.position, tDest.position)) {
						actorController.seekPos = tDest.position;
						m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
					} else {
						m_actor.moveStateBase = Actor.MoveState.IDLE;
						actorController.seekPos = m_actor.myTransform.position;
					}
				} else {
					actorController.seekPos = tDest.position;
					m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
				}
			} else {
				actorController.seekPos = tDest.position;
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}

			yield return new WaitForSeconds(1f);
		}

		if (destinationReached) {
			print("Journey Desitination reached");
			yield return new WaitForSeconds(1f);
		}
		readyState();
	}
	/// <summary>
	/// Keeps near the player, re-deciding once a second: within 5 units it idles, beyond 25 it
	/// teleports 5 units behind the player's facing and snaps to the world height when one is
	/// returned, and in between it walks to the player unless a cutscene runs or the move timer is
	/// not ready.
	/// </summary>
	protected IEnumerator follow()
	{
		Transform tDest = GameActorPlayer.instance.transform;
		bool done = false;
		clearTimeout();
		while (!done) {
			if (isTimeout()) {
				done = true;
			} else if (m_actor.isInRangePosition(tDest.position, 5f)) {
				actorController.seekPos = m_actor.myTransform.position;
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else if (!m_actor.isInRangePosition(tDest.position, 25)) {
				//too far behind, jump to just behind the player
				m_actor.myTransform.position = tDest.position + -5f * tDest.forward;
				float fWorldHeight;
				if (MyGameMgr.getInstance().getWorldHeight(m_actor.myTransform.position, out fWorldHeight)) {
					Vector3 vNewPos = m_actor.myTransform.position;
					vNewPos.y = fWorldHeight;
					m_actor.myTransform.position = vNewPos;
				}
				actorController.seekPos = m_actor.myTransform.position;
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else if (CutScene.cutSceneIsRunning) {
				actorController.seekPos = m_actor.myTransform.position;
			} else if (!m_actor.timerMove.isReady()) {
				actorController.seekPos = m_actor.myTransform.position;
				m_actor.moveStateBase = Actor.MoveState.IDLE;
			} else {
				actorController.seekPos = tDest.position;
				m_actor.moveStateBase = Actor.MoveState.MOVE_FORWARD;
			}

			yield return new WaitForSeconds(1f);
		}

		readyState();
	}

	/// <summary>
	/// Equips the melee weapon only if it is not already equipped, waiting for the attack timer
	/// first, then lets getNextState decide.
	/// </summary>
	protected IEnumerator readyMelee()
	{
		if (m_actor.hasMeleeWeaponEquipped() == false) {
			while (!(m_actor.timerAttack.isReady())) {
				yield return null;
			}
			m_actor.asNpc().equipMelee();
			print ("equipped melee weapon");
		}
		readyState();
	}

	/// <summary>
	/// Same as readyMelee for the ranged weapon.
	/// </summary>
	protected IEnumerator readyRanged()
	{
		if (m_actor.hasRangedWeaponEquipped() == false) {
			while (!(m_actor.timerAttack.isReady())) {
				yield return null;
			}
			m_actor.asNpc().equipRanged();
		}
		readyState();
	}
}
