/*
 * Plays a scripted story as a sequence of dialog rows, typing each row out one character at a
 * time. Open takes the list of config rows, shows the panel and starts at the first row. Update
 * then reveals text in fixed ticks and moves to the next row after a pause. When the last row has
 * finished, or the skip button is pressed, it clears GameLevel.isInStory, stamps
 * GameLevel.currBatcheTime with the current time and closes. The static members are set in Start,
 * so Open, Close and GetInstance need Start to have run first.
 */
using System.Collections.Generic;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;
using UnityEngine;

namespace CS.Codes.UI
{
    public class MonoStoryPanel : MonoBehaviour
    {
        private static MonoStoryPanel _inst = null;
        private static GameObject go;
        public static bool isOpen;
        public UILabel lblName;
        public UILabel lblContent;
        public UISprite spHead;

        public Transform dialogTrans, dialogBg, role;
        private List<DataAdapter> cfgList;

        void Start()
        {
            isOpen = false;
            go = gameObject;
            _inst = go.GetComponent<MonoStoryPanel>();
            go.SetActive(false);
            // The content label is as wide as the screen in pixels.
            lblContent.lineWidth = Screen.width;
        }

        public static void Open(List<DataAdapter> list)
        {
            if (isOpen)
            {
                return;
            }
            go.SetActive(true);
            isOpen = true;
            _inst.cfgList = list;
            // The value -1 makes the first Update tick move on to row 0.
            _inst.currLineIndex = -1;
            _inst.ShowLine(0);
        }

        void SkipBtnOnClick()
        {
            GameLevel.isInStory = false;
            GameLevel.currBatcheTime = Time.time;
            Close();
        }

        private float currDeltaTime = 0.0f;
        void Update()
        {
            //毫秒级更新数据
            currDeltaTime += Time.deltaTime;
            // Work happens only after 0.12 s have built up, so text advances by one character per
            // tick whatever the frame rate.
            if (currDeltaTime < 0.12f)
            {
                return;
            }
            currDeltaTime = 0.0f;

            // A row is held for 8 more ticks after its last character. For a 10-character dialog,
            // ticks 1 to 10 reveal it and the index reaches 19 on tick 19. Tick 20 finds 19 > 18
            // and moves on, about 2.4 s after the row started.
            if (currLineIndex == -1 || this.currTextIndex > currDialog.Length + 8)
            {
                currLineIndex++;
                if (currLineIndex >= cfgList.Count)
                {
                    GameLevel.isInStory = false;
                    GameLevel.currBatcheTime = Time.time;
                    Close();
                    return;
                }
                ShowLine(currLineIndex);
            }
            else
            {
                this.currTextIndex++;
               
                if (this.currTextIndex <= currDialog.Length)
                    lblContent.text = currDialog.Substring(0, this.currTextIndex);
            }
        }

        private int currLineIndex = -1, currTextIndex;
        private string currDialog;

        void ShowLine(int index)
        {
            currTextIndex = 0;
            currDialog = cfgList[index].stringOf("dialog");
            // "#name" in both the dialog and the speaker name is replaced by the player's user
            // name.
            currDialog = currDialog.Replace("#name", SelfModel.GetInstance().userName);
            lblName.text = cfgList[index].stringOf("name").Replace("#name", SelfModel.GetInstance().userName);
            spHead.spriteName = cfgList[index].stringOf("head");
            lblContent.text = string.Empty;
            dialogBg.localScale = new Vector3(Screen.width * GameLevel.manScale, 120, 1);

            // Direction "0" places the portrait 100 units in from the left edge of the scaled
            // screen width, and any other value places it 100 units in from the right. With a
            // scaled width of 960 that is x = -380 or x = 380.
            if (cfgList[index].stringOf("direction") == "0")
            {
                this.role.localPosition = new Vector3(100 - Screen.width * GameLevel.manScale / 2, -70, 0);
            }
            else
            {
                this.role.localPosition = new Vector3(Screen.width * GameLevel.manScale / 2 - 100, -70, 0);
            }

        }

        public static MonoStoryPanel GetInstance()
        {
            if (_inst == null)
            {
                _inst = go.GetComponent<MonoStoryPanel>();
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
