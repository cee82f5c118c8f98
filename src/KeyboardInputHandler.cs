/// <summary>
/// Receiver of on-screen keyboard text; InputHandler only stores it.
/// </summary>
public interface KeyboardInputHandler
{
}
