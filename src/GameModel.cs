/*
 * A component on an actor's visual object that other code drives through plain calls. Awake makes
 * sure an Animation component exists, so getModelAnimation and queueAnimation can count on one.
 * The shader methods walk every Renderer beneath the object and touch each material. Death visuals
 * pair a shader looked up by name with a fixed color. Mount lookups search the hierarchy by name
 * on each call, and setKinematic switches every Rigidbody beneath the object at once.
 */
using UnityEngine;

/// <summary>
/// The visible model of an actor: animation, shaders of its renderers, mount points (child
/// objects found by name) and ragdoll rigidbodies.
/// </summary>
public class GameModel : MonoBehaviour
{
	public static string ANIM_GROUP_TAUNT = "taunt";
	public static int DEFAULT_ATTACK_LAYER = 2;
	public static string PROP_DISSOLVE_POWER = "_DissolvePower";
	public static string PROP_DISSOLVE_COLOR = "_DissolveColor";
	public static string MOUNT_SPINE = "MountSpine";
	public static string ANIM_IDLE_MELEE = "idle_melee";
	public static string ANIM_IDLE_BOW = "idle_bow";
	public static string ANIM_IDLE_CROSSBOW = "idle_crossbow";
	public static string ANIM_IDLE_MAGIC = "idle_magic";
	public static string ANIM_BLOCK_READY = "block_ready";
	
	public string combatSourcePoolId = "default";
	public ModelDef modelDef = new ModelDef();
	public string deathShaderName = "Dissolve";
	public Color deathColor = new Color(1f, 0.4f, 0f, 1f);
	public MeshModMgr customHeadMeshModMgr = new MeshModMgr();
	
	void Awake()
	{
		if (GetComponent<Animation>() == null) {
			gameObject.AddComponent<Animation>();
		}
	}
	
	public ModelDef getModelDef()
	{
		return modelDef;
	}
	
	public Animation getModelAnimation()
	{
		return GetComponent<Animation>();
	}
	
	public AnimationState queueAnimation(string animName)
	{
		return getModelAnimation().PlayQueued(animName);
	}
	
	public void setModelShader(Shader shader)
	{
		// Renderer.materials hands back this renderer's own material instances, so the change
		// stays on this model and does not alter shared material assets.
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			foreach (Material m in r.materials) {
				m.shader = shader;
			}
		}
	}
	
	public void setModelShaderFloat(string prop, float value)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			foreach (Material m in r.materials) {
				m.SetFloat(prop, value);
			}
		}
	}
	
	public void setModelShaderColor(string prop, Color color)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			foreach (Material m in r.materials) {
				m.SetColor(prop, color);
			}
		}
	}
	
	public Shader getDeathShader()
	{
		// Shader.Find gives null when no shader of that name is in the build.
		return Shader.Find(deathShaderName);
	}
	
	public Color getDeathColor()
	{
		return deathColor;
	}
	
	public Transform getMountPointByName(string mountName)
	{
		return GameUtil.FindTFromBase(gameObject, mountName);
	}
	
	public bool hasMountPoint(string mountName)
	{
		// Runs the full name search again on each call; keep the Transform from
		// getMountPointByName when it is needed more than once.
		return getMountPointByName(mountName) != null;
	}
	
	public void setKinematic(bool kinematic)
	{
		foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>()) {
			rb.isKinematic = kinematic;
		}
	}
	
	public SkinnedMeshRenderer getSkinnedMeshRenderer()
	{
		return GetComponentInChildren<SkinnedMeshRenderer>();
	}
	
	public MeshModMgr getCustomHeadMeshModMgr()
	{
		return customHeadMeshModMgr;
	}
}
