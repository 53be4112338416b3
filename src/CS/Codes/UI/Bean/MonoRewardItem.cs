/*
 * Holds the fields of one reward entry read from config: goods id, name, amount, type, rate and an
 * icon sprite name. It is a plain class with one shared instance from GetInstance. Each InitData
 * call overwrites that instance, so callers see only the latest reward.
 */
using CS.Codes.Config;
using UnityEngine;

namespace CS.Codes.UI.Bean
{
    public class MonoRewardItem
    {
        public int goodId;
        public string goodName;
        public int num;
        //概率
        public int rate;

        public int type;

        public string iconName;

        private static MonoRewardItem _inst;
        public static MonoRewardItem GetInstance()
        {
            if (_inst == null)
            {
                _inst = new MonoRewardItem();
            }
            return _inst;
        }
        public void InitData(DataAdapter cfg)
        {
            if(cfg ==null)
            {
                // A null config is logged and every field keeps the value from the previous call.
                Debug.Log("cfg == null");
                return;
            }
            this.goodId = cfg.intOf("goods_id");
            this.goodName = cfg.stringOf("name");
            this.num = cfg.intOf("num");
            this.type = cfg.intOf("type");
            this.rate = cfg.intOf("rate");
            // Types 1 to 3 use fixed sprite names. Type 4 takes the icon from the ammo table and
            // type 5 from the goods table, both looked up by goods_id. Any other type leaves
            // iconName from the previous reward.
            switch (type)
            {
                case 1:
                    //Gold
                    this.iconName = "0";
                    break;
                case 2:
                    //Treasure
                    this.iconName = "9";
                    break;
                case 3:
                    //Tili
                    this.iconName = "10";
                    break;
                case 4:
                    //Ammo
                    DataAdapter ammoCfg = CfgAmmo.GetInstance().GetById(goodId);
                    this.iconName = ammoCfg.stringOf("icon");
                    break;
                case 5:
                    //Goods
                    DataAdapter goodsCfg = CfgGoods.GetInstance().GetById(goodId);
                    this.iconName = goodsCfg.stringOf("icon");
                    break;
                default:
                    break;
            }
        }
    }
}
