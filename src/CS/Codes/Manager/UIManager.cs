/*
 * Persistent singleton carrying the UI layer number and a uiFont reference; GetInstance creates it
 * on first use and keeps it across scene loads.
 */
using UnityEngine;

namespace CS.Codes.Manager
{
    public class UIManager : MonoBehaviour
    {
        public const int UI_LAYER = 22;
        public UIFont uiFont;
        private static UIManager _inst;
        public static UIManager GetInstance()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("_UIManager");
                _inst = go.AddComponent<UIManager>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _inst;
        }

        void Start()
        {
        }
    }
}
