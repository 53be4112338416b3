// Stands in for the Unity engine's audio (UnityEngine.AudioSource, AudioClip, AudioListener): nothing sounds;
// each keeps what it was told. A source plays until Stop, or, unless looping, until its clip's length of game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip(string name) { this.name = name; }

		// the placeholder clips carry no samples: each counts as 1 s long
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;
		float startTime;

		public bool isPlaying => playing && (loop || clip == null || Time.time < startTime + clip.length);

		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			// as Unity: a temporary object with a source that is destroyed once the clip is over
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
