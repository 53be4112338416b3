/*
 * Shows the shop as a scrolling grid, with one goods item for each shop config entry, and opens or
 * hides itself through static methods. Start records the game object and the instance and then
 * closes the panel, so the static Open and Close can only be used after Start has run. Open
 * activates the panel and rebuilds the grid each time it goes from closed to open. The back button
 * closes the shop and returns to the chapter panel.
 */
using System.Collections.Generic;
using CS.Codes.Manager;
using CS.Codes.Model;
using UnityEngine;
using CS.Codes.Config;

namespace CS.Codes.UI
{
    public class MonoShopPanel : MonoBehaviour
    {
        private static MonoShopPanel _inst;
        private bool isOpen;
        private GameObject go;

        public UIGrid uiGrid;
        public Transform transGrid;
        public GameObject itemPrefab;

        public UIDraggablePanel dragPanel;

        private List<MonoShopGoodsItem> listItem = new List<MonoShopGoodsItem>();

        void Start()
        {
            isOpen = true;
            go = gameObject;
            _inst = GetComponent<MonoShopPanel>();
            Close();
        }

        public static MonoShopPanel GetInstance()
        {
            return _inst;
        }

        public void UpdateShopItem()
        {
            // Old items are removed with DestroyImmediate so they have already left transGrid when
            // Reposition lays out the grid below. A deferred Destroy would leave them among the
            // grid's children for this frame.
            foreach (MonoShopGoodsItem item in listItem)
            {
                DestroyImmediate(item.gameObject);
            }

            listItem.Clear();
			List<DataAdapter> list = CfgShop.GetInstance().GetAll();
			foreach (DataAdapter shopCfg in list)
            {
                // Each item is placed under transGrid at unit scale and handed its config row
                // through InitItem before it is kept in listItem for the next rebuild.
                GameObject item = Instantiate(itemPrefab) as GameObject;
                item.transform.parent = transGrid;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.back;
                MonoShopGoodsItem goodsItem = item.GetComponent<MonoShopGoodsItem>();
                goodsItem.InitItem(shopCfg);
                listItem.Add(goodsItem);
            }
            // With no shop entries, the grid layout and scroll bounds are left untouched.
            if (list.Count > 0)
            {
                uiGrid.Reposition();
                dragPanel.RestrictWithinBounds(true);
            }
        }

        public static void Close()
        {
            _inst.isOpen = false;
            _inst.go.SetActive(false);
        }

        public static void Open()
        {
            // Calling Open on a panel that is already open does nothing, so the list is not
            // rebuilt twice.
            if (_inst.isOpen)
            {
                return;
            }
            _inst.isOpen = true;
            _inst.go.SetActive(true);
            _inst.UpdateShopItem();
        }

        public void BtnBackClick()
        {
            Close();
            MonoChapterPanel.Open();
        }

        void Update()
        {

        }
    }
}
