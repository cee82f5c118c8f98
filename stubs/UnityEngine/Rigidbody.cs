// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	// Plain data: no integration. A body is asleep when kinematic, after Sleep(), or once it
	// has been still (slow velocities) for a short while.
	public class Rigidbody : Component
	{
		const float stillTime = 0.1f;
		const float sleepSpeedSqr = 0.005f;

		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero; // radians per second
		public bool isKinematic = false;
		public bool useGravity = true;
		public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
		bool asleep = false;
		float stillSince = -1f;

		public bool IsSleeping()
		{
			if (isKinematic || asleep) return true;
			if (velocity.sqrMagnitude > sleepSpeedSqr || angularVelocity.sqrMagnitude > sleepSpeedSqr) {
				stillSince = -1f;
				return false;
			}
			if (stillSince < 0) stillSince = Time.time;
			return Time.time - stillSince >= stillTime;
		}

		public void Sleep() { asleep = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
	}
}
