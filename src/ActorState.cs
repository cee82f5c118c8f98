using UnityEngine;

/// <summary>
/// One state of an NPC's ActorStateMgr: the name of the coroutine that runs it, its data, and
/// hooks for entering, leaving and bumping into things.
/// </summary>
public class ActorState
{
	public enum StateId
	{
		NONE,
		GUARD,
		ROAM,
		PATROL,
		APPROACH,
		WORK,
		WAIT,
		LEAD,
		JOURNEY,
		FOLLOW,
		TAUNT,
		CLOSE_MELEE,
		LUNGE,
		FLURRY,
		READY_MELEE,
		READY_RANGED,
		DEFEND,
		CIRCLE_LEFT,
		CIRCLE_RIGHT,
		RETREAT,
		FLEE,
		DEAD,
		DEAD_REMOVE,
		GREET,
		TALK,
		FORAGE,
		FREEZE,
		RANGED_ATTACK
	}
	
	public float timeLastEnter = -9999f;	// never entered
	
	protected string routineName;
	protected ActorStateData stateData = null;
	
	public ActorState(string routineName)
	{
		this.routineName = routineName;
	}
	
	public string getRoutineName()
	{
		return routineName;
	}
	
	public void setStateData(ActorStateData data)
	{
		stateData = data;
	}
	
	public ActorStateData getStateData()
	{
		return stateData;
	}
	
	public virtual void onEnter(ActorStateMgr mgr)
	{
	}
	
	public virtual void onLeave(ActorStateMgr mgr)
	{
	}
	
	public virtual void onMovementCollide(ActorStateMgr mgr, ControllerColliderHit hit)
	{
	}
}
