// Stands in for UnityEngine.Object of the Unity engine: names, Destroy/DestroyImmediate, DontDestroyOnLoad,
// Instantiate (a field-by-field clone of a GameObject hierarchy) and Unity's null comparison of destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Destroy and DestroyImmediate only hand objects to Engine, which does the removal;
	/// Instantiate first builds the whole copied tree, then copies fields, so that every reference
	/// into the tree already has its clone.
	/// </summary>
	public class Object
	{
		string objName = "";
		internal bool dying;     // being destroyed: gets OnDisable/OnDestroy, is no longer live
		internal bool destroyed; // gone: compares equal to null

		public string name
		{
			get => this is Component c ? c.gameObject.name : objName;
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			if (t <= 0f) Engine.destroyQueue.Add(obj);
			else Engine.timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// Unity keeps only root GameObjects and warns otherwise; this stub marks a child's
			// object too, with no such check.
			if (go is not null) go.keep = true;
		}

		// Clones a GameObject with its children and components; references into the cloned hierarchy point at the
		// clones. Fields are copied as Unity's serializer would: values, strings, Object references, arrays and lists;
		// other reference types (dictionaries, delegates, plain classes) keep the clone's own initial value.
		public static Object Instantiate(Object original)
		{
			if (original is Component comp)
			{
				var goCopy = (GameObject)Instantiate(comp.gameObject);
				return goCopy.components[comp.gameObject.components.IndexOf(comp)];
			}
			if (original is not GameObject src) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component from && from is not Transform) CopyFields(from, (Component)pair.Value, map);
			foreach (GameObject g in root.Tree())
			{
				g.isAsset = false;
				Engine.objects.Add(g);
			}
			Engine.Refresh(root);
			return root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true) { layer = src.layer };
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				Transform t = CloneTree(child.gameObject, map).transform;
				t.parentT = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field but readonly ones is copied, private and
					// [NonSerialized] ones included, where Unity copies only serialized fields.
					if (f.IsInitOnly) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(from);
					if (ft.IsValueType || ft == typeof(string)) f.SetValue(to, v);
					else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(to, Remap(v, map));
					else if (v is Array a)
					{
						Array copy = Array.CreateInstance(ft.GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
						f.SetValue(to, copy);
					}
					else if (v is IList list && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						var copy = (IList)Activator.CreateInstance(ft);
						foreach (object e in list) copy.Add(Remap(e, map));
						f.SetValue(to, copy);
					}
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map) =>
			v is Object o && map.TryGetValue(o, out Object clone) ? clone : v;

		// Unity's comparison: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (a is null || b is null) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;
	}
}
