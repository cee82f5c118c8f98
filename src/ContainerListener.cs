/// <summary> Told by a SimpleGUIContainer when it shows, hides or changes its selection. </summary>
public interface ContainerListener
{
	void preShowContents(SimpleGUIContainer container);
	void postShowContents(SimpleGUIContainer container);
	void preHideContents(SimpleGUIContainer container);
	void selectionChanged(SimpleGUIContainer container);
	void mouseHover(SimpleGUIContainer container);
}
