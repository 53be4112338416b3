/*
 * Two-step fight tutorial overlay. Open shows the first image sized to the screen. The first
 * button swaps in the second image and button. The second button closes the panel, clears
 * GameLevel.isFightGuide and opens the story panel. Start hides the panel and caches it for the
 * static calls.
 */
using UnityEngine;
using CS.Codes.Scene;

namespace CS.Codes.UI
{
    public class MonoFightGuidePanel : MonoBehaviour
    {
        private static MonoFightGuidePanel _inst;
       
        public UISprite guideSp1;
        public UISprite guideSp2;
        public GameObject guideBtn1;
        public GameObject guideBtn2;
        private static GameObject go;

        void Start()
        {
            go = gameObject;
            _inst = GetComponent<MonoFightGuidePanel>();
            go.SetActive(false);
        }

        public static void Open()
        {
            go.SetActive(true);
            // The image scale is the screen size times GameLevel.manScale, so it follows the
            // current resolution.
            _inst.guideSp1.transform.localScale = new Vector3(Screen.width * GameLevel.manScale, Screen.height * GameLevel.manScale, 1);
            // Open hides the second button but does not show the first one again.
            _inst.guideBtn2.SetActive(false);
        }

        public static MonoFightGuidePanel GetInstance()
        {
            if (_inst == null)
            {
                _inst = go.GetComponent<MonoFightGuidePanel>();
            }
            return _inst;
        }

        public static void Close()
        {
            go.SetActive(false);
        }

        public void GuideBtn1OnClick()
        {
            guideBtn1.SetActive(false);
            guideBtn2.SetActive(true);
            guideSp2.transform.localScale = new Vector3(Screen.width * GameLevel.manScale, Screen.height * GameLevel.manScale, 1);
        }

        public void GuideBtn2OnClick()
        {
            Close();
            GameLevel.isFightGuide = false;
            GameLevel.OpenStoryPanel();
        }

        void Update()
        {
            
        }
    }
}
