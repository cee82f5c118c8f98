using UnityEngine;

/// <summary>
/// Working in place: the work routine only turns the actor, so entering stops it where it is.
/// </summary>
public class ActorStateWork : ActorState
{
	public ActorStateWork(string routineName) : base(routineName)
	{
	}
	
	public override void onEnter(ActorStateMgr mgr)
	{
		mgr.getActorController().seekPos = mgr.getActor().myTransform.position;
		mgr.getActor().moveStateBase = Actor.MoveState.IDLE;
	}
}
