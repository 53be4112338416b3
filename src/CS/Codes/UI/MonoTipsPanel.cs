/*
 * Shows a short pop-up message, either coloured text or an icon with a gain count, that rises,
 * stays and then fades away. The Show overloads and ShowIconMsg park the unused group off screen
 * at (-2000, -2000), centre the other one, reset the alpha and start time, and activate the panel.
 * Update then animates the message and deactivates the panel once the alpha reaches zero. The
 * static instance is set in Start and cleared in OnDestroy, so GetInstance logs an error and
 * returns null in a scene without this panel.
 */
using System;
using CS.Codes.Config;
using CS.Codes.Manager;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CS.Codes.UI
{
    public class MonoTipsPanel : MonoBehaviour
    {
        private static MonoTipsPanel _inst;
        private GameObject myGo;
        public UILabel textLbl, gainLbl;
        public UISprite icon;
        public Transform textMsgTrans, iconMsgTrans;

        void Start()
        {
            myGo = this.gameObject;
            _inst = myGo.GetComponent<MonoTipsPanel>();
            myGo.SetActive(false);
        }

        public static MonoTipsPanel GetInstance()
        {
            if (_inst == null)
            {
                Debug.LogError("this scene don't have tip ui");
            }
            return _inst;
        }

        void OnDestroy()
        {
            _inst = null;
        }

        public void Show(string str)
        {
            Show(str, "ffff00");
        }

        public void Show(string str, string color)
        {
            iconMsgTrans.localPosition = new Vector3(-2000, -2000, 0);
            textMsgTrans.localPosition = new Vector3(0, 0, 0);
            // The colour is wrapped as "[color]text[-]" markup for the label, so it must be a hex
            // colour string in the same form as the default passed above.
            textLbl.text = "[" + color + "]" + str + "[-]";
            currAlpha = 0;
            startTime = Time.time;
            myGo.SetActive(true);
        }

        public void ShowIconMsg(int gainNum, int gainType)
        {
            this.gainLbl.text = "X" + gainNum;
            // Gain types 1 to 3 each pick their own sprite, and any other value uses sprite "1".
            switch (gainType)
            {
                case 1:
                    this.icon.spriteName = "0";
                    break;
                case 2:
                    this.icon.spriteName = "9";
                    break;
                case 3:
                    this.icon.spriteName = "10";
                    break;
                default:
                    this.icon.spriteName = "1";
                    break;
            }
            textMsgTrans.localPosition = new Vector3(-2000, -2000, 0);
            iconMsgTrans.localPosition = new Vector3(0, 0, 0);
            currAlpha = 0;
            startTime = Time.time;
            myGo.SetActive(true);
        }

        private float currAlpha, startTime;
        void Update()
        {
            // For the first 0.2 s the alpha rises by 5 per second, reaching about 1, and both
            // groups move up 20 units every frame. Between 0.2 s and 2 s nothing changes. After
            // that the alpha falls by 3 per second, so the message fades out about a third of a
            // second later and the panel hides itself.
            if ((Time.time - startTime) < 0.2f)
            {
                currAlpha += Time.deltaTime * 5;
                iconMsgTrans.transform.localPosition += new Vector3(0, 20, 0);
                textMsgTrans.localPosition += new Vector3(0, 20, 0);
            }
            else if ((Time.time - startTime) > 2.0f)
            {
                currAlpha -= Time.deltaTime * 3;
            }
            if (currAlpha <= 0)
            {
                myGo.SetActive(false);
                return;
            }
            textLbl.alpha = currAlpha;
        }
    }
}
