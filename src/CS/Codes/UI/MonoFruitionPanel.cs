/*
 * Achievement list panel. Open sets isOpen before activating the object, so OnEnable builds the
 * item list on first use, refreshes every item and shows the collected-to-total count. Start hides
 * the panel, and OnDestroy clears the static flag so a reloaded scene begins closed.
 */
using UnityEngine;
using CS.Codes.UI.Bean;
using System.Collections.Generic;
using CS.Codes.Config;
using CS.Codes.Model;

namespace CS.Codes.UI
{
    public class MonoFruitionPanel : MonoBehaviour {
        private static MonoFruitionPanel _inst = null;
        public static GameObject go;
        public UIGrid uiGrid;
        public Transform transGrid;
        public GameObject itemPrefab;
        public UIDraggablePanel dragPanel;
        private static bool isOpen;
        public UILabel lblInfo;

        private bool isItemInit = false;
        private List<MonoFruitionItem> listItem = new List<MonoFruitionItem>();

        void Start()
        {
            go = this.gameObject;
            _inst = go.GetComponent<MonoFruitionPanel>();
            go.SetActive(false);
            isOpen = false;
        }

        public static MonoFruitionPanel GetInstance()
        {
            return _inst;
        }

        void OnEnable()
        {
            // On the activation before Start deactivates the panel, isOpen is still false, so
            // nothing is built then.
            if (isOpen)
            {
                InitItem();
                UpdateItem();
                UpdateInfo();
            }
        }

        public void UpdateInfo()
        {
            // Shows collected over total, such as 3/20, then refreshes the top panel.
            lblInfo.text = SelfModel.GetInstance().getedAwardFruitionCount + "/" + CfgFruition.GetInstance().count;
            MonoTopPanel.GetInstance().Refresh();
        }

        void OnDestroy()
        {
            isOpen = false;
        }

        private void BtnBackClick()
        {
            isOpen = false;
            go.SetActive(false);
            // Going back reopens the level and bottom panels; the static Close does not.
            MonoLevelPanel.Open();
            MonoBottomPanel.Open();
        }

        public static void Close()
        {
            isOpen = false;
            go.SetActive(false);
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

        private void InitItem()
        {
            // Items are built only once per panel lifetime. Later openings just refresh them in
            // UpdateItem.
            if (isItemInit)
            {
                return;
            }
            isItemInit = true;
            List<DataAdapter> list = CfgFruition.GetInstance().GetAll();
            foreach (DataAdapter d in list)
            {
                GameObject item = (GameObject)Instantiate(itemPrefab);
                item.transform.parent = transGrid;
                item.transform.localScale = Vector3.one;
                // Vector3.back puts each item at z -1 under the grid. The grid's Reposition then
                // lays the items out, and the drag panel is held inside its bounds.
                item.transform.localPosition = Vector3.back;
                MonoFruitionItem mgi = item.GetComponent<MonoFruitionItem>();
                mgi.SetCfg(d);
                listItem.Add(mgi);
            }
            uiGrid.Reposition();
            dragPanel.RestrictWithinBounds(true);
        }

        private void UpdateItem()
        {
            foreach (MonoFruitionItem mgi in listItem)
            {
                mgi.UpdateView();
            }
        }
    }
}
