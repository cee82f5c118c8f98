// Description of a scene, shown as the local map title.
public class SceneInfo
{
	public string sceneDesc;
}
