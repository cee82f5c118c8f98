// Stand-in for the Unity engine (the host), which is not rebuilt here.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public static class Application
	{
		static string dataPathValue;

		// Settable by the host; the platform and editor flags too.
		public static bool isEditor { get; set; }
		public static RuntimePlatform platform { get; set; }
		public static string loadedLevelName { get; internal set; }

		static Application() { reset(); }

		internal static void reset()
		{
			isEditor = false;
			platform = RuntimePlatform.LinuxPlayer;
			loadedLevelName = "";
		}

		// Defaults to a folder under the temp dir, created on use.
		public static string persistentDataPath
		{
			get
			{
				if (dataPathValue == null) dataPathValue = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(dataPathValue);
				return dataPathValue;
			}
			set { dataPathValue = value; }
		}

		// The scene is swapped at the end of the frame: Host.onLoadLevel builds the new one.
		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
			Host.pendingOp = null;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingLevel = name;
			Host.pendingOp = new AsyncOperation();
			return Host.pendingOp;
		}

		public static void Quit() { Host.quit(); }
	}
}
