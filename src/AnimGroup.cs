using UnityEngine;

/// <summary>
/// A named set of interchangeable animations (e.g. the taunts), played in turn.
/// </summary>
[System.Serializable]
public class AnimGroup
{
	public string id;
	public AnimConfig[] anims = new AnimConfig[0];
	
	protected int nextIndex = 0;
	
	/// <summary>
	/// Puts every animation of the group on the given layer and wrap mode in the model's Animation.
	/// </summary>
	public void configure(GameModel model, int layer, WrapMode wrapMode)
	{
		Animation anim = model.getModelAnimation();
		foreach (AnimConfig config in anims) {
			AnimationState state = anim[config.name];
			if (state != null) {
				state.layer = layer;
				state.wrapMode = wrapMode;
			}
		}
	}
	
	public AnimConfig getNextAnim()
	{
		AnimConfig config = anims[nextIndex];
		nextIndex = (nextIndex + 1) % anims.Length;
		return config;
	}
}
