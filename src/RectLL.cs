using UnityEngine;

/// <summary> Mutable screen rect in pixels, given by its lower-left corner and size. </summary>
public class RectLL
{
	public float left;
	public float bottom;
	public float width;
	public float height;
	
	public void Set(float left, float bottom, float width, float height)
	{
		this.left = left;
		this.bottom = bottom;
		this.width = width;
		this.height = height;
	}
	
	public float getWidth()
	{
		return width;
	}
	
	public float getHeight()
	{
		return height;
	}
	
	public Vector2 getSize()
	{
		return new Vector2(width, height);
	}
	
	public Vector2 getLowerLeft()
	{
		return new Vector2(left, bottom);
	}
	
	public Vector2 getLowerRight()
	{
		return new Vector2(left + width, bottom);
	}
	
	public Vector2 getUpperLeft()
	{
		return new Vector2(left, bottom + height);
	}
	
	public Vector2 getCenter()
	{
		return new Vector2(left + width * 0.5f, bottom + height * 0.5f);
	}
	
	/// <summary> Grows this rect to the union with r2. </summary>
	public void merge(RectLL r2)
	{
		float right = Mathf.Max(left + width, r2.left + r2.width);
		float top = Mathf.Max(bottom + height, r2.bottom + r2.height);
		left = Mathf.Min(left, r2.left);
		bottom = Mathf.Min(bottom, r2.bottom);
		width = right - left;
		height = top - bottom;
	}
	
	/// <summary> Grows the rect by dw in width and dh in height in total, half on each side. </summary>
	public void expand(float dw, float dh)
	{
		left -= dw * 0.5f;
		bottom -= dh * 0.5f;
		width += dw;
		height += dh;
	}
	
	/// <summary> Resizes to rel times the screen size, keeping the upper-left corner. </summary>
	public void scaleToScreenRelativeSize(Vector2 rel)
	{
		float top = bottom + height;
		width = rel.x * Screen.width;
		height = rel.y * Screen.height;
		bottom = top - height;
	}
	
	public bool Contains(Vector2 pos)
	{
		return pos.x >= left && pos.x < left + width && pos.y >= bottom && pos.y < bottom + height;
	}
}
