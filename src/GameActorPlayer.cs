using UnityEngine;

/// <summary>
/// The player (the object named "Player"). Each frame it moves through its CharacterController:
/// by the virtual stick (or straight ahead while auto-running) relative to its facing, plus a
/// jump or dodge arc when one is under way.
/// </summary>
public class GameActorPlayer : GameActor
{
	public static GameActorPlayer instance;
	
	public static int SKILL_XP_PER_POINT = 2;	// practice per point, times the next point's value
	public static float XP_PER_LEVEL = 100f;
	
	public string currentScene;
	public bool isRiding = false;
	public bool isSwimming = false;
	public bool autoMove = false;
	public int reputation = 0;
	public float runSpeed = 5f;
	public float jumpSpeed = 5f;	// upward speed at take-off
	public float gravity = 15f;
	public float dodgeSpeed = 6f;	// sideways speed of a dodge
	public float detectRange = 15f;	// NPCs nearer than this can spot the player
	public float combatRange = 20f;
	public float baseMaxWeight = 100f;
	public float activateRange = 2f;	// reach of the "Activate" action
	public BtnSwipeContainer actionPanel;
	public QuestMgr questMgr = new QuestMgr();
	public GameModel gameModelThird;
	public GameModel gameModelEquip;
	public float xp = 0f;	// kill XP towards the next level
	
