using System;
using System.Collections;
using UnityEngine;

public class MyGameMgr : GameMgr
{
	// generational graphics settings
	public enum ShadowMode
	{
		NONE,
		SIMPLE,
		ADVANCED,
		REAL_TIME
	}

	public enum GlobalState
	{
		MAIN_MENU,
		LOADING,
		PLAY
	}

	public static MyGameMgr.ShadowMode shadowMode = MyGameMgr.ShadowMode.NONE;
	public static MyGameMgr.GlobalState globalState = MyGameMgr.GlobalState.MAIN_MENU;
	
	protected static string GAME_MGR_TABLE = "GameMgrDataTable";
	protected static string PROP_NPC_COUNT = "NpcCount";
	
	public static bool optionAutoAim = false;
	public static bool optionAutoRun = false;
	public static bool optionInvertY = false;
	public static string OPTION_SENSITIVITY = "Sensitivity";
	public static string OPTION_VIEW_DISTANCE = "ViewDistance";
	public static string OPTION_MUSIC_VOLUME = "MusicVolume";
	public static string OPTION_ATTACK_STYLE = "AttackStyle";
	public static string OPTION_AUTO_AIM = "AutoAim";
	public static string OPTION_AUTO_RUN = "AutoRun";
	public static string OPTION_DIFFICULTY = "Difficulty";
	public static string OPTION_INVERT_Y = "InvertY";
	public static string OPTION_BTN_ATTACK_X = "BtnAttackX";
	public static string OPTION_BTN_ATTACK_Y = "BtnAttackY";
	public static string OPTION_BTN_JUMP_X = "BtnJumpX";
	public static string OPTION_BTN_JUMP_Y = "BtnJumpY";
	public static string OPTION_BTN_MAGIC_X = "BtnMagicX";
	public static string OPTION_BTN_MAGIC_Y = "BtnMagicY";
	public static string OPTION_BTN_ACTIVATE_X = "BtnActivateX";
	public static string OPTION_BTN_ACTIVATE_Y = "BtnActivateY";
	
	public static float difficulty = 0; // 0.01 - 1.00
	public static float VIEW_FACTOR = 1f; // sight distance scale
	public static int ATTACK_STYLE = 0;
	public static int ATTACK_STYLE_BUTTON = 0;
	public static int ATTACK_STYLE_SWIPE = 1;
	public static string[] ATTACK_STYLE_DESC = new string[]{"Virtual Button","Tap To Attack"};
	
	public static string LOG_GAME = "Game";
	public static string LOG_DATA = "Data";
	public static string LOG_COMBAT = "Combat";
	public static string LOG_SYSTEM = "System";
	
	public static float DEFAULT_NPC_RANGE = 60; // max draw distance, in units, for NPCs from player.
	public static float maxNpcRange = MyGameMgr.DEFAULT_NPC_RANGE;
	
	public static string TAG_GUI_GAME = "GuiGame";
	public static string TAG_GUI_UNTAGGED = "Untagged";
	public static string TAG_GUI_MAIN_MENU = "GuiMainMenu";
	public static string TAG_GUI_MAIN_MENU_SIMPLE = "GuiMainMenuSimple";
	public static string TAG_GUI_GAME_OVER = "GuiGameOver";
	public static string TAG_GUI_DIALOG_NPC = "GuiDialogNpc";
	public static string TAG_GUI_DIALOG_OPTIONS = "GuiDialogOptions";
	public static string TAG_GUI_TRADE = "GuiTrade";
	public static string TAG_GUI_LOOT = "GuiLoot";
	public static string TAG_GUI_TRAINING = "GuiTraining";
	public static string TAG_GUI_LOCKPICK = "GuiLockpick";
	public static string TAG_WAKE_ON_FORCE = "WakeOnForce";
	public static string TAG_GUI_TRADE_SPECIAL = "GuiTradeSpecial";
	public static string TAG_GUI_REWARD = "GuiReward";
	
	public static int LAYER_DEFAULT = 0;
	public static int LAYER_PLAYER = 8;
	public static int LAYER_ENEMY = 9;
	public static int LAYER_FRIENDLY = 10;
	public static int LAYER_DEAD = 11;
	public static int LAYER_PLAYER_MODEL = 12;
	public static int LAYER_NPC_MODEL = 13;
	public static int LAYER_WORLD = 14;
	public static int LAYER_WORLD_OBJECT = 15;
	public static int LAYER_WORLD_DETAIL_OBJECT = 16;
	public static int LAYER_WORLD_PHYSICS = 17;		// interactive physics objects
	public static int LAYER_HIDDEN = 19;			
	public static int LAYER_CLIMBABLE = 20;			// rope and ladders
	public static int LAYER_ACTIVATABLE = 21;		// can activate an item via the world
	public static int LAYER_PROJECTILE = 22;
	public static int LAYER_SIMPLE_SHADOW = 23;
	public static int LAYER_GUI0 = 24;
	public static int LAYER_WORLD_OVERLAY = 28;	    // below GUI textures but above normal world, used for using textures with GUI while seeing world through
	public static int LAYER_GUI_TEXTURE = 29;
	public static int LAYER_POST_GUI = 30;
	
	// world layers are 14, 15, 16
	public static int layerMaskWorldWithDefault; // default and all world geometry layers
	public static int layerMaskWorld; // terrain and world, not default
	public static int layerMaskWorldAndActivatable; // all world plus activatable layer
	public static int layerMaskWorldPhysics; // things you can drop and stack
	public static int layerMaskNpc; // enemy and friendly (does not include dead)
	public static int layerMaskCancelAutoMove; // things that actyivate an NPC on raycast check: default + world geometry + npcs + activatable + climbable

	// multi-platform
	public static bool isTegra;
	public static int SHADER_LOD_HIGH = 500;
	public static int SHADER_LOD_LOW = 500;
	
	private static MyGameMgr myInstance = null;
	public static IconConfigMgr gameIconMgr = null;
	
	public SimpleGUIElement elemGameMessage;
	protected float timeHideMessage = 0;
	
	public ProgressBarGuiTexture progress;
		
	public Material shadowBlobMaterial;
	public SimpleGUIContainer[] containerShowEquipModel;
	
