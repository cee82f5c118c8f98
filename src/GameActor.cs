using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An actor in the world (the player or an NPC): health, attributes, inventory and equipment,
/// combat state and movement settings. Needs a CharacterController; its model (GameModel) is on
/// the object or a child.
/// </summary>
public class GameActor : Actor
{
	public enum CombatState
	{
		MELEE_IDLE,
		BLOCK,
		MAGIC_READY
	}
	
	public static float ARRIVE_DIST = 1f;
	
	public int level = 1;
	public float health = 100f;
	public float maxHealth = 100f;
	public bool isSneaking = false;
	public float maxAttackRange = 2f;
	public float walkSpeed = 2f;
	public float viewAngle = 120f;	// the whole cone, in degrees
	public float viewRange = 30f;
	public float moveSpeedScale = 1f;
	public Inventory inventory = new Inventory();
	public AttributeMgr attMgr = new AttributeMgr();
	public CombatState combatState = CombatState.MELEE_IDLE;
	public ActionTimer timerAttack = new ActionTimer(1f);
	public ActionTimer timerMove = new ActionTimer(0.5f);	// not ready just after an attack
	
	[System.NonSerialized]
	public Transform myTransform;
	
	protected float moveSpeedScaleTarget = 1f;
	protected List<GameObject> listEquipObjects = new List<GameObject>();
	
	protected virtual void Awake()
	{
		myTransform = transform;
	}
	
	protected virtual void Update()
	{
		// setMoveSpeedScale eases in over about half a second
		moveSpeedScale = Mathf.Lerp(moveSpeedScale, moveSpeedScaleTarget, Time.deltaTime * 4f);
	}
	
	public CharacterController getCharacterController()
	{
		return GetComponent<CharacterController>();
	}
	
	public GameModel getGameModel()
	{
		return GetComponentInChildren<GameModel>();
	}
	
	public bool isPlayer()
	{
		return this is GameActorPlayer;
	}
	
	public GameActorNpc asNpc()
	{
		return this as GameActorNpc;
	}
	
	public bool isDead()
	{
		return health <= 0f;
	}
	
	public float getMaxHealth()
	{
		return maxHealth;
	}
	
	public bool isInRangePosition(Vector3 pos, float range)
	{
		return Vector3.Distance(myTransform.position, pos) <= range;
	}
	
	public bool isAtPositionIgnoreY(Vector3 pos)
	{
		pos.y = myTransform.position.y;
		return Vector3.Distance(myTransform.position, pos) <= ARRIVE_DIST;
	}
	
	// within viewRange and inside the view cone ahead (height ignored)
	public bool isInView(GameActor other)
	{
		Vector3 dir = other.myTransform.position - myTransform.position;
		dir.y = 0f;
		Vector3 forward = myTransform.forward;
		forward.y = 0f;
		return dir.magnitude <= viewRange && Vector3.Angle(forward, dir) <= viewAngle * 0.5f;
	}
	
	// stops the current move; the state routine sets it again next frame
	public void clearAnimMove()
	{
		moveStateBase = MoveState.IDLE;
	}
	
	public void setMoveSpeedScale(float scale)
	{
		moveSpeedScaleTarget = scale;
	}
	
	public void setMoveSpeedScaleImmediate(float scale)
	{
		moveSpeedScaleTarget = scale;
		moveSpeedScale = scale;
	}
	
	/// <summary>
	/// One strike: restarts the attack and move timers, and an actor with a weapon in hand hits its
	/// enemy (ActorStateMgr.targetEnemy; without a state manager, as the player, the nearest living
	/// NPC in front) if it is alive and within maxAttackRange.
	/// </summary>
	public void onAttack()
	{
		timerAttack.reset();
		timerMove.reset();
		ActorStateMgr stateMgr = GetComponent<ActorStateMgr>();
		ActorWeapon weapon = getWeapon();
		if (weapon == null) {
			return;
		}
		GameActor target;
		if (stateMgr == null) {
			target = findNpcInFront(maxAttackRange);
		} else {
			target = stateMgr.targetEnemy;
		}
		if (target != null && !target.isDead() && isInRangePosition(target.myTransform.position, maxAttackRange)) {
			hit(target, weapon);
		}
	}
	
