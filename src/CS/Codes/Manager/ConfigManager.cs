/*
 * Lazily creates one ConfigManager and, on that first access, initializes each config table
 * singleton listed in InitCfg by calling Init with the name of its data source. Later calls return
 * the same instance without reloading anything.
 */
using CS.Codes.Config;

namespace CS.Codes.Manager
{
    class ConfigManager
    {
        private static ConfigManager _inst;
        public static ConfigManager GetInstance()
        {
            if (_inst == null)
            {
                _inst = new ConfigManager();
                // _inst is assigned before InitCfg runs, so if one Init throws, later calls return
                // the instance without retrying the remaining tables.
                _inst.InitCfg();
            }
            return _inst;
        }

        private void InitCfg()
        {
            // Tables load one after another in this order on the calling thread during the first
            // GetInstance call; a new table needs its own line here to be loaded.
            CfgAmmo.GetInstance().Init("ammo");
            CfgScenes.GetInstance().Init("scenes");
            CfgWeapon.GetInstance().Init("weapons");
            CfgMonster.GetInstance().Init("monsters");
            CfgHit.GetInstance().Init("hitid");
            CfgAutoWeapon.GetInstance().Init("autoweapon");
            CfgBuff.GetInstance().Init("buff");
            CfgChapter.GetInstance().Init("chapter");
            CfgFruition.GetInstance().Init("fruition");
            CfgComplex.GetInstance().Init("complex");
            CfgDrop.GetInstance().Init("drop");
            CfgGoods.GetInstance().Init("goods");
            CfgStar.GetInstance().Init("star");
            CfgAi.GetInstance().Init("ai");
            CfgName.GetInstance().Init("name");
            CfgMultiScenes.GetInstance().Init("multiscenes");
            CfgNormalGoods.GetInstance().Init("normalgoods");
            CfgRareGoods.GetInstance().Init("raregoods");
            CfgUniqueSkill.GetInstance().Init("uniqueskill");
            CfgSudoku.GetInstance().Init("sudoku");
            CfgMousePos.GetInstance().Init("mousepos");
            CfgMouseList.GetInstance().Init("mouselist");
            CfgRandomDrop.GetInstance().Init("randomdrop");
            CfgSmallGame.GetInstance().Init("smallgame");
            CfgShop.GetInstance().Init("shop");
            CfgBubleup.GetInstance().Init("bubbleup");
        }
    }
}
