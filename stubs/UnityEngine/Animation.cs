// Stands in for UnityEngine.Animation of the Unity engine: no clips are played. Each named state (made on first
// use, 1 s long, played once) keeps its time; while playing it advances with Time.time * speed and, past its end,
// stops and rewinds to 0 as Unity's clips in the default wrap mode do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState(name);
				return s;
			}
		}

		// plays the named state and stops the others; a state already playing is not rewound
		public bool Play(string name)
		{
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values)
				if (o != s) o.enabled = false;
			s.enabled = true;
			return true;
		}

		public bool IsPlaying(string name) => states != null && states.TryGetValue(name, out AnimationState s) && s.enabled;

		public void Stop()
		{
			if (states == null) return;
			foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; }
		}
	}

	public class AnimationState
	{
		float t, rate = 1f, stamp;
		bool playing;

		internal AnimationState(string name) { this.name = name; stamp = Time.time; }

		public string name { get; }
		public float length => 1f;
		public float time { get { CatchUp(); return t; } set { CatchUp(); t = value; } }
		public float normalizedTime { get => time / length; set => time = value * length; }
		public float speed { get { CatchUp(); return rate; } set { CatchUp(); rate = value; } }
		public bool enabled { get { CatchUp(); return playing; } set { CatchUp(); playing = value; } }

		void CatchUp()
		{
			float now = Time.time;
			if (playing && now > stamp && rate != 0f)
			{
				t += (now - stamp) * rate;
				if (t >= length || t < 0f) { t = 0f; playing = false; }
			}
			stamp = now;
		}
	}
}
