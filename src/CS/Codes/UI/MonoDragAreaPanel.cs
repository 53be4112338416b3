/*
 * Marks a drag area with three arrows that fade in a repeating, staggered wave and a ring that
 * grows as the first arrow fades. SetPosition places the area at a screen point.
 */
using UnityEngine;

namespace CS.Codes.UI
{
    public class MonoDragAreaPanel : MonoBehaviour
    {
        public GameObject go;
        private bool isOpen;
        public Transform transYuan;
        public UISprite spArrow1;
        public UISprite spArrow2;
        public UISprite spArrow3;
        private float alphaArrow1 = 0.4f;
        private float alphaArrow2 = 0.7f;
        private float alphaArrow3 = 1.0f;


        void Start()
        {
            go = gameObject;
            isOpen = true;
        }

        void Update()
        {
            if (!isOpen)
            {
                return;
            }
            alphaArrow1 -= Time.deltaTime;
            alphaArrow2 -= Time.deltaTime;
            alphaArrow3 -= Time.deltaTime;
            // Each value falls by one per second and wraps below -0.6, which gives a 1.6-second
            // cycle. Arrow 1 restarts at 1, and arrows 2 and 3 restart 0.3 and 0.6 above it. For
            // example, when arrow 3 wraps at 1.6 seconds, arrow 1 is 0.4, so arrow 3 becomes 1.0.
            alphaArrow1 = alphaArrow1 < -0.6f ? 1 : alphaArrow1;
            alphaArrow2 = alphaArrow2 < -0.6f ? alphaArrow1 + 0.3f : alphaArrow2;
            alphaArrow3 = alphaArrow3 < -0.6f ? alphaArrow1 + 0.6f : alphaArrow3;

            spArrow1.alpha = alphaArrow1;
            spArrow2.alpha = alphaArrow2;
            spArrow3.alpha = alphaArrow3;
            // The ring scale runs from 90 when arrow 1 is at 1 up to 154 at -0.6, then snaps back.
            transYuan.localScale = Vector3.one * (90 + (1 - alphaArrow1) * 40);
        }

        public void SetPosition(Vector3 p)
        {
             // Shifts the point by half the screen size: on a 960 by 640 screen, (480, 320)
             // becomes (0, 0). It is then scaled by UIRoot.adjustment.
             p = new Vector2(p.x - Screen.width * 0.5f, p.y - Screen.height * 0.5f); 
             transform.localPosition = new Vector3(p.x * UIRoot.adjustment, p.y * UIRoot.adjustment, 0);
        }

        private void OnDestroy()
        {
            isOpen = false;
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
