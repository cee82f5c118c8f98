/*
 * Wraps a TextMesh, instantiated from the GUI's prefab for the chosen text style, under this
 * element's transform, optionally with a black copy offset down and right as a shadow. init
 * registers the element and builds both meshes, then setText pushes the text, optionally
 * word-wrapped by splitText, to each. Anchor, alignment, alpha and clip settings are forwarded to
 * whichever renderers exist, and the screen rect comes from the main renderer's world bounds. Show
 * and hide toggle the renderers and notify handlers gathered from objHandler and this object.
 * Colour animation runs as a coroutine that fades alpha through a list of target colours.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/*
	SimpleText 
		add to any gameObject to make it a resizable, autolayout-capable, animatable chunk of SimpleGUI
*/

[AddComponentMenu("SimpleGUI/SimpleText")]
public class SimpleText : SimpleGUIElement
{
	#region Members
	public SimpleGUI.TextStyle textStyle;
	
	/// <summary>
	/// The shadow mesh and renderer stay null when createShadow is false, so shadow accesses are
	/// guarded by createShadow or a null check.
	/// </summary>
	protected TextMesh textMesh;
	protected MeshRenderer meshRenderer;
	protected TextMesh textMeshShadow;
	protected MeshRenderer meshRendererShadow;
	
	public string text;
	public TextAlignment textAlignment = TextAlignment.Center;
	/// <summary>
	/// Characters per line for word wrapping in setText; 0 turns wrapping off.
	/// </summary>
	public int autoSplitLineLength = 0;
	public LabelPos labelPos = LabelPos.CENTER;
	public bool createShadow = true;
	public GameObject objHandler;
	
	protected List<SimpleEventHandler> refreshHandlers = new List<SimpleEventHandler>();
	#endregion
	
	#region Instantiate/Initialize/Show/Hide
	public static SimpleText create(string txt)
	{
		// Shortcut that creates a shadowed text in TextStyle1.
		return create(txt, true, SimpleGUI.TextStyle.TextStyle1);
	}
	
	/// <summary>
	/// Builds a new object under the GUI root and sets the fields before init, so createText sees
	/// them, then runs init at once.
	/// </summary>
	public static SimpleText create(string txt, bool createShadow, SimpleGUI.TextStyle textStyle)
	{
		GameObject t = new GameObject("SimpleText");
		t.transform.parent = SimpleGUI.instance.transform;
		SimpleText text = t.AddComponent < SimpleText > ();
		text.text = txt;
		text.createShadow = createShadow;
		text.textStyle = textStyle;
		
		text.init();
		
		SimpleGUI.instance.notifyGuiObject(t);
		return text;
	}
	
	public override void init()
	{
		// Checked before the initialized guard, so it applies on every call; on DEVICE_GEN1, no
		// shadow is made or updated.
		if ( GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN1 )
		{
			createShadow = false;
		}
		if (initialized == true)
		{
			return;
		}
		base.init();
		
		if (objHandler != null)
		{
			SimpleEventHandler[] objHandlers = objHandler.GetComponents < SimpleEventHandler > ();
			foreach(SimpleEventHandler ev in objHandlers) {
				refreshHandlers.Add(ev);
			}
		}
		
		SimpleEventHandler[] ownHandlers = gameObject.GetComponents < SimpleEventHandler > ();
		foreach(SimpleEventHandler ev in ownHandlers) {
			refreshHandlers.Add(ev);
		}
		
		SimpleGUI.instance.addElement(this, false);
		
		createText();
		// Sends the configured text through setText, so wrapping applies from the start.
		setText(text);
	}
	
