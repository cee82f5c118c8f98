/// <summary>
/// The shape modifier values of a customisable head (one weight per modifier).
/// </summary>
[System.Serializable]
public class MeshModMgr
{
	public float[] values = new float[0];
	
	public void copyMeshModifierDataFrom(MeshModMgr source)
	{
		values = (float[])source.values.Clone();
	}
}
