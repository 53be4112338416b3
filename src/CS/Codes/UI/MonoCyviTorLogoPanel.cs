/*
 * Start forces landscape-left screen orientation, sets the fade-in flag, clears the fade-out flag
 * and activates the assigned login panel object.
 */
using UnityEngine;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.Config;

namespace CS.Codes.UI
{
    public class MonoCyviTorLogoPanel : MonoBehaviour
    {
        public GameObject loginPanel;
        private bool isFadeIn;
        private bool isFadeOut;

        void Start()
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            isFadeIn = true;
            isFadeOut = false;
            loginPanel.SetActive(true);
        }
    }
}