	public void createText()
	{
		GameObject objText= (GameObject)GameObject.Instantiate( SimpleGUI.instance.getTextPrefab(textStyle) );
		SimpleGUI.instance.notifyGuiObject(objText);
		objText.transform.parent = myTransform;
		objText.transform.localPosition = Vector3.zero;
		objText.layer = gameObject.layer;
		
		meshRenderer = (MeshRenderer)objText.GetComponent(typeof(MeshRenderer));
		
		textMesh = (TextMesh)objText.GetComponent(typeof(TextMesh));
		
		// On DEVICE_GEN1, the shared material's queue is raised, which affects every renderer
		// using it; otherwise, the renderer's own material copy is raised.
		if ( GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN1 )
			meshRenderer.sharedMaterial.renderQueue += 3;
		else
			meshRenderer.material.renderQueue += 3;
		
		if (createShadow)
		{
			GameObject objShadow= (GameObject)GameObject.Instantiate( SimpleGUI.instance.getTextPrefab(textStyle) );
			SimpleGUI.instance.notifyGuiObject(objShadow);
			objShadow.transform.parent = myTransform;
			objShadow.transform.localPosition = new Vector3(0.03f,-0.03f,0); // hardcoded (got to work w/ font size used)
			objShadow.layer = gameObject.layer;
			
			meshRendererShadow = (MeshRenderer)objShadow.GetComponent(typeof(MeshRenderer));
			
			textMeshShadow = (TextMesh)objShadow.GetComponent(typeof(TextMesh));
			
			// The shadow sits at queue +2 in black, one slot below the main text's +3, so the text
			// draws over it.
			meshRendererShadow.material.renderQueue += 2;
			meshRendererShadow.material.color = Color.black;
		}
		
		// Maps labelPos to the matching TextMesh anchor; any other value keeps the prefab's
		// anchor.
		if ( labelPos == LabelPos.CENTER )
		{
			setTextAnchor(TextAnchor.MiddleCenter);
		}
		else if ( labelPos == LabelPos.RIGHT )
		{
			setTextAnchor(TextAnchor.MiddleRight);
		}
		else if ( labelPos == LabelPos.LEFT )
		{
			setTextAnchor(TextAnchor.MiddleLeft);
		}
		else if ( labelPos == LabelPos.UPPER_CENTER )
		{
			setTextAnchor(TextAnchor.UpperCenter);
		}
		else if ( labelPos == LabelPos.UPPER_RIGHT )
		{
			setTextAnchor(TextAnchor.UpperRight);
		}
		else if ( labelPos == LabelPos.UPPER_LEFT )
		{
			setTextAnchor(TextAnchor.UpperLeft);
		}
		else if ( labelPos == LabelPos.LOWER_CENTER )
		{
			setTextAnchor(TextAnchor.LowerCenter);
		}
		else if ( labelPos == LabelPos.LOWER_RIGHT )
		{
			setTextAnchor(TextAnchor.LowerRight);
		}
		else if ( labelPos == LabelPos.LOWER_LEFT )
		{
			setTextAnchor(TextAnchor.LowerLeft);
		}
		setTextAlignment(textAlignment);
		
		updatePosition();
	}
	#endregion
	
	#region Text Label Functions
	public override bool hasText()
    {
    	return true;
    }
    
    public override SimpleText getTextElement()
    {
    	return this;
    }
    
    public void setText(String s)
	{
		// Calls init first, so this works even before the element is set up. The wrapped string
		// replaces text, and both meshes are updated before the element is repositioned.
		init();
		string st;
		if ( autoSplitLineLength != 0)
		{
			int numLines = 0;
			st = splitText(autoSplitLineLength, s, out numLines);
		}
		else
		{
			st = s;
		}
		text = st;
		textMesh.text = st;
		if (createShadow)
		{
			textMeshShadow.text = st;
		}
		updatePosition();
	}
	
	public override void setClipRect(Vector4 clipRect)
	{
		// Passes the clip rectangle to the _ClipRect property of each renderer's own material
		// copy.
		if ( meshRenderer != null)
			meshRenderer.material.SetVector("_ClipRect", clipRect);
		if ( meshRendererShadow != null)
			meshRendererShadow.material.SetVector("_ClipRect", clipRect);
	}

	public void setTextAnchor(TextAnchor txtAnchor)
	{
		init();
		textMesh.anchor = txtAnchor;
		if (createShadow)
			textMeshShadow.anchor = txtAnchor;

	}
	
	public void setTextAlignment(TextAlignment align)
	{
		init();
		textMesh.alignment = align;
		if (createShadow)
			textMeshShadow.alignment = align;
	}
	
	public void setTextAlpha(float a)
	{
		// Keeps the text's RGB and changes only alpha; the shadow is reset to black with the same
		// alpha.
		Color c = meshRenderer.material.color;
        meshRenderer.material.color = new Color(c.r, c.g, c.b, a);
        if (createShadow)
        	meshRendererShadow.material.color = new Color(0,0,0,a);
	}
	
	public float getTextAlpha()
	{
		return meshRenderer.material.color.a;	
	}
	
	public void setTextColor(Color c)
	{
		// Changes only the main text; the shadow keeps its colour.
		meshRenderer.material.color = c;
	}
	#endregion
	
	#region Animate
	public override void animateColors(SimpleGUIElementAnimator anim)
	{
		StartCoroutine(AnimateTextAlpha(anim));
	}
	
