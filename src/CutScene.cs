// Set while a cutscene runs; the game holds back saving, culling and some actor states then.
public class CutScene
{
	public static bool cutSceneIsRunning = false;
}
