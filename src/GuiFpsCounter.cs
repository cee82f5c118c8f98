/*
 * Counts frames in onFrame and, on each onUpdate, writes the count as "FPS: n" and resets it, so
 * the figure is frames per onUpdate interval; both methods do nothing while the text is disabled.
 */
using UnityEngine;

public class GuiFpsCounter : GameBehaviour {

    protected SimpleText txt;
	
	void Awake() {
		GameMgr.registerGameBehaviour(this, 1f);
		updateFrame = true;
		txt = GetComponent<SimpleText>();
	}

	protected int frameCount = 0;
	
	public override void onFrame() {
		if (!txt.isEnabled) return;
		frameCount++;
	}

	public override void onUpdate() {
		if (!txt.isEnabled) return;
		txt.setText("FPS: " + frameCount);
		frameCount = 0;
	}
	
}
