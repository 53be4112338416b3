// Stands in for the Unity engine's scene lighting settings (UnityEngine.LightmapData, LightmapSettings,
// LightmapsMode, LightProbes, RenderSettings, FogMode): plain holders of what the game sets.
namespace UnityEngine
{
	public class LightmapData
	{
		public Texture2D lightmapColor;
		public Texture2D lightmapDir;
	}

	public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }

	public class LightProbes : Object
	{
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightmapsMode lightmapsMode = LightmapsMode.NonDirectional;
		public static LightProbes lightProbes;
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
