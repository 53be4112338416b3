/*
 * Lets the player pick a weapon and buy ammo for it. When Open activates the panel, OnEnable
 * rebuilds the weapon grid from the weapon config, selects the first weapon and fills the ammo
 * grid from that weapon's ammo_id list. A purchase comes back through AmmoItemClick, which charges
 * treasure or gold in SelfModel, adds the ammo, saves it, refreshes the top bar and closes the buy
 * panel. Start records the instance and closes the panel, so the static Open and Close need Start
 * to have run.
 */
using System;
using System.Collections.Generic;
using CS.Codes.Config;
using CS.Codes.Model;
using UnityEngine;
using Object = System.Object;
using CS.Codes.Manager;

namespace CS.Codes.UI
{
    public class MonoWeaponAmmoPanel : MonoBehaviour
    {
        private static MonoWeaponAmmoPanel _inst;
        public UIGrid weaponGrid;
        public UIGrid ammoGrid;

        public UIDraggablePanel weaponDragPanel;
        public UIDraggablePanel ammoDragPanel;

        private bool isOpen;
        private GameObject go;

        public UISprite bg;
        public UILabel lblInfo;
        public GameObject weaponItemPrefab;
        public GameObject ammoItemPrefab;
        public Transform weaponTransGrid;
        public Transform ammoTransGrid;

        private List<MonoWeaponItem> listItem = new List<MonoWeaponItem>();
        private List<MonoWeaponAmmoItem> ammolist = new List<MonoWeaponAmmoItem>();

        /// <summary>
        /// Called when a weapon item is clicked, and from OnEnable for the first weapon. The
        /// previous weapon's ammo items are destroyed and every weapon's highlight is turned off,
        /// so the caller has to light the chosen weapon itself.
        /// </summary>
        public void WeaponItemClick(DataAdapter weapCfg)
        {
            foreach (MonoWeaponAmmoItem item in ammolist)
            {
                DestroyImmediate(item.gameObject);
            }
            ammolist.Clear();
            foreach (MonoWeaponItem t in listItem)
            {
                t.iconLight.SetActive(false);
            }
            // ammo_id holds ammo ids separated by '|', and every piece must parse as an int. For
            // example, "20001|20002" produces two ammo items. Id 20007 is left out of the list.
            string[] ammoIdStrArray = weapCfg.stringOf("ammo_id").Split('|');
            foreach (string idStr in ammoIdStrArray)
            {
                int id = int.Parse(idStr);
                if (id == 20007)
                {
                    continue;
                }
                DataAdapter ammo = CfgAmmo.GetInstance().GetById(id);
                GameObject ammoItem = Instantiate(ammoItemPrefab) as GameObject;
                ammoItem.transform.parent = ammoTransGrid;
                ammoItem.transform.localScale = Vector3.one;
                ammoItem.transform.localPosition = Vector3.back;
                MonoWeaponAmmoItem item = ammoItem.GetComponent<MonoWeaponAmmoItem>();
                // Ammo items report their clicks to this panel's game object.
                item.eventReceiver = gameObject;
                item.InitItem(ammo);
                ammolist.Add(item);
            }
            if (ammoIdStrArray.Length > 0)
            {
                ammoGrid.Reposition();
                ammoDragPanel.RestrictWithinBounds(true);
            }
        }

