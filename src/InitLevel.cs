// Stages of the level start, in order; actors are ready at THREE.
public enum InitLevel
{
	ONE,
	TWO,
	THREE
}