	// audio
	public AudioClip clipBlock;
	public AudioClip clipParry;
	public AudioClip clipSheatheMelee;
	public AudioClip clipUnsheatheMelee;
	public AudioClip clipTake;

	public Material matEnhancement;
	
	// cursor
	public Texture2D cursorTex;
	
	// special lights
	public Light[] specialLights;
	
	protected GuiFader fader; // fader belongs to MyGameMgr cuz its used during scene changes
	
	protected GameObject objFader; // has fade object on it, for GuiFadeMgr
	
	protected float distNpc = 0;
	protected GameObject objMainCam;
	protected GameObject objCaptureCam;
	public Transform tPostGuiCamPlayer43; // 3d cam for player screen in 4x3 format
	protected GameObject objPostGuiCam;
	
	protected Transform tPostGuiCamPlayer;
	protected Transform tPostGuiCamWorldMap;
	
	protected bool showEquipModel = false;

	protected CameraMgr.Mode savedCamMode = CameraMgr.Mode.Third; // cache the cam mode we were in prior to pausing
	protected float timeUnpaused;
	
	// the location that needs to be traveled to.
	protected LocationDef defTravelTarget = null;
	
	protected bool guiInitialized = false;
	
	//------------------
	// singleton accessor
	public static MyGameMgr getInstance ()
	{
		if (myInstance == null) {
			myInstance = (MyGameMgr) UnityEngine.Object.FindObjectOfType (typeof(MyGameMgr));
		}
		
		return myInstance;
	}
	
