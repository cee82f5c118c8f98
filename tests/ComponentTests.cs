/*
 * Tests scene components by building objects through the test host, stepping frames and checking
 * transforms, materials, GUI insets or recorded mesh draws. The on helper is the usual way to make
 * an object: it adds the component, applies the test's field setup, then switches the object on.
 * The near and rect helpers compare with a small tolerance, so float drift from stepping frames
 * does not fail a test. Each test ends with noErrors to assert that nothing was logged as an
 * error.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// Counts onActivate calls, so a test can see how many times the message reached this object.
	/// </summary>
	public class ActivateProbe : MonoBehaviour { public int count; void onActivate() { count++; } }

	/// <summary>
	/// Passes when the two vectors are closer than eps (0.001 by default). The message prints both
	/// vectors so a failure shows the numbers.
	/// </summary>
	static void near(Vector3 e, Vector3 a, float eps = 1e-3f) { Assert.True(Vector3.Distance(e, a) < eps, $"expected {e.x},{e.y},{e.z} got {a.x},{a.y},{a.z}"); }
	static void rect(Rect e, Rect a) { near(new Vector3(e.x, e.y), new Vector3(a.x, a.y)); near(new Vector3(e.width, e.height), new Vector3(a.width, a.height)); }

	/// <summary>
	/// The MainCamera tag is what lets code that looks up the main camera find this one.
	/// </summary>
	static Camera mainCamera(Vector3 pos) { return on<Camera>("MainCamera", c => { c.tag = "MainCamera"; c.transform.position = pos; }); }
	static GameObject withRenderer(string name, Material m) { GameObject o = Scene.make(name); o.AddComponent<MeshRenderer>().sharedMaterial = m; return o; }

	// An object with component T, its fields set, switched on.
	static T on<T>(string name, System.Action<T> set = null, GameObject o = null) where T : Component
	{
		// A passed object is reused, which lets a test stack several components on one object;
		// otherwise a new object is made.
		o = o ?? Scene.make(name);
		T c = o.AddComponent<T>();
		// The setup runs before the object is switched on, so the fields are already in place when
		// it activates.
		if (set != null) set(c);
		Scene.on(o);
		return c;
	}

	[Fact]
	public void billboardFacesTheMainCameraAndSwitchesOffWithoutOne()
	{
		// With no main camera in the scene, the billboard is expected to switch itself off after
		// one frame.
		CameraFacingBillboard lone = on<CameraFacingBillboard>("Lone");
		Host.frame();
		Assert.False(lone.enabled);
		Camera cam = mainCamera(Vector3.zero);
		cam.transform.rotation = Quaternion.Euler(20, 90, 0);
		Transform b = on<CameraFacingBillboard>("Billboard", c => c.transform.position = new Vector3(3, 0, 1)).transform;
		Host.frames(2);
		// Facing the camera means the billboard's forward points opposite the camera's forward and
		// the two up vectors match.
		near(-cam.transform.forward, b.forward);
		near(cam.transform.up, b.up);
		noErrors();
	}

	[Fact]
	public void materialAnimationsMoveTheirTextureOffsets()
	{
		// MaterialAnimation3 with u set should move only the x offset of _MainTex;
		// MaterialAnimationCustom with v set should move only the y offset of _Detail.
		GameObject water = on<MaterialAnimation3>(null, a => a.u = true, withRenderer("Water", Scene.blankMaterial())).gameObject;
		GameObject lava = on<MaterialAnimationCustom>(null, a => a.v = true, withRenderer("Lava", Scene.blankMaterial())).gameObject;
		Host.frame(0.3f);
		near(new Vector2(0.05f, 0), water.renderer.material.GetTextureOffset("_MainTex"));
		Host.frame(3.2f);
		near(new Vector2(0, 0.75f), lava.renderer.material.GetTextureOffset("_Detail"));
		noErrors();
	}

	[Fact]
	public void vegetationWobblesItsHeightAroundTheStartHeight()
	{
		GameObject g = on<VegitationWobble>("Grass", w => w.transform.localScale = new Vector3(2, 4, 2)).gameObject;
		// Steps of π/2 and then π put the elapsed time at π/2 and 3π/2, where a sine is +1 and -1.
		// The expected heights 4.8 and 3.2 are the start height 4 plus and minus 0.8, and x and z
		// stay untouched.
		Host.frame(Mathf.PI / 2);
		near(new Vector3(2, 4.8f, 2), g.transform.localScale);
		Host.frame(Mathf.PI);
		near(new Vector3(2, 3.2f, 2), g.transform.localScale);
		noErrors();
	}

	[Fact]
	public void meshParticlesShowPooledMeshesUntilTheirLifeEnds()
	{
		GameObject rock = withRenderer("Rock", Scene.blankMaterial());
		rock.AddComponent<Rigidbody>();
		GameObject fx = Scene.make("Debris");
		ParticleEmitter pe = fx.AddComponent<ParticleEmitter>();
		// The pool of two meshes is made as children of the emitter object; with one particle,
		// only the first child is shown.
		on<scrMeshParticleRenderer>(null, r => { r.mesh = rock; r.poolCount = 2; }, fx);
		Host.frame();
		// A startEnergy of 0.1 gives the particle a short life, so five frames later its mesh is
		// hidden again.
		pe.list.Add(new Particle { position = new Vector3(1, 2, 3), size = 2, color = Color.red, velocity = Vector3.up, startEnergy = 0.1f });
		Host.frame();
		GameObject m = fx.transform.GetChild(0).gameObject;
		Assert.True(m.activeSelf);
		Assert.False(fx.transform.GetChild(1).gameObject.activeSelf);
		near(new Vector3(1, 2, 3), m.transform.position);
		near(Vector3.one * 2, m.transform.localScale);
		Assert.Equal(Color.red, m.renderer.material.color);
		near(Vector3.up, m.rigidbody.velocity);
		// The emitter's count drops to 0 because the particle was taken out of it, which leaves
		// the pooled mesh as the only thing showing it.
		Assert.Equal(0, pe.particleCount);
		Host.frames(5);
		Assert.False(m.activeSelf);
		noErrors();
	}

	[Fact]
	public void transformShakerShakesAroundItsStartThenRemovesItself()
	{
		// A fixed seed makes the random shake offsets repeat from run to run.
		UnityEngine.Random.seed = 1;
		Vector3 start = new Vector3(1, 2, 3);
		GameObject o = on<TransformShaker>("Sign", s => { s.transform.position = start; s.numPulses = 1; s.pulseDuration = 0.2f; s.pulsePower = 0.5f; }).gameObject;
		Host.frames(5);
		// After 5 frames the object has left its start but stays within the pulsePower of 0.5 from
		// it.
		Assert.True(o.transform.position != start);
		Assert.True(Vector3.Distance(start, o.transform.position) < 0.5f);
		// After 30 more frames the single 0.2 s pulse should be over and the shaker should have
		// removed its own component.
		Host.frames(30);
		Assert.True(o.GetComponent<TransformShaker>() == null);
		noErrors();
	}

	[Fact]
	public void spriteShadowLiesOnTheWorldGroundBelowAndHidesOffIt()
	{
		// The 10 x 1 x 10 box centred at the origin has its top at y 0.5. Only the world layer
		// counts as ground.
		on<BoxCollider>("Ground", b => { b.gameObject.layer = MyGameMgr.LAYER_WORLD; b.size = new Vector3(10, 1, 10); });
		on<BoxCollider>("Crate", b => b.transform.position = new Vector3(20, 0, 1));	// default layer: not ground
		GameObject barrel = on<SpriteShadow>("Barrel", s => { s.transform.position = new Vector3(2, 3, 1); s.shadowMaterial = Scene.blankMaterial(); }).gameObject;
		Host.frame();
		Transform shadow = barrel.transform.GetChild(0);
		Assert.Equal("SpriteShadow", shadow.name);
		Assert.Equal(MyGameMgr.LAYER_WORLD_OVERLAY, shadow.gameObject.layer);
		Assert.Equal(4, shadow.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.True(shadow.renderer.enabled);
		// The shadow takes the barrel's x and z and sits 0.05 above the ground top at 0.5.
		near(new Vector3(2, 0.55f, 1), shadow.position);
		barrel.transform.position = new Vector3(20, 3, 1);
		Host.frame();
		Assert.False(shadow.renderer.enabled);
		// Over the crate no ground is found, so the renderer is switched off and the shadow is
		// parked at y -10000.
		Assert.Equal(-10000f, shadow.position.y);
		noErrors();
	}

	[Fact]
	public void skyCloudsAreDrawnAtTheMainCameraEachFrame()
	{
		Camera cam = mainCamera(new Vector3(5, 10, -3));
		GameObject clouds = on<MeshFilter>(null, f => f.sharedMesh = new Mesh(), withRenderer("Clouds", Scene.blankMaterial())).gameObject;
		on<SkyCloudMgr>("Sky", s => s.skyClouds = clouds);
		Host.frame();
		// Exactly one mesh draw is recorded per frame: at the camera position, turned 270 degrees
		// about x, on layer 1 and for that camera only.
		MeshDraw d = Assert.Single(Host.meshDraws);
		Assert.Same(clouds.GetComponent<MeshFilter>().sharedMesh, d.mesh);
		near(new Vector3(5, 10, -3), d.position);
		Assert.True(Quaternion.Euler(270, 0, 0) == d.rotation);
		Assert.Same(clouds.renderer.material, d.material);
		Assert.Equal(1, d.layer);
		Assert.Same(cam, d.camera);
		// Moving the camera moves the next frame's draw with it, so the clouds follow the viewer.
		cam.transform.position = new Vector3(50, 10, 0);
		Host.frame();
		near(new Vector3(50, 10, 0), Assert.Single(Host.meshDraws).position);
		noErrors();
	}

	[Fact]
	public void spinnerTurnsAboutItsAxisAtSpeedRadiansPerSecond()
	{
		Transform fan = on<Spinner>("Fan", s => { s.transform.position = new Vector3(1, 0, 0); s.axis = Vector3.up; s.speed = Mathf.PI; }).transform;
		Host.frames(50);
		// At π rad per second, a half turn from forward to back takes one second, which the 50
		// default frames are expected to cover. The position stays at (1, 0, 0), so the fan turns
		// in place.
		near(Vector3.back, fan.forward);
		near(new Vector3(1, 0, 0), fan.position);
		noErrors();
	}

	[Fact]
	public void lodMeshSwapsMaterialsAndHidesByCameraDistance()
	{
		// The tree sits at the origin, so the camera z values used below give distances of 10, 80,
		// 200 and 5.
		Camera cam = mainCamera(new Vector3(0, 0, -10));
		Material far = Scene.blankMaterial();
		GameObject tree = withRenderer("Tree", Scene.blankMaterial());
		on<LODMesh>(null, l => { l.swapMaterialAtDistance = true; l.distanceMaterials = new Material[] { far }; }, tree);
		MeshRenderer r = tree.GetComponent<MeshRenderer>();
		Host.frames(3);
		Material nearMat = r.sharedMaterial;
		Assert.True(r.enabled);
		cam.transform.position = new Vector3(0, 0, -80);
		Host.frames(55);
		Assert.True(r.enabled);
		// At 80 units the renderer stays on but shows the far material from distanceMaterials.
		Assert.Same(far, r.sharedMaterial);
		cam.transform.position = new Vector3(0, 0, -200);
		Host.frames(55);
		// At 200 units the tree is hidden entirely; back at 5 units it reappears with its near
		// material.
		Assert.False(r.enabled);
		cam.transform.position = new Vector3(0, 0, -5);
		Host.frames(55);
		Assert.True(r.enabled);
		Assert.Same(nearMat, r.sharedMaterial);
		noErrors();
	}

	[Fact]
	public void cullAreaHidesItsRootOnlyWhileThePlayerIsInside()
	{
		GameObject interior = Scene.on(Scene.make("Interior"));
		GameObject area = Scene.make("CullArea");
		area.AddComponent<BoxCollider>().isTrigger = true;
		area.transform.localScale = new Vector3(4, 4, 4);
		on<CullArea>(null, c => c.objRootCull = interior, area);
		// An ordinary collider inside the area must not hide the interior; only an object on the
		// player layer does.
		on<BoxCollider>("Npc");	// inside, not the player
		// The player starts at x 10, outside the area scaled to 4, so the interior is expected to
		// stay on at first.
		Transform player = on<CharacterController>("Player", c => { c.gameObject.layer = MyGameMgr.LAYER_PLAYER; c.transform.position = new Vector3(10, 0, 0); }).transform;
		Host.frame();
		Assert.True(interior.activeSelf);
		player.position = Vector3.zero;
		Host.frame();
		Assert.False(interior.activeSelf);
		player.position = new Vector3(10, 0, 0);
		Host.frame();
		Assert.True(interior.activeSelf);
		noErrors();
	}

	[Fact]
	public void autoActivatorSendsActivateWhenThePlayerWalksIn()
	{
		ActivateProbe probe = on<ActivateProbe>("Door");
		GameObject pad = Scene.make("DoorTrigger");
		pad.AddComponent<BoxCollider>().isTrigger = true;
		on<AutoActivator>(null, a => { a.targetToActivate = probe.gameObject; a.transform.position = new Vector3(0, 0, 5); }, pad);
		// A non-player collider already standing on the pad must not trigger activation.
		on<BoxCollider>("Npc", b => b.transform.position = new Vector3(0, 0, 5));
		Transform player = on<CharacterController>("Player", c => c.gameObject.layer = MyGameMgr.LAYER_PLAYER).transform;
		Host.frame();
		Assert.Equal(0, probe.count);
		player.position = new Vector3(0, 0, 5);
		// Three frames on the pad still give only one call, so activation happens once on entry
		// and not every frame.
		Host.frames(3);
		Assert.Equal(1, probe.count);
		noErrors();
	}

	[Fact]
	public void layerCullConfigSetsCameraCullingAndNpcRange()
	{
		Camera cam = mainCamera(Vector3.zero);
		// A distNpcModel of 40 should become the NPC layer cull distance, and 40 plus 5 the max
		// NPC range of 45.
		LayerCullConfig c = on<LayerCullConfig>("Culling", l => l.distNpcModel = 40);
		c.configureCulling(cam);
		Assert.Equal(175f, cam.farClipPlane);
		Assert.Equal(60f * MyGameMgr.VIEW_FACTOR, cam.layerCullDistances[MyGameMgr.LAYER_WORLD_OBJECT]);
		Assert.Equal(40f, cam.layerCullDistances[MyGameMgr.LAYER_NPC_MODEL]);
		Assert.Equal(10f, cam.layerCullDistances[MyGameMgr.LAYER_WORLD_OVERLAY]);
		Assert.Equal(45f, MyGameMgr.maxNpcRange);
		// Default culling sets the NPC layer distance to 0, keeps the overlay at 10 and restores
		// DEFAULT_NPC_RANGE.
		LayerCullConfig.setDefaultCulling(cam);
		Assert.Equal(0f, cam.layerCullDistances[MyGameMgr.LAYER_NPC_MODEL]);
		Assert.Equal(10f, cam.layerCullDistances[MyGameMgr.LAYER_WORLD_OVERLAY]);
		Assert.Equal(MyGameMgr.DEFAULT_NPC_RANGE, MyGameMgr.maxNpcRange);
	}

	static ConfigureFog fog(Material listed)
	{
		// Fog is switched off first, so a passing test shows that the component turned it on.
		RenderSettings.fog = false;
		return on<ConfigureFog>("Fog", f => {
			f.autoConfigureOnWake = f.overrideRenderSettings = true;
			f.mats = new Material[] { listed };
			f.fogColor = Color.red;
			f.fogEndDistance = 90;
		});
	}

	[Fact]
	public void configureFogSetsSceneFogMaterialsAndFogShaderLod()
	{
		GameMgr.DEVICE_GEN = GameMgr.DEVICE_GEN3;
		Shader fogShader = Shader.Find("Mobile/Diffuse Fast Fog");
		// maximumLOD is set to -1 first, so the later check shows that the component set it for
		// the third device generation.
		fogShader.maximumLOD = -1;
		Material mat = Scene.blankMaterial();
		ConfigureFog f = fog(mat);
		Host.frame();
		Assert.True(RenderSettings.fog);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.Equal(90f, RenderSettings.fogEndDistance);
		Assert.Equal(Color.red, mat.GetColor("_FogColor"));
		Assert.Equal(90f, mat.GetFloat("_FogFar"));
		Assert.Equal(MyGameMgr.SHADER_LOD_HIGH, fogShader.maximumLOD);
		// Configuring again with noFogZone set turns scene fog off.
		f.noFogZone = true;
		f.onConfigure();
		Assert.False(RenderSettings.fog);
		noErrors();
	}

	[Fact]
	public void configureFogInTheEditorSetsOnlyTheRenderersCopiesOfListedMaterials()
	{
		Application.isEditor = true;	// editor-only path
		Material listed = Scene.blankMaterial();
		MeshRenderer rock = on<MeshRenderer>("Rock", r => r.sharedMaterials = new Material[] { Scene.blankMaterial(), listed });
		fog(listed);
		Host.frame();
		Material[] m = rock.sharedMaterials;
		// In the editor the renderer gets its own copy of the listed material, and only the copy
		// carries the fog distance. The listed asset and the unlisted slot stay at 0.
		Assert.NotSame(listed, m[1]);
		Assert.Equal(90f, m[1].GetFloat("_FogFar"));
		Assert.Equal(0f, m[0].GetFloat("_FogFar"));
		Assert.Equal(0f, listed.GetFloat("_FogFar"));
		Assert.True(RenderSettings.fog);
		noErrors();
	}

	[Fact]
	public void materialPoolLoadsMaterialsFromResources()
	{
		string res = Path.Combine(Application.persistentDataPath, "res");
		Directory.CreateDirectory(Path.Combine(res, "mats"));
		// The file holds only a shader name, which is what the loaded material is expected to
		// report.
		File.WriteAllText(Path.Combine(res, "mats", "Rock.mat"), "Mobile/Diffuse Fast Fog\n");
		string old = Resources.basePath;
		// The base path is swapped to the temporary folder and restored in finally, so later tests
		// see the original path even if an assert fails.
		Resources.basePath = res;
		try
		{
			on<MaterialPoolMgr>("MaterialPool");
			Material m = MaterialPoolMgr.instance.getMaterial("mats/Rock");
			Assert.Equal("Mobile/Diffuse Fast Fog", m.shader.name);
			// A missing resource gives null rather than an exception.
			Assert.Null(MaterialPoolMgr.instance.getMaterial("mats/Missing"));
		}
		finally { Resources.basePath = old; }
	}

	[Fact]
	public void iconAutoConfigurePointsTheElementAtItsIconOnTheSheet()
	{
		Scene.gui();
		IconConfigMgr mgr = on<IconConfigMgr>("GameIconMgr", m => m.iconMaterial = Scene.blankMaterial());	// 64 px, 8 icons a row
		SimpleQuad icon = Scene.element<SimpleQuad>("Icon", new Vector2(0.5f, 0.5f), Vector2.one);
		on<IconAutoConfigure>(null, a => { a.iconId = 10; a.iconConfig = mgr; }, icon.gameObject);
		Host.frame();
		Vector2[] uv = icon.GetComponent<MeshFilter>().mesh.uv;
		// With 8 icons a row, each icon spans 1/8 = 0.125 of the sheet. Icon 10 is row 1, column
		// 2, so its corners are (0.25, 0.125) and (0.375, 0.25).
		near(new Vector2(0.25f, 0.125f), uv[0]);
		near(new Vector2(0.375f, 0.25f), uv[2]);
		noErrors();
	}

	[Fact]
	public void detectLeaksKeepsItsObjectAcrossLevelLoads()
	{
		GameObject keep = on<DetectLeaks>("LeakDetector").gameObject;
		GameObject scenery = Scene.on(Scene.make("Scenery"));
		Host.frame();
		Application.LoadLevel("Next");
		Host.frame();
		Assert.Equal("Next", Application.loadedLevelName);
		// Unity's overloaded == reports the destroyed scenery as null, while the detector's object
		// survives the level load.
		Assert.True(scenery == null);
		Assert.False(keep == null);
		noErrors();
	}

	[Fact]
	public void rootMotionMovesTheRootControllerInWorldSpace()
	{
		GameObject npc = Scene.make("Npc");
		// The root is turned 90 degrees about y, so a local forward step of the hips is a world
		// step along +x.
		npc.AddComponent<CharacterController>().transform.rotation = Quaternion.Euler(0, 90, 0);
		RootMotionCapture rm = on<RootMotionCapture>(null, null, Scene.make("Hips", npc.transform));
		Transform hips = rm.transform;
		Scene.on(npc);
		Host.frame();
		hips.localPosition = new Vector3(0, 0, 1);
		Host.frame();
		near(new Vector3(1, 0, 0), npc.transform.position);
		// lastMove keeps the step in local terms, (0, 0, 1), while the root itself moved by (1, 0,
		// 0) in world space.
		near(new Vector3(0, 0, 1), rm.lastMove);
		// A frame with no further change to the hips must not move the root again, so only the
		// change since the previous frame is applied.
		Host.frame();
		near(new Vector3(1, 0, 0), npc.transform.position);
		noErrors();
	}

	[Fact]
	public void audioAnimatorNamesModifierPathsAndStaysStillWithoutCurves()
	{
		GameObject rig = Scene.make("Rig");
		rig.AddComponent<Animation>();
		Transform jaw = Scene.on(Scene.make("Jaw", Scene.on(Scene.make("Head", rig.transform)).transform)).transform;
		jaw.localPosition = Vector3.up;
		AudioAnimator aa = on<AudioAnimator>(null, a => a.tModifiers = new Transform[] { jaw }, rig);
		// The path is built below the object with the Animation, so Jaw under Head gives Head/Jaw.
		Assert.Equal("Head/Jaw", aa.getTransformBaseName(0));
		aa.startDialogAnimation();
		// With no curves, 30 frames of dialog animation leave the jaw where it was placed.
		Host.frames(30);
		near(Vector3.up, jaw.localPosition);
		noErrors();
	}

	[Fact]
	public void guiTextureRelativeSizesAndPlacesByScreenFraction()
	{
		GUITexture t = on<GuiTextureRelative>(null, g => g.relPos = new Vector2(0.25f, 0.1f), Scene.make("Banner").AddComponent<GUITexture>().gameObject).guiTexture;
		Host.frame();
		// Expected values are pixel insets: the width 768 is 60% of 1280 and the height 28.8 is 4%
		// of 720.
		rect(new Rect(-704, 57.6f, 768, 28.8f), t.pixelInset);	// 1280 x 720
		noErrors();
	}

	[Fact]
	public void dynamicGuiTextureScalesByTheSmallestMultipleThatFills()
	{
		GUITexture t = Scene.make("Logo").AddComponent<GUITexture>();
		t.texture = new Texture2D(100, 50);
		t.pixelInset = new Rect(0, 0, 100, 50);
		on<DynamicGuiTexture>(null, d => d.screenFactor = 0.5f, t.gameObject);
		Host.frame();
		// Half the 1280 width is 640. Six widths of 100 fall short of that and seven reach it, so
		// the texture becomes 700 x 350 and is centred at -350, -175.
		rect(new Rect(-350, -175, 700, 350), t.pixelInset);
		noErrors();
	}

	[Fact]
	public void progressBarGrowsRightFromItsLeftEdgeUpToFullWidth()
	{
		ProgressBarGuiTexture p = on<ProgressBarGuiTexture>(null, b => b.relPos = new Vector2(0.5f, 0.1f), Scene.make("Progress").AddComponent<GUITexture>().gameObject);
		Host.frame();
		// Before any progress is set, the bar has zero width.
		Assert.Equal(0f, p.guiTexture.pixelInset.width);
		p.setProgress(0.5f);
		rect(new Rect(-384, 57.6f, 384, 28.8f), p.guiTexture.pixelInset);
		// Progress above 1 is held at the full width of 768, and the left edge stays at -384
		// throughout.
		p.setProgress(2f);
		rect(new Rect(-384, 57.6f, 768, 28.8f), p.guiTexture.pixelInset);
		noErrors();
	}
}
