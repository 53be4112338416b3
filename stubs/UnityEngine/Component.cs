// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour of the Unity engine: the parts of a GameObject,
// the enabled switch with OnEnable/OnDisable, and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken; // Awake has run (and so OnDestroy will)

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		internal bool live => !dying && !destroyed && go.live;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool onEnableCalled; // OnEnable has run and OnDisable not yet
		internal bool started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				isEnabled = value;
				Engine.SyncEnabled(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine at once up to its first yield; the frame loop resumes it (see Engine).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == this) co.done = true;
		}
	}
}
