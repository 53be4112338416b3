// Stands in for the Unity engine's yield instructions: Coroutine, WaitForSeconds, AsyncOperation, WWW, AssetBundle.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;  // what the last yield returned
		internal int frame;    // the frame of that yield
		internal float until;  // for WaitForSeconds: the time to resume at
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0f;
	}

	// This stand-in has no web access: every request is done at once with an error.
	public class WWW
	{
		public WWW(string url) { this.url = url; }

		public string url { get; }
		public bool isDone => true;
		public string error => "no web access in this engine stand-in: " + url;
		public AssetBundle assetBundle => null;
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get; internal set; }

		// the loaded assets go too only when asked
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && mainAsset != null) Destroy(mainAsset);
		}
	}
}
