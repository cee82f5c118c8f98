/// <summary> Operations for the transform animations of SimpleGUIElement (animateLocalPos, animateScale). </summary>
public class TransformAnimator
{
	public enum TransformOp
	{
		NONE,		// no animation
		Animate		// go from the first value to the second over the duration
	}
}
