/*
 * Moves and scales a set of transforms in step with a sound clip's loudness. createAnimCurve turns
 * the normalized RMS samples into an AnimationCurve, one key per scan interval, and listCurveData
 * holds one AnimCurveData per entry in tModifiers, in the same order. startDialogAnimation sets a
 * start time startDelay seconds ahead and an end time totalLen after it. LateUpdate then evaluates
 * each curve at the time elapsed since the start and writes local position and scale until the end
 * time passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimCurveData {
	public AnimationCurve posX;
	public AnimationCurve posY;
	public AnimationCurve posZ;
	
	public AnimationCurve scaleX;
	public AnimationCurve scaleY;
	public AnimationCurve scaleZ;
}

public class AudioAnimator : MonoBehaviour 
{
	public enum AnimatorType {
		DEFAULT = 0,
		LIPS = 1,
	}
	
	public AnimatorType type;	
	
	/// <summary>
	/// Parallel arrays: index i of positionFactors, scaleFactors and listCurveData belongs to
	/// tModifiers[i].
	/// </summary>
	public UnityEngine.Transform[] tModifiers = new UnityEngine.Transform[1];
	public Vector3[] positionFactors = new UnityEngine.Vector3[1];
	public Vector3[] scaleFactors = new UnityEngine.Vector3[1];
	
    public float startDelay = 0.35f;
	/// <summary>
	/// Upper cap on each loudness sample before it becomes a key, which bounds how far a curve can
	/// move from its base value.
	/// </summary>
	public float clampRms = 0.1f;
	
	protected List<AnimCurveData> listCurveData = new List<AnimCurveData>();	
	
	protected float totalLen;	
	protected float scanInterval;
	protected int sampleSize;
	
	protected List<float> listRMS;
	protected List<float> listRMSNormalized;	
	
	protected float timeStart;
	protected float timeFinished;
	protected bool isAnimating;	

	/// <summary>
	/// Builds a slash-separated path from tModifiers[index] up to, but not including, the first
	/// ancestor whose animation matches this object's. For Rig/Head/Jaw where Rig matches, Jaw
	/// gives "Jaw", then "Head/Jaw", and then the loop stops at Rig. It returns null if the root is
	/// reached first.
	/// </summary>
	public string getTransformBaseName(int index) {
		UnityEngine.Transform t = tModifiers[index];
		
		string result = string.Empty;
		bool isFirst = true;
		while (t.parent != null) {
			if (isFirst == false) {
				result = t.gameObject.name+"/"+result;
			}
			else {
				result = t.gameObject.name;
				isFirst = false;
			}
		    t = t.parent;
			if (t.gameObject.animation == this.gameObject.animation) {
				return result;				
			}
		}
		
		return null;
	}
	/// <summary>
	/// Keys fall at 0, scanInterval, 2*scanInterval and so on, one per sample. Offset mode adds
	/// factor*loudness. Otherwise the value is baseVal*(1 - factor*loudness): base 1, factor 2 and
	/// a sample of 0.3 clamped to 0.1 give 0.8. A factor of 0 keeps every key at baseVal.
	/// </summary>
	private AnimationCurve createAnimCurve(bool isOffset, float baseVal, float factor) {
		float t = 0f;
		AnimationCurve animCurve = new AnimationCurve();
		
		for (int i=0;i<listRMSNormalized.Count;i++) {
			float loudness = listRMSNormalized[i];
			if (loudness > clampRms) loudness = clampRms;
			
			float keyValue = baseVal;
			if (factor != 0) {
				if (isOffset == true) {
					keyValue = baseVal + factor*loudness;					
				}
				else {
					keyValue = baseVal + baseVal*factor*-loudness;
				}
			}
			
			animCurve.AddKey(t, keyValue);
			t = t+scanInterval;
		}
		// extra key to bring it back down at end of clip	
		animCurve.AddKey(t, baseVal);
		return animCurve;
	}

	public void startDialogAnimation() {
		// failsafe to make sure it is initialized before we try to use it
		if (listCurveData.Count<1) {
			return;
		}
		// Curve time 0 is reached startDelay seconds from now, and the run lasts totalLen seconds
		// after that.
		timeStart = Time.time+startDelay;
		timeFinished = timeStart+ totalLen;	
		isAnimating = true;
	}
	

	/// <summary>
	/// LateUpdate runs after Unity's animation update each frame, so the values written here
	/// replace the animated pose of these transforms.
	/// </summary>
	void LateUpdate () {
		if (isAnimating == false) return;
		if (Time.time < timeStart) return; // not time yet
		
		if (Time.time <= timeFinished) {
			float t = Time.time-timeStart;
			
			// listCurveData must hold at least as many entries as tModifiers, or indexing it
			// fails.
			for (int i=0;i<tModifiers.Length;i++) {				
				tModifiers[i].localPosition = new Vector3(
				listCurveData[i].posX.Evaluate(t)
				,listCurveData[i].posY.Evaluate(t)
				,listCurveData[i].posZ.Evaluate(t)
				);
				
				tModifiers[i].localScale = new Vector3(
				listCurveData[i].scaleX.Evaluate(t)
				,listCurveData[i].scaleY.Evaluate(t)
				,listCurveData[i].scaleZ.Evaluate(t)				
				);
			}
		}
		else {
			// The transforms keep the values written on the last frame; nothing resets them here.
			isAnimating = false;
		}
	}	
	
	public void stopDialogAnimation() {
		isAnimating = false;
	}
}
