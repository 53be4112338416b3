/*
 * Shows the player's name, gold, star total, gem count and force in the top bar, reading each
 * value from SelfModel. Start fills the labels once, and other code calls Refresh or RefreshForce
 * after the values change. The shop button opens the shop panel first and then closes each of the
 * other panels through its static Close.
 */
using CS.Codes.Model;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CS.Codes.UI
{
    public class MonoTopPanel : MonoBehaviour
    {
        public static MonoTopPanel _inst;
    
        public UISlider forceBar;
        public UILabel forceLbl;	
        public UILabel goldLbl, starLbl,gemLbl, playerNameLbl;

        void Start()
        {
            _inst = GetComponent<MonoTopPanel>();
            Refresh();
            RefreshForce();
        }

        public static MonoTopPanel GetInstance()
        {
            if (_inst == null)
            {
                _inst = new MonoTopPanel();
            }
            return _inst;
        }

        public void Refresh()
        {
            this.playerNameLbl.text = SelfModel.GetInstance().userName;
            this.goldLbl.text = SelfModel.GetInstance().gold+string.Empty;
            // Stars are shown as current over maximum, for example "12/30".
            this.starLbl.text = SelfModel.GetInstance().totalCurrStar + "/" + SelfModel.GetInstance().totalMaxStar;
            this.gemLbl.text = SelfModel.GetInstance().treasure + string.Empty;
        }

        public void CfgBtnOnClick()
        {
            MonoConfigSetPanel.Open();
        }

        public void ShopBtnOnClick()
        {
            MonoShopPanel.Open();
            //other
            MonoChapterPanel.Close();
            MonoLevelPanel.Close();
            MonoAutoWeaponPanel.Close();
            MonoWeaponAmmoPanel.Close();
            MonoNineGridBoxPanel.Close();
            MonoAutoWeaponBuyPanel.Close();
            MonoWeaponAmmoBuyPanel.Close();
            MonoFruitionPanel.Close();
            MonoActivityPanel.Close();
            MonoConfigSetPanel.Close();
        }

        public void RefreshForce()
        {
            int value = SelfModel.GetInstance().force;
            // Force is read on a 0 to 100 scale: a force of 45 sets the bar to 0.45 and the label
            // to "45/100".
            this.forceBar.sliderValue = value/100f;
            this.forceLbl.text = value + "/100";
        }
    }
}
