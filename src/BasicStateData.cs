/// <summary>
/// Inspector entry: simple data for one state.
/// </summary>
[System.Serializable]
public class BasicStateData
{
	public ActorState.StateId id;
	public ActorStateDataSimple dataSimple;
}
