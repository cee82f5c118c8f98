/// <summary>
/// One animation of an AnimGroup, with the camera shake it causes.
/// </summary>
[System.Serializable]
public class AnimConfig
{
	public string name;
	public float shakePower;
	public float shakeDuration;
}