	/// <summary>
	/// A blow with weapon. On a target whose combatState is BLOCK it plays MyGameMgr.clipBlock and
	/// does no damage; else calcWeaponDamage comes off its health and its state manager gets onHit.
	/// A kill by the player gives it the kill XP.
	/// </summary>
	public void hit(GameActor target, ActorWeapon weapon)
	{
		if (target.combatState == CombatState.BLOCK) {
			SoundPoolMgr.instance.playClip(target.gameObject, MyGameMgr.getInstance().clipBlock);
			return;
		}
		int damage = MyGameMgr.getInstance().calcWeaponDamage(target, weapon);
		target.health -= damage;
		ActorStateMgr targetStateMgr = target.GetComponent<ActorStateMgr>();
		if (targetStateMgr != null) {
			targetStateMgr.onHit(this, damage);
		}
		if (target.isDead() && isPlayer()) {
			((GameActorPlayer)this).addXp(MyGameMgr.calcXpNpcKill(level, target.level, MyGameMgr.getBaseKillXpValue(level)));
		}
	}
	
	// the nearest living NPC within range and in view, or null
	public GameActorNpc findNpcInFront(float range)
	{
		GameActorNpc nearest = null;
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			if (npc.gameObject.activeInHierarchy && !npc.isDead() && isInRangePosition(npc.myTransform.position, range) && isInView(npc)) {
				if (nearest == null || Vector3.Distance(myTransform.position, npc.myTransform.position) < Vector3.Distance(myTransform.position, nearest.myTransform.position)) {
					nearest = npc;
				}
			}
		}
		return nearest;
	}
	
	// the weapon in the primary slot, or null
	public ActorWeapon getWeapon()
	{
		ItemInstance ii = inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if (ii != null && ii.def is ItemDefWeapon) {
			return new ActorWeapon(this, ii);
		}
		return null;
	}
	
	public List<ItemInstance> getEquippedItems()
	{
		List<ItemInstance> list = new List<ItemInstance>();
		foreach (ItemInstance ii in inventory.getAllItems()) {
			if (inventory.isEquipped(ii)) {
				list.Add(ii);
			}
		}
		return list;
	}
	
	protected bool hasEquippedType(ItemDef.ItemType type)
	{
		return findOfType(getEquippedItems(), type) != null;
	}
	
	// the first item of that type, or null
	protected static ItemInstance findOfType(List<ItemInstance> items, ItemDef.ItemType type)
	{
		foreach (ItemInstance ii in items) {
			if (ii.def.type == type) {
				return ii;
			}
		}
		return null;
	}
	
	public bool hasShieldEquipped()
	{
		return hasEquippedType(ItemDef.ItemType.SHIELD);
	}
	
	public bool hasMeleeWeaponEquipped()
	{
		return hasEquippedType(ItemDef.ItemType.WEAPON_MELEE);
	}
	
	public bool hasRangedWeaponEquipped()
	{
		return hasEquippedType(ItemDef.ItemType.WEAPON_RANGE);
	}
	
	// armour of everything worn
	public float getPassiveArmorRating()
	{
		float armor = 0f;
		foreach (ItemInstance ii in getEquippedItems()) {
			armor += ii.def.armor;
		}
		return armor;
	}
	
	public void equipItem(ItemInstance ii)
	{
		inventory.equipItem(ii);
		updateModelFromInventory();
	}
	
	public void unequipItem(ItemInstance ii)
	{
		inventory.unequipItem(ii);
		updateModelFromInventory();
	}
	
	/// <summary>
	/// Shows the equipped items on the model: each one's world prefab is hung on the model's mount
	/// point named after its slot ("PRIMARY", "SECONDARY"), or on the model itself, on the model's layer.
	/// </summary>
	public void updateModelFromInventory()
	{
		foreach (GameObject obj in listEquipObjects) {
			Destroy(obj);
		}
		listEquipObjects.Clear();
		
		GameModel model = getGameModel();
		foreach (Inventory.EquipSlot slot in System.Enum.GetValues(typeof(Inventory.EquipSlot))) {
			ItemInstance ii = inventory.getEquippedItem(slot);
			GameObject prefab = null;
			if (ii != null) {
				prefab = Resources.Load(ItemDefMgr.RESOURCE_WORLD_BASE + ii.def.guiPrefabName) as GameObject;
			}
			if (prefab != null) {
				GameObject obj = (GameObject)Instantiate(prefab);
				Transform mount = model.getMountPointByName(slot.ToString());
				if (mount != null) {
					obj.transform.parent = mount;
				} else {
					obj.transform.parent = model.transform;
				}
				obj.transform.localPosition = Vector3.zero;
				GameUtil.setLayerRecursively(obj, model.gameObject.layer);
				listEquipObjects.Add(obj);
			}
		}
	}
	
	// the body starts to fade: nothing collides with it any more
	public void notifyStartDeadRemove()
	{
		getCharacterController().enabled = false;
	}
	
	// the body is gone
	public void notifyFinishDeadRemove()
	{
		Destroy(gameObject);
	}
}