	protected VirtualStick stick;
	protected Vector2 autoMoveDir;
	protected SwipeLook swipeLook;
	protected float jumpTime = -1f;	// time into the current jump, -1 when on the ground
	protected Vector3 jumpDir;
	
	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}
	
	protected override void Update()
	{
		base.Update();
		if (isDead()) {
			return;
		}
		Vector2 dir = Vector2.zero;
		if (autoMove) {
			dir = autoMoveDir;
		} else if (stick != null) {
			dir = stick.stickDir;
		}
		float speed = runSpeed;
		if (isSneaking) {
			speed = walkSpeed;
		}
		speed *= moveSpeedScale;
		Vector3 motion = (myTransform.right * dir.x + myTransform.forward * dir.y) * speed * Time.deltaTime;
		
		if (jumpTime >= 0f) {
			// height v*t - g*t*t/2, back on the ground at t = 2v/g
			float jumpEnd = 2f * jumpSpeed / gravity;
			float t = Mathf.Min(jumpTime + Time.deltaTime, jumpEnd);
			motion += jumpDir * (t - jumpTime) + Vector3.up * (getJumpHeight(t) - getJumpHeight(jumpTime));
			if (t >= jumpEnd) {
				jumpTime = -1f;
			} else {
				jumpTime = t;
			}
		}
		
		if (motion != Vector3.zero) {
			getCharacterController().Move(motion);
		}
	}
	
	protected float getJumpHeight(float t)
	{
		return jumpSpeed * t - 0.5f * gravity * t * t;
	}
	
	// a jump in place (worldVelocity zero) or a leap along worldVelocity; ignored mid-air
	protected void startJump(Vector3 worldVelocity)
	{
		if (jumpTime < 0f) {
			jumpTime = 0f;
			jumpDir = worldVelocity;
		}
	}
	
	public void setStick(VirtualStick stick)
	{
		this.stick = stick;
	}
	
	// dir: x strafe, y forward (Vector2.up runs straight ahead); only with the Auto Run option on
	public void processAutoMove(Vector2 dir)
	{
		autoMove = MyGameMgr.optionAutoRun;
		autoMoveDir = dir;
	}
	
	public void clearAutoMove()
	{
		autoMove = false;
	}
	
	// the action set on an action button (data1): "Jump" or "Activate"
	public void onAction(string data1, string data2, int n, float f)
	{
		if (data1 == "Jump") {
			startJump(Vector3.zero);
		} else if (data1 == "Activate") {
			// the activate message to what lies within reach (loot, doors, people)
			foreach (Collider c in Physics.OverlapSphere(myTransform.position, activateRange, -1)) {
				if (c.gameObject != gameObject) {
					c.gameObject.SendMessage(SwipeLook.MSG_ACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	// a dodge: a low jump along worldDir
	public void doJumpAction(Vector3 worldDir)
	{
		startJump(worldDir.normalized * dodgeSpeed);
	}
	
	// block while the button is held
	public void onActionBlock(SimpleButton.ButtonState state)
	{
		if (state == SimpleButton.ButtonState.BTN_ACTIVATED) {
			combatState = CombatState.BLOCK;
		} else {
			combatState = CombatState.MELEE_IDLE;
		}
	}
	
	// the spell of the equipped magic weapon, or null
	public ItemInstance getCurrentSpell()
	{
		return findOfType(getEquippedItems(), ItemDef.ItemType.WEAPON_MAGIC);
	}
	
	public bool shouldShowMagicButton()
	{
		return getCurrentSpell() != null;
	}
	
	/// <summary>
	/// Press readies the current spell; release casts it (once the attack timer allows) at the
	/// nearest NPC in view, hit with the magic weapon; a press dragged off the button casts nothing.
	/// </summary>
	public void onActionMagic(SimpleButton.ButtonState state)
	{
		ItemInstance spell = getCurrentSpell();
		if (state == SimpleButton.ButtonState.BTN_ACTIVATED) {
			if (spell != null) {
				combatState = CombatState.MAGIC_READY;
			}
			return;
		}
		if (state == SimpleButton.ButtonState.BTN_RELEASED && combatState == CombatState.MAGIC_READY && spell != null && timerAttack.isReady()) {
			timerAttack.reset();
			GameActor foe = findNpcInFront(viewRange);
			if (foe != null) {
				hit(foe, new ActorWeapon(this, spell));
			}
		}
		if (combatState == CombatState.MAGIC_READY) {
			combatState = CombatState.MELEE_IDLE;
		}
	}
	
	// kill XP: each XP_PER_LEVEL of it raises the level by one and gives an attribute point
	public void addXp(float amount)
	{
		xp += amount;
		while (xp >= XP_PER_LEVEL) {
			xp -= XP_PER_LEVEL;
			level++;
			attMgr.attributePointsToSpend++;
		}
	}
	
	public void dismount()
	{
		isRiding = false;
		if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
	}
	
	// an NPC near enough has the player as its enemy
	public bool isInCombat()
	{
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			ActorStateMgr stateMgr = npc.GetComponent<ActorStateMgr>();
			if (stateMgr != null && stateMgr.targetEnemy == this && !npc.isDead() && npc.isInRangePosition(myTransform.position, combatRange)) {
				return true;
			}
		}
		return false;
	}
	
	// an awake, living NPC within detectRange that has the player in view, or null
	public GameActor checkDetected()
	{
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			if (npc.gameObject.activeInHierarchy && !npc.isDead() && npc.isInRangePosition(myTransform.position, detectRange) && npc.isInView(this)) {
				return npc;
			}
		}
		return null;
	}
	
	public float getMaxWeight()
	{
		return baseMaxWeight + 10f * attMgr.getAttributeValue(Attribute.AttributeId.STRENGTH);
	}
	
	public GameModel getGameModelThird()
	{
		return gameModelThird;
	}
	
	public GameModel getGameModelEquip()
	{
		return gameModelEquip;
	}
	
	public SwipeLook getSwipeLook()
	{
		if (swipeLook == null) {
			swipeLook = GameObject.Find("SwipeLook").GetComponent<SwipeLook>();
		}
		return swipeLook;
	}
	
	/// <summary>
	/// Each action slot holds the id of its linked item in elemData2 and shows the item's name.
	/// clearMissing also unlinks items the player no longer has (after trading or dropping).
	/// </summary>
	public void updateGuiIcons(bool clearMissing)
	{
		if (actionPanel == null) {
			return;
		}
		foreach (SimpleGUIElement slot in actionPanel.targetContainer.getChildren()) {
			ItemInstance ii = null;
			if (slot.elemData2 != null) {
				ii = inventory.findItembyId(slot.elemData2);
			}
			if (ii == null && clearMissing) {
				slot.elemData2 = null;
			}
			if (ii == null) {
				slot.setLabelText("");
			} else {
				slot.setLabelText(ii.def.name);
			}
		}
	}
	
	// applies MyGameMgr.VIEW_FACTOR to the main camera through its LayerCullConfig
	public void updateViewFactor()
	{
		LayerCullConfig cullConfig = (LayerCullConfig)FindObjectOfType(typeof(LayerCullConfig));
		if (cullConfig != null) {
			cullConfig.configureCulling(Camera.main);
		}
	}
	
	protected static string PLAYER_TABLE = "PlayerDataTable";
	protected static string PROP_SCENE = "Scene";
	
	protected string getItemDataId(int index, string suffix)
	{
		return "Item." + index + "." + suffix;
	}
	
	// the level it is in, where it stands and faces, gold, items (and what is equipped), attributes,
	// points to spend, level and XP, into its save table
	public void onGameSave()
	{
		DataTable dataTable = GameDataMgr.dataMgr.getDataTable(PLAYER_TABLE, true);
		dataTable.setString(PROP_SCENE, Application.loadedLevelName);
		dataTable.setVector3("Position", myTransform.position);
		dataTable.setFloat("Facing", myTransform.eulerAngles.y);
		dataTable.setInt("Gold", inventory.getGold());
		dataTable.setInt("Level", level);
		dataTable.setInt("Points", attMgr.attributePointsToSpend);
		dataTable.setFloat("Xp", xp);
		int i = 0;
		foreach (ItemInstance ii in inventory.getAllItems()) {
			dataTable.setString(getItemDataId(i, "id"), ii.def.id);
			dataTable.setInt(getItemDataId(i, "qty"), ii.currentQuantity);
			dataTable.setBool(getItemDataId(i, "equipped"), inventory.isEquipped(ii));
			i++;
		}
		dataTable.setInt("ItemCount", i);
		foreach (Attribute.AttributeId attId in System.Enum.GetValues(typeof(Attribute.AttributeId))) {
			dataTable.setInt("Att." + attId, attMgr.getAttributeValueInt(attId));
		}
	}
	
	public void onGameLoad()
	{
		DataTable dataTable = GameDataMgr.dataMgr.getDataTable(PLAYER_TABLE);
		currentScene = dataTable.getString(PROP_SCENE);
		myTransform.position = dataTable.getVector3("Position");
		myTransform.rotation = Quaternion.Euler(0, dataTable.getFloat("Facing"), 0);
		inventory.clear();
		inventory.setGold(dataTable.getInt("Gold"));
		level = dataTable.getInt("Level");
		attMgr.attributePointsToSpend = dataTable.getInt("Points");
		xp = dataTable.getFloat("Xp");
		for (int i = 0; i < dataTable.getInt("ItemCount"); i++) {
			ItemInstance ii = inventory.addItemInstance(ItemDefMgr.getItemDef(dataTable.getString(getItemDataId(i, "id"))));
			ii.currentQuantity = dataTable.getInt(getItemDataId(i, "qty"));
			if (dataTable.getBool(getItemDataId(i, "equipped"))) {
				inventory.equipItem(ii);
			}
		}
		updateModelFromInventory();
		foreach (Attribute.AttributeId attId in System.Enum.GetValues(typeof(Attribute.AttributeId))) {
			attMgr.getAttribute(attId).baseValue = dataTable.getInt("Att." + attId);
		}
	}
	
	// the level of the save game just read
	public static string getSavedScene()
	{
		return GameDataMgr.dataMgr.getDataTable(PLAYER_TABLE).getString(PROP_SCENE);
	}
	
	public void modifyReputation(int delta)
	{
		reputation += delta;
	}
	
	// the change, but never above max afterwards
	public void modifyReputationWithMax(int delta, int max)
	{
		reputation = Mathf.Min(reputation + delta, max);
	}
	
	/// <summary>
	/// Practice: a success adds taskLevel to the skill's practice; enough practice raises the
	/// skill by a point, up to MyGameMgr.getMaxSkillLevel(level).
	/// </summary>
	public void onSkillSuccess(Attribute.AttributeId attId, int taskLevel)
	{
		Attribute att = attMgr.getAttribute(attId);
		att.xp += taskLevel;
		if (att.xp >= (att.baseValue + 1) * SKILL_XP_PER_POINT && att.baseValue < MyGameMgr.getMaxSkillLevel(level)) {
			att.xp = 0;
			att.modifyBase(1);
		}
	}
}
