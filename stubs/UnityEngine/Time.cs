// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	// Game time follows timeScale and stops at 0; realtimeSinceStartup does not.
	public static class Time
	{
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			unscaledDeltaTime = dt;
			deltaTime = dt * scale;
			time += deltaTime;
			smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
		}

		internal static void reset()
		{
			scale = 1f;
			time = deltaTime = smoothDeltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
