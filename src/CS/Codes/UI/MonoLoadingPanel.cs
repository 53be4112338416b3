/*
 * Loading indicator with a percent label and a spinner.
 */
using UnityEngine;

namespace CS.Codes.UI
{
    class MonoLoadingPanel:MonoBehaviour
    {
        private static MonoLoadingPanel _inst;
        public Transform loadSlider;
        public UILabel lbl;
        void Start()
        {
            _inst = GetComponent<MonoLoadingPanel>();
        }

        public static MonoLoadingPanel GetInstance()
        {
            return _inst;
        }

        public void SetProgress(float v)
        {
            _inst.lbl.text = (int)(v * 100) + "%";
            // Rotate adds to the current angle, so each call turns the spinner a further v times
            // 25 degrees. For example, 0.456 shows 45% and turns it 11.4 degrees.
            loadSlider.Rotate(new Vector3(0, 0, 1), v * 25);
        }
    }
}
