/*
 * Shows a welcome panel that slides in and out through its TweenTransform. Open activates the
 * panel and toggles the tween. The button toggles it back and sets needClose, so OnTweenOver hides
 * the panel when that tween ends. isTweening blocks both Open and the button while a tween is
 * running.
 */
using UnityEngine;

namespace CS.Codes.UI
{
    public class MonoWelcomPanel : MonoBehaviour
    {
        public static GameObject go = null;

        private static bool isOpen, isTweening;
        private bool needClose;

        void Start()
        {
            go = gameObject;
            go.SetActive(false);
        }

        private void BtnClick()
        {
            if (isTweening)
            {
                return;
            }
            isTweening = true;
            needClose = true;
            TweenTransform tween = GetComponent<TweenTransform>();
            tween.Toggle();
        }

        void OnTweenOver()
        {
            isTweening = false;
            // When a tween ends the panel counts as open; after the closing tween it is marked
            // closed and deactivated instead.
            isOpen = true;
            if (needClose)
            {
                isOpen = false;
                go.SetActive(false);
            }
            needClose = false;
        }

        public static void Open()
        {
            if (isTweening || isOpen)
            {
                return;
            }
            isTweening = true;
            go.SetActive(true);
            TweenTransform tween = go.GetComponent<TweenTransform>();
            tween.Toggle();
        }

    }
}
