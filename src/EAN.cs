/*
 * Defines five emit shape names and a four-field unsigned 16-bit rectangle.
 */
using UnityEngine;

public enum EMITTYPE
{
	POINT,
	BOX,
	SPHERE,
	CIRCLE,
	LINE
}

public struct EanFrame
{
	public ushort X;
	public ushort Y;
	public ushort Width;
	public ushort Height;
}
