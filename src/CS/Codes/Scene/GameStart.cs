using CS.Codes.Game;
using CS.Codes.Manager;
using UnityEngine;

namespace CS.Codes.Scene
{
    public class GameStart : MonoBehaviour
    {
        //提供来共享的uifont
        public UIFont uiFont;
        public Texture2D texLogo;

        private float currAlpha;
        private float currTime;
        private Rect rect;

        void Start()
        {
            Application.targetFrameRate = 30;
            Time.timeScale = 1;

            float left = (Screen.width - texLogo.width) * 0.5f;
            float top = (Screen.height - texLogo.height) * 0.5f;
            this.rect = new Rect(left, top, texLogo.width, texLogo.height);

            CS.Codes.Game.Debug.GetInstance();
            SystemMonitor.GetInstance();
            CameraManager.GetInstance();
            GameManager.GetInstance();
            UIManager.GetInstance().uiFont = this.uiFont;
            ConfigManager.GetInstance();
            EffectManager.GetInstance();

            Application.runInBackground = true;

            Application.LoadLevel("GameLogin");
        }

        void Update()
        {

#if (!UNITY_IOS && !UNITY_WEBPLAYER) || UNITY_EDITOR
            //注意，iPhone不能调用Application.Quit();
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
#endif
        }
    }
}
