/*
 * Fills one shop row from its config and opens the buy panel with that row when the buy button is
 * pressed. The cost label defaults to the treasure cost in crystals. The treasure type instead
 * shows its num as a cash price. Types outside 1 to 3 keep the prefab's icon.
 */
using UnityEngine;

using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.UI;

public class MonoShopGoodsItem : MonoBehaviour
{

    public DataAdapter shopCfg;

    public UISprite goodsIcon;
    public UILabel goodsLbl;
    public UILabel costLbl;

    private int TYPE_TREASURE = 2;
    private int TYPE_MONEY = 1;
    private int TYPE_TILI = 3;
    public void InitItem(DataAdapter cfg)
    {
        shopCfg = cfg;
        int type = shopCfg.intOf("type");
        goodsLbl.text = "购买：" + shopCfg.stringOf("name");
        costLbl.text = "花费：" + shopCfg.intOf("treasure_cost") + "水晶";
        if (type == TYPE_TREASURE)
        {
            // The treasure type overwrites the crystal cost set just above with a cash price.
            costLbl.text = "花费：" + shopCfg.intOf("num") + "元";
            goodsIcon.spriteName = "9";
        }
        else if (type == TYPE_TILI)
        {
            goodsIcon.spriteName = "10";
        }
        else if (type == TYPE_MONEY)
        {
            goodsIcon.spriteName = "0";
        }
    }
    void BuyBtnClickHandle()
    {
        MonoShopGoodsBuyPanel.GetInstance().SetPanelInfo(shopCfg);
    }
}
