/*
 * Top-right buttons of a level. Back reloads the GameHall scene with the level panel flagged to
 * open. Pause freezes game time and opens the pause menu.
 */
using UnityEngine;
using CS.Codes.Scene;

namespace CS.Codes.UI
{
    class MonoLevelTopRightPanel:MonoBehaviour
    {
        private static MonoLevelTopRightPanel _inst;
        public UISprite pauseSprite;
        private Transform myTrans;
        
        void Start()
        {
            _inst = GetComponent<MonoLevelTopRightPanel>();
            myTrans = transform;
        }

        private void BackClickHandler()
        {
            GameHall.needOpenLevelPanel = true;
            Application.LoadLevel("GameHall");
        }

        public static MonoLevelTopRightPanel GetInstance()
        {
            return _inst;
        }

        private void PauseClickHandler()
        {
            // A time scale of 0 stops time-scaled motion. The frame rate is also dropped to 12
            // while paused.
            Time.timeScale = 0;
            Application.targetFrameRate = 12;
            pauseSprite.spriteName = "button_supend_dwn";
            MonoPauseSelectPanel.Open();
        }

    }
}
