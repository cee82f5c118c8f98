// Stand-in for the Unity engine (the host), which is not rebuilt here.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		static Screen() { reset(); }

		internal static void reset()
		{
			width = 1280;
			height = 720;
			fullScreen = false;
			sleepTimeout = SleepTimeout.SystemSetting;
			modes = null;
		}

		public static Resolution currentResolution
		{
			get { Resolution r = new Resolution(); r.width = width; r.height = height; r.refreshRate = 60; return r; }
		}

		// The display modes the host set (Host.setResolutions), else just the current size.
		internal static Resolution[] modes;
		public static Resolution[] resolutions { get { return modes != null ? (Resolution[])modes.Clone() : new Resolution[] { currentResolution }; } }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
