/// <summary>
/// Inspector entry: data of any kind (e.g. a patrol route) for one state.
/// </summary>
[System.Serializable]
public class CustomStateData
{
	public ActorState.StateId id;
	public ActorStateData data;
}