	//------------------
	public static string getStartGameSceneName ()
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer) {
			return "StartGame_desktop";
		} else if (Application.platform == RuntimePlatform.OSXPlayer) {
			return "StartGame_desktop";
		} else if (Application.platform == RuntimePlatform.LinuxPlayer) {
			return "StartGame_desktop";
		}
		
		return "StartGame_desktop";
	}
	
	//------------------
	public void pushCameraMode ()
	{
		savedCamMode = CameraMgr.instance.cameraModeId;
		
		// Only the first and third person modes are restored on unpause; any other mode (ride,
		// inventory and so on) is saved as Third.
		if (savedCamMode != CameraMgr.Mode.Third && savedCamMode != CameraMgr.Mode.First) {
			savedCamMode = CameraMgr.Mode.Third;
		}
	}
	
	//------------------
	public void popCameraMode ()
	{
		// if we're riding we need the ride cam, even if the previous state was first or third.
		if (GameActorPlayer.instance.isRiding) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Ride;
		} else {
			CameraMgr.instance.cameraModeId = savedCamMode;
		}
	}
	
	//-------------------
	public Camera getPostGuiCam ()
	{
		return objPostGuiCam.camera;
	}
	
	//===============================================
	// componenet callbacks
	//-------------------
	private void Awake ()
	{
		print("MyGameMgr Awake()");
		// In the editor the range is widened to 1000 so that nearly every NPC stays active.
		if (Application.isEditor) {
			maxNpcRange = 1000;
			DEFAULT_NPC_RANGE = 1000;
		}
		
		// detect device generation:
		GameMgr.detectDeviceGen();
		
		// force high detail stuff in editor:
		if (Application.isEditor) {
			shadowMode = MyGameMgr.ShadowMode.REAL_TIME;
		}
		shadowMode=MyGameMgr.ShadowMode.REAL_TIME;
		
		SimpleGUI.setGuiInitCallback (onGuiInitialized);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// setup layer masks
		layerMaskWorldWithDefault = 1 << MyGameMgr.LAYER_DEFAULT;
		layerMaskWorldWithDefault |= 1 << MyGameMgr.LAYER_WORLD;
		layerMaskWorldWithDefault |= 1 << MyGameMgr.LAYER_WORLD_OBJECT;
		layerMaskWorld = 1 << MyGameMgr.LAYER_WORLD;
		layerMaskWorld |= 1 << MyGameMgr.LAYER_WORLD_OBJECT;
		layerMaskWorldAndActivatable = layerMaskWorld;
		layerMaskWorldAndActivatable |= 1 << MyGameMgr.LAYER_ACTIVATABLE; // hopefully this is the only use we will make of Activatable -overkill removed layer.
		layerMaskNpc = 1 << MyGameMgr.LAYER_ENEMY;
		layerMaskNpc |= 1 << MyGameMgr.LAYER_FRIENDLY;
		layerMaskWorldPhysics = 1 << LAYER_WORLD_PHYSICS;
		layerMaskCancelAutoMove = 1 << MyGameMgr.LAYER_DEFAULT; // default
		layerMaskCancelAutoMove |= 1 << MyGameMgr.LAYER_WORLD; // terrain and world
		layerMaskCancelAutoMove |= 1 << MyGameMgr.LAYER_WORLD_OBJECT;
		layerMaskCancelAutoMove |= 1 << MyGameMgr.LAYER_ENEMY; // hostile
		layerMaskCancelAutoMove |= 1 << MyGameMgr.LAYER_FRIENDLY; // friendly
		layerMaskCancelAutoMove |= 1 << MyGameMgr.LAYER_ACTIVATABLE; // activatable items
		layerMaskCancelAutoMove |= 1 << LAYER_CLIMBABLE;
		
		initAwake ();
		
		// Camera.main and the named objects must exist in the scene; a missing one causes a null
		// reference here.
		objMainCam = Camera.main.gameObject;
		objCaptureCam = GameObject.Find("CameraCapture");
		objCaptureCam.camera.enabled = true;
		objCaptureCam.SetActive(false);

		objPostGuiCam = GameObject.Find("CameraPostGui");
		objPostGuiCam.camera.enabled = true;
		objPostGuiCam.SetActive(false);
		
		tPostGuiCamPlayer = GameObject.Find("tPostGuiCamPlayer").transform;
		tPostGuiCamPlayer.gameObject.SetActive(false); // deactivate right off the bat
		tPostGuiCamWorldMap = GameObject.Find ("tPostGuiCamWorldMap").transform;
		tPostGuiCamWorldMap.gameObject.SetActive(false); // deactivate rt off the bat

		
		GameObject gameIconMgrObj = GameObject.Find ("GameIconMgr");
		gameIconMgr = gameIconMgrObj.GetComponent<IconConfigMgr> ();
		
		GameObject fadeObj = GameObject.Find ("BackgroundFade");
		fader = fadeObj.GetComponent<GuiFader> ();
		
		progress.gameObject.SetActive(false);
		
		applyOptions();
	}
	
	private void Start() {
		// Apply Unity cursor after 1/10 second because CameraMgr disables cursor when the world is setup.
		// Necessary hack for now; we'll refactor in another game :)
		this.Invoke("SetCustomCursor", 0.1f);
	}

	private void SetCustomCursor() {
		if (Application.platform != RuntimePlatform.LinuxPlayer)
			Cursor.SetCursor(cursorTex, Vector2.zero, CursorMode.Auto);
	}
	
	private void OnDestroy() {
		// destroy the main cam, unlinking it from the player. 
		// This prevents CameraMgr from getting null ref and crashing
		// it is important that this object is destroyed because
		// scene object destruction is random
		// if the single camera does not get destroyed, bad shit happens
		if (objMainCam != null) {
			// Destroying the camera here removes any dependence on the order in which scene
			// objects are destroyed.
			Destroy(objMainCam);
		}
	}
	
	public void resetScreenPrefs() {
		// may have modified desired pref sizes, let's reset...
		PlayerPrefs.Save();
	}
	
	private void OnApplicationQuit() {
		resetScreenPrefs();
		
		if (CutScene.cutSceneIsRunning) {
			return;
		}
		
		// only save game in editor
		if (Application.isEditor && globalState == GlobalState.PLAY) {
			GameState.saveGame(GameConfig.activeSlotIndex);
		}
	}
	
	private void OnApplicationPause(bool pauseState) {
		if (CutScene.cutSceneIsRunning) {
			return;
		}
		
		if (!Application.isEditor && pauseState == true) {
			if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY) {
				GameState.saveGame(GameConfig.activeSlotIndex);
				
				// use inventory panel to invoke pause and player gui manipulation:
				if (!GameActorPlayer.instance.isDead() && !GameMgr.isPaused) {
					GameObject obj = GameObject.Find ("BtnInventory");
					if (obj != null) {
						SimplePushButton btn = obj.GetComponent <SimplePushButton> ();
						btn.simulatePress();
					}
				}
			}
		}
	}
	
	//-------------------
	public void showMessage (string s)
	{
		showMessage (s, 2);
	}
	
	//-------------------
	public void showMessage (string s, float duration)
	{
		elemGameMessage.setLabelText (s);
		elemGameMessage.scaleToLabelSize ();
		elemGameMessage.show (true);
		
		timeHideMessage = Time.realtimeSinceStartup + duration;
	}
	
	//-----------------
	public static void cullLayer (Camera cam, int layer)
	{
	    // Only clears the layer bit; the XOR runs only when the bit is set, so it never turns a
	    // layer on.
	    if((cam.cullingMask & (1 << layer)) != 0)
	        cam.cullingMask ^= (1 << layer);
	}
	
	//-------------------
	// called from GameMgr.onFrame();
	public override void onFrame ()
	{		
		// Uses real time, so messages still expire while timeScale is 0 or reduced.
		if (elemGameMessage.isEnabled && Time.realtimeSinceStartup > timeHideMessage) {
			elemGameMessage.setLabelText (string.Empty);
			elemGameMessage.hide (true);
		}
		
		showEquipModel = false;
		// The model is shown if any of the listed containers is enabled.
		for (int i = 0; i < containerShowEquipModel.Length; i++) {
			if (containerShowEquipModel [i].isEnabled == true) {
				showEquipModel = true;
			}
		}
		
		if (showEquipModel) {
			ensurePlayerModelGui ();	
		} else {
			ensurePlayerModelGuiHidden ();
		}
	}
	
	//===============================================
	// custom methods
	public override void onGameTick ()
	{
		updateNearbyNpcs (false);
	}
	
	//------------------
	// iterate through the persistent list and active/deactive based on distance
	public void updateNearbyNpcs (bool forceUpdate)
	{
		// Cutscenes stop distance culling unless the caller forces it, so the actors in the
		// cutscene are not switched off.
		if (CutScene.cutSceneIsRunning && !forceUpdate) {
			return;
		}
		// wake up NPCs that are with about 60 units or so of the player and have been disabled by the persistence mechanism.
		
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			
			// NPCs marked neverDeactivate get a dummy distance of 1, which is always in range, so
			// they stay active.
			if (npc.neverDeactivate) {
				distNpc = 1.0f;
			} else {
				distNpc = Vector3.Distance (GameActorPlayer.instance.myTransform.position, npc.myTransform.position);
			}
			
			if (distNpc <= maxNpcRange) {
				if (npc.gameObject.active == false) {
					// reactivates the npc once the player is in range
					npc.gameObject.SetActiveRecursively(true);
				}
			} else {
				if (npc.gameObject.active == true) {
					// makes npc totally disappear
					npc.gameObject.SetActiveRecursively(false);
				}
			}	
			
		}
		
	}
	
	//-------------------
	protected string getNpcBaseDataId(int index, string suffix) {
		return "Npc."+index+"."+suffix;
	}
	//-------------------
	public override void onGameSave() {
		// Records are stored by index as "Npc.<i>.id" and "Npc.<i>.prefab", with the count stored
		// separately. restoreNpcs reads back exactly that many entries.
		DataTable dataTable = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE, true);
		
		int i = 0;
		int npcCount = GameActorNpc.listAllNpc.Count;
		dataTable.setInt(PROP_NPC_COUNT, npcCount);
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			
			dataTable.setString(getNpcBaseDataId(i, "id"),npc.ID);
			
			dataTable.setString(getNpcBaseDataId(i, "prefab"),npc.getSavedPrefabName());
			
			i++;
		}
	}
	//-------------------
	public override void onGameLoad() {
		restoreNpcs();
	}
	
	//-------------------
	public override void onSceneChange() {
		ObjectPoolMgr.instance.returnAllPending();
		
		DataTable dataTable = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE, true);
		// Zeroing the count on scene change means restoreNpcs spawns nothing from the previous
		// scene's records, although the per-index keys remain.
		dataTable.setInt(PROP_NPC_COUNT, 0);
	}
	
	//-------------------
	public void restoreNpcs () {
		UnityEngine.Object loadedObject;
		GameObject loadedObjectInstance;
		
		
		DataTable dataTable = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE, true);
		int npcCount = dataTable.getInt(PROP_NPC_COUNT,0);
		for (int i = 0; i < npcCount; i++) {
			
			string id = dataTable.getString(getNpcBaseDataId(i, "id"), null);
			string prefabName = dataTable.getString(getNpcBaseDataId(i, "prefab"), null);
			
			// An NPC is only instantiated when no persistent object with that id exists yet, so
			// restoring twice does not create duplicates.
			if (GameMgr.findPersistentById(id) == null) {
				// load and instantiate new actor
				loadedObject = Resources.Load(GameActorNpc.RESOURCE_BASE + prefabName);
				loadedObjectInstance = Instantiate(loadedObject) as GameObject;
				// The instance is named after the prefab, which drops Unity's "(Clone)" suffix.
				loadedObjectInstance.name = prefabName;
				loadedObjectInstance.GetComponent<GameActorNpc>().ID = id;
			}
			
		}

	}

	//-------------------
	// non-linear accumulating kill xp
	// larger for weaker enemies
	// smaller for stronger enemies
	// about level to match - about 2.5 kills per level up.
	public static float getBaseKillXpValue(int playerLevel) {
		if (playerLevel < 3) {
			return 50;
		} else if (playerLevel < 4){
			return 30;
		} else if (playerLevel < 5){
			return 20;
		}
		
		// From level 5 up: kills = 5 + level/3, XP = 100/kills. Level 6 gives 100/7 ≈ 14.3, and
		// level 30 gives 100/15 ≈ 6.7.
		float kills = 5 + playerLevel/3f;
		
		return 100f/kills;
	}
	
	public static float calcXpNpcKill(int playerLevel, int npcLevel, float baseXpValue) {
		
		float xp = baseXpValue;
		float xpLevelFactor = 0;
		if (npcLevel > playerLevel) {
			// Each level the NPC has above the player adds 0.3. NPC +2 gives 1.6, and from +4 on
			// the factor is capped at 2.
			xpLevelFactor = 1 + (npcLevel - playerLevel) * 0.3f; // about double xp for 3 levels better
			if (xpLevelFactor > 2) {
				xpLevelFactor = 2;
			}
		} else {
			// Equal levels give 1, a 1-level-lower NPC gives 0.5, and 2 lower gives 0.33. From 9
			// levels below, the 0.1 floor applies.
			xpLevelFactor = 1f / (1+(playerLevel - npcLevel)); // for 2 levels wort gives about 0.5
			if (xpLevelFactor < 0.1f) {
				xpLevelFactor = 0.1f;
			}
		}
		
		return xpLevelFactor * xp;
	}
	
	//-------------------
	public static int getMaxSkillLevel(int actorLevel) {
		return actorLevel * 5;
	}
	
	//-------------------
	public static float getSkillRatio(GameActor actor, Attribute.AttributeId attId) {
		// Divides by level*5. An actor at level 0 gives a divisor of 0, and the float division
		// then yields infinity or NaN.
		return actor.attMgr.getAttributeValue(attId)/getMaxSkillLevel(actor.level);
	}
	
	//-------------------
	// calc actual combat power for an actor out of a skill
	public static float getSkillPower(GameActor actor, Attribute.AttributeId attId) {
		// The Max with 1 keeps power at 1 or more even when the attribute value is negative.
		return Mathf.Max(1 + actor.attMgr.getAttributeValue(attId) * 0.2f, 1);
			
	}
	
	//-------------------
	// calc actual combat power for an actor out of a core attribute
	public static float getCoreAttributePower(GameActor actor, Attribute.AttributeId attId) {
		return actor.attMgr.getAttributeValue(attId) * 2;
	}
	
	//-------------------
	public int calcWeaponDamage(GameActor actorHit, ActorWeapon weapon) {
		LogMgr.log(MyGameMgr.LOG_COMBAT, "calcWeaponDamage: "+weapon.actor.name+"("+weapon.actor.level+") hit "+actorHit.name+"("+actorHit.level+") with: "+weapon.getItemDefWeapon().name);
		
		float totalDamage = weapon.calcDamage();
		LogMgr.log(MyGameMgr.LOG_COMBAT, "baseDamage from weapon: "+totalDamage+" weaponPower: "+weapon.getItemDefWeapon().power + " vari: "+weapon.getItemDefWeapon().variance);

		Attribute.AttributeId attIdBonus = weapon.getBonusAttributeId();
		totalDamage *= weapon.actor.attMgr.getAttributeValueAsPercentFactor(attIdBonus);
		LogMgr.log(MyGameMgr.LOG_COMBAT, "***baseDamage after modifier bonus or penalty: "+totalDamage);

		totalDamage += weapon.actor.attMgr.getAttributeValue(weapon.getItemDefWeapon().attId);
		LogMgr.log(MyGameMgr.LOG_COMBAT, "baseDamage after skill added: "+totalDamage + " skill was: "+weapon.actor.attMgr.getAttributeValue(weapon.getItemDefWeapon().attId));
		
		Attribute.AttributeId attIdCore = weapon.getCoreAttributeId();
		totalDamage += getCoreAttributePower(weapon.actor, attIdCore);
		LogMgr.log(MyGameMgr.LOG_COMBAT, "baseDamage after core att: "+totalDamage + " core Att power was: "+getCoreAttributePower(weapon.actor, attIdCore));
		
		if (weapon.actor.isSneaking) {
			totalDamage *= weapon.actor.attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.STEALTH_ATTACK);
		}
		
		// player is sneaking
		if (weapon.actor.isPlayer() && weapon.actor.isSneaking) { // sneak attack
			int percentBonus = 100 + weapon.actor.attMgr.getAttributeValueInt(Attribute.AttributeId.STEALTH_ATTACK);
			GameEventLog.instance.onGameEvent("Sneak attack!\n(Damage +"+percentBonus+"%)");
		}
		
		// player will do half the damage or double damage depending on difficulty.
		if (actorHit.isPlayer()) {
			// Scale runs from 0.5 at difficulty 0 to 2.0 at difficulty 1. The default 0.35 gives
			// 0.5 + 0.525 = 1.025, so damage to the player is barely changed.
			totalDamage *= (0.5f + MyGameMgr.difficulty*1.5f); // up to 50% bonus damage received or loss of up to 50% damage received
			LogMgr.log(MyGameMgr.LOG_COMBAT, "***baseDamage after Difficulty bonus or penalty: "+totalDamage);
		}
		
		float targetDefense = actorHit.attMgr.getAttributeValue(Attribute.AttributeId.DEFEND);
		LogMgr.log(MyGameMgr.LOG_COMBAT, "***targetDefense: "+targetDefense);
		
		targetDefense *= actorHit.attMgr.getAttributeValueAsPercentFactor(Attribute.AttributeId.DEFEND_BONUS);
		LogMgr.log(MyGameMgr.LOG_COMBAT, "***targetDefense with defenseBonus: "+targetDefense);
		
		float targetArmorRating = actorHit.getPassiveArmorRating();
		LogMgr.log(MyGameMgr.LOG_COMBAT, "***targetArmor Rating: "+targetArmorRating);
		
		// defensive power =  defenseRating from attribute + armor from equipment
		totalDamage -= (targetDefense + targetArmorRating);
		
		// The floor of 1 means every hit does damage, however strong the target's defense.
		if (totalDamage < 1) {
			totalDamage = 1; // always do at least 1 damage
		}
		
		LogMgr.log(MyGameMgr.LOG_COMBAT, "Final damage after defense: "+totalDamage);
		LogMgr.log(MyGameMgr.LOG_COMBAT, "Final damage % health: "+(int)(totalDamage/actorHit.getMaxHealth()*100));
		
		// Truncation toward zero; 7.9 becomes 7. The floor above keeps the result at 1 or more.
		return (int)totalDamage;
	}
	//===============================================
	public override void onPause() {
		// The mode must be saved before it is changed to Inventory, otherwise popCameraMode would
		// restore Inventory.
		pushCameraMode();
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Inventory;
		
		// warmup the cam so the paused landscape looks right
		WarmupCam.instance.warmUp();
		
		StartCoroutine(capturePausedView ());
		
		configPostGuiCamPlayer();
	}
	
	//------------------
	public override void onUnpause() {
		enableMainCam();
		
		GameActorPlayer.instance.updateGuiIcons(true);
		
		timeUnpaused = Time.time;
	}
	
	//------------------
	public bool timeElapsedSinceUnpause(float amt) {
		if (Time.time - timeUnpaused >= amt) {
			return true;
		}
		return false;
	}
	
	
	//------------------
	// need to delay pausing the game until the pause cam has captured a frame otherwise the player will be white
	private IEnumerator capturePausedView() {
		objCaptureCam.SetActive(true);
		yield return null;
		objPostGuiCam.SetActiveRecursively(true);
		yield return null;
		objMainCam.SetActive(false);
		objCaptureCam.SetActive(false);
	}
	//------------
	public void enableMainCam() {
		objMainCam.active = true;
		objCaptureCam.active = false;
		
		GameUtil.setActiveState (objPostGuiCam, false);
		
		popCameraMode(); // put back CameraMgr mode we were in prior to paused
	}
	
	//------------------
	public void configPostGuiCamPlayer() {
		objPostGuiCam.transform.position = tPostGuiCamPlayer.transform.position;
		objPostGuiCam.transform.rotation = tPostGuiCamPlayer.transform.rotation;
		
		GameUtil.setActiveState (tPostGuiCamPlayer.gameObject, true);
		
		if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3 && tPostGuiCamPlayer43 != null) {
			objPostGuiCam.transform.position = tPostGuiCamPlayer43.position;
			objPostGuiCam.transform.rotation = tPostGuiCamPlayer43.rotation;
		}
		
		GameUtil.setLayerRecursively (tPostGuiCamWorldMap.gameObject, LAYER_HIDDEN);
		GameUtil.setActiveState (tPostGuiCamWorldMap.gameObject, false);
	}
	
	//-------------------
	public void configPostGuiCamWorldMap() {
		objPostGuiCam.transform.position = tPostGuiCamWorldMap.transform.position;
		objPostGuiCam.transform.rotation = tPostGuiCamWorldMap.transform.rotation;
		
		GameUtil.setActiveState (tPostGuiCamWorldMap.gameObject, true);
		GameUtil.setLayerRecursively (tPostGuiCamWorldMap.gameObject, LAYER_POST_GUI);
		
		GameUtil.setActiveState (tPostGuiCamPlayer.gameObject, false);
	}
	//------------
	public void ensurePlayerModelGui() {
		// The layer is switched only when it differs, which avoids reapplying the layer and
		// refreshing the model every frame.
		if (GameActorPlayer.instance.getGameModel().gameObject.layer != LAYER_POST_GUI) {
			showPlayerModelGui();
		}
	}
	
	//------------
	public void ensurePlayerModelGuiHidden() {
		if (GameActorPlayer.instance.getGameModel().gameObject.layer != LAYER_PLAYER_MODEL) {
			hidePlayerModelGui();
		}
	}
	
	//------------
	public void showPlayerModelGui() {
		GameUtil.setLayerRecursively(GameActorPlayer.instance.getGameModel().gameObject, LAYER_POST_GUI);
		GameActorPlayer.instance.updateModelFromInventory();
		
		GameUtil.hideAllTrailRenderers(GameActorPlayer.instance.getGameModel().gameObject);
	}
	
	//------------
	private IEnumerator doShowPlayerModelGui() {
		// wait until cur frame is finished so first person model doesn't show
		yield return null;
		
		Debug.Log ("setting player model to post gui layer");
		GameUtil.setLayerRecursively(GameActorPlayer.instance.getGameModel().gameObject, LAYER_POST_GUI);
		GameActorPlayer.instance.updateModelFromInventory();
		
		// bleah, need to hide these trail renderers, as they sometimes show up when the player is flying in the sky.
		GameUtil.hideAllTrailRenderers(GameActorPlayer.instance.getGameModel().gameObject);
	}
	
	//------------
	public void hidePlayerModelGui() {
		GameUtil.setLayerRecursively(GameActorPlayer.instance.getGameModel().gameObject, LAYER_PLAYER_MODEL);
	}
	
	//------------
	public GuiFader getGuiFader() {
		return fader;
	}
	
	//-------------------
	public static int getMinValue(float baseVal, float variance) {
		// A fraction of the base either way, truncated. Base 20 with variance 0.25 gives 15 here
		// and 25 in getMaxValue.
		return (int)(baseVal - variance * baseVal);
	}
	
	//-------------------
	public static int getMaxValue(float baseVal, float variance) {
		return (int)(baseVal + variance * baseVal);
	}
	
	//------------------
	public void returnToMainMenu() {
		// Kept alive so the GUI survives the load into the main menu.
		DontDestroyOnLoad(SimpleGUI.instance.gameObject);
        
		unpauseGame ();
		globalState = GlobalState.LOADING;
		SimpleGUI.instance.hideAllElements();
		
		notifyChangeScene ();
		
		Application.LoadLevel("MainMenu");
	}
	
	//-----------------
	public void travelToLocation(LocationDef def) {
		travelToLocation(def, 1.0f);
	}
	
	//-----------------
	public void travelToLocation(LocationDef def, float fadeTime) {
		print("travel to location: "+def.getText());
		// Stored for onFadeOutComplete, which does the actual scene switch once the fade-out
		// listener fires.
		defTravelTarget = def;
		
		// don't destroy gui so that the location text persists through scene load
        DontDestroyOnLoad(SimpleGUI.instance.gameObject);
		
		GuiFadeMgr.instance.fadeOut(0, fadeTime, this.gameObject);
	}
	
	//------------------
	public bool getWorldHeight(Vector3 worldPos, out float h) {
		return getWorldHeight(10, worldPos, out h);
	}
	
	//-------------------
	// perform a raycast using the provided point.
	// returns true is the point is above the ground.  
	// h will contain the world hieght at the point or originally provided point if no ground was found.
	//------------------
	// offsetHeight is how much to shift the initial position of the raycast up, then we look down
	public bool getWorldHeight(float offsetHeight, Vector3 worldPos, out float h) {
		RaycastHit hit;
		// Casts straight down from offsetHeight above the point, over 20 units, against world
		// layers only, so a default offset of 10 also finds ground up to 10 below.
		if (Physics.Raycast(worldPos + Vector3.up * offsetHeight, -Vector3.up, out hit, 20, layerMaskWorld)) {
			// HACK: shift the terrain up a bit to avoid z fighting with road layers which all seem to be 0.3 above the main terrain.
			h = hit.point.y + 0.05f;
			return true;
		} else {
			h = worldPos.y;
			return false;
		}
	}
	
	//-------------------
	// just like above method but with arguments for more control
	public bool getWorldHeight(float offsetHeight, Vector3 worldPos, float distance, int layerMask, out float h, out int layerHit) {
		Debug.DrawRay(worldPos + Vector3.up * offsetHeight, -Vector3.up * distance, Color.white,3);
		RaycastHit hit;
		if (Physics.Raycast(worldPos + Vector3.up * offsetHeight, -Vector3.up, out hit, distance, layerMask)) {
			layerHit = hit.collider.gameObject.layer;
			h = hit.point.y + 0.05f;
			return true;
		} else {
			h = worldPos.y;
			// -1 signals that nothing was hit, since no valid layer index is negative.
			layerHit = -1;
			return false;
		}
	}

	//----------------------
	// GuiFadeMgr listener implementation
	//----------------------
	public void onFadeOutStart() {
	}
	
	//----------------------
	// after the fade finishes we can set destination
	public void onFadeOutComplete() {
		// The game is saved before currentScene changes, so the save still records the scene being
		// left.
		GameState.saveGame(GameConfig.activeSlotIndex);
	
		GameActorPlayer.instance.currentScene = defTravelTarget.sceneName;
		GameConfig.setLinkTarget (defTravelTarget.targetObjectName);

		MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
		GameActorPlayer.instance.isSwimming = false;
		GameActorPlayer.instance.isSneaking = false;
        
		unpauseGame();
		SimpleGUI.instance.hideAllElements();
		notifyChangeScene();
		keepStartSceneObjects();
		// Loads the shared loader scene; the destination comes from currentScene and the link
		// target set above.
		Application.LoadLevel("GameLoader");
	}
	
	//------------------------
	public void loadScene(string sceneName) {
		SimpleGUI.instance.StartCoroutine(doLoad (sceneName));
	}

	//------------------------
	protected string getRealLevelName(string levelName) {
		if (GameMgr.DEVICE_GEN != GameMgr.DEVICE_GEN1) {
			return levelName;
		}
		
		if (levelName  == "forest_level3") {
			return "forest_level3_low";
		}
		
		if (levelName  == "aven_city_scaled") {
			return "aven_city_scaled_low2";
		}
		
		if (levelName  == "meadow") {
			return "meadow_low";
		}
		
		if (levelName  == "snow_level") {
			return "snow_level_low";
		}
		
		return levelName;
	}
	
	//-------------------------
	// loading is special - uses its own persistent scene with fader and progress bar
	// each level must implement a scene that copies the global state so it can continue gracefully.
	IEnumerator doLoad(string levelName) {
		// The game is frozen while the level loads, and timeScale goes back to 1 only after the
		// bar has been filled.
		Time.timeScale = 0;
        // Keeps the GUI, which holds the progress bar, alive across the level swap.
        DontDestroyOnLoad(SimpleGUI.instance.gameObject);
       
        GameUtil.setActiveState(progress.gameObject, true);
        
		progress.setProgress(0);
        yield return null;
        
        AsyncOperation op = Application.LoadLevelAsync(getRealLevelName(levelName));
        
        float newProgress = 0;
        while (!op.isDone) {
            if (progress != null) {
				newProgress = op.progress;
				progress.setProgress(newProgress); 
			}
             
			yield return null; 
        } 
		// the new level starts (a kept GameMgr places the player there)
		levelStarted = false;
		
		// After the async load reports done, the bar is stepped up by 0.1 each frame until it
		// reaches 1, so it visibly completes. If progress is destroyed during the load, this stops
		// at once.
		bool done = false;
		while(!done) {
            if (progress == null) {
				done = true;
			} else {
				newProgress += 0.1f;
				
				if (newProgress >= 1) {
					newProgress = 1;
					done = true;
				}
				progress.setProgress(newProgress);
			}
			yield return null;
		}
		        
        if (progress != null) {
            progress.setProgress(0);
            GameUtil.setActiveState(progress.gameObject, false);
        }
		Time.timeScale = 1;
        yield return null;
    }
	
	//--------------------
	public void bulletTime(float duration) {
		StartCoroutine(doBulletTime(duration));
	}
	
	//--------------------
	private IEnumerator doBulletTime(float duration) {
		// Slows the game to 0.2 speed and shortens the physics step to match. Elapsed time is
		// counted in real time and stops while paused, so a pause does not use up the duration.
		Time.timeScale = 0.2f;
		Time.fixedDeltaTime = 0.005f;
		float timeElapsed = 0f;
		bool done = false;
		while(!done) {
			
			if (!isGamePaused()) {
				timeElapsed += SimpleGUI.instance.timeDeltaReal;
				if (timeElapsed >= duration) {
					Time.timeScale = 1f;
						Time.fixedDeltaTime = 0.03f;
					done = true;
				}
			}
			
			yield return null;
	   }
	}
	
	//-----------------
	public void applyOptions () {
		print("applying Options");
			
			// sensitivity
			SwipeLook swipeLook = GameObject.Find ("SwipeLook").GetComponent<SwipeLook> ();
			float optionSensPref = PlayerPrefs.GetFloat (OPTION_SENSITIVITY, 0.3f);
			print("***Pref Sensitivity: "+optionSensPref);
			// Maps the 0..1 preference to a look sensitivity of 20..120; the default 0.3 gives 50.
			swipeLook.sensitivity = 20 + optionSensPref * 100;
			
			// view distance
			float optionViewDistPref = PlayerPrefs.GetFloat (OPTION_VIEW_DISTANCE, getViewDistanceDefault());
			print("***Pref View Distance: "+optionViewDistPref);
			// Maps the 0..1 preference to a view factor of 0.75..1.25; the default 0.7 gives 1.1.
			VIEW_FACTOR = 0.75f + (0.5f * optionViewDistPref);
			
			GameActorPlayer.instance.updateViewFactor();
			
			// music volume
			float optionMusicVolPref = PlayerPrefs.GetFloat (OPTION_MUSIC_VOLUME, 0.4f);
			print("***Pref Music Volume: "+optionMusicVolPref);
			audio.volume = optionMusicVolPref;
			
			// Auto-aim is always forced off here, whatever preference is stored.
			optionAutoAim = false;
			optionAutoRun = GameUtil.convertIntToBool (PlayerPrefs.GetInt (OPTION_AUTO_RUN, 1));
			optionInvertY = GameUtil.convertIntToBool (PlayerPrefs.GetInt (OPTION_INVERT_Y, 0));
			
			difficulty = PlayerPrefs.GetFloat (OPTION_DIFFICULTY, 0.35f);
			print("***Pref Difficulty: "+difficulty);
			
			ATTACK_STYLE = PlayerPrefs.GetInt (OPTION_ATTACK_STYLE, ATTACK_STYLE_BUTTON);
		
		applyGuiOptions();
	}
	
	//-----------------
	public static float getViewDistanceDefault () {
		if (GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN1) {
			return 0.0f;
		}
		
		if (GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN2) {
			return 0.2f;
		}
		 
		if (GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN3) {
			return 0.6f;
		}
		
		return 0.7f;  
	}
	
	//===============================================
	// callbacks 
	//-------------------
	public void onGuiInitialized() {
		guiInitialized = true;
		applyGuiOptions();
	}
	
	protected void applyGuiOptions(){
		// Button objects exist only after the GUI is built. Before that this returns at once, and
		// onGuiInitialized calls it again later.
		if (guiInitialized == false) {
			return;
		}
		// these elements don't exist until after gui is initialized
		float relX;
		float relY;
		
		// attack button
		GameObject attackBtnObj = GameObject.Find ("BtnAttack");
		if (attackBtnObj != null) {
			
			AnimatedButton btnAttack = GameObject.Find ("BtnAttack").GetComponent<AnimatedButton> ();
			
			// When no preference is stored, the button's current position is the default, and it
			// is written back so that later reads see it.
			relX = PlayerPrefs.GetFloat (OPTION_BTN_ATTACK_X, btnAttack.relPos.x);
			relY = PlayerPrefs.GetFloat (OPTION_BTN_ATTACK_Y, btnAttack.relPos.y);
			PlayerPrefs.SetFloat (OPTION_BTN_ATTACK_X, relX);
			PlayerPrefs.SetFloat (OPTION_BTN_ATTACK_Y, relY);
			
			btnAttack.setNewGuiPos (new Vector2 (relX, relY));
		}
		
		// jump button
		GameObject jumpBtnObj = GameObject.Find ("BtnJump");
		if (jumpBtnObj != null) {
			SimpleButton btnJump = GameObject.Find ("BtnJump").GetComponent<SimpleButton> ();
			relX = PlayerPrefs.GetFloat (OPTION_BTN_JUMP_X, btnJump.relPos.x);
			relY = PlayerPrefs.GetFloat (OPTION_BTN_JUMP_Y, btnJump.relPos.y);
			PlayerPrefs.SetFloat (OPTION_BTN_JUMP_X, relX);
			PlayerPrefs.SetFloat (OPTION_BTN_JUMP_Y, relY);
			btnJump.setPositionGuiRelative (new Vector2 (relX, relY));
		}
		
		// magic button
		GameObject magicBtnObj = GameObject.Find ("BtnMagic");
		if (magicBtnObj != null) {
			AnimatedButton btnMagic = GameObject.Find ("BtnMagic").GetComponent<AnimatedButton> ();
			relX = PlayerPrefs.GetFloat (OPTION_BTN_MAGIC_X, btnMagic.relPos.x);
			relY = PlayerPrefs.GetFloat (OPTION_BTN_MAGIC_Y, btnMagic.relPos.y);
			PlayerPrefs.SetFloat (OPTION_BTN_MAGIC_X, relX);
			PlayerPrefs.SetFloat (OPTION_BTN_MAGIC_Y, relY);
			btnMagic.setNewGuiPos (new Vector2 (relX, relY));
		}
		
		// activate button
		GameObject activateBtnObj = GameObject.Find ("BtnActivate");
		if (activateBtnObj != null) {
			SimpleButton btnActivate = GameObject.Find ("BtnActivate").GetComponent<SimpleButton> ();
			relX = PlayerPrefs.GetFloat (OPTION_BTN_ACTIVATE_X, btnActivate.relPos.x);
			relY = PlayerPrefs.GetFloat (OPTION_BTN_ACTIVATE_Y, btnActivate.relPos.y);
			PlayerPrefs.SetFloat (OPTION_BTN_ACTIVATE_X, relX);
			PlayerPrefs.SetFloat (OPTION_BTN_ACTIVATE_Y, relY);
			btnActivate.setPositionGuiRelative (new Vector2 (relX, relY));
		}
		
	}
	
	//-------------------
	public static GameObject createWorldItem(ItemDef def, Vector3 pos, Quaternion rot) {
		
		UnityEngine.Object loadedObject = null;
		string itemPath = null;
		
		// try to load the world model first
		itemPath = ItemDefMgr.RESOURCE_WORLD_BASE + def.guiPrefabName;
		// The world prefab is tried first and the GUI prefab is used as a fallback. If neither
		// loads, Instantiate receives null.
		loadedObject  = Resources.Load (itemPath);
		if (loadedObject != null) {
			print ("Created world object: " + itemPath);
		}

		
		// load gui model
		if (loadedObject == null) {
			itemPath = ItemDefMgr.RESOURCE_GUI_BASE + def.guiPrefabName;
			loadedObject  = Resources.Load (itemPath);
		}
		
		if (loadedObject != null) {
			print ("Created world object: " + itemPath);
		}
		
		// instantiate item
		GameObject instance = Instantiate (loadedObject) as GameObject;
		
		GameObject hilight = GameUtil.FindFromBase (instance, "Hilight");
		if (hilight != null) {
			hilight.SetActiveRecursively (false);
		}
		
		
		// configure position
		instance.transform.position = pos;
		instance.transform.rotation = rot;
		
		// always give these things a collider
		ensureCollider (instance);
		
		// item script
		WorldItem script = instance.GetComponent<WorldItem> ();
		if (script == null) {
			script = instance.AddComponent<WorldItem> ();
		}
		
		script.itemId = def.id;
		
		// Only the root object is moved to the physics layer; its children keep their own layers.
		instance.layer = LAYER_WORLD_PHYSICS;
		
		return instance;
	}
	
	//-------------------
	public static void ensureCollider (GameObject obj) {

		if (obj == null) {
			return;
		}
		if (obj.collider == null) {
			obj.AddComponent<BoxCollider>();
		}
	
	}
	
	//=------------------
	// way to configure any game object into an interactive, droppable and stackable world item.	
	public static void ensureWorldPhysics (GameObject obj) {
		
		if (obj == null) {
			return;
		}
		
		// box collider
		if (obj.collider == null) {
			obj.AddComponent<BoxCollider>();
		}
		
		// rigid body 
		if (obj.rigidbody == null) {
			obj.AddComponent<Rigidbody>();
		}
		
		// configure collider
		obj.collider.isTrigger = false;
		
		// Only BoxColliders are resized; any other collider type already present is left as it is.
		if (obj.collider is BoxCollider) {
			BoxCollider box = (BoxCollider) obj.collider;
			if (box != null) {
				// Grows any collider axis whose world extent is under 0.2, so thin items do not
				// slip through the ground. Example: size 0.1 at scale 0.5 has world size 0.05, so
				// the local size becomes 0.2/0.5 = 0.4. Zero-scale axes are skipped to avoid
				// dividing by zero.
				float minWorldSize = 0.2f;
				Vector3 worldSize = box.size;
				Vector3 worldScale = obj.transform.localScale;
				worldSize.Scale(worldScale);
				Vector3 col = box.size;
				if (worldSize.x < minWorldSize && worldScale.x != 0) {
					col.x = minWorldSize/worldScale.x;
				}
				if (worldSize.y < minWorldSize && worldScale.y != 0) {
					col.y = minWorldSize/worldScale.y;
				}
				if (worldSize.z < minWorldSize && worldScale.z != 0) {
					col.z = minWorldSize/worldScale.z;
				}
				
				
				box.size = col;
			}
		}
		
		// configure rigid body
		obj.rigidbody.isKinematic = false;
		obj.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
	}

	//-------------------
	public static void dropWorld (GameObject obj) {
		if (obj == null) {
			return;
		}
		
		ensureWorldPhysics(obj);
		
		obj.rigidbody.useGravity = true;
		
		// Started on the singleton because this method is static and cannot run a coroutine
		// itself.
		getInstance().StartCoroutine(getInstance().doDropWorld (obj));
	}
	
	//--------------------
	protected IEnumerator doDropWorld(GameObject obj) { 
		if (obj != null) {
			ensureWorldPhysics(obj);
			obj.rigidbody.useGravity = true;
			bool done = false;
			// Loops until the object is destroyed or its rigidbody sleeps. Each pass yields twice,
			// so the check runs about every other frame.
			while (!done) {
				yield return null;
				
				if (obj == null) {
					done = true;
				} else if (obj.rigidbody.IsSleeping()) {
					done = true;
				} else {
					float ht;
					if (getWorldHeight(30, obj.transform.position, out ht)) {
						// Recovery for items that fell through the ground: once the object is more
						// than about 10 units below the ground hit by the raycast, it is put to
						// sleep and snapped back onto the surface (ht minus the 0.05 lift
						// getWorldHeight adds). The ray starts 30 units up, so such ground is in its reach.
						if (obj.transform.position.y < ht - 10.05f) {
							obj.rigidbody.Sleep();
							
							obj.transform.position = new Vector3(obj.transform.position.x, ht - 0.05f, obj.transform.position.z);
						}
					}
				}
				yield return null;
			} 
			
			print ("doDropWorld finished");
		}
	}

	//--------------------
	public bool isCrimeWitnessed ()
	{
		if (!GameActorPlayer.instance.isSneaking) {
			// Friendly NPCs within 10 units count as witnesses, but only when the player is not
			// sneaking.
			Collider[] cols = Physics.OverlapSphere(GameActorPlayer.instance.myTransform.position, 10f, 1 << LAYER_FRIENDLY);
			if (cols.Length > 0) {
				return true;
			}
		}
		return false;
	}
}
