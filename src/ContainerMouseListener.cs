/// <summary> Told by a SimpleGUIContainer when the mouse enters, hovers over or leaves it. </summary>
public interface ContainerMouseListener
{
	void mouseEnter(SimpleGUIContainer container);
	void mouseHover(SimpleGUIContainer container);
	void mouseLeave(SimpleGUIContainer container);
}
