using UnityEngine;

//Generic GUI effect for simple gui.  Does a bunch of common tweening tasks like changing the
//color, moving, changing scale, and playing a sound.
//
//It includes
//-set mesh UV coordinates
//-set mesh colors
//-set position element
//-animate to position
//-animate color
//-animate local position
//-animate scale
//-play sound even and/or offset and durations
//
//This is to be done to provide a common code exection path so that the GUIEffects can be scripted into a level and executed by
//a simple button event using BtnFireGuiEffect.

[AddComponentMenu("SimpleGUI/GUIEffectBasic")]
public class GUIEffectBasic : GUIEffect {
	public enum UvSet{
		UV_1,
		UV_2
	};
	
	//animpos
	public float posAnimTime = 0.3f;
	public float scaleAnimTime = 0.3f;
	
	//uvs
	public bool doUpdateUVs;
	public UvSet uvSet;
	
	//
	//main color
	//
	public bool doSetMeshColor;
	public Color targetColor;
	
	//
	//anim	colors
	//
	
	public bool doAnimateColor;
	public float animColorDelayTime;
	public Color[] animColors;//array of colors for animating, with time between.
	public float[] animColorTimes;
	
	
	//
	//main position statics
	//
	public bool doSetPos;
	public Vector2 targetPos;
	
	
	// 
	// Animated position
	//
	public bool doAnimateToPos;
	public float animDelayTime;
	public Vector2[] animPositions;//array of points for animating, with time between.
	public float[] animTimes;
	
	//
	//transform position and scale animations
	//
	public TransformAnimator.TransformOp positionOp = TransformAnimator.TransformOp.NONE;
	public Vector3 vPos1;
	public Vector3 vPos2;
	
	public TransformAnimator.TransformOp scaleOp = TransformAnimator.TransformOp.NONE;
	public Vector3 vScale1 = new Vector3(1f,1f,1f);
	public Vector3 vScale2 = new Vector3(1f,1f,1f);
	
	//rotation
	public bool doRotate;
	public float rotSpeed;
	public Vector3 vRotateAxis;
	
	//
	//Sound
	//
	public bool doSound;
	public float soundDelayTime;
	public AudioClip soundClip;
	
	
	//private
	protected AudioSource audioSrc;
	
	// Use this for initialization
	void Start () {
		// An AudioSource is only set up when sound is on and a clip is set, so playSound depends
		// on both.
		if (doSound && soundClip != null){
			audioSrc = GetComponent<AudioSource>();
			if (audioSrc == null){
				audioSrc = (AudioSource)gameObject.AddComponent(typeof (AudioSource));
			}
		}
	}

	//assumes this object is a SimpleGUIMesh.
	public override void execute(SimpleGUIElement elem){
		// Stops running animations so the new sets and animations don't fight earlier ones.
		elem.stopAnimation();
		
		//RULE: all set operations must be performed before any animation calls, because many animation
		//operations alter values that get set.
		
		if (elem is SimpleGUIMesh){
			//cast to mesh
			SimpleGUIMesh sm = (SimpleGUIMesh)elem;
			
			if (doUpdateUVs){
				if (uvSet == UvSet.UV_1){
					// Both UV sets share uvSize; only the lower-left corner changes.
					sm.updateUVs(sm.uvLL, sm.uvLL + sm.uvSize);
				}
				else{
					sm.updateUVs(sm.uv2LL, sm.uv2LL + sm.uvSize);
				}
			}
			
			if (doSetMeshColor){
				sm.setColor(targetColor);
			}
			
			// One mesh rebuild covers both the UV and color changes.
			if (doUpdateUVs || doSetMeshColor){
				//this element changes, so we must update uvs
				sm.updateMesh();
			}
			
			//first animation, make sure to do all sets above this, since animations override them.
			if (doAnimateColor){
				// animColors and animColorTimes are passed together, so their lengths are expected
				// to pair up.
				SimpleGUIElementAnimator colorAnim = new SimpleGUIElementAnimator(animColorDelayTime, animColors, animColorTimes);
				sm.animateColors(colorAnim);
			}
			
			
			
		}
		
		
		//do this for all other elements
		
		//
		//set pos
		// 
		if (doSetPos){
			// The set comes before the animation call, so an animation started below overrides it.
			elem.setPositionGuiRelative(targetPos);
		}

		if (doAnimateToPos){
			SimpleGUIElementAnimator anim = new SimpleGUIElementAnimator(animDelayTime, animPositions, animTimes);
			elem.animateToPositionGuiRelative(anim);
		}
		
		//transform position and scale animations
		if (positionOp != TransformAnimator.TransformOp.NONE){
			// Offsets add to the local position at call time, so repeated runs drift from where
			// the last run left off.
			elem.animateLocalPos(positionOp, elem.getTransform().localPosition + vPos1, 
				elem.getTransform().localPosition + vPos2, 
				0, posAnimTime);
		}
		
		
		if (scaleOp != TransformAnimator.TransformOp.NONE){
			elem.animateScale(scaleOp, vScale1, vScale2, 
				0, scaleAnimTime);
		}

		//do sound
		if (doSound){
			// Invoke finds playSound by name, so renaming the method silently stops the sound.
			Invoke ("playSound", soundDelayTime);
		}
					
			
	}
	
	public void playSound(){
		if (soundClip != null){
			audioSrc.PlayOneShot(this.soundClip);
		}
	}
}
