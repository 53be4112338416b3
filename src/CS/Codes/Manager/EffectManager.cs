/*
 * Spawns visual effect prefabs loaded from Resources under "Effect/" at a world position. The
 * three static helpers differ only in placement: bomb effects go at the given point, mouse effects
 * are scaled to three times their size, and general effects are set to a height of 0.1. None of
 * them uses the singleton instance, and spawned objects are not tracked or parented here.
 */
using UnityEngine;

namespace CS.Codes.Manager
{
    public class EffectManager : MonoBehaviour
    {
        public const int EFFECT_LAYER = 19;

        static EffectManager _inst;
        public static EffectManager GetInstance()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("_EffectManager");
                _inst = go.AddComponent<EffectManager>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _inst;
        }

        public static void CreateBombEffect(string str, Vector3 pos)
        {
            Object prefab = Resources.Load("Effect/" + str);
            // A missing prefab returns without logging, so an unknown effect name simply produces
            // nothing.
            if (prefab == null)
            {
                return;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.transform.position = pos;
        }

        public static void CreateMouseEffect(string str, Vector3 pos)
        {
            Object prefab = Resources.Load("Effect/" + str);
            if (prefab == null)
            {
                return;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.transform.localScale = Vector3.one * 3f;
            go.transform.position = pos;
        }

        public static void CreateEffect(string str, Vector3 pos)
        {
            Object prefab = Resources.Load("Effect/" + str);
            if (prefab == null)
            {
                return;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            // Vector3 is a struct, so changing pos here leaves the caller's value untouched.
            pos.y = 0.1f;
            go.transform.position = pos;
        }
    }
}
