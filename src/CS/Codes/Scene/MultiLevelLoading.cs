/*
 * Prepares the two-player level behind a loading bar: it builds the map and two copies of the
 * weapon, then loads GameMultiLevel asynchronously. Update is a stage machine on maxProgress (0,
 * 0.6, 0.75, 0.9, 1); currProgress rises 0.1 per frame, and the next stage runs only when it
 * reaches the current target. All objects are inactive and kept across the load, and
 * GameMultiLevel.Start shows them and destroys them in OnDestroy.
 */
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.UI;
using UnityEngine;

namespace CS.Codes.Scene
{
    public class MultiLevelLoading : MonoBehaviour 
    {
        public float currProgress = 0;
        /// <summary>
        /// Only assigned exact literals, so the float equality checks below hold.
        /// </summary>
        private float maxProgress = 0;

        void Start()
        {
            this.currProgress = 0;
            this.maxProgress = 0;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        void Update()
        {
            if (this.currProgress >= this.maxProgress && this.maxProgress == 0)
            {
                InitMap();
                this.maxProgress = 0.6f;

            }
            else if (this.currProgress >= this.maxProgress && this.maxProgress == 0.6f)
            {
                InitWeapon();
                this.maxProgress = 0.75f;

            }
            else if (this.currProgress >= this.maxProgress && this.maxProgress == 0.75f)
            {
                // This stage loads nothing and only moves the target on, so the bar keeps the same
                // steps as the single-player loader.
                this.maxProgress = 0.9f;

            }
            else if (this.currProgress >= this.maxProgress && this.maxProgress == 0.9f)
            {
                // Because maxProgress becomes 1 straight after, the async load is started only
                // once.
                Application.LoadLevelAsync("GameMultiLevel");
                this.maxProgress = 1.0f;
            }

            if (this.currProgress < this.maxProgress)
            {
                this.currProgress += 0.1f;
                this.currProgress = this.currProgress > 1.0f ? 1.0f : this.currProgress;
                MonoLoadingPanel.GetInstance().SetProgress(this.currProgress);
            }
        }

        /// <summary>
        /// 加载初始化地图
        /// </summary>
        private void InitMap()
        {
            Object res = Resources.Load("Scenes/" + GameMultiLevel.currSceneCfg.stringOf("map_file"));
            GameObject go = (GameObject)Object.Instantiate(res);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.layer = SceneManager.MAP_LAYER; //MapRayCast
            // GameMultiLevel.Start turns it back on.
            go.SetActive(false);
            Object.DontDestroyOnLoad(go);
            GameMultiLevel.goMap = go;
        }

        /// <summary>
        /// 加载初始化武器
        /// </summary>
        private void InitWeapon()
        {
            // One loaded asset is instantiated twice, once per player.
            Object res = Resources.Load("Weapones/" + GameMultiLevel.currWeaponCfg.stringOf("model"));

            //加载左边武器
            GameObject go = (GameObject)Object.Instantiate(res);
            // The left weapon sits at weapon_pos plus weapon_offset and the right one at minus it;
            // with pos (0,0,0) and offset (3,0,0) they land at (3,0,0) and (-3,0,0).
            go.transform.position = GameMultiLevel.currSceneCfg.vector3Of("weapon_pos") + GameMultiLevel.currSceneCfg.vector3Of("weapon_offset");
            go.transform.Rotate(GameMultiLevel.currSceneCfg.vector3Of("weapon_dir"));

            // Type 1 gets MonoTouShiChe, any other type MonoWeapon.
            if (GameMultiLevel.currWeaponCfg.intOf("type") == 1)
            {
                GameMultiLevel.currWeapon1 = go.AddComponent<MonoTouShiChe>();
            }
            else
            {
                GameMultiLevel.currWeapon1 = go.AddComponent<MonoWeapon>();
            }
            GameMultiLevel.currWeapon1.InitByCfg(GameMultiLevel.currWeaponCfg);
            // Set after InitByCfg, so it replaces whatever ammo that call chose.
            GameMultiLevel.currWeapon1.currAmmoCfg = CfgAmmo.GetInstance().GetById(20008);
            go.SetActive(false);
            Object.DontDestroyOnLoad(go);

            //加载右边武器
            go = (GameObject)Object.Instantiate(res);
            go.transform.position = GameMultiLevel.currSceneCfg.vector3Of("weapon_pos") - GameMultiLevel.currSceneCfg.vector3Of("weapon_offset");
            go.transform.Rotate(GameMultiLevel.currSceneCfg.vector3Of("weapon_dir"));

            if (GameMultiLevel.currWeaponCfg.intOf("type") == 1)
            {
                GameMultiLevel.currWeapon2 = go.AddComponent<MonoTouShiChe>();
            }
            else
            {
                GameMultiLevel.currWeapon2 = go.AddComponent<MonoWeapon>();
            }
            GameMultiLevel.currWeapon2.InitByCfg(GameMultiLevel.currWeaponCfg);
            GameMultiLevel.currWeapon2.currAmmoCfg = CfgAmmo.GetInstance().GetById(20008);
            go.SetActive(false);
            // No separate object static is kept; GameMultiLevel gets these objects through
            // currWeapon1 and currWeapon2.
            Object.DontDestroyOnLoad(go);
        }
    }
}
