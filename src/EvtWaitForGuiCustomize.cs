// Scripted-event step waiting for the customize screen; set when the player applies it.
public class EvtWaitForGuiCustomize
{
	public static bool isCustomizeDone = false;
}
