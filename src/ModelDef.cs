/// <summary>
/// Definition of an actor model: its animation groups and how it dies.
/// </summary>
[System.Serializable]
public class ModelDef
{
	public bool ragdollDeath = false;
	public AnimGroup[] groups = new AnimGroup[0];
	
	public AnimGroup getGroup(string id)
	{
		foreach (AnimGroup grp in groups) {
			if (grp.id == id) {
				return grp;
			}
		}
		return null;
	}
}
