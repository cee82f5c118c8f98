/// <summary>
/// Base of the per-state data an ActorState carries.
/// </summary>
[System.Serializable]
public class ActorStateData
{
}
