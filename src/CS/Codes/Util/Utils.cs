using UnityEngine;

namespace CS.Codes.Util
{
    public class Utils
    {
        /// <summary>
        /// Stops the emitters of a model. The engine stand-in draws no particles: an emitter is a
        /// child object, and stopping it switches it off.
        /// </summary>
        public static void StopParticleSystem(GameObject go)
        {
            Transform trans = go.transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                trans.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Stops the effect of a projectile that has hit and waits for its caller to destroy it.
        /// </summary>
        public static void StopEffect(GameObject go)
        {
            StopParticleSystem(go);
        }
    }
}
