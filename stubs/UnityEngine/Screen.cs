// Stands in for UnityEngine.Screen of the Unity engine: a fixed screen size that a host or test may set.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
