/*
 * Prepares the mouse-fight level behind a loading bar: map first, then the weapon, then an async
 * load of GameMouseFightLevel. Update is a stage machine on maxProgress (0, 0.6, 0.8, 1); a stage
 * starts only when currProgress, rising 0.1 per frame, has reached the previous target. Both
 * objects are made inactive, kept across the scene load and left in GameMouseFightLevel statics.
 */
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.UI;
using UnityEngine;

namespace CS.Codes.Scene
{
    public class MouseFightLevelLoading : MonoBehaviour
    {
        public float currProgress = 0;
        /// <summary>
        /// Only ever set to 0, 0.6, 0.8 or 1, which keeps the exact equality checks in Update
        /// reliable.
        /// </summary>
        private float maxProgress = 0;

        void Start()
        {
            this.currProgress = 0;
            this.maxProgress = 0;
            // This mode runs in portrait, unlike the landscape loaders.
            Screen.orientation = ScreenOrientation.Portrait;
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
                this.maxProgress = 0.8f;

            }
            else if (this.currProgress >= this.maxProgress && this.maxProgress == 0.8f)
            {
                // Setting maxProgress to 1 right after keeps this branch from firing again.
                Application.LoadLevelAsync("GameMouseFightLevel");
                this.maxProgress = 1.0f;
            }

            if (this.currProgress < this.maxProgress)
            {
                this.currProgress += 0.1f;
                // Clamps to 1 so the bar never shows more than full.
                this.currProgress = this.currProgress > 1.0f ? 1.0f : this.currProgress;
                MonoLoadingPanel.GetInstance().SetProgress(this.currProgress);
            }
        }

        /// <summary>
        /// 加载初始化地图
        /// </summary>
        private void InitMap()
        {
            Object res = Resources.Load("Scenes/" + GameMouseFightLevel.currSceneCfg.stringOf("map_file"));
            GameObject go = (GameObject)Object.Instantiate(res);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.layer = SceneManager.MAP_LAYER; //MapRayCast
            // Left inactive and kept across the load for the level scene to show.
            go.SetActive(false);
            Object.DontDestroyOnLoad(go);
            GameMouseFightLevel.goMap = go;
        }

        /// <summary>
        /// 加载初始化武器
        /// </summary>
        private void InitWeapon()
        {
            Object res = Resources.Load("Weapones/" + GameMouseFightLevel.currWeaponCfg.stringOf("model"));
            GameObject go = (GameObject)Object.Instantiate(res);
            // No habitus scaling is applied here, unlike the single-player loader.
            go.transform.position = GameMouseFightLevel.weaponPosition;
            go.transform.Rotate(GameMouseFightLevel.currSceneCfg.vector3Of("weapon_dir"));

            // Config type 1 selects MonoTouShiChe, any other value MonoWeapon.
            if (GameMouseFightLevel.currWeaponCfg.intOf("type") == 1)
            {
                GameMouseFightLevel.currWeapon = go.AddComponent<MonoTouShiChe>();
            }
            else
            {
                GameMouseFightLevel.currWeapon = go.AddComponent<MonoWeapon>();
            }
            GameMouseFightLevel.currWeapon.InitByCfg(GameMouseFightLevel.currWeaponCfg);
            // Assigned after InitByCfg, so this value replaces whatever that call left in
            // currAmmoCfg.
            GameMouseFightLevel.currWeapon.currAmmoCfg = CfgAmmo.GetInstance().GetById(20008);
            go.SetActive(false);
            Object.DontDestroyOnLoad(go);
            GameMouseFightLevel.goWeapon = go;
        }
    }
}
