/*
 * Runs the two-player level: Start takes the map and two weapons that MultiLevelLoading built and
 * kept across the scene load, shows them, and sets up camera, hit targets, lighting, music and the
 * level's spawn table. Each player's drag area, cooldown, ammo, aim line and projector panels are
 * wired to their weapon, tagged with player id 1 or 2. Each frame, Update calls GenerateEnemy,
 * which walks the spawn table and creates each due entry as a mirrored pair of monsters, one per
 * player. The shared state is the set of statics filled by the loading scene, the static inst, the
 * enemy list in GameManager and listHit, which every spawned enemy receives.
 */
using System.Collections.Generic;
using CS.Codes.Actor;
using CS.Codes.AI;
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Other;
using CS.Codes.UI;
using UnityEngine;

namespace CS.Codes.Scene
{
    /// <summary>
    /// 合金打击双人模式
    /// </summary>
    public class GameMultiLevel : MonoBehaviour
    {
        /// <summary>
        /// Set in Start and cleared in OnDestroy, so it is null whenever no two-player level is
        /// running.
        /// </summary>
        public static GameMultiLevel inst = null;
        public const float GRAVITY = 10;

        /// <summary>
        /// These statics are read by MultiLevelLoading, which also fills goMap and both weapons
        /// before this scene starts; Start expects all of them to be non-null.
        /// </summary>
        public static DataAdapter currSceneCfg;
        public static DataAdapter currWeaponCfg;
        public static MonoWeapon currWeapon1;
        public static MonoWeapon currWeapon2;
        public static GameObject goMap;

        private bool hasGenerateEnemy;
        /// <summary>
        /// Filled by InitHit and handed by reference to every enemy as its listTargetHit.
        /// </summary>
        public List<Transform> listHit = new List<Transform>();
        public Transform headInfoPanel;
        public GameObject headInfoPrefab;

        void Start()
        {
            // The multi-fight flag also changes how MonoAmmoItem shows ammo counts.
            SelfModel.GetInstance().isMultiFight = true;
            SelfModel.GetInstance().isGameOver = false;
            SelfModel.GetInstance().isMouseFight = false;

            // Static, so it keeps its value across scene loads; without this reset a second match
            // would spawn nothing.
            isAllMonsterCreate = false;
            Resources.UnloadUnusedAssets();

            // The component fetched is this same instance.
            GameMultiLevel.inst = this.GetComponent<GameMultiLevel>();
            goMap.SetActive(true);
            currWeapon1.gameObject.SetActive(true);
            currWeapon2.gameObject.SetActive(true);

            // The camera and hit targets are set before the first Update, so the first spawned
            // enemies already have targets.
            InitCamera();
            InitHit();

            this.hasGenerateEnemy = false;
            // Spawn times in the level table are measured from this moment.
            this.currBatcheTime = Time.time;
            this.lastGenerateEnemyTime = 0;
            MultiFightLevelModel.GetInstance().ResetInfo();
            multiHpPanel1.SetHp(1, 1);
            multiHpPanel2.SetHp(1, 1);

            // Loads the spawn table named by the scene config's guanka field from the multiguanka
            // folder.
            CfgLevel.GetInstance().Init("multiguanka/" + currSceneCfg.stringOf("guanka"));
            this.guankalist = CfgLevel.GetInstance().GetAll();
            // Must exist before the first Update, because GenerateEnemy reads it there.
            this.recordGeneratedMonster = new List<int>();

            InitLightData();
            AudioManager.GetInstance().Play(AudioManager.LAYER_BACKGROUD, "chapter1", false);

            // Static, so it serves enemies created by any later spawn.
            MonoEnemy.headInfoPrefab = this.headInfoPrefab;
            currWeapon1.dragAreaPanel = this.dragAreaPanel1;
            currWeapon1.weaponCoolDownPanel = this.weaponCoolDownPanel1;
            weaponCoolDownPanel1.dragAreaPanel = this.dragAreaPanel1;
            currWeapon1.selectAmmoPanel = this.selectAmmoPanel1;
            currWeapon1.line = this.line1;
            currWeapon1.aimProjector = this.aimProjector1;
            // Player 1 gets the first set of panels and player 2 the second; enemies pick a player
            // through aimPlayerId with the same numbers.
            currWeapon1.playerId = 1;

            currWeapon2.dragAreaPanel = this.dragAreaPanel2;
            currWeapon2.weaponCoolDownPanel = this.weaponCoolDownPanel2;
            weaponCoolDownPanel2.dragAreaPanel = this.dragAreaPanel2;
            currWeapon2.selectAmmoPanel = this.selectAmmoPanel2;
            currWeapon2.line = this.line2;
            currWeapon2.aimProjector = this.aimProjector2;
            currWeapon2.playerId = 2;

            selectAmmoPanel1.currWeapon = currWeapon1;
            selectAmmoPanel2.currWeapon = currWeapon2;
        }

