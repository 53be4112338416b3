// Stands in for the Unity engine's player loop (not a Unity API): the frame loop a host or test drives, the live
// objects, message dispatch by name, pending Starts, destroys, coroutines and the pending level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		// Called with the scene name after a LoadLevel has destroyed the old scene's objects; builds the new scene.
		public static Action<string> SceneBuilder;

		// Exceptions thrown by game messages and coroutines; logged, and the frame goes on.
		public static List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();

		// The root objects alive now, the scene's and those kept across loads, for a host to list.
		public static List<GameObject> Roots => objects.FindAll(o => o.transform.parent == null && !o.isAsset && !o.destroyed);
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;
		internal static bool quitPending;
		static double clock; // Time.time, summed in double so it does not drift over long runs
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;

			for (bool again = true; again;) // Starts, including those of objects made by other Starts
			{
				again = false;
				foreach (Behaviour b in Behaviours())
					if (!b.started && Active(b))
					{
						b.started = again = true;
						Call(b, "Start");
					}
			}
			foreach (Behaviour b in Behaviours())
				if (b.started && Active(b)) Call(b, "Update");
			foreach (Behaviour b in Behaviours())
				if (b.started && Active(b)) Call(b, "LateUpdate");

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && Ready(co)) Advance(co);
			coroutines.RemoveAll(co => co.done);

			foreach (var d in timedDestroys.ToArray())
				if (Time.time >= d.Value)
				{
					timedDestroys.Remove(d);
					destroyQueue.Add(d.Key);
				}
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}

			if (quitPending)
			{
				quitPending = false;
				foreach (Behaviour b in Behaviours()) Call(b, "OnApplicationQuit");
			}
			if (pendingLevel != null) LoadPendingLevel();
		}

		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			AsyncOperation op = pendingLoad;
			pendingLevel = null;
			pendingLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent is null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = level;
			SceneBuilder?.Invoke(level);
			if (op != null) op.isDone = true;
		}

		// For tests: destroys every object (kept ones too) and clears all engine state but PlayerPrefs.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent is null) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			timedDestroys.Clear();
			coroutines.Clear();
			pendingLevel = null;
			pendingLoad = null;
			quitPending = false;
			Input.Clear();
			Time.time = Time.deltaTime = 0f;
			clock = 0;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
			Application.quitRequested = false;
			Errors.Clear();
		}

		static List<Behaviour> Behaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is Behaviour b) list.Add(b);
			return list;
		}

		static bool Active(Behaviour b) => b.isEnabled && b.awoken && b.live;

		// Brings a subtree's components in line with whether their objects are live: Awake/OnEnable on the way in,
		// OnDisable and stopped coroutines on the way out.
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.live) Wake(c);
				else
				{
					if (c is Behaviour b) SyncEnabled(b);
					if (c is MonoBehaviour m) m.StopAllCoroutines();
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b) SyncEnabled(b);
		}

		internal static void SyncEnabled(Behaviour b)
		{
			bool on = b.isEnabled && b.awoken && b.live;
			if (on == b.onEnableCalled) return;
			b.onEnableCalled = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.dying || o.destroyed) return;
			if (o is GameObject go)
			{
				List<GameObject> tree = go.Tree();
				foreach (GameObject g in tree) g.dying = true;
				Refresh(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
					{
						if (c.awoken) Call(c, "OnDestroy");
						c.destroyed = true;
					}
				go.transform.parentT?.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (o is Component c)
			{
				c.dying = true;
				if (c is Behaviour b) SyncEnabled(b);
				if (c is MonoBehaviour m) m.StopAllCoroutines();
				if (c.awoken) Call(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// Methods of that name with at most one parameter, public or not, from the class up through its bases.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// Sends a message with no argument; an IEnumerator result (e.g. IEnumerator Start) runs as a coroutine.
		internal static void Call(Component c, string message)
		{
			foreach (MethodInfo m in Methods(c.GetType(), message))
				if (m.GetParameters().Length == 0)
				{
					if (Invoke(c, m, null) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
					return;
				}
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return null;
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal static void Advance(Coroutine co)
		{
			object wait;
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
				wait = co.routine.Current;
			}
			catch (Exception e)
			{
				co.done = true;
				Report(e);
				return;
			}
			if (wait is IEnumerator nested) wait = co.owner.StartCoroutine(nested);
			co.wait = wait;
			co.frame = Time.frameCount;
			if (wait is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		// Any yield waits at least for the next frame; null and other values wait just that.
		static bool Ready(Coroutine co) => Time.frameCount > co.frame && co.wait switch
		{
			WaitForSeconds _ => Time.time >= co.until,
			Coroutine c => c.done,
			AsyncOperation op => op.isDone,
			WWW www => www.isDone,
			_ => true
		};
	}
}
