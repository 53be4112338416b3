// Stands in for UnityEngine.Animator of the Unity engine: no clips are played. It keeps its int parameters and the
// time spent in the current state; the int "state" selects the state (as the game's controllers do), and a change
// of it enters a new state whose time starts at 0. Every state lasts 1 s; time advances with Time.time * speed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Stands in for the controllers' state tags: value of the int "state" -> tag of the state it selects.
		// Hosts and tests fill it (e.g. stateTags[4] = "attack" for the turrets' attack state).
		public static readonly Dictionary<int, string> stateTags = new Dictionary<int, string>();

		Dictionary<string, int> ints;
		float animSpeed = 1f, stateTime, stamp;
		bool started;

		public float speed
		{
			get => animSpeed;
			set { CatchUp(); animSpeed = value; }
		}

		public int GetInteger(string name) => ints != null && ints.TryGetValue(name, out int v) ? v : 0;

		public void SetInteger(string name, int value)
		{
			CatchUp();
			if (ints == null) ints = new Dictionary<string, int>();
			if (name == "state" && GetInteger(name) != value) stateTime = 0f;
			ints[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			CatchUp();
			stateTags.TryGetValue(GetInteger("state"), out string tag);
			return new AnimatorStateInfo(stateTime / AnimatorStateInfo.stateLength, tag);
		}

		// adds the game time passed since the last call, scaled by speed
		void CatchUp()
		{
			float now = Time.time;
			if (!started) { started = true; stamp = now; }
			if (now > stamp) stateTime += (now - stamp) * animSpeed;
			stamp = now;
		}
	}

	public struct AnimatorStateInfo
	{
		internal const float stateLength = 1f;
		readonly string tag;

		internal AnimatorStateInfo(float normalizedTime, string tag) { this.normalizedTime = normalizedTime; this.tag = tag; }

		// whole part: loops done; fraction: progress in the current loop
		public float normalizedTime { get; }
		public float length => stateLength;
		public bool IsTag(string name) => tag == name;
	}
}
