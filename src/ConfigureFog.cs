/*
 * Applies fog values to a set of registered materials and to the scene's RenderSettings, and picks
 * each fog shader's LOD by device generation. onConfigure, run from Start when autoConfigureOnWake
 * is set, takes the editor path or the device path. The editor path edits per-renderer copies of
 * matching materials on every MeshRenderer in the scene, while the device path writes straight
 * into the mats entries. Both paths then either switch fog off for a no-fog zone or switch it on
 * with this component's values. captureFogSettings can first copy the scene's current fog into
 * those values, and a debug routine reveals the scene one shader at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConfigureFog : MonoBehaviour
{	
	public bool autoConfigureOnWake;
	public Material[] mats;
	
	/// <summary>
	/// When true, configureMaterial writes this component's fog fields into materials, and
	/// captureFogSettings leaves them alone; when false, materials take the scene's RenderSettings
	/// values.
	/// </summary>
	public bool overrideRenderSettings;
	public Color fogColor;
	public FogMode fogMode = FogMode.Linear;
	public float fogDensity = 0.005f;
	public float fogStartDistance = 0.0f;
	public float fogEndDistance = 200;
	
	/// <summary>
	/// Forces the device path even in the editor, so the device setup can be previewed there.
	/// </summary>
	public bool simulateDevice;
	
	public bool noFogZone;
	
	public bool doShaderDebug;

    /// <summary>
    /// Generation threshold passed to configureShaders: devices below it get the low shader LOD,
    /// devices at or above it the high one.
    /// </summary>
    public static int DEFAULT_MIN_DEVICE_GEN_FOG = 3;
	
	void Awake()
	{
		if (doShaderDebug)
		{
		}
	}
	
	public void captureFogSettings()
	{
		// Copies the live scene fog only when not overriding, so values set by hand in the
		// inspector are never overwritten.
		if (!this.overrideRenderSettings)
		{
			fogColor = RenderSettings.fogColor;
			fogStartDistance = RenderSettings.fogStartDistance;
			fogEndDistance = RenderSettings.fogEndDistance;
			fogMode = RenderSettings.fogMode;
			fogDensity = RenderSettings.fogDensity;
		}
	}
	
	void Start ()
	{
		if (autoConfigureOnWake)
		{
			onConfigure();
		}
	}
	
	public void onConfigure()
	{
		if (simulateDevice)
		{
			configureForDevice();
		}
		else if (Application.isEditor)
		{
			configureForEditor();
		}
		else
		{
			configureForDevice();
		}
		
		// In the editor this runs after either path, so it replaces the threshold of 100 that
		// configureForDevice uses for a no-fog zone with the default threshold.
		if (Application.isEditor)
		{
			configureShaders(DEFAULT_MIN_DEVICE_GEN_FOG);
		}
	}

    /// <summary>
    /// configure shaders that can use fog for a given device gen
    /// </summary>
    /// <param name="minFogGen"> minimum device gen that the shader will enable fog for </param>
	public static void configureShaders(int minFogGen)
	{
		// maximumLOD is set on the shader itself, so it affects every material using these
		// shaders, not only the registered ones.
		List<string> fogShaderNames = new List<string>();
        fogShaderNames.Add("Mobile/Diffuse Fast Fog");
        fogShaderNames.Add("Mobile/Diffuse Fast Fog 2-Sided");
        fogShaderNames.Add("Mobile/Fast Fog Colored");
        fogShaderNames.Add("Mobile/UnlitVertexAlpha Wind and Fast Fog");
        fogShaderNames.Add("Mobile/Nature Wind AlphaXTex Fast Fog");
        fogShaderNames.Add("Mobile/Nature Wind AlphaX");
        fogShaderNames.Add("Mobile/Nature Wind AlphaXTex");

        
		foreach (string name in fogShaderNames)
		{
			Shader shader = Shader.Find (name);
			// A shader missing from the build is logged and skipped; the others are still
			// configured.
			if (shader == null)
			{
				print ("could not find shader: " + name);
				continue;
			}
			
			// With minFogGen 3, a DEVICE_GEN of 2 gets SHADER_LOD_LOW and 3 or more gets
			// SHADER_LOD_HIGH; with 100, any generation below 100 gets the low LOD.
			if (GameMgr.DEVICE_GEN < minFogGen)
			{
                shader.maximumLOD = MyGameMgr.SHADER_LOD_LOW; // vertex fog
			}
			else
			{
				shader.maximumLOD = MyGameMgr.SHADER_LOD_HIGH; // pixel shader fog, top end devices only
			}
		}
	}
	
	protected void configureForEditor()
	{
		// Builds a de-duplicated copy of mats so that the later Contains checks match each asset
		// once.
		List<Material> registeredMats = new List<Material>();
		for (int i = 0; i < this.mats.Length; i++)
		{
			if (registeredMats.Contains(this.mats[i]) == false)
			{
				registeredMats.Add(this.mats[i]);
			}
		}
		
		List<int> matchingSlots = new List<int>();
		MeshRenderer[] renderers = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];

		for (int i = 0; i < renderers.Length; i++)
		{
			matchingSlots.Clear();
			// Shared materials are the assets themselves, so slots are matched by reference
			// against the registered list.
			Material[] sharedMats = renderers[i].sharedMaterials;
			
			for (int j = 0; j < sharedMats.Length; j++)
			{
				if (registeredMats.Contains(sharedMats[j]))
				{
					matchingSlots.Add(j);
				}
			}
			
			if (matchingSlots.Count > 0)
			{
				// Reading materials gives this renderer its own instances, in the same slot order
				// as sharedMaterials, so edits reach only this renderer and leave the asset
				// untouched.
				Material[] localMats = renderers[i].materials;
				foreach (int idxMat in matchingSlots)
				{
					configureMaterial(localMats[idxMat]);
				}
				// Assigns the edited array back so the renderer draws with the configured
				// instances.
				renderers[i].materials = localMats;
			}
		}
		
		if (noFogZone)
		{
			RenderSettings.fog = false;
		}
		else
		{
			RenderSettings.fog = true;
			RenderSettings.fogMode = this.fogMode;
			RenderSettings.fogDensity = this.fogDensity;
			RenderSettings.fogColor = this.fogColor;
			RenderSettings.fogStartDistance = this.fogStartDistance;
			RenderSettings.fogEndDistance = this.fogEndDistance;
		}
	}
	
	protected void configureForDevice()
	{
		// Edits the mats entries directly, so every renderer sharing one of these materials picks
		// up the change.
		for (int i = 0; i < this.mats.Length; i++)
		{
			configureMaterial(this.mats[i]);
		}
		
		if (noFogZone)
		{
            // A threshold of 100 sends any generation below 100 to the low LOD.
            configureShaders(100);
			RenderSettings.fog = false;
		}
		else
		{
            configureShaders(DEFAULT_MIN_DEVICE_GEN_FOG);
			RenderSettings.fog = true;
			RenderSettings.fogMode = this.fogMode;
			RenderSettings.fogDensity = this.fogDensity;
			RenderSettings.fogColor = this.fogColor;
			RenderSettings.fogStartDistance = this.fogStartDistance;
			RenderSettings.fogEndDistance = this.fogEndDistance;
		}
	}
	
	protected void configureMaterial(Material mat)
	{
		// Empty material slots are ignored.
		if (mat == null)
		{
			return;
		}

		if (overrideRenderSettings)
		{
			mat.SetColor("_FogColor", fogColor);
			mat.SetFloat("_FogNear", fogStartDistance);
			mat.SetFloat("_FogFar", fogEndDistance);
		}
		else
		{
			mat.SetColor("_FogColor", RenderSettings.fogColor);
			mat.SetFloat("_FogNear", RenderSettings.fogStartDistance);
			mat.SetFloat("_FogFar", RenderSettings.fogEndDistance);
		}
	}
	
	/// <summary>
	/// Outside the editor this always returns false. Otherwise it returns true unless a fog
	/// property the material has differs from its target value. The target is this component's
	/// field when overriding and RenderSettings otherwise. A property the material lacks is not
	/// checked, so a material with none of the three returns true. Colors and floats are compared
	/// for exact equality.
	/// </summary>
	protected bool isAlreadyConfigured(Material mat)
	{
		// we only bother with this in the editor
		if (!Application.isEditor)
		{
			return false;
		}
		
		if (mat.HasProperty("_FogColor"))
		{
			Color fc = mat.GetColor("_FogColor");
			
			if (overrideRenderSettings)
			{
				if (fc != fogColor)
				{
					return false;
				}
			}

			else
			{
				if (fc != RenderSettings.fogColor)
				{
					return false;
				}
			}
		}
		
		if (mat.HasProperty("_FogNear"))
		{
			float fn = mat.GetFloat("_FogNear");
			
			if (overrideRenderSettings)
			{
				if (fn != fogStartDistance)
				{
					return false;
				}
			}
			else
			{
				if (fn != RenderSettings.fogStartDistance)
				{
					return false;
				}
			}
		}
		
		if (mat.HasProperty("_FogFar"))
		{
			float ff = mat.GetFloat("_FogFar");
			
			if (overrideRenderSettings)
			{
				if (ff != fogEndDistance)
				{
					return false;
				}
			}
			else
			{
				if (ff != RenderSettings.fogEndDistance)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	// scan this level for all shaders and display each one after a few seconds.
	protected void runShaderDebug()
	{
		// Gathers unique shader names from the shared materials of every MeshRenderer and
		// SkinnedMeshRenderer, then resolves each name with Shader.Find.
		List<string> shaderNames = new List<string>();
			
		MeshRenderer[] renderers = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
		
		for (int i = 0; i < renderers.Length; i++)
		{
			Material[] sharedMats = renderers[i].sharedMaterials;
			
			for (int j = 0; j < sharedMats.Length; j++)
			{
				string shaderName = sharedMats[j].shader.name;
				if (shaderNames.Contains(shaderName) == false)
				{
					shaderNames.Add (shaderName);
				}
			}
		}		
		
		SkinnedMeshRenderer[] skinnedRends = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
		
		for (int i = 0; i < skinnedRends.Length; i++)
		{
			Material[] sharedMats = skinnedRends[i].sharedMaterials;
			
			for (int j = 0; j < sharedMats.Length; j++)
			{
				string shaderName = sharedMats[j].shader.name;
				if (shaderNames.Contains(shaderName) == false)
				{
					shaderNames.Add (shaderName);
				}
			}
		}		
		
		List<Shader> shaders = new List<Shader>();
		
		foreach (string shaderName in shaderNames)
		{
			shaders.Add(Shader.Find (shaderName));
		}
		
		DebugShaderConfig[] configs = new DebugShaderConfig[shaders.Count];
		
		for (int i = 0; i < shaders.Count; i++)
		{
			configs[i] = new DebugShaderConfig();
			configs[i].shader = shaders[i];
			configs[i].enableRenderer = false;
		}
		
		// All renderers are hidden first so that the coroutine can bring them back shader by
		// shader.
		disableAllRenderers();
		StartCoroutine(coEnableRenderers(configs));
	}
	
	protected void disableAllRenderers()
	{
		GameObject[] all = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			
		Debug.Log ("Found total of " + all.Length + " game objects");
		
		for (int i = 0; i < all.Length; i++)
		{
			if (all[i].renderer != null)
			{
				all[i].renderer.enabled = false;
			}
		}
	}
	
	protected IEnumerator coEnableRenderers(DebugShaderConfig[] shaderConfigs)
	{
		foreach (DebugShaderConfig config in shaderConfigs)
		{
			// Objects are searched again on every step, so objects created since the previous step
			// are included.
			GameObject[] all = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		
			print ("Enabling shader: " + config.shader.name);

			for (int i = 0; i < all.Length; i++)
			{
				if (all[i].renderer != null)
				{
					Material[] mats = all[i].renderer.sharedMaterials;
					for (int j = 0; j < mats.Length; j++)
					{
						if (mats[j].shader == config.shader)
						{
							// Renderers turned on in earlier steps stay on, so the visible scene
							// builds up one shader at a time.
							all[i].renderer.enabled = true;
						}
					}
				}
			}

			if (WarmupCam.instance != null)
			{
				WarmupCam.instance.warmUp ();
			}
			
			// Each shader stays on screen for eight seconds before the next one, so five shaders
			// take 40 seconds in all.
			yield return new WaitForSeconds(8.0f);
		}
		
		
	}
	
}
