using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A non-player actor. Every NPC, active or not, is in listAllNpc from Awake until destroyed
/// (MyGameMgr culls and saves them through it). Its behaviour is its ActorStateMgr, which enters
/// DEAD as soon as the NPC's health runs out.
/// </summary>
public class GameActorNpc : GameActor
{
	public static string RESOURCE_BASE = "npcs/";
	public static List<GameActorNpc> listAllNpc = new List<GameActorNpc>();
	
	public string ID;	// persistent save id
	public string prefabName;	// prefab under RESOURCE_BASE; empty: the object's name
	public bool neverDeactivate = false;
	public string merchantLootDefId;
	public bool merchantBuyStolenItems = false;
	public NpcDef npcDef = new NpcDef();
	public StateWeightInfoMgr meleeStateWeightInfoMgr = new StateWeightInfoMgr(
		new StateWeightInfo(ActorState.StateId.LUNGE, 3f, 0f),
		new StateWeightInfo(ActorState.StateId.FLURRY, 2f, 3f),
		new StateWeightInfo(ActorState.StateId.DEFEND, 2f, 4f),
		new StateWeightInfo(ActorState.StateId.CIRCLE_LEFT, 1f, 3f),
		new StateWeightInfo(ActorState.StateId.CIRCLE_RIGHT, 1f, 3f),
		new StateWeightInfo(ActorState.StateId.RETREAT, 0.5f, 10f));
	
	protected bool deathHandled = false;
	
	protected override void Awake()
	{
		base.Awake();
		listAllNpc.Add(this);
	}
	
	void OnDestroy()
	{
		listAllNpc.Remove(this);
	}
	
	protected override void Update()
	{
		base.Update();
		if (isDead() && !deathHandled) {
			deathHandled = true;
			ActorStateMgr stateMgr = GetComponent<ActorStateMgr>();
			if (stateMgr != null) {
				stateMgr.readyState(ActorState.StateId.DEAD);
			}
		}
	}
	
	public NpcDef getNpcDef()
	{
		return npcDef;
	}
	
	// the Activate action: a sneaking player picks a living NPC's pockets, else a friendly NPC greets
	void onActivate()
	{
		if (GameActorPlayer.instance.isSneaking && !isDead()) {
			LootContainer.showLoot(inventory, name, this, true);
		} else if (gameObject.layer == MyGameMgr.LAYER_FRIENDLY) {
			GetComponent<ActorStateMgr>().readyState(ActorState.StateId.GREET);
		}
	}
	
	public string getSavedPrefabName()
	{
		if (string.IsNullOrEmpty(prefabName)) {
			return name.Replace("(Clone)", "");
		}
		return prefabName;
	}
	
	public void equipMelee()
	{
		equipFirstOfType(ItemDef.ItemType.WEAPON_MELEE);
	}
	
	public void equipRanged()
	{
		equipFirstOfType(ItemDef.ItemType.WEAPON_RANGE);
	}
	
	protected void equipFirstOfType(ItemDef.ItemType type)
	{
		ItemInstance ii = findOfType(inventory.getAllItems(), type);
		if (ii != null) {
			equipItem(ii);
		}
	}
}
