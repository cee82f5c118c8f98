using UnityEngine;

/// <summary>
/// The area a local map shows: world x/z between worldMin and worldMax map to 0..1, x to the
/// right and y upward (worldMin.z at 0). While the player is inside, this is the current
/// region of the local map and playerWorldPos follows the player.
/// </summary>
public class MapLocalRegion : MonoBehaviour
{
	public Vector3 worldMin;
	public Vector3 worldMax;
	
	// the player's last position inside the region
	public Vector3 playerWorldPos;
	
	// false when worldPos lies outside the region; with clamp the map position is kept in 0..1
	public bool calcMapPos(bool clamp, Vector3 worldPos, out Vector2 mapPos01)
	{
		mapPos01 = new Vector2((worldPos.x - worldMin.x) / (worldMax.x - worldMin.x), (worldPos.z - worldMin.z) / (worldMax.z - worldMin.z));
		bool inside = mapPos01.x >= 0 && mapPos01.x <= 1 && mapPos01.y >= 0 && mapPos01.y <= 1;
		if (clamp) {
			mapPos01.x = Mathf.Clamp(mapPos01.x, 0, 1);
			mapPos01.y = Mathf.Clamp(mapPos01.y, 0, 1);
		}
		return inside;
	}
	
	void Update()
	{
		if (GameActorPlayer.instance == null) {
			return;
		}
		Vector2 mapPos;
		if (calcMapPos(false, GameActorPlayer.instance.myTransform.position, out mapPos)) {
			playerWorldPos = GameActorPlayer.instance.myTransform.position;
			if (GuiMapLocalOverlay.instance != null) {
				GuiMapLocalOverlay.instance.setCurrentRegion(this);
			}
		}
	}
}
