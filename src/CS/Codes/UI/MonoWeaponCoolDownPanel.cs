/*
 * Shows a cooldown bar at a screen position and runs it down over the "public_cd" time read from
 * the complex config. When the bar is empty, the panel hides itself and reopens the drag area
 * panel. StartCoolDown fills the bar and starts the countdown, and SetPosition converts a screen
 * point into this panel's local position.
 */
using CS.Codes.Config;
using UnityEngine;

namespace CS.Codes.UI
{
    public class MonoWeaponCoolDownPanel : MonoBehaviour
    {
        public UISlider coolingSlider;
        private GameObject go;
        private bool isOpen;
        public bool isCooling;
        private float coolDownTime;
        public MonoDragAreaPanel dragAreaPanel;

        void Start()
        {
            go = gameObject;
            coolDownTime = CfgComplex.GetInstance().GetFloatDataByKey("public_cd");
            isOpen = false;
            go.SetActive(false);
        }

        void Update()
        {
            if (isCooling)
            {
                // The zero check comes before the subtraction, so the panel closes on the frame
                // after the bar reaches 0. Each frame removes deltaTime / public_cd, so a
                // public_cd of 2 empties the bar in 2 seconds.
                if (coolingSlider.sliderValue == 0)
                {
                    isCooling = false;
                    Close();
                    dragAreaPanel.Open();
                }
                coolingSlider.sliderValue -= Time.deltaTime / coolDownTime;
            }
        }

        public void SetPosition(Vector3 p)
        {
            // Moves the origin from the bottom-left corner to the screen centre, then scales by
            // UIRoot.adjustment. On an 800x480 screen the point (500, 300) becomes (100, 60)
            // before scaling.
            p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f);
            transform.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment, 0);
        }

        public void StartCoolDown()
        {
            isCooling = true;
            coolingSlider.sliderValue = 1.0f;
        }

        public void Close()
        {
            isOpen = false;
            go.SetActive(false);
        }

        public void Open()
        {
            if (isOpen)
            {
                return;
            }
            isOpen = true;
            go.SetActive(true);
        }
    }
}
