/*
 * Confirmation dialog for buying a shop item with crystal. SetPanelInfo stores the item config,
 * opens the panel and shows the item's name, amount and crystal cost. The buy button checks the
 * player's crystal, applies the purchase to SelfModel, refreshes the top bar, saves and closes.
 * The object and the open flag are static, so only one instance is served.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.Model;


namespace CS.Codes.UI
{
	public class MonoShopGoodsBuyPanel : MonoBehaviour 
	{
		private static GameObject go;
		private static MonoShopGoodsBuyPanel _inst = null;
		public static bool isOpen;
		public UILabel lblName;
		public UILabel lblNum;
		public UILabel lblCost;
		public DataAdapter goodsItemCfg;
		public UISprite icon;
		
		void Start() {
			go = gameObject;
			_inst = go.GetComponent<MonoShopGoodsBuyPanel>();
			go.SetActive(false);
		}
		
		public static MonoShopGoodsBuyPanel GetInstance() {
			if (_inst == null) {
				_inst = go.GetComponent<MonoShopGoodsBuyPanel> ();
			}
			return _inst;
		}
		
		void Update () {
			
		}
		
		void BtnBackClick() {
			Close();
		}
		
		void BtnClickHandle() {
			// With too little crystal, it shows a tip and closes without changing anything.
			if (SelfModel.GetInstance().treasure < goodsItemCfg.intOf("treasure_cost")) {
				MonoTipsPanel.GetInstance().Show("水晶不足！");
				Close();
				return;
			}

			//金币
			if (goodsItemCfg.intOf("type") == 1) {
				SelfModel.GetInstance().treasure -= goodsItemCfg.intOf("treasure_cost");
				SelfModel.GetInstance().gold += goodsItemCfg.intOf("num");
				MonoTopPanel.GetInstance().Refresh();
			} else if (goodsItemCfg.intOf("type") == 3) {
				SelfModel.GetInstance().treasure -= goodsItemCfg.intOf("treasure_cost");
				SelfModel.GetInstance().force += goodsItemCfg.intOf("num");
				MonoTopPanel.GetInstance().RefreshForce();
				MonoTopPanel.GetInstance().Refresh();
			}
			SelfModel.GetInstance().SaveBasicToMemory();

			Close();
		}
		
		//cfg为商店配置的物品
		public void SetPanelInfo(DataAdapter cfg) {
			goodsItemCfg = cfg;
			Open();
			lblName.text = "购买" + goodsItemCfg.stringOf("name");
			lblNum.text = goodsItemCfg.stringOf("num");
			lblCost.text = "" + goodsItemCfg.intOf("treasure_cost");
			// The cost icon is always crystal, whatever the item.
			icon.spriteName = "currency_treasure";
		}
		
		public static void Open() {
			if (isOpen) {
				return;
			}
			isOpen = true;
			go.SetActive(true);
		}
		
		public static void Close() {
			isOpen = false;
			go.SetActive(false);
		}
	}
}
