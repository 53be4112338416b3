/*
 * Builds the single-player level in steps while a loading bar fills: map, weapon, then automatic
 * weapons, then an async switch to GameLevel. Update works as a stage machine keyed on
 * maxProgress; each stage starts only once currProgress, which rises 0.1 per frame, has caught up
 * with the previous target. Each object made here is inactive and kept across the scene load, and
 * stored in a GameLevel static for the level scene.
 */
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.UI;
using UnityEngine;

namespace CS.Codes.Scene
{
    public class LevelLoading : MonoBehaviour
    {
        /// <summary>
        /// Shown value of the loading bar, from 0 to 1.
        /// </summary>
        public float currProgress = 0;
        /// <summary>
        /// Holds only the literals 0, 0.6, 0.75, 0.9 and 1, so the exact float equality checks in
        /// Update match.
        /// </summary>
        private float maxProgress = 0;

        void Start()
        {
            this.currProgress = 0;
            this.maxProgress = 0;
            // Set on the loading screen before the landscape level.
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        void Update()
        {
            // With both values at 0 this stage runs on the first Update; each later stage needs
            // the bar to reach the target set by the one before.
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
                InitAutoWeapon();
                this.maxProgress = 0.9f;

            }
            else if (this.currProgress >= this.maxProgress && this.maxProgress == 0.9f)
            {
                // At maxProgress 1 no branch matches again, so the load starts only once.
                Application.LoadLevelAsync("GameLevel");
                this.maxProgress = 1.0f;
            }

            // With steps of 0.1, going from 0 to 0.6 takes about six frames.
            if (this.currProgress < this.maxProgress)
            {
                this.currProgress += 0.1f;
                // Keeps the bar from going past full.
                this.currProgress = this.currProgress > 1.0f ? 1.0f : this.currProgress;
                MonoLoadingPanel.GetInstance().SetProgress(this.currProgress);
            }
        }

        /// <summary>
        /// 加载初始化地图
        /// </summary>
        private void InitMap()
        {
            Object res = Resources.Load("Scenes/" + GameLevel.currSceneCfg.stringOf("map_file"));
            GameObject go = (GameObject)Object.Instantiate(res);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.layer = SceneManager.MAP_LAYER; //MapRayCast
            // Inactive and kept across loads, so the level scene can show it when it starts.
            go.SetActive(false);
            Object.DontDestroyOnLoad(go);
            GameLevel.goMap = go;
        }

        /// <summary>
        /// 加载初始化武器
        /// </summary>
        private void InitWeapon()
        {
            Object res = Resources.Load("Weapones/" + GameLevel.currWeaponCfg.stringOf("model"));
            GameObject go = (GameObject)Object.Instantiate(res);
            go.transform.position = GameLevel.weaponPosition;
            go.transform.Rotate(GameLevel.currSceneCfg.vector3Of("weapon_dir"));
            go.transform.localScale = new Vector3(1, 1, 1) * GameLevel.currWeaponCfg.floatOf("habitus");

            // Type 1 gets MonoTouShiChe and anything else the plain MonoWeapon; both land in the
            // same field.
            if (GameLevel.currWeaponCfg.intOf("type") == 1)
            {
                GameLevel.currWeapon = go.AddComponent<MonoTouShiChe>();
            }
            else
            {
                GameLevel.currWeapon = go.AddComponent<MonoWeapon>();
            }
            GameLevel.currWeapon.InitByCfg(GameLevel.currWeaponCfg);
            go.SetActive(false);
            Object.DontDestroyOnLoad(go);
            GameLevel.goWeapon = go;
        }

        /// <summary>
        /// 加载初始化自动武器
        /// </summary>
        private void InitAutoWeapon()
        {
            int autoWeapon1 = Model.SelfModel.GetInstance().autoWeapon1Id;
            int autoWeapon2 = Model.SelfModel.GetInstance().autoWeapon2Id;
            int[] arr = { autoWeapon1, autoWeapon2 };

            // The loop runs from 1 so that i also builds the config keys autoweapon_pos1 and
            // autoweapon_pos2.
            for (int i = 1; i <= 2; i++)
            {
                int autoWeaponId = arr[i - 1];
                // An id of 0 marks an empty slot; it gets no object and its static is left as it
                // was.
                if (autoWeaponId == 0)
                {
                    continue;
                }

                Vector3 pos = GameLevel.currSceneCfg.vector3Of("autoweapon_pos" + i);
                Vector3 dir = GameLevel.currSceneCfg.vector3Of("autoweapon_dir" + i);
                DataAdapter cfg = CfgAutoWeapon.GetInstance().GetById(autoWeaponId);
                // Automatic weapon models are loaded from the Enemy folder.
                Object res = Resources.Load("Enemy/" + cfg.stringOf("model"));
                GameObject go = (GameObject)Object.Instantiate(res);
                go.transform.position = pos;
                go.transform.Rotate(dir);
                go.transform.localScale = Vector3.one * cfg.floatOf("habitus");
                MonoAutoWeapon action = go.AddComponent<MonoAutoWeapon>();
                action.cfg = cfg;
                go.SetActive(false);
                Object.DontDestroyOnLoad(go);

                if (i == 1)
                    GameLevel.goAutoWeapon1 = go;
                else
                    GameLevel.goAutoWeapon2 = go;
            }
        }

    }
}
