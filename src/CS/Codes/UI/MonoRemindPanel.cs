/*
 * Prompt shown when the player lacks gold (type 1), crystal (type 2) or stamina (type 3).
 * SetPanelInfo opens it and fills its three labels for the given type. Both action buttons close
 * this panel, the level panel and the two weapon panels, then open either the nine-grid game or
 * the shop. The object and the open flag are static, so only one instance is served.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.Model;


namespace CS.Codes.UI
{
	public class MonoRemindPanel : MonoBehaviour 
	{
		private static GameObject go;
		private static MonoRemindPanel _inst = null;
		public static bool isOpen;
		public UILabel lblTitle;
		public UILabel lblNineBox;
		public UILabel lblShop;

		private int TYPE_TREASURE = 2;
		private int TYPE_MONEY = 1;
		private int TYPE_TILI = 3;
		void Start() {
			go = gameObject;
			_inst = go.GetComponent<MonoRemindPanel>();
			go.SetActive(false);
		}
		
		/// <summary>
		/// Falls back to reading the component from go, which is only set in Start, so Start must
		/// have run first.
		/// </summary>
		public static MonoRemindPanel GetInstance() {
			if (_inst == null) {
				_inst = go.GetComponent<MonoRemindPanel> ();
			}
			return _inst;
		}
		
		void BackBtnOnClick() {
			Close();
		}

		void NineBoxBtnOnClick() {
			Close();
			MonoLevelPanel.Close();
			MonoWeaponAmmoPanel.Close();
			MonoAutoWeaponPanel.Close();

			MonoNineGridBoxPanel.Open();
		}

		void ShopBtnOnClick() {
			Close();
			MonoLevelPanel.Close();
			MonoAutoWeaponPanel.Close();
			MonoWeaponAmmoPanel.Close();
			MonoShopPanel.Open();
		}

		/// <summary>
		/// A type other than 1, 2 or 3 still opens the panel but leaves the labels with their
		/// previous text.
		/// </summary>
		public void SetPanelInfo(int type) {
			Open();
			if (type == TYPE_MONEY) {
				lblTitle.text = "您的金币不够了";
				lblNineBox.text = "点击去九宫格游戏，获取金币";
				lblShop.text = "点击去商城，补充金币";
			} else if (type == TYPE_TREASURE){
				lblTitle.text = "您的水晶不够了";
				lblNineBox.text = "点击去九宫格游戏，获取水晶";
				lblShop.text = "点击去商城，补充水晶";
			} else if (type == TYPE_TILI) {
				lblTitle.text = "您的体力不够了";
				lblNineBox.text = "点击去九宫格游戏，获取水晶";
				lblShop.text = "点击去商城，补充体力";
			}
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
