using UnityEngine;

namespace CS.Codes.Game
{
    /// <summary>
    /// Created once at start-up (GameStart) and kept across scene loads, like the managers.
    /// </summary>
    public class SystemMonitor : MonoBehaviour
    {
        static SystemMonitor _inst;

        public static SystemMonitor GetInstance()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("_SystemMonitor");
                _inst = go.AddComponent<SystemMonitor>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _inst;
        }
    }
}
