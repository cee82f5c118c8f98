using UnityEngine;

/// <summary>
/// Roaming or patrolling: running into something ends the walk, and the next state is picked.
/// </summary>
public class ActorStateRoam : ActorState
{
	public ActorStateRoam(string routineName) : base(routineName)
	{
	}
	
	public override void onMovementCollide(ActorStateMgr mgr, ControllerColliderHit hit)
	{
		mgr.readyState();
	}
}
