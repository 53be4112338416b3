/*
 * Confirmation panel for buying one pack of ammo. SetPanelInfo stores the ammo config, opens the
 * panel and shows the name, pack size, total cost and currency icon. The buy button sends
 * "AmmoItemClick" with that config to eventReceiver by SendMessage, where the weapon ammo panel
 * makes the purchase and closes this panel. eventReceiver has to be assigned before the button is
 * used, and the back button closes the panel and reopens the weapon ammo panel.
 */
using CS.Codes.Config;
using CS.Codes.UI;
using UnityEngine;

public class MonoWeaponAmmoBuyPanel : MonoBehaviour
{
    private static MonoWeaponAmmoBuyPanel _inst = null;
    private static GameObject go;
    public static bool isOpen;
    public UILabel lblName;
    public UILabel lblNum;
    public UILabel lblCost;
    public DataAdapter ammoItemCfg;
    public GameObject eventReceiver;
    public UISprite icon;

    void Start()
    {
        go = gameObject;
        _inst = go.GetComponent<MonoWeaponAmmoBuyPanel>();
        go.SetActive(false);
    }

    public static MonoWeaponAmmoBuyPanel GetInstance()
    {
        if (_inst == null)
        {
            _inst = go.GetComponent<MonoWeaponAmmoBuyPanel>();
        }
        return _inst;
    }

    void Update()
    {

    }

    void BtnBackClick()
    {
        Close();
        MonoWeaponAmmoPanel.Open();
    }

    void BtnClickHandle()
    {
        // SendMessage finds the method by name on the receiver's components at run time, so
        // renaming AmmoItemClick there only shows up as a missing-receiver error when the button
        // is clicked.
        eventReceiver.SendMessage("AmmoItemClick", ammoItemCfg);
    }

    public void SetPanelInfo(DataAdapter ammoCfg)
    {
        ammoItemCfg = ammoCfg;
        Open();
        lblName.text = "购买" + ammoCfg.stringOf("name");
        lblNum.text = ammoCfg.stringOf("buy_num");

        // Treasure price wins when it is above zero, as in the item list; the total is unit cost
        // times buy_num, for example 5*10 = 50.
        if (ammoCfg.intOf("treasure_cost") > 0)
        {
            lblCost.text = string.Empty + ammoCfg.intOf("treasure_cost") * ammoCfg.intOf("buy_num");
        }
        else
        {
            lblCost.text = string.Empty + ammoCfg.intOf("money_cost") * ammoCfg.intOf("buy_num");
        }

        // Types 0, 1 and 2 each choose a currency icon; any other type keeps the icon from the
        // previous call.
        int type = ammoCfg.intOf("type");
        if (type == 0)
        {
            icon.spriteName = "currency_star";
        }
        else if (type == 1)
        {
            icon.spriteName = "currency_money";
        }
        else if (type == 2)
        {
            icon.spriteName = "currency_treasure";
        }
    }

    public static void Open()
    {
        // Open on a panel that is already open does nothing, while Close always deactivates it.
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
}
