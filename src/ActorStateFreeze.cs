using UnityEngine;

/// <summary>
/// Frozen: the freeze routine stops the model's animation for a while. Leaving early (another
/// state asked for) turns it back on for a living actor, since the routine is stopped first.
/// </summary>
public class ActorStateFreeze : ActorState
{
	public ActorStateFreeze(string routineName) : base(routineName)
	{
	}
	
	public override void onLeave(ActorStateMgr mgr)
	{
		if (!mgr.getActor().isDead()) {
			mgr.getActor().getGameModel().getModelAnimation().enabled = true;
		}
	}
}
