using UnityEngine;

/// <summary>
/// Lock on a door or container. The int value of lockLevel is the difficulty of picking it. While
/// it is locked, activating its object (SwipeLook.MSG_ACTIVATE) opens the lockpick screen on it.
/// </summary>
public class KeyLock : MonoBehaviour
{
	public enum LockLevel
	{
		Unlocked = 0,
		Novice,
		Apprentice,
		Adept,
		Expert,
		Master
	}
	
	public LockLevel lockLevel = LockLevel.Novice;
	
	public bool isLocked()
	{
		return lockLevel != LockLevel.Unlocked;
	}
	
	void onActivate()
	{
		if (isLocked()) {
			GuiLockpick.instance.setKeyLock(this);
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOCKPICK);
		}
	}
}
