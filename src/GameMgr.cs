using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the game manager: drives the registered GameBehaviours (onFrame each frame, onUpdate at
/// each one's interval of game time, onGameInit at the level start), the game tick, pause and the
/// save / scene-change notifications, and holds the device tier.
/// </summary>
public class GameMgr : MonoBehaviour
{
	public static GameMgr instance;
	
	// device tiers, ordered; a desktop player is above GEN3, the top tier
	public static int DEVICE_GEN1 = 1;
	public static int DEVICE_GEN2 = 2;
	public static int DEVICE_GEN3 = 3;
	public static int DEVICE_GEN;
	
	public static bool isPaused = false;
	
	public static float GAME_TICK_SECS = 1f;
	
	protected class Registration
	{
		public GameBehaviour behaviour;
		public float intervalSecs;
		public float timeNextUpdate;
	}
	
	// static, as behaviours may register before the GameMgr of their scene wakes
	protected static List<Registration> listRegistered = new List<Registration>();
	
	protected bool levelStarted = false;
	protected float timeNextTick = 0;
	
	//------------------
	public static void detectDeviceGen()
	{
		DEVICE_GEN = DEVICE_GEN3 + 1;
	}
	
	//------------------
	public static void registerGameBehaviour(GameBehaviour b, float intervalSecs)
	{
		Registration r = new Registration();
		r.behaviour = b;
		r.intervalSecs = intervalSecs;
		r.timeNextUpdate = Time.time + intervalSecs;
		listRegistered.Add(r);
		
		// registered after the level start: the init levels come at once
		if (instance != null && instance.levelStarted) {
			initBehaviour(b);
		}
	}
	
	protected static void initBehaviour(GameBehaviour b)
	{
		b.onGameInit(InitLevel.ONE);
		b.onGameInit(InitLevel.TWO);
		b.onGameInit(InitLevel.THREE);
	}
	
	//------------------
	// live persistent object with that save id, or null
	public static GameObject findPersistentById(string id)
	{
		foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
			if (npc != null && npc.ID == id) {
				return npc.gameObject;
			}
		}
		return null;
	}
	
	//------------------
	protected void initAwake()
	{
		instance = this;
	}
	
	//------------------
	// the level starts on the first frame (the subclass has its own Start)
	void Update()
	{
		if (!levelStarted) {
			startLevel();
		}
		
		onFrame();
		
		float now = Time.time;
		foreach (Registration r in listRegistered.ToArray()) {
			GameBehaviour b = r.behaviour;
			if (b == null) {
				// destroyed: dropped
				listRegistered.Remove(r);
				continue;
			}
			if (!b.enabled || !b.gameObject.activeInHierarchy) {
				continue;
			}
			if (b.updateFrame) {
				b.onFrame();
			}
			if (now >= r.timeNextUpdate) {
				r.timeNextUpdate = nextTime(r.timeNextUpdate, r.intervalSecs, now);
				b.onUpdate();
			}
		}
		
		if (now >= timeNextTick) {
			timeNextTick = nextTime(timeNextTick, GAME_TICK_SECS, now);
			onGameTick();
		}
	}
	
	// keeps the cadence; after a gap, starts again from now
	protected static float nextTime(float due, float interval, float now)
	{
		due += interval;
		if (due <= now) {
			due = now + interval;
		}
		return due;
	}
	
	//------------------
	protected void startLevel()
	{
		levelStarted = true;
		
		// a debug session (DebugGame) or a saved game went through the start scene: go on to its scene, started there
		string sceneGoOn = GameConfig.DEBUG_GAME_START_SCENE;
		if (GameState.loadPending) {
			sceneGoOn = GameActorPlayer.getSavedScene();
		}
		if (sceneGoOn != null && Application.loadedLevelName != sceneGoOn) {
			keepStartSceneObjects();
			levelStarted = false;
			Application.LoadLevel(sceneGoOn);
			return;
		}
		
		// play starts after travel (which hid every element) or a Load: the game's HUD is shown
		bool showHud = GameState.loadPending || GameConfig.getLinkTarget() != null;
		placePlayer();
		
		foreach (Registration r in listRegistered.ToArray()) {
			if (r.behaviour != null) {
				initBehaviour(r.behaviour);
			}
		}
		
		// a level loaded from a save game: the game takes its records back
		if (GameState.loadPending) {
			GameState.loadPending = false;
			onGameLoad();
			GameActorPlayer.instance.onGameLoad();
		}
		
		MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
		if (showHud) {
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		}
		
		// play starts: the swipe look area turns the player
		BtnSwipeLook look = (BtnSwipeLook) Object.FindObjectOfType(typeof(BtnSwipeLook));
		if (look != null) {
			look.setEnableLook(true);
		}
	}
	
	//------------------
	// the start scene holds the game's objects: going on from it to a level, they are kept through the loads
	public static void keepStartSceneObjects()
	{
		if (Application.loadedLevelName != MyGameMgr.getStartGameSceneName()) {
			return;
		}
		foreach (GameObject o in Resources.FindObjectsOfTypeAll(typeof(GameObject))) {
			if (o.transform.parent == null) {
				DontDestroyOnLoad(o);
			}
		}
	}
	
	//------------------
	// puts the player at the debug start (with its items and reputation), or at the link target of a travel
	protected void placePlayer()
	{
		if (GameConfig.DEBUG_GAME_START_SCENE != null) {
			GameActorPlayer player = GameActorPlayer.instance;
			player.myTransform.position = GameConfig.DEBUG_GAME_START_POS;
			player.myTransform.rotation = Quaternion.Euler(0, GameConfig.DEBUG_GAME_START_FACING, 0);
			player.level = GameConfig.DEBUG_GAME_START_LEVEL;
			player.reputation = GameConfig.debugReputation;
			foreach (string id in GameConfig.debugItems) {
				player.inventory.addItemInstance(ItemDefMgr.getItemDef(id));
			}
			player.currentScene = GameConfig.DEBUG_GAME_START_SCENE;
			GameConfig.DEBUG_GAME_START_SCENE = null;
		} else if (GameConfig.getLinkTarget() != null) {
			GameObject target = GameObject.Find(GameConfig.getLinkTarget());
			if (target != null) {
				GameActorPlayer.instance.myTransform.position = target.transform.position;
				GameActorPlayer.instance.myTransform.rotation = target.transform.rotation;
			}
			GameConfig.setLinkTarget(null);
		}
	}
	
	//------------------
	public bool isGamePaused()
	{
		return isPaused;
	}
	
	public void pauseGame()
	{
		Time.timeScale = 0;
		isPaused = true;
		onPause();
	}
	
	public void unpauseGame()
	{
		Time.timeScale = 1;
		isPaused = false;
		onUnpause();
	}
	
	// before a scene load; behaviours destroyed with the old scene drop out of the registry
	public void notifyChangeScene()
	{
		onSceneChange();
	}
	
	//------------------
	// overridden by the game
	public virtual void onFrame() {}
	public virtual void onGameTick() {}
	public virtual void onGameSave() {}
	public virtual void onGameLoad() {}
	public virtual void onSceneChange() {}
	public virtual void onPause() {}
	public virtual void onUnpause() {}
}