        /// <summary>
        /// Treasure and gold prices go through two separate checks, so each price above zero is
        /// tested and charged on its own. The charge is unit cost times buy_num: a treasure_cost of
        /// 5 with a buy_num of 10 needs 50 treasure and adds 10 ammo. When the balance is short, a
        /// reminder panel is shown and nothing is added for that price.
        /// </summary>
        public void AmmoItemClick(DataAdapter ammoCfg)
        {
            int id = ammoCfg.intOf("id");
            int treasureCost = ammoCfg.intOf("treasure_cost");
            int moneyCost = ammoCfg.intOf("money_cost");
            int num = ammoCfg.intOf("buy_num");
            if (treasureCost > 0)
            {
                if (SelfModel.GetInstance().treasure >= treasureCost * num)
                {
                    SelfModel.GetInstance().treasure -= treasureCost * num;
                    SelfModel.GetInstance().AddAmmoNumById(id, num);
                    UpdateTopInfo();
                    UpdateAmmoItem();
                    // Ammo and basic values are both saved after each successful charge, so the
                    // lower balance and the higher ammo count are stored together.
                    SelfModel.GetInstance().SaveAmmoToMemory();
					SelfModel.GetInstance().SaveBasicToMemory();
                }
                else
                {
                    MonoRemindPanel.GetInstance().SetPanelInfo(2);
                }
            }
            if (moneyCost > 0)
            {
                if (SelfModel.GetInstance().gold >= moneyCost * num)
                {
                    SelfModel.GetInstance().gold -= moneyCost * num;
                    SelfModel.GetInstance().AddAmmoNumById(id, num);
                    UpdateTopInfo();
                    UpdateAmmoItem();
                    SelfModel.GetInstance().SaveAmmoToMemory();
					SelfModel.GetInstance().SaveBasicToMemory();
                }
                else
                {
					MonoRemindPanel.GetInstance().SetPanelInfo(1);
                }
            }
            // The buy panel closes whether or not the purchase went through.
            MonoWeaponAmmoBuyPanel.Close();
        }

        void Start()
        {
            isOpen = true;
            go = gameObject;
            _inst = GetComponent<MonoWeaponAmmoPanel>();
            Close();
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
            // isOpen is set before SetActive(true) because activation runs OnEnable, which only
            // rebuilds the lists when isOpen is already true.
            _inst.isOpen = true;
            _inst.go.SetActive(true);
        }

        public void BackUpPanel()
        {
            Close();
            UpdateWeaponItem();
            MonoLevelPanel.Open();
            MonoBottomPanel.HideAllBtnBg();
            MonoWeaponAmmoBuyPanel.Close();
        }

        private void OnEnable()
        {
            // On the first activation, before Start has run, isOpen is still false and nothing is
            // built. Later openings through Open rebuild the weapons, select the first one and
            // refresh the top bar.
            if (isOpen)
            {
                UpdateWeaponItem();
                if (listItem != null && listItem.Count > 0)
                {
                    WeaponItemClick(listItem[0].weapCfg);
                    listItem[0].iconLight.SetActive(true);
                }
                UpdateTopInfo();
            }
        }

        public void UpdateTopInfo()
        {
			MonoTopPanel.GetInstance().Refresh();
        }

        /// <summary>
        /// Only the counts shown on the existing ammo items are refreshed; the items themselves are
        /// not rebuilt.
        /// </summary>
        private void UpdateAmmoItem()
        {
            foreach (MonoWeaponAmmoItem item in ammolist)
            {
                item.SetNum();
            }
        }

        /// <summary>
        /// Builds one weapon item for each weapon config entry, each one carrying its config and
        /// reporting clicks to this panel. It then clears the ammo grid, so a weapon must be
        /// selected again to list its ammo.
        /// </summary>
        private void UpdateWeaponItem()
        {
            foreach (MonoWeaponItem item in listItem)
            {
                DestroyImmediate(item.gameObject);
            }
            listItem.Clear();
			List<DataAdapter> list = CfgWeapon.GetInstance().GetAll();
            int totalStar = SelfModel.GetInstance().totalCurrStar;
            foreach (DataAdapter weapCfg in list)
            {
                GameObject weapItem = Instantiate(weaponItemPrefab) as GameObject;
                weapItem.transform.parent = weaponTransGrid;
                weapItem.transform.localScale = Vector3.one;
                weapItem.transform.localPosition = Vector3.back;
                MonoWeaponItem item = weapItem.GetComponent<MonoWeaponItem>();
                item.SetIcon(weapCfg.stringOf("icon"));
                item.iconLight.SetActive(false);
                item.eventReceiver = gameObject;
                item.weapCfg = weapCfg;
                listItem.Add(item);
            }
            if (list.Count > 0)
            {
                weaponGrid.Reposition();
                weaponDragPanel.RestrictWithinBounds(true);
            }
            foreach (MonoWeaponAmmoItem item in ammolist)
            {
                DestroyImmediate(item.gameObject);
            }
            ammolist.Clear();
        }
    }
}
