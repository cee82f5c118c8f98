using UnityEngine;

/// <summary>
/// GUI slot showing a 3D model (inventory items, the lockpick). The model is parented at the
/// slot's origin; the slot is size world units wide and high, centred on its transform.
/// </summary>
public class SimpleObject : SimpleGUIElement
{
	public GameObject myObject;
	public GameObject hilight;	// optional highlight child, active while highlighted
	public Vector2 size = Vector2.one;
	public bool isHighlighted;
	
	protected Vector3 defaultRotation;
	
	public override void init()
	{
		if (initialized == true) return;
		base.init();
		
		// The lockpick screen plays its sounds through the slot's own AudioSource.
		if (audio == null)
		{
			AudioSource src = gameObject.AddComponent<AudioSource>();
			src.playOnAwake = false;
		}
		if (hilight != null) hilight.SetActive(isHighlighted);
		
		SimpleGUI.instance.addElement(this, false);
	}
	
	/// <summary>
	/// The previous model is only detached (if still under this slot): callers return pooled
	/// objects to the pool themselves.
	/// </summary>
	public void setObject(GameObject obj)
	{
		if (myObject != null && myObject != obj && myObject.transform.parent == transform)
		{
			myObject.transform.parent = null;
		}
		myObject = obj;
		if (obj == null) return;
		
		SimpleGUI.instance.notifyGuiObject(obj);
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.Euler(defaultRotation);
	}
	
	/// <summary> Rotation given to the next model set (e.g. weapons -45 degrees about Z). </summary>
	public void setDefaultRotation(Vector3 euler)
	{
		defaultRotation = euler;
	}
	
	public void setHightlight(bool b)
	{
		isHighlighted = b;
		if (hilight != null) hilight.SetActive(b && isEnabled);
	}
	
	public override void onShow()
	{
		if (myObject != null) myObject.SetActive(true);
		if (hilight != null) hilight.SetActive(isHighlighted);
	}
	
	public override void onHide()
	{
		if (myObject != null) myObject.SetActive(false);
		if (hilight != null) hilight.SetActive(false);
	}
	
	public override Vector2 getWorldSize()
	{
		return size;
	}
}
