/*
 * Four-step weapon tutorial drawn around the current weapon's screen point. Start opens it when
 * the saved model step is 1. SetStep parks every marker far off screen and lets only the matching
 * position method place one. Update animates the step 2 marker and makes the step 3 marker follow
 * the pointer. Reaching step 4 saves the step under a per-user key and closes the panel.
 */
using UnityEngine;
using CS.Codes.Scene;
using CS.Codes.Model;

namespace CS.Codes.UI
{
    public class MonoGuideWeaponPanel : MonoBehaviour
    {
        private static GameObject go;
        private static MonoGuideWeaponPanel _inst = null;
        public static bool isOpen;
        private int currStep;

        public Transform transStep1;
        public Transform transStep2;
        public Transform transStep3;
        public Transform transStep4;
        /// <summary>
        /// Parking spot that keeps unused markers out of view.
        /// </summary>
        private Vector3 vctrPositionFar = new Vector3(9999, 9999, 9999);
        /// <summary>
        /// Bob offset for the step 2 marker, in screen pixels from 0 to 40.
        /// </summary>
        private float transOffset;

        void Start()
        {
            go = gameObject;
            _inst = go.GetComponent<MonoGuideWeaponPanel>();
            go.SetActive(false);
            // A new scene's panel starts closed, whatever the last scene's panel left.
            isOpen = false;
            if (SelfModel.GetInstance().guideWeaponStep == 1)
            {
                Open();
            }
        }

        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            go.SetActive(true);
            isOpen = true;
            _inst.SetStep(1);
        }

        public void SetStep(int _step)
        {
            // Repeating the current step does nothing, so markers are only reset on a real change.
            if (!isOpen || currStep == _step)
            {
                return;
            }
            currStep = _step;
            if (currStep == 4)
            {
                // The key is the user name followed by guideWeaponStep.
                PlayerPrefs.SetInt(SelfModel.GetInstance().userName + "guideWeaponStep", currStep);
                PlayerPrefs.Save();
                Close();
                return;
            }
            // All markers are parked first. Of the three calls below, only the one whose step
            // matches moves a marker.
            transStep4.localPosition = transStep3.localPosition = transStep2.localPosition = transStep1.localPosition = vctrPositionFar;
            SetStep1Position(GameLevel.currWeapon.oldScreenPoint);
            SetStep2Position(GameLevel.currWeapon.oldScreenPoint);
            SetStep4Position(GameLevel.currWeapon.oldScreenPoint);
        }

        public void SetStep1Position(Vector3 p)
        {
            if (!isOpen || currStep != 1)
            {
                return;
            }
            p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f);
            transStep1.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment,0);
        }

        public void SetStep2Position(Vector3 p)
        {
            if (!isOpen || currStep != 2)
            {
                return;
            }
            // Sits 200 pixels above the weapon point. On an 800 by 480 screen, a point at (400,
            // 100) gives (0, 60) before scaling.
            p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f + 200);
            transStep2.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment, 0);
        }

        public void SetStep4Position(Vector3 p)
        {
            // Handles step 3 and moves transStep4.
            if (!isOpen || currStep != 3)
            {
                return;
            }
            p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f + 200);
            transStep4.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment, 0);
        }

        void Update()
        {
            if (!isOpen)
            {
                return;
            }
            Vector3 p = GameLevel.currWeapon.oldScreenPoint;
            if (currStep == 2)
            {
                // Moves the marker down 50 pixels per second and restarts every 0.8 seconds, once
                // the offset passes 40.
                transOffset += Time.deltaTime*50;
                if (transOffset > 40)
                {
                    transOffset = 0;
                }
                p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f + 200 - transOffset);
                transStep2.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment, 0);
            }
            if (currStep == 2 || currStep == 3)
            {
                // In steps 2 and 3, transStep3 tracks the pointer every frame.
                p = Input.mousePosition;
                p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f);
                transStep3.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment, 0);
                
            }
        }

        public static MonoGuideWeaponPanel GetInstance()
        {
            // Returns null if no panel has started yet.
            if (_inst == null && go != null)
            {
                _inst = go.GetComponent<MonoGuideWeaponPanel>();
            }
            return _inst;
        }

        public static void Close()
        {
            isOpen = false;
            go.SetActive(false);
        }
    }
}
