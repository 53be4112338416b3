// Stands in for UnityEngine.GameObject of the Unity engine: components, activation (with OnEnable/OnDisable),
// layer and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset; // a template loaded by Resources: never live, only cloned
		internal bool keep;    // DontDestroyOnLoad
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			tr = new Transform { go = this };
			components.Add(tr);
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform => tr;
		/// <summary>
		/// Any int is kept here; Unity rejects a layer outside 0..31 with an error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (tr.parentT is null || tr.parentT.gameObject.activeInHierarchy);
		internal bool live => !dying && !destroyed && !isAsset && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (live) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		// Searches this object and then its children depth first, active objects only (as Unity does).
		public T GetComponentInChildren<T>()
		{
			foreach (GameObject g in Tree())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T t) return t;
			return default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			foreach (GameObject g in Tree())
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		// Calls the named method (public or not, with or without its one argument) on every MonoBehaviour here.
		// Inactive objects get no messages.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy && !destroyed)
				foreach (Component c in components.ToArray())
				{
					if (c is not MonoBehaviour) continue;
					MethodInfo chosen = null;
					foreach (MethodInfo m in Engine.Methods(c.GetType(), methodName))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { chosen = m; break; }
						if (chosen == null || (ps.Length == 0 && value == null && chosen.GetParameters().Length != 0)) chosen = m;
					}
					if (chosen == null) continue;
					received = true;
					Engine.Invoke(c, chosen, chosen.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// This object and all its descendants, depth first.
		internal List<GameObject> Tree()
		{
			var list = new List<GameObject>();
			Collect(list);
			return list;
		}

		void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform t in tr.children) t.gameObject.Collect(list);
		}
	}
}
