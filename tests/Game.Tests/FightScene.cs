using System;
using System.Collections.Generic;
using CS.Codes.Actor;
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Other;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level scenes as their scene files would hold them (built on each load), the hand-over of a
    /// level item click, and the player's drag on the weapon.</summary>
    public abstract class FightScene : GameTest
    {
        protected readonly List<string> loaded = new List<string>();

        protected FightScene()
        {
            Engine.SceneBuilder = name =>
            {
                loaded.Add(name);
                new GameObject("Main Camera").AddComponent<Camera>();
                if (name == "LevelLoading") BuildLoading();
                if (name == "GameLevel") BuildLevel();
            };
        }

        protected static List<MonoActor> Enemies => GameManager.GetInstance().listEnemy;

        /// <summary>The ammo ids on the in-fight ammo strip, in order.</summary>
        protected static int[] Strip()
        {
            var ids = new List<int>();
            foreach (Transform t in GameLevel.currWeapon.selectAmmoPanel.grid.transform) ids.Add(t.GetComponent<MonoAmmoItem>().id);
            return ids.ToArray();
        }

        /// <summary>What MonoLevelItem.ItemClickHandler hands over, then the loading scene.</summary>
        protected static MonoBehaviour StartLoading(int sceneId)
        {
            CameraManager.GetInstance(); // GameStart makes it at boot, so it has the camera before any shake
            GameLevel.currSceneCfg = CfgScenes.GetInstance().GetById(sceneId);
            GameLevel.currWeaponCfg = CfgWeapon.GetInstance().GetById(10001);
            GameLevel.weaponPosition = GameLevel.currSceneCfg.vector3Of("weapon_pos");
            return BuildLoading();
        }

        /// <summary>Loads the level and runs until its scene has started.</summary>
        protected static void PlayLevel(int sceneId)
        {
            StartLoading(sceneId);
            RunUntil(() => GameLevel.inst != null);
        }

        static MonoBehaviour BuildLoading()
        {
            Make<LevelLoading>();
            return Make<MonoLoadingPanel>();
        }

        static void BuildLevel()
        {
            // Prefabs of the scene: live templates under an inactive holder, so their clones are active.
            Transform prefabs = new GameObject("prefabs").transform;
            prefabs.gameObject.SetActive(false);

            // Panels reached through GetInstance start before the level, which calls them in its Start.
            Make<MonoFightInfoPanel>();
            Make<MonoBloodPanel>();
            Make<MonoSoulCoinCollectPanel>();
            Make<MonoSuperAmmoPanel>();
            Make<MonoFightGuidePanel>();
            Make<MonoStoryPanel>();
            Make<MonoMouseExplainPanel>();
            Make<MonoLevelTopRightPanel>();
            Make<MonoPauseSelectPanel>();
            MonoDropPanel drop = Make<MonoDropPanel>();
            drop.dropItemPrefab = Make<MonoDropItem>(prefabs).gameObject;
            drop.dropScorePrefab = Make<MonoScoreItem>(prefabs).gameObject;
            MonoWinResultPanel win = Make<MonoWinResultPanel>();
            for (int i = 0; i < 7; i++) win.listStar.Add(new GameObject("star"));
            MonoLoseResultPanel lose = Make<MonoLoseResultPanel>();
            for (int i = 0; i < 7; i++) lose.listTrans.Add(new GameObject("entry").transform);

            // The level's own fields; the panels it wires to the weapon start after it.
            GameObject go = new GameObject("GameLevel");
            go.SetActive(false);
            GameLevel level = go.AddComponent<GameLevel>();
            level.headInfoPrefab = Make<MonoHeadInfo>(prefabs).gameObject;
            level.dragAreaPanel = Make<MonoDragAreaPanel>();
            level.weaponCoolDownPanel = Make<MonoWeaponCoolDownPanel>();
            Object.DestroyImmediate(level.weaponCoolDownPanel.dragAreaPanel.gameObject); // the level wires its own
            level.selectAmmoPanel = Make<MonoSelectAmmoPanel>();
            Object.DestroyImmediate(level.selectAmmoPanel.currWeapon.gameObject); // the level hands it the loaded weapon
            level.selectAmmoPanel.ammoPrefab = Make<MonoAmmoItem>(prefabs).gameObject;
            level.line = Make<MonoLine>();
            level.aimProjector = Make<MonoAimProjector>();
            Fill(level);
            go.SetActive(true);
        }

        protected static void RunUntil(Func<bool> done, int maxFrames = 900)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
            Assert.True(done(), "not reached within " + maxFrames + " frames");
        }

        /// <summary>A finger pressed on the weapon and dragged down by pull (0..1 of the span), sideways so as to
        /// turn it by yaw degrees (towards +x when positive).</summary>
        protected static void Pull(float pull, float yaw = 0)
        {
            MonoWeapon w = GameLevel.currWeapon;
            Vector2 from = w.oldScreenPoint;
            float dy = pull * w.maxPullDisY;
            Vector2 to = from + new Vector2(-(float)Math.Tan(yaw * Mathf.Deg2Rad) * Math.Max(dy, 1), -dy);
            Touch(TouchPhase.Began, from);
            Touch(TouchPhase.Moved, to);
        }

        protected static void Release()
        {
            Touch(TouchPhase.Ended, Input.touches[0].position);
            Input.SetTouches();
        }

        static void Touch(TouchPhase phase, Vector2 at)
        {
            Input.SetTouches(new Touch { fingerId = 1, position = at, phase = phase });
            Engine.Step();
        }
    }
}
