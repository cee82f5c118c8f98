using UnityEngine;

/// <summary>
/// Walks its actor (GameActor and CharacterController on the same object) toward seekPos,
/// as its moveStateBase says: MOVE_FORWARD turns toward the target and walks; MOVE_BACK backs up
/// to it; the strafes side-step to it without turning; IDLE and DEAD stand. Horizontal only.
/// The heading is re-aimed when seekPos changes or the path timer runs out.
/// </summary>
public class ActorController : MonoBehaviour
{
	public static float PATH_INTERVAL = 1f;
	
	public Vector3 seekPos = Vector3.zero;
	public float arriveDist = 0.25f;
	public float turnRate = 5f;
	public float sideSpeedFactor = 0.5f;	// backing up and strafing are slower
	
	protected GameActor actor;
	protected CharacterController cc;
	protected Vector3 pathTarget;
	protected Vector3 heading = Vector3.zero;
	protected float timeNextPath = 0f;
	
	void Awake()
	{
		actor = GetComponent<GameActor>();
		cc = GetComponent<CharacterController>();
	}
	
	public bool isAtSeekPos()
	{
		return getFlatOffset().magnitude <= arriveDist;
	}
	
	public bool isAtSeekPosWithHeight()
	{
		return Vector3.Distance(transform.position, seekPos) <= arriveDist;
	}
	
	public void resetPathTimer()
	{
		timeNextPath = 0f;
	}
	
	protected Vector3 getFlatOffset()
	{
		Vector3 offset = seekPos - transform.position;
		offset.y = 0f;
		return offset;
	}
	
	void Update()
	{
		Actor.MoveState moveState = actor.moveStateBase;
		if (moveState == Actor.MoveState.IDLE || moveState == Actor.MoveState.DEAD || isAtSeekPos()) {
			return;
		}
		
		if (seekPos != pathTarget || Time.time >= timeNextPath) {
			pathTarget = seekPos;
			heading = getFlatOffset().normalized;
			timeNextPath = Time.time + PATH_INTERVAL;
		}
		
		float speed = actor.walkSpeed * actor.moveSpeedScale;
		if (moveState == Actor.MoveState.MOVE_FORWARD) {
			turnTo(heading);
		} else {
			speed *= sideSpeedFactor;
			if (moveState == Actor.MoveState.MOVE_BACK) {
				turnTo(-heading);
			}
		}
		// no further than the target
		float step = Mathf.Min(speed * Time.deltaTime, getFlatOffset().magnitude);
		cc.Move(heading * step);
	}
	
	protected void turnTo(Vector3 dir)
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * turnRate);
	}
}
