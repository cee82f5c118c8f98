using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleQuad")]
public class SimpleQuad : SimpleGUIMesh
{
	/// <summary>
	/// Scale applied to non-screen-relative sizes on 4:3 screens; 16:9 screens use factor169 and
	/// other aspects leave the size unchanged.
	/// </summary>
	public static float factor43 = 0.8f;
	public static float factor169 = 1.3f;
	public static bool adjustSizeForScreenRatio = true;
	
	public bool includeLabelInRect = false;
	
	public override void init()
	{
		if (initialized == true)
		{
			return;
		}
		
		// Taken before base.init so the screen-relative branch uses the aspect at init time.
		float screenAspect = (float)Screen.width / (float)Screen.height;
		
		base.init ();
		initMeshSize();

		
		// Adjust size either for an increase or decrease of screen resolution
		if (adjustSizeForScreenRatio && !sizeIsScreenRel)
		{
			float adjust = 1.0f;
			if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9)
			{
				adjust = factor169;
			}
			else if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
			{
				adjust = factor43;
			}
			// Applied once per quad, since init returns early when already initialized.
			size = size*adjust;
		}
		
		// Override here to scale in x relative to screen size and NOT relative to current ortho size (probably a bad idea to use)
		if ( sizeIsScreenRel == true )
		{
			// Size is a fraction of the screen: x times the ortho view width (2 * ORTHO_SIZE *
			// aspect), y times its height. With ORTHO_SIZE 5 on 16:9, size.x 0.5 gives 0.5 * 10 *
			// 1.78 = 8.9 world units.
			size.x = size.x * ( (SimpleGUI.ORTHO_SIZE*2) * screenAspect);
			size.y = size.y * ( (SimpleGUI.ORTHO_SIZE*2) );
			// A zero component copies the other one, so setting only one axis gives a square quad.
			if ( size.x == 0.0f )
			{
				size.x = size.y;
			}
			if ( size.y == 0.0f )
			{
				size.y = size.x;
			}
		}
		
		createQuad();
		
		SimpleGUI.instance.addElement(this, false);
	}
	
	public void createQuad()
	{
		createMesh();
		updateQuadGeometry();
		updatePosition();
	}
	
	public void updateQuadGeometry()
	{
		allocateQuads(1);
		// The quad is centred on the transform, so the anchor is the quad's middle.
		Vector2 lowLeft = new Vector2(-0.5f*size.x,-0.5f*size.y);
		Vector2 highRight = new Vector2(0.5f*size.x,0.5f*size.y);
		
		addQuad(uvLL, uvLL+uvSize, lowLeft, highRight);
		
		updateMesh();
	}
	
	public override void calcScreenRect()
	{
		if (myCam == null || myVertices == null) {
			return;
		}

		// Vertices 0 and 2 are taken as the lower-left and upper-right corners for the screen
		// rect.
		screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
		screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
		
		// MODIFY RECT TO INCLDUE LABEL
		if (includeLabelInRect && textLabel != null )
		{
			textLabel.calcScreenRect();
			r.merge(textLabel.r);
		}
	}
	
	/// <summary> Reset quad size and update quad geometry. </summary>
	public void setSize(Vector2 newSize)
	{
		size = newSize;
		updateQuadGeometry();
	}
	
	/// <summary> Set quad width to encompass current text label plus a pad of one unit. </summary>
	public override void scaleToLabelSize()
	{
		setSize(new Vector2(textLabel.getWorldSize().x + 1, size.y));
	}
	
	/// <summary>
	/// Grows the quad from its lower-left corner by currentScale (0..1 per axis), cropping the UVs
	/// by the same fraction so the texture is cut rather than squashed.
	/// </summary>
	public void meshScaleParametric(Vector2 currentScale)
	{
		allocateQuads(1);
		Vector2 lowLeft = new Vector2(-0.5f*size.x,-0.5f*size.y);
		Vector2 highRight = lowLeft + new Vector2(size.x * currentScale.x, size.y * currentScale.y);
		Vector2 uvSizeScaled = new Vector2(uvSize.x * currentScale.x, uvSize.y * currentScale.y);
		
		addQuad(uvLL, uvLL+uvSizeScaled, lowLeft, highRight);
		
		// distort uvs too
		
		updateMesh();
		calcScreenRect(); // recalculate screen real for input
	}
	
	/// <summary>
	/// Mirror of meshScaleParametric: the upper-right corner stays fixed and the quad grows toward
	/// the lower left, taking the UVs from the top-right end of the UV rect.
	/// </summary>
	public void meshScaleParametricLeftToRight(Vector2 currentScale)
	{
		allocateQuads(1);
		Vector2 highRight = new Vector2(0.5f*size.x,0.5f*size.y);
		Vector2 lowLeft =  highRight - new Vector2(size.x * currentScale.x, size.y * currentScale.y);
		
		Vector2 uvSizeScaled = new Vector2(uvSize.x * currentScale.x, uvSize.y * currentScale.y);
		
		addQuad(uvLL+uvSize-uvSizeScaled, uvLL+uvSize, lowLeft, highRight);
		
		updateMesh();
		calcScreenRect(); // recalculate screen real for input
	}
	
	public override void updateUVs ( Vector2 lowerLeftUV, Vector2 upperRightUV )
	{
		
		// UV order (LL, UL, UR, LR) must match the vertex order addQuad writes; calcScreenRect
		// reads corners 0 and 2.
		myUv[0] = new Vector2(lowerLeftUV.x,lowerLeftUV.y);
		myUv[1] = new Vector2(lowerLeftUV.x,upperRightUV.y);
		
		myUv[2] = new Vector2(upperRightUV.x,upperRightUV.y);
		myUv[3] = new Vector2(upperRightUV.x,lowerLeftUV.y);

	}

}
