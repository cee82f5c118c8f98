/*
 * Static helpers for Unity scene objects: searching a hierarchy by name, setting layers and active
 * state across children, creating track node objects, switching particle and trail effects, and
 * making random values. The name searches walk GetComponentsInChildren over Transforms, which
 * includes the base object itself, and return the first match; disableByName builds on
 * FindFromBase.
 */
using UnityEngine;

public class GameUtil
{
	public static ulong getAudioDelay(float timeSecs)
	{
		// Scales seconds by 44100 and truncates; 0.5 seconds gives 22050.
		return (ulong)(44100*timeSecs);		
	}
			
	public static GameObject FindFromBase(GameObject baseObj, string objName)
    {
		if (baseObj == null)
		{
			return null;
		}
        // The true argument includes inactive objects, and the first exact name match in the
        // returned order wins.
        Component[] transforms = baseObj.GetComponentsInChildren(typeof(Transform), true);
        for (int i = 0; i < transforms.Length; i++)
        {
            GameObject obj = transforms[i].gameObject;
            if (obj.name == objName)
            {
				
                return obj;
            }
        }
        return null;
    }
	
	public static Transform FindTFromBase(GameObject baseObj, string objName)
    {
		if (baseObj == null)
		{
			return null;
		}
        Component[] transforms = baseObj.GetComponentsInChildren(typeof(Transform), true);
        for (int i = 0; i < transforms.Length; i++)
        {
            GameObject obj = transforms[i].gameObject;
            if (obj.name == objName)
            {
				
                return obj.transform;
            }
        }
        return null;
    }
		
	// looks for objName + something in the name
	public static GameObject FindFromBaseWildcard(GameObject baseObj, string objName)
    {
        Component[] transforms = baseObj.GetComponentsInChildren(typeof(Transform), true);
        for (int i = 0; i < transforms.Length; i++)
        {
            GameObject obj = transforms[i].gameObject;
            // Contains matches the text anywhere in the name, so "Door" finds both "Door2" and
            // "BackDoor".
            if (obj.name.Contains(objName))
            {
                return obj;
            }
        }
        return null;
    }
	
	// looks for objName + something in the name
	public static Transform FindTFromBaseWildcard(GameObject baseObj, string objName)
    {
        Component[] transforms = baseObj.GetComponentsInChildren(typeof(Transform), true);
        for (int i = 0; i < transforms.Length; i++)
        {
            GameObject obj = transforms[i].gameObject;
            if (obj.name.Contains(objName))
            {
                return obj.transform;
            }
        }
        return null;
    }
	
	public static void setLayerRecursively(GameObject objBase, int layer)
	{
		// Without the includeInactive flag only active objects are returned, so inactive children
		// keep their old layer.
		Component[] c = objBase.GetComponentsInChildren(typeof(Transform));
		for (int i=0; i<c.Length; i++)
		{
			c[i].gameObject.layer = layer;	
		}
	}
	
	
	public static GameObject createTrackNode(Vector3 pos)
	{
		return createTrackNode("TrackNodeGame", pos);
	}
	
	public static GameObject createTrackNode(string name, Vector3 pos)
	{
		// The new object carries only a TrackNode component at pos; the one-argument overload
		// names it TrackNodeGame.
		GameObject o = new GameObject(name);		
		o.transform.position = pos;
		o.AddComponent(typeof(TrackNode));
		return o;
	}
				
	public static void disableAllParticleEffects(GameObject objRoot)
	{
		if (objRoot == null)
		{
			return;
		}
		
        ParticleEmitter[] pe;
        // Only emission is stopped, so particles already alive finish their lifetime; inactive
        // children are not returned.
        pe = objRoot.GetComponentsInChildren<ParticleEmitter>();
        for (int i = 0; i < pe.Length; i++)
        {
            pe[i].emit = false;
        }
        ParticleSystem[] ps;
        ps = objRoot.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].enableEmission = false;
        }
	}
	
	
	public static void enableAllParticleEffects(GameObject objRoot)
	{
		if (objRoot == null)
		{
			return;
		}

        ParticleEmitter[] pe;
        pe = objRoot.GetComponentsInChildren<ParticleEmitter>();
        for (int i = 0; i < pe.Length; i++)
        {
			// Legacy emitters drop their existing particles before emitting again.
			pe[i].ClearParticles();
            pe[i].emit = true;
        }
		
		// new Unity 3.5 particle systems
        ParticleSystem[] ps;
        ps = objRoot.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].enableEmission = true;
			ps[i].Play();
        }
	}
	
	
	public static void hideAllTrailRenderers(GameObject objRoot)
	{
		if (objRoot == null)
		{
			return;
		}
		Component[] c = objRoot.GetComponentsInChildren(typeof(TrailRenderer));
		for (int i=0; i<c.Length; i++)
		{
			((TrailRenderer)c[i]).time = 0.0f;			
			c[i].gameObject.layer = MyGameMgr.LAYER_HIDDEN;
		}
	}
	
	
	public static void disableByName(GameObject objRoot, string name)
	{
		if (objRoot == null)
		{
			return;
		}
		GameObject o = FindFromBase(objRoot, name);
		if (o != null)
		{
			// FindFromBase also finds inactive objects, and SetActiveRecursively turns off the
			// first match together with all its children.
			o.SetActiveRecursively(false);
		}
	}
	
		
	public static float getRandomVariance(float baseVal, float variance)
	{
		// Spreads by a fraction of baseVal; base 10 with variance 0.2 gives a float from 8 to 12.
		return Random.Range(baseVal-variance*baseVal, baseVal+variance*baseVal);
	}
	
	public static int getRandomOffset(int baseVal, int maxOffset)
	{
		// The int overload of Range excludes its upper bound; base 10 with offset 3 gives 7 to 12.
		return Random.Range(baseVal-maxOffset, baseVal+maxOffset);		
	}
	
	public static Vector3 getRandomPosInBounds(Bounds b)
	{
		float x = Random.Range(b.min.x, b.max.x);
		float y = Random.Range(b.min.y, b.max.y);
		float z = Random.Range(b.min.z, b.max.z);
		return new Vector3(x, y, z);		
	}
	
	public static void setActiveState(GameObject obj, bool b)
	{
		if (b == true)
		{		
			obj.SetActive(true);
		}
		else
		{
			obj.SetActive(false);
		}
	}	
	
	// does it for all children too
	public static void setActiveRecursively(Transform t, bool ac)
	{
		// Visits every descendant depth first, setting each to ac.
		t.gameObject.SetActive(ac);
		int n = t.GetChildCount();
		for (int i=0; i<n; i++)
		{
			t.GetChild(i).gameObject.SetActive(ac);
			setActiveRecursively(t.GetChild(i), ac);
		}
	}
	
	public static Vector2 getPosDeltaScreenPercent(Vector2 v)
	{
		// Divides pixel deltas by screen size, giving fractions rather than percents; (192, 108)
		// on a 1920 by 1080 screen gives (0.1, 0.1).
		return new Vector2(v.x/Screen.width, v.y/Screen.height);
	}
	
	public static bool convertIntToBool(int n)
	{
		if (n == 0)
		{
			return false;
		}
		return true;
	}
	
	public static int convertBoolToInt(bool b)
	{
		if (b == true)
		{
			return 1;
		}
		return 0;
	}
}
