/*
 * Level list for the chapter stored in FightLevelModel. Start hides the panel. Open sets isOpen
 * before activating the object, so OnEnable rebuilds the items for that chapter each time the
 * panel opens, with lock, star and current-level state from the model. While the level guide is
 * unfinished a finger sprite blinks, and the back button returns to the chapter panel.
 */
using UnityEngine;
using CS.Codes.UI.Bean;
using System.Collections.Generic;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;


namespace CS.Codes.UI
{
    public class MonoLevelPanel : MonoBehaviour
    {
        public static MonoLevelPanel _inst = null;
        public static GameObject go = null;
        public UIGrid uiGrid;
        public UILabel lblTitle;
        public Transform transGrid;
        public GameObject itemPrefab;
        public UIDraggablePanel dragPanel;
        public UISprite fingerIcon;
        /// <summary>
        /// Copied from the model's level guide flag. A value of 0 keeps the finger blinking; 1
        /// parks it off screen.
        /// </summary>
        private int guideState = 0;
        private float lastTime;
        private bool isDown = false;
        private List<MonoLevelItem> listItem = new List<MonoLevelItem>();
        private static bool isOpen;

        void Start()
        {
            go = gameObject;
            _inst = GetComponent<MonoLevelPanel>();
            go.SetActive(false);
            isOpen = false;
            guideState = SelfModel.GetInstance().isLevelGuide;
            if (guideState == 1)
            {
                fingerIcon.transform.localPosition = new Vector3(-1000, 0, 0);
            }
        }

        void Update()
        {
            // Toggles the finger sprite at most every 0.3 seconds. RemoveFinger only moves the
            // sprite, so the toggling goes on out of view.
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

        void OnEnable()
        {
            if (isOpen)
            {
                UpdateItem();
            }
        }

        void OnDestroy()
        {
            // Clears the static flag so the panel in a reloaded scene starts closed.
            isOpen = false;
        }

        public static MonoLevelPanel GetInstance()
        {
            return _inst;
        }

        public void RemoveFinger()
        {
            fingerIcon.transform.localPosition = new Vector3(-1000, 0, 0);
        }

        public static void Close()
        {
            isOpen = false;
            go.SetActive(false);
        }

        private void BtnBackClick()
        {
            Close();
            MonoChapterPanel.Open();
        }

        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            isOpen = true;
            go.SetActive(true);
        }

        private void UpdateItem()
        {
            foreach (MonoLevelItem mli in listItem)
            {
                // DestroyImmediate removes the old items at once, so the grid's Reposition below
                // sees only the new ones. Destroy would keep them until the end of the frame.
                DestroyImmediate(mli.gameObject);
            }
            listItem.Clear();
            DataAdapter cfgChapter = CfgChapter.GetInstance().GetById(FightLevelModel.GetInstance().chapter);
            lblTitle.text = cfgChapter.stringOf("name");
            List<DataAdapter> list = CfgScenes.GetInstance().GetByChapter(FightLevelModel.GetInstance().chapter);
            foreach (DataAdapter d in list)
            {
                GameObject item = (GameObject)Instantiate(itemPrefab);
                item.transform.parent = transGrid;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.back;
                MonoLevelItem mli = item.GetComponent<MonoLevelItem>();
                mli.sceneCfg = d;
                // Each item is labelled with its scene id. Its lock, stars and current mark are
                // looked up by that same id.
                mli.SetText(d.stringOf("id"));
                mli.SetLocked(SelfModel.GetInstance().IsLockedLevel(d.intOf("id")));
                mli.SetStar(SelfModel.GetInstance().GetLevelStar(d.intOf("id")));
                mli.SetCurrGlory(SelfModel.GetInstance().IsCurrLevel(d.intOf("id")));
                listItem.Add(mli);
            }
            // An empty chapter skips the layout and bounds step.
            if (list.Count > 0)
            {
                uiGrid.Reposition();
                dragPanel.RestrictWithinBounds(true);
            }
        }
    }
}
