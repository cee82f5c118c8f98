/*
 * Checks the data layer of the game through its public calls. The covered parts are typed key
 * tables and the manager that owns them, saved game variables and option variables, the binary
 * save stream and how it reads back, the save folders and temp folders, bundled data text, the
 * subject log, scene-tree helpers, number helpers and layer sets. Each fact builds its own
 * objects, and the saved state, files and scene come from the shared GameTest base. Static
 * switches such as LogMgr.enableLogging are set back before the fact ends so later facts are not
 * affected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	/// <summary>
	/// Gives a stream of n zero bytes. Only its length matters, because FileMgr treats a very short
	/// file differently from a 24-byte one.
	/// </summary>
	static MemoryStream bytes(int n) { return new MemoryStream(new byte[n]); }

	[Fact]
	public void dataTableKeepsTypedValuesAndStoresReadDefaults()
	{
		DataTable t = new DataTable();
		// Values of five types go into one table, and each one is read back with its own getter.
		t.setString("name", "Bob"); t.setInt("hp", 7); t.setFloat("speed", 1.5f); t.setBool("dead", true); t.setVector3("pos", Vector3.one);
		Assert.Equal("Bob", t.getString("name"));
		Assert.Equal(1.5f, t.getFloat("speed"));
		Assert.True(t.getBool("dead"));
		// A bool stored as true reads back as 1 through getInt, so the typed getters can read
		// across types.
		Assert.Equal(1, t.getInt("dead"));
		Assert.Equal(Vector3.one, t.getVector3("pos"));
		Assert.Contains("hp=7\n", t.ToString());
		// Reading a missing key without a default gives 0 and stores nothing, as the next hasKey
		// shows.
		Assert.Equal(0, t.getInt("gold"));
		Assert.False(t.hasKey("gold"));
		// Passing a default stores it. The next call with 9 still returns the stored 5 rather than
		// its own default.
		Assert.Equal(5, t.getInt("gold", 5));
		Assert.Equal(5, t.getInt("gold", 9));
		// getBool with a default stores it in the same way, so key "b" exists afterwards.
		Assert.True(t.getBool("b", true) && t.hasKey("b"));
		t.clear();
		Assert.False(t.hasKey("hp"));
	}

	[Fact]
	public void dataMgrCreatesFindsAndDropsTables()
	{
		DataMgr m = new DataMgr();
		// A plain lookup of a missing name gives null and creates nothing.
		Assert.Null(m.getDataTable("Npc"));
		Assert.False(m.hasDataTable("Npc"));
		// Passing true creates the table when it is missing. The same instance is returned later,
		// and it starts out persistent.
		DataTable npc = m.getDataTable("Npc", true);
		Assert.Same(npc, m.getDataTable("Npc"));
		Assert.True(npc.persistent);
		// createDataTable refuses a name that is already taken and throws ArgumentException
		// instead of replacing the table.
		Assert.Throws<ArgumentException>(() => m.createDataTable("Npc"));
		m.getDataTable("Temp", true).persistent = false;
		// Only tables whose persistent flag is false are dropped. Npc stays and Temp goes.
		m.clearNonPersistentData();
		Assert.True(m.hasDataTable("Npc"));
		Assert.False(m.hasDataTable("Temp"));
		m.clearAllData();
		Assert.Empty(m.htDataTable);
	}

	[Fact]
	public void gameVarsAreKeptInPlayerPrefsAndReadBack()
	{
		// The same registration runs twice. On the first run the defaults are used, and after a
		// restart the saved prefs win over those defaults.
		Action register = () => {
			GameVarMgr.registerInt("testGold", 10);
			// This variable is registered with false. After saving it is found under the key
			// "SLOT1_testName", while the other three keep their bare names as prefs keys.
			GameVarMgr.registerString("testName", "Ann", false);
			GameVarMgr.registerFloat("testSpeed", 1f);
			GameVarMgr.registerBool("testHard", false);
		};
		register();
		Assert.Equal(10, GameVarMgr.getInt("testGold"));
		GameVarMgr.setInt("testGold", 12);
		// modifyInt adds to the current value: 12 + 3 gives 15, the value that is saved below.
		GameVarMgr.modifyInt("testGold", 3);
		GameVarMgr.setString("testName", "Bo");
		GameVarMgr.setFloat("testSpeed", 2.5f);
		GameVarMgr.setBool("testHard", true);
		GameVarMgr.saveGameVars();
		// Values reach PlayerPrefs only through saveGameVars, and a bool is kept as the int 1.
		Assert.Equal(15, PlayerPrefs.GetInt("testGold"));
		Assert.Equal("Bo", PlayerPrefs.GetString("SLOT1_testName"));
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("testSpeed", 0f));
		Assert.Equal(1, PlayerPrefs.GetInt("testHard"));
		Host.quit();
		Host.reset();	// the prefs file is read again
		// Registering after the reset picks up the saved 15, "Bo", 2.5 and true instead of the
		// defaults.
		register();
		Assert.Equal(15, GameVarMgr.getInt("testGold"));
		Assert.Equal("Bo", GameVarMgr.getString("testName"));
		Assert.Equal(2.5f, GameVarMgr.getFloat("testSpeed"));
		Assert.True(GameVarMgr.getBool("testHard"));
		// resetVars sets every variable back to the default it was registered with.
		GameVarMgr.resetVars();
		Assert.Equal(10, GameVarMgr.getInt("testGold"));
		Assert.Equal("Ann", GameVarMgr.getString("testName"));
		Assert.Equal(1f, GameVarMgr.getFloat("testSpeed"));
		Assert.False(GameVarMgr.getBool("testHard"));
	}

	[Fact]
	public void optionVarsCycleAndKeepTheSelectedIndex()
	{
		Action register = () => {
			// The option arrays give a label and a value per index, and the last argument is the
			// starting index. Index 1 gives "Mid" and the value 20.
			GameVarMgr.registerOptionInt("testDetail", new[] { "Low", "Mid", "High" }, new[] { 10, 20, 40 }, 1);
			GameVarMgr.registerOptionFloat("testZoom", new[] { "Near", "Far" }, new[] { 0.5f, 2f }, 0);
		};
		register();
		Assert.Equal("Mid", GameVarMgr.getOptionDesc("testDetail"));
		Assert.Equal(20, GameVarMgr.getInt("testDetail"));
		// Cycling goes 1 to 2 and then wraps from 2 to 0, so the value becomes 10.
		GameVarMgr.cycleOptionVar("testDetail");
		GameVarMgr.cycleOptionVar("testDetail");
		Assert.Equal(10, GameVarMgr.getInt("testDetail"));
		GameVarMgr.cycleOptionVar("testZoom");
		Assert.Equal(2f, GameVarMgr.getFloat("testZoom"));
		GameVarMgr.saveGameVars();
		// The prefs keep the selected index (0 and 1), not the option value (10 and 2).
		Assert.Equal(0, PlayerPrefs.GetInt("testDetail"));
		Assert.Equal(1, PlayerPrefs.GetInt("testZoom"));
		// Registering again reads the stored index, so the labels become Low and Far instead of
		// the registered starting indices.
		register();
		Assert.Equal("Low", GameVarMgr.getOptionDesc("testDetail"));
		Assert.Equal("Far", GameVarMgr.getOptionDesc("testZoom"));
	}

	[Fact]
	public void saveStreamWritesEveryTypeThatTheReadStreamReadsBack()
	{
		Transform hero = Scene.on(Scene.make("Hero")).transform;
		hero.position = new Vector3(1, 2, 3);
		hero.rotation = Quaternion.Euler(0, 45, 0);
		Quaternion q = Quaternion.Euler(10, 20, 30);
		Hashtable props = new Hashtable { { "s", "txt" }, { "i", 4 }, { "f", 0.5f }, { "v", new Vector3(1, 2, 3) }, { "l", new DataStringList { "x", "y" } }, { "n", null }, { "b", true } };
		FileWriteStream w = FileMgr.getSaveGameStream();
		// Every value is written in a fixed order, and the reads below must follow the same order
		// because the stream carries no names.
		w.writeByte(200); w.writeInt(-5); w.writeFloat(1.25f); w.writeBool(true); w.writeBool(false);
		// A null string is written and reads back as the empty string.
		w.writeString("héllo"); w.writeString(null);
		w.writeVector2(new Vector2(1, 2)); w.writeVector3(new Vector3(4, 5, 6)); w.writeQuaternion(q);
		w.writePositionAndRotation(hero);
		w.writeVector3Array(new[] { Vector3.one, Vector3.up }); w.writeVector2Array(new[] { Vector2.one });
		w.writeFloatArray(new[] { 1f, 2f }); w.writeIntArray(new[] { 3, 4 });
		// writeRGB keeps only three channels, so the alpha of 0.5 reads back as 1.
		w.writeRGB(new Color(1f, 0.2f, 0f, 0.5f));
		w.writeStringList(new ArrayList { "a", "b" }); w.writeStringList(new List<string> { "c" });
		w.writeDataStringList(new DataStringList { "d" }); w.writeStringTable(new Hashtable { { "k", "v" } });
		w.writePropertyTable(props);
		w.writeTransform(hero);
		string path = FileMgr.getDirName(0) + "/save_001";
		// The bytes are kept in w.ms until they are saved to the slot folder. The stream is closed
		// only after that.
		FileMgr.saveMemoryStream(w.ms, path);
		w.close();

		FileReadStream r = FileMgr.getFileReadStream(path);
		Assert.Equal(200, r.readByte());
		Assert.Equal(-5, r.readInt());
		Assert.Equal(1.25f, r.readFloat());
		Assert.True(r.readBool());
		Assert.False(r.readBool());
		Assert.Equal("héllo", r.readString());
		Assert.Equal("", r.readString());
		Assert.Equal(new Vector2(1, 2), r.readVector2());
		Assert.Equal(new Vector3(4, 5, 6), r.readVector3());
		// Unity's == on quaternions is an approximate test, so small float error after the round
		// trip still passes.
		Assert.True(q == r.readQuaternion());
		Transform loaded = Scene.on(Scene.make("Loaded")).transform;
		r.readPositionAndRotation(loaded);
		// Position is compared within 1e-4 units rather than exactly.
		Assert.True(Vector3.Distance(hero.position, loaded.position) < 1e-4f);
		Assert.True(hero.rotation == loaded.rotation);
		Assert.Equal(new[] { Vector3.one, Vector3.up }, r.readVector3Array());
		Assert.Equal(new[] { Vector2.one }, r.readVector2Array());
		Assert.Equal(new[] { 1f, 2f }, r.readFloatArray());
		Assert.Equal(new[] { 3, 4 }, r.readIntArray());
		Color c = r.readRGB();
		Assert.True(c.r == 1f && Mathf.Abs(c.g - 0.2f) < 1e-4f && c.b == 0f && c.a == 1f);
		Assert.Equal(new ArrayList { "a", "b" }, r.readStringList());
		Assert.Equal(new List<string> { "c" }, r.readGenericStringList());
		Assert.Equal(new[] { "d" }, r.readDataStringList());
		Assert.Equal("v", r.readStringTable()["k"]);
		Hashtable h = r.readPropertyTable();
		// All seven keys come back, including the two whose values are lost.
		Assert.Equal(7, h.Count);
		foreach (string k in new[] { "s", "i", "f", "v" }) Assert.Equal(props[k], h[k]);
		// A DataStringList value keeps its type through the property table, so it can be cast
		// back.
		Assert.Equal(new[] { "x", "y" }, (DataStringList)h["l"]);
		foreach (string k in new[] { "n", "b" }) Assert.True(h.ContainsKey(k) && h[k] == null);	// a type it has no byte for reads back as null
		// writeTransform is the only item left unread, so its bytes are what remain.
		Assert.Equal(40, r.getBytesRemaining());	// writeTransform: pose and scale
		r.close();
	}

	[Fact]
	public void fileMgrListsNewestSavesTrimsOldOnesAndMapsTempFiles()
	{
		// Called before initDirectories, the trim returns quietly instead of failing.
		FileMgr.trimDirectoryFiles(0, 2);	// no folder yet: nothing to trim
		FileMgr.initDirectories();
		// With no save files, both lookups give null rather than an empty result.
		Assert.Null(FileMgr.getNewestSaveGameFilename(0));
		Assert.Null(FileMgr.getSaveGameFilenameAll(0));
		Assert.False(FileMgr.hasGameFiles(0));
		string dir = FileMgr.getDirName(0);
		// save_001 is written last, yet save_003 comes out newest. The order therefore follows the
		// file names, highest first, and not the write time.
		foreach (string n in new[] { "save_002", "save_003", "save_001" }) FileMgr.saveMemoryStream(bytes(24), dir + "/" + n);
		Assert.True(FileMgr.hasGameFiles(0));
		Assert.Equal(dir + "/save_003", FileMgr.getNewestSaveGameFilename(0));
		// Passing false gives the bare file name without the folder.
		Assert.Equal("save_003", FileMgr.getNewestSaveGameFilename(0, false));
		Assert.Equal(new[] { dir + "/save_003", dir + "/save_002", dir + "/save_001" }, FileMgr.getSaveGameFilenameAll(0));
		// The trim keeps the two newest names and deletes save_001.
		FileMgr.trimDirectoryFiles(0, 2);
		Assert.Equal(new[] { dir + "/save_003", dir + "/save_002" }, FileMgr.getSaveGameFilenameAll(0));

		// A slot file maps to the same file name inside the slot's temp folder.
		string temp = FileMgr.getTempFileNameFromSlotFileName(0, dir + "/save_003");
		Assert.Equal(FileMgr.getTempDirName(0) + "/save_003", temp);
		foreach (string n in new[] { "save_001", "save_002", "save_003" }) FileMgr.saveMemoryStreamToTemp(bytes(24), FileMgr.getTempDirName(0) + "/" + n);
		// The temp trim works the same way as the slot trim and keeps only the single newest file.
		FileMgr.trimTempDirectoryFiles(0, 1);
		Assert.Equal(new[] { "save_003" }, Directory.GetFiles(FileMgr.getTempDirName(0)).Select(Path.GetFileName));
		Assert.Equal(24, FileMgr.getTempFileReadStream(temp).getBytesRemaining());

		// A 19-byte file opens as null, the same result as a missing file. The 24-byte files above
		// do open.
		FileMgr.saveMemoryStream(bytes(19), dir + "/short");
		Assert.Null(FileMgr.getFileReadStream(dir + "/short"));
		Assert.Null(FileMgr.getFileReadStream(dir + "/missing"));
	}

	[Fact]
	public void resourceDataStringIsTheBundledDataText()
	{
		string text = FileMgr.getResourceDataString("scenes");
		Assert.StartsWith("forest_level3\tThe Old Forest", text);
		// The text is the file Data/scenes.txt under Resources.basePath, and the byte form returns
		// it unchanged.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Resources.basePath, "Data", "scenes.txt")), FileMgr.getResourceDataBytes("scenes"));
	}

	[Fact]
	public void logMgrWritesSubjectLinesToTheGameLogWhenEnabled()
	{
		string file = Path.Combine(Application.persistentDataPath, "game.log");
		// While logging is off, nothing is written and the log file is not even created.
		LogMgr.log("Combat", "off");
		Assert.False(File.Exists(file));
		LogMgr.enableLogging = true;
		try
		{
			LogMgr.log("Combat", "hit 5");
			// A DEBUG line is dropped while Combat has the default level.
			LogMgr.log(LogMgr.LogLevel.DEBUG, "Combat", "detail");
			// Raising Combat to DEBUG lets the next DEBUG line through. The level is then set back
			// so later facts see the default.
			LogMgr.setLogLevel("Combat", LogMgr.LogLevel.DEBUG);
			LogMgr.log(LogMgr.LogLevel.DEBUG, "Combat", "detail 2");
			LogMgr.setLogLevel("Combat", LogMgr.LogLevel.DEFAULT);
			// FileShare.ReadWrite lets this reader open the file even while the logger still holds
			// it open for writing. Carriage returns are removed so the comparison does not depend
			// on line endings.
			using (StreamReader sr = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				Assert.Equal("[Combat] hit 5\n[Combat] detail 2\n", sr.ReadToEnd().Replace("\r", ""));
		}
		finally { LogMgr.enableLogging = false; }
	}

	[Fact]
	public void gameUtilFindsChildrenByNameOrPartOfIt()
	{
		GameObject root = Scene.make("Player");
		GameObject hand = Scene.make("HandRight", root.transform);
		// The sword stays inactive, so the lookups below show that an inactive child is still
		// found.
		GameObject sword = Scene.make("SwordIron(Clone)", hand.transform);	// stays inactive
		Scene.on(hand); Scene.on(root);
		// The search includes the base object itself.
		Assert.Same(root, GameUtil.FindFromBase(root, "Player"));
		Assert.Same(sword.transform, GameUtil.FindTFromBase(root, "SwordIron(Clone)"));
		// The plain lookup needs the whole name, so "Sword" alone finds nothing. The wildcard
		// forms below accept a part of the name.
		Assert.Null(GameUtil.FindFromBase(root, "Sword"));
		// A null base gives null instead of throwing.
		Assert.Null(GameUtil.FindFromBase(null, "Player"));
		Assert.Same(sword, GameUtil.FindFromBaseWildcard(root, "Sword"));
		Assert.Same(hand.transform, GameUtil.FindTFromBaseWildcard(root, "Hand"));
		Scene.on(sword);
		// The sword was switched on just before, and it ends up inactive along with its parent.
		// disableByName therefore turns off the named object's children as well.
		GameUtil.disableByName(root, "HandRight");
		Assert.False(hand.activeSelf || sword.activeSelf);
	}

	[Fact]
	public void gameUtilSetsTheLayerDownTheTree()
	{
		GameObject root = Scene.on(Scene.make("Map"));
		GameObject a = Scene.on(Scene.make("A", root.transform));
		GameObject b = Scene.on(Scene.make("B", a.transform));
		// Every object below the root gets the layer, down to the grandchild b.
		GameUtil.setLayerRecursively(root, MyGameMgr.LAYER_HIDDEN);
		Assert.All(new[] { root, a, b }, o => Assert.Equal(MyGameMgr.LAYER_HIDDEN, o.layer));
	}

	[Fact]
	public void gameUtilStopsAndRestartsParticles()
	{
		GameObject torch = Scene.on(Scene.make("Torch"));
		ParticleEmitter pe = torch.AddComponent<ParticleEmitter>();
		pe.list.Add(new Particle());
		GameObject smoke = Scene.on(Scene.make("Smoke", torch.transform));
		ParticleSystem ps = smoke.AddComponent<ParticleSystem>();
		// Stopping turns off emission on both the legacy emitter and the ParticleSystem, but the
		// emitter's existing particle is kept.
		GameUtil.disableAllParticleEffects(torch);
		Assert.False(pe.emit || ps.enableEmission);
		Assert.Equal(1, pe.particleCount);
		// Restarting turns emission back on, starts the ParticleSystem playing and clears the
		// emitter's particles, so the count drops from 1 to 0.
		GameUtil.enableAllParticleEffects(torch);
		Assert.True(pe.emit && ps.enableEmission && ps.isPlaying);
		Assert.Equal(0, pe.particleCount);
	}

	[Fact]
	public void gameUtilNumberHelpers()
	{
		// A fixed seed makes the hundred random draws below the same on every run.
		UnityEngine.Random.seed = 3;
		// 0.5 gives 22050, which is 44100 for each whole unit of the argument.
		Assert.Equal(22050UL, GameUtil.getAudioDelay(0.5f));
		Bounds box = new Bounds(Vector3.zero, new Vector3(2, 4, 6));
		for (int i = 0; i < 100; i++)
		{
			// A variance of 0.2 around 10 stays within 8 to 12, that is 10 plus or minus 20
			// percent. An offset of 2 around 5 stays within 3 to 7.
			Assert.InRange(GameUtil.getRandomVariance(10, 0.2f), 8f, 12f);
			Assert.InRange(GameUtil.getRandomOffset(5, 2), 3, 7);
			Assert.True(box.Contains(GameUtil.getRandomPosInBounds(box)));
		}
		// The pixel delta (128, 360) becomes (0.1, 0.5), a tenth of 1280 and half of 720.
		Assert.True(Vector2.Distance(new Vector2(0.1f, 0.5f), GameUtil.getPosDeltaScreenPercent(new Vector2(128, 360))) < 1e-4f);
		// Any non-zero int counts as true, not only 1.
		Assert.True(GameUtil.convertIntToBool(2));
		Assert.False(GameUtil.convertIntToBool(0));
		Assert.Equal(1, GameUtil.convertBoolToInt(true));
		Assert.Equal(0, GameUtil.convertBoolToInt(false));
	}

	[Fact]
	public void layerListKeepsASetAndRebuildsItsMaskAfterAChange()
	{
		LayerList l = new LayerList();
		l.addLayer(3);
		// Adding the same layer twice keeps one entry.
		l.addLayer(3);
		l.addLayer(33);
		Assert.Equal(2, l.listLayers.Count);
		// Layer 33 sets bit 1, because a shift of a C# int uses only the low five bits of the
		// count (33 & 31 = 1). Together with layer 3 the mask is (1 << 1) | (1 << 3).
		Assert.Equal((1 << 1) | (1 << 3), l.layerMask);
		Assert.True(l.containsLayer(33));
		l.clear();
		Assert.Equal(0, l.layerMask);
	}
}
