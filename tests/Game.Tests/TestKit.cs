using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CS.Codes.Bean.Weapon;
using CS.Codes.Manager;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh engine, no saved data, the game's statics as at start-up, the
    /// config tables loaded and a main camera; it fails if a game message threw.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        static readonly Assembly game = typeof(CS.Codes.Scene.GameStart).Assembly;
        static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();

        static GameTest()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
            Animator.stateTags[(int)MonoAutoWeapon.WeaponState.attack] = "attack";
            foreach (Type t in game.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
                }
            }
        }

        protected GameTest()
        {
            Engine.Reset();
            Engine.SceneBuilder = null;
            PlayerPrefs.DeleteAll();
            foreach (var kv in statics)
            {
                object v = kv.Value;
                if (v is ICollection && !(v is Array)) v = Activator.CreateInstance(v.GetType());
                kv.Key.SetValue(null, v);
            }
            new GameObject("Main Camera").AddComponent<Camera>();
            ConfigManager.GetInstance();
        }

        public virtual void Dispose()
        {
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// A component on a new object whose null public engine/NGUI fields hold blank objects
        /// (children of it) and null lists empty lists, as a scene would give it; Awake, OnEnable
        /// and Start run as in Unity.
        /// </summary>
        protected static T Make<T>(Transform parent = null) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            if (parent != null) go.transform.parent = parent;
            T c = go.AddComponent<T>();
            Fill(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>
        /// A prefab of the scene: a live component kept under an inactive holder, so that the
        /// copies the game instantiates come out active.
        /// </summary>
        protected static GameObject Template<T>() where T : Component
        {
            GameObject holder = new GameObject("prefabs");
            holder.SetActive(false);
            return Make<T>(holder.transform).gameObject;
        }

        protected static void Fill(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) is object) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(GameObject)) v = Child(c, f.Name);
                else if (t == typeof(Transform)) v = Child(c, f.Name).transform;
                // A field typed as one of the game's scripts names another scene object: the test sets it.
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly != game) v = Child(c, f.Name).AddComponent(t);
                else if (t == typeof(Texture2D)) v = new Texture2D(1, 1);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                if (v != null) f.SetValue(c, v);
            }
        }

        static GameObject Child(Component c, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = c.transform;
            return go;
        }

        /// <summary>A click on an NGUI button whose UIButtonMessage sends functionName to target.</summary>
        protected static void Click(Component target, string functionName)
        {
            UIButtonMessage btn = new GameObject("button").AddComponent<UIButtonMessage>();
            btn.target = target.gameObject;
            btn.functionName = functionName;
            btn.gameObject.SendMessage("OnClick");
        }
    }
}
