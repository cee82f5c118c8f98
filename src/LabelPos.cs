/// <summary> Where a SimpleText anchors its text (mapped to TextAnchor). </summary>
public enum LabelPos
{
	CENTER,
	RIGHT,
	LEFT,
	UPPER_CENTER,
	UPPER_RIGHT,
	UPPER_LEFT,
	LOWER_CENTER,
	LOWER_RIGHT,
	LOWER_LEFT
}
