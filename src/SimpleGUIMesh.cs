using UnityEngine;
using System.Collections;

/// <summary>
/// An element drawn as a mesh of quads (MeshFilter + MeshRenderer with mat). Vertices are in the
/// element's local space; each quad is written LL, UL, UR, LR with the vertex colour color.
/// </summary>
public class SimpleGUIMesh : SimpleGUIElement
{
	public Vector2 size;			// world units (a screen fraction when sizeIsScreenRel, until init converts it)
	public bool sizeIsScreenRel;
	public Material mat;
	public Vector2 uvLL;
	public Vector2 uvSize = Vector2.one;
	public Vector2 uv2LL;			// lower-left UV of the second UV set (same uvSize)
	public Color color = Color.white;
	
	public Vector3[] myVertices;
	public Vector2[] myUv;
	protected Color[] myColors;
	protected int[] myTriangles;
	protected int quadCount;
	protected Mesh mesh;
	protected MeshRenderer meshRenderer;
	
	/// <summary> Without a size set, the quad gets the pixel size of the material's texture. </summary>
	public void initMeshSize()
	{
		if (size == Vector2.zero && mat != null && mat.mainTexture != null)
		{
			size = screenSizeToWorldSize(new Vector2(mat.mainTexture.width, mat.mainTexture.height));
		}
	}
	
	public void createMesh()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		mesh = filter.mesh;
		meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer == null)
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		if (mat != null)
		{
			meshRenderer.material = mat;
		}
	}
	
	/// <summary> Makes room for n quads; addQuad fills them from the first. </summary>
	public void allocateQuads(int n)
	{
		myVertices = new Vector3[n * 4];
		myUv = new Vector2[n * 4];
		myColors = new Color[n * 4];
		myTriangles = new int[n * 6];
		quadCount = 0;
	}
	
	public void addQuad(Vector2 uvLowerLeft, Vector2 uvUpperRight, Vector2 posLowerLeft, Vector2 posUpperRight)
	{
		int v = quadCount * 4;
		myVertices[v] = new Vector3(posLowerLeft.x, posLowerLeft.y, 0f);
		myVertices[v + 1] = new Vector3(posLowerLeft.x, posUpperRight.y, 0f);
		myVertices[v + 2] = new Vector3(posUpperRight.x, posUpperRight.y, 0f);
		myVertices[v + 3] = new Vector3(posUpperRight.x, posLowerLeft.y, 0f);
		setQuadUVs(quadCount, uvLowerLeft, uvUpperRight);
		for (int i = 0; i < 4; i++)
		{
			myColors[v + i] = color;
		}
		// two triangles, clockwise as seen from the camera
		int t = quadCount * 6;
		myTriangles[t] = v;
		myTriangles[t + 1] = v + 1;
		myTriangles[t + 2] = v + 2;
		myTriangles[t + 3] = v;
		myTriangles[t + 4] = v + 2;
		myTriangles[t + 5] = v + 3;
		quadCount++;
	}
	
	protected void setQuadUVs(int quad, Vector2 lowerLeft, Vector2 upperRight)
	{
		int v = quad * 4;
		myUv[v] = lowerLeft;
		myUv[v + 1] = new Vector2(lowerLeft.x, upperRight.y);
		myUv[v + 2] = upperRight;
		myUv[v + 3] = new Vector2(upperRight.x, lowerLeft.y);
	}
	
	/// <summary> Sets the UVs of every quad (applied by updateMesh). </summary>
	public virtual void updateUVs(Vector2 lowerLeft, Vector2 upperRight)
	{
		for (int i = 0; i < quadCount; i++)
		{
			setQuadUVs(i, lowerLeft, upperRight);
		}
	}
	
	/// <summary> Pushes vertices, UVs, colours and triangles to the mesh. </summary>
	public void updateMesh()
	{
		mesh.Clear();
		mesh.vertices = myVertices;
		mesh.uv = myUv;
		mesh.colors = myColors;
		mesh.triangles = myTriangles;
	}
	
	/// <summary> Sets the vertex colour of every quad (applied by updateMesh). </summary>
	public void setColor(Color c)
	{
		color = c;
		if (myColors != null)
		{
			for (int i = 0; i < myColors.Length; i++)
			{
				myColors[i] = c;
			}
		}
	}
	
	public MeshRenderer getMeshRenderer()
	{
		return meshRenderer;
	}
	
	public override void onShow()
	{
		meshRenderer.enabled = true;
	}
	
	public override void onHide()
	{
		meshRenderer.enabled = false;
	}
	
	public override Vector2 getWorldSize()
	{
		return size;
	}
	
	protected override void applyTween(TweenOp op, Vector4 from, Vector4 to, float t)
	{
		base.applyTween(op, from, to, t);
		if (op == TweenOp.COLOR)
		{
			setColor(Color.Lerp(from, to, t));
			updateMesh();
		}
	}
	
	/// <summary> Goes through anim.colors, each reached in the matching anim.animTimes. </summary>
	public override void animateColors(SimpleGUIElementAnimator anim)
	{
		StartCoroutine(animateColorSteps(animId, anim));
	}
	
	protected IEnumerator animateColorSteps(int id, SimpleGUIElementAnimator anim)
	{
		for (int i = 0; i < anim.colors.Length && id == animId; i++)
		{
			Color from = color;
			Color to = anim.colors[i];
			float delay = 0f;
			if (i == 0)
			{
				delay = anim.startDelay;
			}
			IEnumerator step = tween(id, delay, anim.animTimes[i], TweenOp.COLOR, from, to);
			while (step.MoveNext()) yield return step.Current;
		}
	}
}
