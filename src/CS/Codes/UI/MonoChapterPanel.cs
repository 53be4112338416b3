/*
 * Chapter-select panel. On start it fills its preset item slots from the chapter config and hides
 * any slot that has no chapter. While the chapter guide is unfinished, it blinks a finger sprite.
 * The panel begins open. The static Open and Close act through the instance cached in Start, so
 * they need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.UI.Bean;

namespace CS.Codes.UI
{
    class MonoChapterPanel:MonoBehaviour
    {
        private static MonoChapterPanel _inst;
        public List<MonoChapterItem> listChapterItem;
        private bool isOpen=false;
        /// <summary>
        /// Copied from the model's chapter guide flag in Start. A value of 0 keeps the finger
        /// blinking; 1 parks it off screen at x -1000.
        /// </summary>
        private int guideState = 0;
        private GameObject go;
        public UISprite bg;
        public UISprite fingerIcon;
        private float lastTime;
        private bool isDown = false;

        void Start()
        {
            isOpen = true;
            this.go = gameObject;
            _inst = GetComponent<MonoChapterPanel>();
            InitData();
            guideState = SelfModel.GetInstance().isChapterGuide;
            if (guideState == 1)
            {
                fingerIcon.transform.localPosition = new Vector3(-1000, 0, 0);
            }
        }

        public static MonoChapterPanel GetInstance()
        {
            return _inst;
        }

        void Update()
        {
            // Swaps the finger between its up and down sprites at most once every 0.3 seconds.
            // RemoveFinger does not change guideState, so after it the sprite keeps toggling off
            // screen.
            if (guideState == 0 && Time.time - lastTime > 0.3)
            {
                if (isDown)
                {
                    fingerIcon.spriteName = "fingerDown";
                }
                else
                {
                    fingerIcon.spriteName = "fingerUp";
                }
                isDown = !isDown;
                lastTime = Time.time;     
            }
        }

        public void RemoveFinger()
        {
            fingerIcon.transform.localPosition = new Vector3(-1000, 0, 0);
        }

        private void InitData()
        {
            List<DataAdapter> list = CfgChapter.GetInstance().GetAll();
            for (int i = 0; i < listChapterItem.Count; i++)
            {
                // Slots past the end of the config stay hidden. With five slots and three
                // chapters, slots 3 and 4 are deactivated.
                if (i >= list.Count)
                {
                    listChapterItem[i].gameObject.SetActive(false);
                }
                else
                {
                    listChapterItem[i].InitData(list[i]);
                }
            }
        }

        public static void Close()
        {
            _inst.isOpen = false;
            _inst.go.SetActive(false);
        }

        public static void Open()
        {
            if (_inst.isOpen)
            {
                return;
            }
            _inst.isOpen = true;
            _inst.go.SetActive(true);
        }
    }
}
