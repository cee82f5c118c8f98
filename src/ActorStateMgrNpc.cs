using UnityEngine;

/// <summary>
/// The NPC's fighting state manager. An NPC hostile to the player (not on
/// MyGameMgr.LAYER_FRIENDLY) takes the living player within the player's detectRange as its
/// targetEnemy, and while it has one its next state is the combat pick (selectCombatState).
/// </summary>
public class ActorStateMgrNpc : ActorStateMgr
{
	protected override GameActor findEnemyInRange(float range)
	{
		GameActor player = findActorInRange(range);
		if (gameObject.layer == MyGameMgr.LAYER_FRIENDLY || player == null || player.isDead()) {
			return null;
		}
		return player;
	}
	
	protected override bool isEnemyNearby()
	{
		targetEnemy = findEnemyInRange(GameActorPlayer.instance.detectRange);
		return targetEnemy != null;
	}
	
	public override ActorState.StateId getNextState()
	{
		if (isEnemyNearby()) {
			return selectCombatState();
		}
		return defaultStateId;
	}
}
