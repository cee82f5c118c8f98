/*
 * Loads the scene named by levelName once, after delayTime seconds counted with SimpleGUI's
 * real-time delta, so a zero Time.timeScale does not stall it. hasFired turns every later event
 * into a no-op.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/BtnLoadLevel")]
public class BtnLoadLevel : SimpleEventHandler {
	public string levelName;
	protected AsyncOperation op;
	protected bool hasFired;
	

	public float delayTime = 1;
	
	private void Awake(){
		hasFired = false;
	}
	
	public override void onEvent(SimpleGUIElement elem){
		print("on envent btnLoadLevel");
		if (hasFired){
			return;
		}
		// Set before the coroutine starts, so clicks during the delay cannot queue a second load.
		hasFired = true;
		StartCoroutine(waitForGuiTime(delayTime));
	}
	
	//wait for x seconds of real gui time.  Gui time is unaffected by Time.timeScale.
	public System.Collections.IEnumerator waitForGuiTime(float t){
		float timeElapsed = 0;
		// With delayTime 1 and real deltas of 0.02, about 50 frames pass before onFire runs.
		while (timeElapsed < t){
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
		onFire();
	}
	
	public void onFire(){
		Application.LoadLevel(levelName);
	}
	
	public System.Collections.IEnumerator waitForLoad(){
		while (!op.isDone){
			print("Progress: " + op.progress);
			yield return null;
		}
		print("load level done");
	}
	
	
}