        /// <summary>
        /// 初始化光照数据
        /// </summary>
        private void InitLightData()
        {
            // 设置光照贴图
            string mapFileName = currSceneCfg.stringOf("map_file");
            // Both the lightmap and the probes are optional; a missing asset leaves the current
            // lighting settings as they were.
            object res = Resources.Load("Scenes/" + mapFileName + "_Lightmap");
            if (res != null)
            {
                // Replaces the whole lightmap array with one entry holding only the color map.
                LightmapData[] lightDataArray = new LightmapData[1];
                Texture2D t = (Texture2D)res;
                lightDataArray[0] = new LightmapData { lightmapColor = t };
                LightmapSettings.lightmaps = lightDataArray;
            }
            // 设置光照探针
            res = Resources.Load("Scenes/" + mapFileName + "_LightProbes");
            if (res != null)
            {
                LightmapSettings.lightProbes = (LightProbes)res;
            }
        }

        /// <summary>
        /// 命中目标
        /// </summary>
        private void InitHit()
        {
            // The hit_id value is passed whole to GetByIds, and each returned row becomes one
            // target.
            List<DataAdapter> hits = CfgHit.GetInstance().GetByIds(currSceneCfg.stringOf("hit_id"));
            foreach (DataAdapter cfg in hits)
            {
                object res = Resources.Load("Hit/" + cfg.stringOf("model"));
                GameObject go;
                if (res == null)
                {
                    // Without a model an empty object is made, so the target still has a position.
                    go = new GameObject("hit target");
                }
                else
                {
                    go = (GameObject)Instantiate((Object)res);
                }
                // No parent is set, so this local position is the world position.
                go.transform.localPosition = cfg.vector3Of("pos");
                listHit.Add(go.transform);
            }
        }

        /// <summary>
        /// 初始化摄像机
        /// </summary>
        void InitCamera()
        {
            Camera.main.transform.position = currSceneCfg.vector3Of("camera_pos");
            // Rotation is reset first so that camera_dir is applied from zero and not added to the
            // previous rotation.
            Camera.main.transform.rotation = Quaternion.identity;
            Camera.main.transform.Rotate(currSceneCfg.vector3Of("camera_dir"));
            Camera.main.fov = currSceneCfg.floatOf("fov");
        }

        void Update()
        {
            this.GenerateEnemy();
        }

        void OnDestroy()
        {
            // During an application quit the cleanup below is skipped.
            if (GameManager.isGameQuit)
                return;

            // Clearing the list also resets the live-enemy count that GenerateEnemy caps.
            GameManager.GetInstance().listEnemy.Clear();
            GameMultiLevel.inst = null;
            // These objects were marked to survive scene loads, so they must be destroyed here or
            // they would stay into the next scene.
            UnityEngine.Object.DestroyImmediate(goMap);
            UnityEngine.Object.DestroyImmediate(currWeapon1.gameObject);
            UnityEngine.Object.DestroyImmediate(currWeapon2.gameObject);
        }

