/*
 * Stretches the background sprite to cover the screen at UIRoot's adjustment, then loads the
 * "GameHall" scene from Start.
 */
using CS.Codes.Model;
using CS.Codes.Scene;
using UnityEngine;

namespace CS.Codes.UI
{
    public class MonoWaitingLogin : MonoBehaviour
    {
        private float nextCharDelay = 0.1f;
        public UILabel lbl;
        public UISprite spBg;
        private string strTxt;
        private int offset;
        private float nextCharTime;

        private int clickIndex = 1;
        public GameObject goBtnStartGame;

        void Start()
        {
            spBg.transform.localScale = new Vector3(Screen.width * UIRoot.adjustment, Screen.height * UIRoot.adjustment, 1);
            Application.LoadLevel("GameHall");
        }

        void Update()
        {
        }

        void StartGameClick()
        {

            // Because clickIndex starts at 1, the first three clicks switch the background to
            // sprites "2", "3" and "4", one per click. The fourth click, with clickIndex already
            // 4, loads "GameHall".
            while (clickIndex != 4)
            {
                clickIndex++;
                spBg.spriteName = string.Empty + clickIndex;
                return;
            }
            Application.LoadLevel("GameHall");
        }

    }
}
