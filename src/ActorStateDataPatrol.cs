using UnityEngine;

/// <summary>
/// A patrol route: the points are walked in order, then back again (or round again when loop is
/// set), waiting delayAtPoints seconds at each point and delayAtEnd at either end.
/// </summary>
[System.Serializable]
public class ActorStateDataPatrol : ActorStateData
{
	public static float REACHED_DIST = 1f;
	
	public float speedFactor = 0f;
	public Transform[] tRoutePoints = new Transform[0];
	public float delayAtEnd = 3f;
	public float delayAtPoints = 0f;
	public bool loop = false;
	
	protected int currentIndex = -1;
	protected int step = 1;
	
	/// <summary>
	/// The first call heads for the closest point. Once the actor is at the current point, the
	/// next one is chosen; isAtEnd tells whether the point reached is the first or last.
	/// </summary>
	public Vector3 getNextPatrolPosition(Vector3 pos, out bool isAtEnd)
	{
		isAtEnd = false;
		if (currentIndex < 0) {
			currentIndex = getClosestPatrolIndex(pos);
		} else if (getFlatDistance(pos, tRoutePoints[currentIndex].position) <= REACHED_DIST) {
			int last = tRoutePoints.Length - 1;
			isAtEnd = (currentIndex == 0 || currentIndex == last);
			if (loop) {
				currentIndex = (currentIndex + 1) % tRoutePoints.Length;
			} else {
				if (currentIndex + step < 0 || currentIndex + step > last) {
					step = -step;
				}
				currentIndex = Mathf.Clamp(currentIndex + step, 0, last);
			}
		}
		return tRoutePoints[currentIndex].position;
	}
	
	public int getClosestPatrolIndex(Vector3 pos)
	{
		int closest = 0;
		for (int i = 1; i < tRoutePoints.Length; i++) {
			if (getFlatDistance(pos, tRoutePoints[i].position) < getFlatDistance(pos, tRoutePoints[closest].position)) {
				closest = i;
			}
		}
		return closest;
	}
	
	protected float getFlatDistance(Vector3 a, Vector3 b)
	{
		a.y = b.y;
		return Vector3.Distance(a, b);
	}
}