        /// <summary>
        /// 创建一个怪物
        /// </summary>
        private void createMonster(DataAdapter guankaAdapter, int aimPlayerId)
        {
            //获取怪物配置信息
            int monsterId = guankaAdapter.intOf("monster");
            DataAdapter monsterCfg = CfgMonster.GetInstance().GetById(monsterId);

            string name = monsterCfg.stringOf("name");
            string modelName = monsterCfg.stringOf("model");
            int life = monsterCfg.intOf("life");
            int[] damageArr = monsterCfg.intArrayOf("damage");
            int defense = monsterCfg.intOf("defense");
            float range = monsterCfg.floatOf("range");
            float habitus = monsterCfg.floatOf("habitus");

            object res = Resources.Load("Enemy/" + modelName);
            GameObject goMonster = (GameObject)Instantiate((Object)res);
            goMonster.layer = GameManager.ACTOR_LAYER; //MonsterRaycast

            //位置
            if (aimPlayerId == 1)
            {
                // Player 1's monster sits at center plus offset and player 2's at center minus
                // offset, for example center (0,0,10) and offset (5,0,0) give (5,0,10) and
                // (-5,0,10).
                goMonster.transform.position = guankaAdapter.vector3Of("center") + guankaAdapter.vector3Of("offset");
            }
            else
            {
                goMonster.transform.position = guankaAdapter.vector3Of("center") - guankaAdapter.vector3Of("offset");
            }
            // The config habitus value scales all three axes the same.
            goMonster.transform.localScale = Vector3.one * habitus;
            goMonster.transform.Rotate(monsterCfg.vector3Of("dir"));

            //初始化action
            MonoEnemy action = goMonster.AddComponent<MonoEnemy>();
            action.cfg = monsterCfg;

            action.actorName = name;
            action.maxHp = life;
            action.hp = action.maxHp;
            action.damage = damageArr;
            action.speed = monsterCfg.floatOf("speed");
            action.atk_speed = monsterCfg.floatOf("atk_speed");
            action.defense = defense;
            action.range = range;
            action.score = monsterCfg.intOf("score");
            action.strDeathAudio = monsterCfg.stringOf("death_sound");
            action.ammoModel = monsterCfg.stringOf("fly_model");
            action.ammoFlyType = monsterCfg.intOf("fly_type");
            action.cfgSpecialIntervalTime = monsterCfg.floatArrayOf("interval_time");
            action.specialRate = monsterCfg.intOf("rate");
            action.hitAniRate = monsterCfg.intOf("hit_recover");
            // The AI takes the fully set-up component, so every field above is assigned before it
            // is built.
            action.ai = new SmartEnemyAI(action);
            action.headInfoPanel = headInfoPanel;
            action.listTargetHit = listHit;
            action.aimPlayerId = aimPlayerId;

            // Registering here makes the monster count toward the cap in GenerateEnemy.
            GameManager.GetInstance().listEnemy.Add(action);

        }

        public static bool isAllMonsterCreate = false;
        private void GenerateEnemy()
        {
            // Once every table entry has spawned, the method stops early on every frame.
            if (isAllMonsterCreate)
            {
                return;
            }

            // The check runs before a pair is added, so a count of 14 passes and two more monsters
            // make 16.
            if (GameManager.GetInstance().listEnemy.Count >= 15)
            {
                return;
            }

            // At most one pass every half second; the timestamp is only moved when this gate is
            // passed.
            if (Time.time - this.lastGenerateEnemyTime < 0.5f)
            {
                return;
            }
            this.lastGenerateEnemyTime = Time.time;

            // Seconds since Start, compared with each entry's time field.
            float currTime = Time.time - this.currBatcheTime;
            // Assumed true and set back to false by the first entry not yet spawned, so it stays
            // true only when every id is recorded.
            isAllMonsterCreate = true;
            foreach (DataAdapter cfg in guankalist)
            {
                int id = cfg.intOf("id");
                if (recordGeneratedMonster.Contains(id))
                {
                    continue;
                }
                // Entries that are not due yet still keep this false, so the walk carries on to
                // later entries.
                isAllMonsterCreate = false;

                float time = cfg.floatOf("time");
                if (currTime >= time)
                {
                    createMonster(cfg, 1);
                    createMonster(cfg, 2);
                    recordGeneratedMonster.Add(id);
                    // Only one entry spawns per pass, so entries that are due together come out
                    // half a second apart.
                    break;
                }
            }
        }


        /// <summary>
        /// Start time of the spawn clock used by GenerateEnemy.
        /// </summary>
        private float currBatcheTime;
        private float lastGenerateEnemyTime;
        /// <summary>
        /// Never used.
        /// </summary>
        private DataAdapter[] arrCfgGuanKa;
        /// <summary>
        /// Ids of spawned table entries; the table is walked again on each pass, and this list
        /// skips the ones already done.
        /// </summary>
        private List<int> recordGeneratedMonster;
        private List<DataAdapter> guankalist;


        public MonoDragAreaPanel dragAreaPanel1;
        public MonoDragAreaPanel dragAreaPanel2;
        public MonoWeaponCoolDownPanel weaponCoolDownPanel1;
        public MonoWeaponCoolDownPanel weaponCoolDownPanel2;
        public MonoSelectAmmoPanel selectAmmoPanel1;
        public MonoSelectAmmoPanel selectAmmoPanel2;
        public MonoLine line1;
        public MonoLine line2;
        public MonoAimProjector aimProjector1;
        public MonoAimProjector aimProjector2;
        public MonoMultiHpPanel multiHpPanel1;
        public MonoMultiHpPanel multiHpPanel2;
    }
}
