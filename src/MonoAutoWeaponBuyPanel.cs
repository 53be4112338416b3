/*
 * Runs the confirm dialog for buying an auto weapon with treasure. SetPanelInfo stores the goods
 * row, opens the panel and shows the amount and total cost. Confirming subtracts that cost, equips
 * the weapon named by the row's parameter2 in its series, refreshes the auto-weapon panel and
 * saves the changed player data. The static go, set in Start, is what Open, Close and GetInstance
 * rely on.
 */
using CS.Codes.Config;
using UnityEngine;
using CS.Codes.Model;
using CS.Codes.UI;

public class MonoAutoWeaponBuyPanel : MonoBehaviour {

    static GameObject go;
    public static bool isOpen = false;
    private static MonoAutoWeaponBuyPanel _inst = null;

    public UILabel lblNum;
    public UILabel lblCost;
	public DataAdapter cfg;
    private int costNum;
	
	void Start () 
    {
        go = this.gameObject;
        _inst = go.GetComponent<MonoAutoWeaponBuyPanel>();
        go.SetActive(false);
	}
    public static MonoAutoWeaponBuyPanel GetInstance()
    {
        if (_inst == null)
        {
            // Falls back to the component on go, so this needs Start to have run first.
            _inst = go.GetComponent<MonoAutoWeaponBuyPanel>();
        }
        return _inst;
    }
	void Update ()
    {
	}
    void BtnBackClick()
    {
 
        Close();
    }
    void BtnClickHandle()
    {
        // Deducts the cost computed by the last SetPanelInfo call.
        SelfModel.GetInstance().treasure -= costNum;
        MonoTopPanel.GetInstance().Refresh();
        Close();

        // parameter2 of the goods row is the auto-weapon id; its series decides which equip slot
        // the weapon goes into.
        int _id = cfg.intOf("parameter2");
        DataAdapter weaponCfg = CfgAutoWeapon.GetInstance().GetById(_id);
        SelfModel.GetInstance().AddEquipedWeaponBySeries(weaponCfg.intOf("series"), _id);
        MonoAutoWeaponPanel.GetInstance().UpdateAutoWeaponItem();
        //Charge File . Related Update Weapon Icon
        MonoAutoWeaponPanel.GetInstance().SetFrameIconPosition();
        MonoAutoWeaponPanel.GetInstance().RefreshWeapon();
        MonoAutoWeaponPanel.GetInstance().InitCamera();

        // Basic, ammo, auto-weapon and equipped-weapon data are all saved after the change.
        SelfModel.GetInstance().SaveBasicToMemory();
        SelfModel.GetInstance().SaveAmmoToMemory();
        SelfModel.GetInstance().SaveAutoWeaponToMemory();
        SelfModel.GetInstance().SaveEquipedWeaponToMemory();
    }

    public void SetPanelInfo(DataAdapter goodsCfg, int num)
    {
        this.cfg = goodsCfg;
        Open();
        this.lblNum.text = "" + num;
        // Example: treasure_cost 50 and num 3 give costNum 150. When treasure_cost is 0, costNum
        // and the cost label keep the values from the previous call.
        if (goodsCfg.intOf("treasure_cost") > 0)
        {
            costNum = goodsCfg.intOf("treasure_cost") * num;
            this.lblCost.text = "" + costNum;
        }
    }
    //打开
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
}
