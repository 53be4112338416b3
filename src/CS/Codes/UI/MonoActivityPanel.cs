/*
 * Drives the small-game menu panel: it lists one button per small-game config row, shows the rules
 * of the selected game and starts the chosen game. The panel is a scene singleton whose static go
 * and isOpen are set in Start, so Open and Close work only after Start has run. Open sets isOpen
 * before activating the object, which lets OnEnable rebuild the list and select the first game.
 * Items report clicks back through SendMessage to SmallGameItemOnClick, and the start button
 * dispatches on the selected game's id.
 */
using CS.Codes.Config;
using CS.Codes.UI.Bean;
using UnityEngine;
using System.Collections.Generic;
using System;
using CS.Codes.Scene;


namespace CS.Codes.UI
{
    public class MonoActivityPanel : MonoBehaviour
    {
        //SmallGame Grid
        public UIGrid smallGameGrid;
        public Transform smallGameTransGrid;
        public GameObject smallGamePrefab;
        public UIDraggablePanel smallGameDragPanel;
        //SmallGame Info
        public UILabel smallGameNameLbl;
        public UILabel smallGameDesLbl;

        private static MonoActivityPanel _inst;
        private static GameObject go;
        private static bool isOpen = false;

        private DataAdapter selectedGame;
        private List<MonoSmallGameItem> listItem = new List<MonoSmallGameItem>();
        void Start()
        {
            // Start hides the panel and clears isOpen, so the panel stays hidden until Open is
            // called.
            _inst = this.GetComponent<MonoActivityPanel>();
            go = this.gameObject;
            go.SetActive(false);
            isOpen = false;
        }
        void OnEnable()
        {
            // isOpen is false on the first enable at scene load, so the list is only built when
            // Open activates the panel.
            if (isOpen)
            {
                InitAllSmallGameItem();
                // Selects the first game by default; this assumes the config holds at least one
                // small game.
                selectedGame = listItem[0].smallGameCfg;
                this.SmallGameItemOnClick(selectedGame);
            }
        }
        #region 初始化Item
        public void InitAllSmallGameItem()
        {
            // Items from an earlier opening are destroyed first, so reopening never duplicates
            // buttons.
            foreach (MonoSmallGameItem item in listItem)
            {
                DestroyImmediate(item.gameObject);
            }
            listItem.Clear();

            List<DataAdapter> list = CfgSmallGame.GetInstance().GetAll();

            for (int i = 0; i < list.Count; i++)
            {
                GameObject itemObj = (GameObject)Instantiate(smallGamePrefab);
                //Init SmallGame Item
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.back;
                MonoSmallGameItem itemComponent = itemObj.GetComponent<MonoSmallGameItem>();
                itemComponent.eventReceiver = this.gameObject;
                itemComponent.smallGameCfg = list[i];
                //Set Icon
                itemComponent.SetIcon(list[i].stringOf("icon"));
                listItem.Add(itemComponent);
            }
            // Reparenting happens after every item is built, and scale and local position are
            // reset afterwards because the new parent changes the local transform values.
            foreach (MonoSmallGameItem item in listItem)
            {
                item.transform.parent = smallGameTransGrid;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.back;
            }
            // The grid is laid out and the scroll view clamped only when there are items.
            if (list.Count > 0)
            {
                smallGameGrid.Reposition();
                smallGameDragPanel.RestrictWithinBounds(true);
            }

        }
        #endregion

        #region Click UI Activity Sckme

        void StartBtnOnClick()
        {
            // Only id 1 (two-player fight) and id 2 (nine-grid box) start a game; other ids do
            // nothing.
            switch (selectedGame.intOf("id"))
            {
                case 1:
                    this.TwoFightingBtnClick();
                    break;
                case 2:
                    this.NineGridBoxBtnClick();
                    break;
                default:
                    break;
            }
        }
        void SmallGameItemOnClick(DataAdapter smallGame)
        {

            this.selectedGame = smallGame;
            string desc = smallGame.stringOf("description");
            // Each '|' in the configured description becomes a line break in the rules label.
            desc = desc.Replace('|', '\n');
            this.smallGameDesLbl.text = desc;
            this.smallGameNameLbl.text = smallGame.stringOf("name") + "游戏规则";
            this.RefreshItemIcon(selectedGame.intOf("id"));


        }
        void RefreshItemIcon(int gameId)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                // Assumes a game's id equals its list position plus one: id 1 highlights index 0,
                // and every other icon is dimmed to 0.4 alpha.
                if (gameId == i + 1)
                {
                    listItem[i].smallGameIcon.alpha = 1;
                }
                else
                {
                    listItem[i].smallGameIcon.alpha = 0.4f;
                }
            }
        }
        void TwoFightingBtnOnPress()
        {

        }
        void BtnBackClick()
        {
            Close();
            MonoLevelPanel.Open();
        }
      
        void TwoFightingBtnClick()
        {
            // Always uses multi-scene entry 1 and the weapon that entry names, set on the static
            // GameMultiLevel fields before the loading scene is loaded.
            GameMultiLevel.currSceneCfg = CfgMultiScenes.GetInstance().GetById(1);//Which Minifigure
            GameMultiLevel.currWeaponCfg = CfgWeapon.GetInstance().GetById(GameMultiLevel.currSceneCfg.intOf("weapon"));
            Application.LoadLevel("MultiLevelLoading");
        }

        void NineGridBoxBtnOnPress()
        {

        }
        void NineGridBoxBtnClick()
        {
            MonoActivityPanel.Close();
            MonoNineGridBoxPanel.Open();
        }
        #endregion
        /// <summary>
        /// Repeated calls while open return early, so OnEnable does not rebuild the list a second
        /// time.
        /// </summary>
        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            isOpen = true;
            go.SetActive(true);
        }
        public static void Close()
        {
            isOpen = false;
            go.SetActive(false);
        }
        void Update()
        {

        }
    }
}
