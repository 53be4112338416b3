// Stands in for UnityEngine.Application of the Unity engine: level loading, platform, quitting and frame settings.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		// Not Unity's: set by Quit() so a host knows to stop its loop.
		public static bool quitRequested { get; internal set; }

		// OnApplicationQuit is sent at the end of the current frame.
		public static void Quit()
		{
			quitRequested = true;
			Engine.quitPending = true;
		}

		// The level loads at the end of the current frame (see Engine).
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
			Engine.pendingLoad = null;
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return Engine.pendingLoad = new AsyncOperation();
		}
	}
}