	/// <summary>
	/// Waits anim.startDelay in real time, then eases toward each entry of anim.colors over the
	/// matching animTimes entry, using t squared; only alpha is applied. The start colour is
	/// re-read every frame, so each frame covers a further t of the remaining gap. For example, 0.5
	/// s into a 1 s step gives t 0.25. anim.animTimes needs at least as many entries as
	/// anim.colors.
	/// </summary>
	public IEnumerator AnimateTextAlpha(SimpleGUIElementAnimator anim)
	{
		bool done = false;
		float currentTime = anim.startDelay;
		
		// delay for startdDelay time
		while (!done)
		{
			// The delay loop subtracts real frame time after each check, so a delay of zero or
			// less passes without yielding.
			if ( currentTime <= 0)
			{
				done = true;
			}
			else
			{
				yield return null;
			}
			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}
		
		done = false;
		float t = 0;
		currentTime = 0;
		
		int index = 0;
		while (!done)
		{
			t = currentTime/anim.animTimes[index];
			if ( t >= 1.0f)
			{
				t = 1.0f;
			}
			else
			{
				t = t*t;
			}
			
			Color startColor = meshRenderer.material.color;
			Color c = Color.Lerp(startColor, anim.colors[index], t);
			setTextAlpha(c.a);
			
			currentTime += SimpleGUI.instance.timeDeltaReal;
			
			// When a step reaches t 1, the next colour starts from time zero; after the last one,
			// the loop ends after one more yield.
			if (t == 1.0f)
			{
				index++;
				if ( index < anim.colors.Length)
				{
					t = 0;
					currentTime = 0;
				}
				else
				{
					done = true;
				}
			}
			yield return null;
		}
		
		// No longer animating, if hide was called on the text element, then we wait for it to animate
		//   hide it
		if ( ! isEnabled)
		{
			hide (true);
		}
		
		else 
		{
			layout();
		}
	}
	#endregion
	#region Show/Hide functions
	public override void onShow()
	{
		meshRenderer.enabled = true;
		// Copies this object's layer onto both text objects; handlers are notified before the rect
		// is recomputed.
		textMesh.gameObject.layer = gameObject.layer;
		
		if (meshRendererShadow != null)
		{
			meshRendererShadow.enabled = true;
			textMeshShadow.gameObject.layer = gameObject.layer;

		}
		
		if (refreshHandlers != null) {
			foreach(SimpleEventHandler ev in refreshHandlers)
			ev.onShowElement(this);
		}
		
		
		calcScreenRect();
	}
	
	public override void onHide()
	{
		meshRenderer.enabled = false;
		if (meshRendererShadow != null)
			meshRendererShadow.enabled = false;
	}
	#endregion
	
	#region Screen Position/Size functions
	public override void calcScreenRect()
	{
		// Uses the main renderer's world-space bounds, so the rect covers the drawn text but not
		// the shadow offset.
		screenLL = myCam.WorldToScreenPoint(meshRenderer.bounds.min);
		screenUR = myCam.WorldToScreenPoint(meshRenderer.bounds.max);
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
	}
	
	public override Vector2 getWorldSize()
	{
		return new Vector2(meshRenderer.bounds.size.x, meshRenderer.bounds.size.y);
	}
	public override Bounds getWorldBounds()
	{
		return meshRenderer.bounds;
	}
	
	public override Vector3 getWorldOffsetCenter()
	{
		return Vector3.zero;
	}
	#endregion
    #region Utility Function
	public static string splitText(int charsPerTextLine, string text, out int numLines)
	{
    	// Text shorter than the limit is returned unchanged with a count of one. Otherwise, each
    	// newline-separated line is wrapped by parseLine and the line counts are summed.
    	if ( text.Length < charsPerTextLine)
    	{
    		numLines = 1;
    		return text;
    	}
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		numLines = 0;
		foreach ( string sl in text.Split("\n".ToCharArray()))
		{
			numLines += parseLine(charsPerTextLine, sl, sb);
		}
        return sb.ToString();
    }
    
    /// <summary>
    /// Greedy wrap: each word is written with a trailing space, and a newline goes first when the
    /// word plus its space would pass the limit, even at a line start, so a word of
    /// charsPerTextLine or more characters gets a break before it. For example, limit 10 and "aa
    /// bbb cccc" give "aa bbb ", a break, then "cccc " and a final newline, counting 2.
    /// </summary>
    private static int parseLine(int charsPerTextLine, string line, System.Text.StringBuilder sb)
    {
    	int numLines = 0;
    	
    	string[] words = line.Split(' ');
    	int lineLength = 0;
		for (int i = 0; i < words.Length; i++)
		{
			string currentWord = words[i];
			
			if (lineLength + currentWord.Length + 1 > charsPerTextLine)
			{
				sb.Append("\n");
				lineLength = 0;
				numLines++;
			}
			// Append current word and space
			sb.Append(currentWord+ " ");
			lineLength += currentWord.Length+1;
		}
		// Append a final end of line to 
		sb.Append("\n");
		numLines++;
		return numLines;
    }
    
    public static string getTextWithSpacer(string s1, string s2, int len)
    {
		// Pads with spaces so the result is len characters long; for example, "HP", "50" and 8
		// give "HP    50". No spaces are added when s1 and s2 already reach len.
		int strLen = s1.Length+s2.Length;
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(s1);
		for ( int i = 0; i < len-strLen; i++)
		{
			sb.Append(" ");
		}
		sb.Append(s2);
		return sb.ToString();
    }

    #endregion
}
