/*
 * Floats a damage label upward at 0.3 units per second, fades it over the last fifth of duration
 * and destroys it at duration; with duration 1, the fade starts at 0.8 seconds and alpha drops by
 * 5 per second.
 */
using UnityEngine;
namespace CS.Codes.Bean
{
    class MonoBlood : MonoBehaviour
    {
        public float duration;
        private float startTime;
        private UILabel lbl;
        private float currAlpha = 1;
        void Start()
        {
            startTime = Time.time;
            lbl = GetComponent<UILabel>();
        }

        void Update()
        {
            Vector3 newPos = transform.position;
            newPos.y += Time.deltaTime * 0.3f;
            transform.position = newPos;
            if (Time.time - startTime > duration * 0.8f)
            {
                currAlpha -= Time.deltaTime / (duration * 0.2f);
                lbl.color = new Color(1, 1, 1, currAlpha);
            }
            if (Time.time - startTime >= duration)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

    }
}
