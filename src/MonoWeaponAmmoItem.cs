/*
 * Fills one ammo shop row from its config, with the player's count from SelfModel, and opens the
 * ammo buy panel for that row. Ammo with neither a treasure nor a money cost is shown as
 * unlimited, and its buy button is hidden.
 */
using UnityEngine;

using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.UI;

public class MonoWeaponAmmoItem : MonoBehaviour
{
    public UILabel lblName;
    public UISprite ammoIcon;
    public UILabel lblNum;
    public UILabel lblDes;
    public UILabel lblCost;

    public GameObject eventReceiver;
    public DataAdapter ammoCfg;

    public GameObject buyBtn;

    public void InitItem(DataAdapter cfg)
    {
        ammoCfg = cfg;
        this.lblName.text = ammoCfg.stringOf("name");
        this.ammoIcon.spriteName = ammoCfg.stringOf("icon");
        this.lblNum.text = "" + SelfModel.GetInstance().GetAmmoNumById(ammoCfg.intOf("id"));
        this.lblDes.text = ammoCfg.stringOf("description");
        // Treasure cost wins over money cost when both are positive; the label shows the same
        // column as text.
        if(ammoCfg.intOf("treasure_cost") > 0)
        {
            this.lblCost.text = "水晶:" + ammoCfg.stringOf("treasure_cost");
        }
        else if(ammoCfg.intOf("money_cost") > 0)
        {
            this.lblCost.text = "金币:" + ammoCfg.stringOf("money_cost");
        }
        else
        {
            // With neither cost above zero there is nothing to buy, so the button is hidden and
            // the count and description show unlimited use.
            buyBtn.SetActive(false);
            //Real  Ammo
            this.lblNum.text = "∞";
            this.lblDes.text = "无限使用";
            this.lblCost.text = "";
        }
    }
    /// <summary>
    /// Rewrites the count from SelfModel, to be called after a purchase changes it.
    /// </summary>
    public void SetNum()
    {
        this.lblNum.text = "" + SelfModel.GetInstance().GetAmmoNumById(ammoCfg.intOf("id"));
    }
    void BuyPanelClickHandle()
    {
        MonoWeaponAmmoBuyPanel.GetInstance().SetPanelInfo(ammoCfg);
    }
}
