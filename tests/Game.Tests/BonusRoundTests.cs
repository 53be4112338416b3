using System;
using System.Linq;
using CS.Codes.Actor;
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the fight scenes share: scene templates and a player's shot.</summary>
    public abstract class ModeFightTest : GameTest
    {
        // GameStart makes the camera manager that the shells shake.
        protected ModeFightTest() => CameraManager.GetInstance();

        /// <summary>An inactive object holding T, as a scene keeps a prefab to clone.</summary>
        protected static GameObject Template<T>() where T : Component
        {
            GameObject go = Make<T>().gameObject;
            go.SetActive(false);
            return go;
        }

        /// <summary>Fills a weapon's panels that the fight scene wires to it.</summary>
        protected static void FillWeaponPanels(MonoWeapon w, MonoDragAreaPanel drag, MonoWeaponCoolDownPanel cool, MonoSelectAmmoPanel select)
        {
            select.currWeapon = w;
            cool.dragAreaPanel = drag;
            Fill(drag);
            Fill(cool);
            Fill(select);
            select.ammoPrefab = Template<MonoAmmoItem>();
        }

        /// <summary>
        /// A player's shot: the finger presses on the weapon and drags (turned toward the target)
        /// until the weapon's landing marker reaches the target's distance, then lets go.
        /// </summary>
        protected static void Shoot(MonoWeapon w, Vector3 target)
        {
            for (int i = 0; i < 60 && w.weaponCoolDownPanel.isCooling; i++) Engine.Step();
            Vector2 start = w.oldScreenPoint;
            Vector3 from = w.touchPoint;
            float aim = (target.x - from.x) / (target.z - from.z);
            float want = Flat(target - from), lo = 0, hi = w.maxPullDisY;
            Vector2 finger = start;
            Finger(start, TouchPhase.Began);
            for (int i = 0; i < 14; i++)
            {
                float dy = (lo + hi) / 2;
                finger = start - new Vector2(dy * aim, dy);
                Finger(finger, TouchPhase.Moved);
                if (Flat(w.aimProjector.transform.position - from) < want) lo = dy; else hi = dy;
            }
            Finger(finger, TouchPhase.Ended);
            Input.SetTouches();
        }

        static void Finger(Vector2 at, TouchPhase phase)
        {
            Input.SetTouches(new Touch { fingerId = 1, position = at, phase = phase });
            Engine.Step();
        }

        static float Flat(Vector3 v) => new Vector2(v.x, v.z).magnitude;

        protected static void StepUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
            Assert.True(done());
        }
    }

    public class BonusRoundTests : ModeFightTest
    {
        GameMouseFightLevel level;
        MonoMouseResultPanel result;

        void BuildScene(string scene)
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            if (scene == "MouseFightLevelLoading")
            {
                Make<MonoLoadingPanel>();
                Make<MouseFightLevelLoading>();
            }
            else if (scene == "GameMouseFightLevel")
            {
                level = Make<GameMouseFightLevel>();
                level.headInfoPrefab = Template<MonoHeadInfo>();
                FillWeaponPanels(GameMouseFightLevel.currWeapon, level.dragAreaPanel, level.weaponCoolDownPanel, level.selectAmmoPanel);
                Make<MonoBloodPanel>();
                Make<MonoSoulCoinCollectPanel>();
                Make<MonoTipsPanel>();
                Make<MonoCountDownPanel>();
                result = Make<MonoMouseResultPanel>();
            }
        }

        /// <summary>From the won level's bonus panel to the bonus round and on to the loaded fight scene.</summary>
        void StartBonusRound()
        {
            GameLevel.currSceneCfg = CfgScenes.GetInstance().GetById(1);
            SelfModel.GetInstance().gold = 500;
            SelfModel.GetInstance().force = 10;
            MonoMouseExplainPanel explain = Make<MonoMouseExplainPanel>();
            Engine.Step();
            MonoMouseExplainPanel.Open();
            Assert.Equal("开始关卡金币消耗：100", explain.costLbl.text);
            Engine.SceneBuilder = BuildScene;
            Click(explain, "StartBtnOnClick");
            Engine.Step();
            Assert.Equal("MouseFightLevelLoading", Application.loadedLevelName);
            StepUntil(() => Application.loadedLevelName == "GameMouseFightLevel", 30);
        }

        [Fact]
        public void BonusRoundRunsFromTheExplainPanelToTheHall()
        {
            StartBonusRound();
            Assert.Equal(400, SelfModel.GetInstance().gold);
            Assert.Equal(15, SelfModel.GetInstance().force);
            Assert.Equal(20f, MouseFightLevelModel.GetInstance().GetMouseTime());
            Assert.IsType<MonoTouShiChe>(GameMouseFightLevel.currWeapon);
            Assert.Equal(20008, GameMouseFightLevel.currWeapon.currAmmoCfg.intOf("id"));
            Engine.Step();   // the fight scene starts

            var enemies = GameManager.GetInstance().listEnemy;
            var stands = CfgMousePos.GetInstance().GetAll().Select(r => r.vector3Of("pos")).ToList();
            StepUntil(() => enemies.Count == 1, 40);
            Assert.True(GameMouseFightLevel.goMap.activeSelf);
            MonoActor first = enemies[0];
            Assert.Equal(stands[first.standPos], first.transform.position);
            Assert.Equal(8, GameMouseFightLevel.standList.Count);
            Assert.DoesNotContain(first.standPos, GameMouseFightLevel.standList);

            // The player's shot kills it; its drops pay gold (15 in chapter 1) or crystals (2).
            Shoot(GameMouseFightLevel.currWeapon, first.transform.position);
            StepUntil(() => first.IsDead, 90);
            MouseFightLevelModel model = MouseFightLevelModel.GetInstance();
            Assert.True(model.totalMoney + model.totalTreasure > 0);
            Assert.Equal(0, model.totalMoney % 15);
            Assert.Equal(0, model.totalTreasure % 2);
            Assert.Equal(400 + model.totalMoney, SelfModel.GetInstance().gold);
            Assert.Equal(model.totalTreasure, SelfModel.GetInstance().treasure);

            // An enemy left alone goes after its 4 s and gives its stand back.
            MonoActor next = enemies.First(e => !e.IsDead);
            StepUntil(() => !enemies.Contains(next), 4 * 30 + 5);
            Assert.True(Time.time - next.createTime > 4f);
            Assert.Contains(next.standPos, GameMouseFightLevel.standList);

            // Time up: the result panel counts up to the totals; its button goes back to the hall.
            StepUntil(() => result.gameObject.activeSelf, 20 * 30);
            Assert.True(SelfModel.GetInstance().isGameOver);
            Engine.Run(60);
            Assert.Equal("奖励金币：" + model.totalMoney, result.moneyLbl.text);
            Assert.Equal("奖励水晶：" + model.totalTreasure, result.treasureLbl.text);
            Click(result, "RetrunBtnOnClick");
            Engine.Step();
            Assert.Equal("GameHall", Application.loadedLevelName);
            Assert.True(GameHall.needOpenLevelPanel);
            Assert.True(GameMouseFightLevel.goMap == null);
        }

        [Fact]
        public void ASecondBonusRoundCountsOnlyItsOwnRewards()
        {
            MouseFightLevelModel model = MouseFightLevelModel.GetInstance();
            model.totalMoney = 30;   // what an earlier bonus round paid
            model.totalTreasure = 4;
            StartBonusRound();
            Engine.Step();
            StepUntil(() => result.gameObject.activeSelf, 21 * 30);
            Engine.Run(5);
            Assert.Equal("奖励金币：0", result.moneyLbl.text);
            Assert.Equal("奖励水晶：0", result.treasureLbl.text);
        }

        [Fact]
        public void ExplainPanelReturnGoesBackToTheHallUnpaid()
        {
            GameLevel.currSceneCfg = CfgScenes.GetInstance().GetById(1);
            SelfModel.GetInstance().gold = 500;
            MonoMouseExplainPanel explain = Make<MonoMouseExplainPanel>();
            Engine.Step();
            MonoMouseExplainPanel.Open();
            Click(explain, "ReturnBtnOnClick");
            Engine.Step();
            Assert.Equal("GameHall", Application.loadedLevelName);
            Assert.True(GameHall.needOpenLevelPanel);
            Assert.Equal(500, SelfModel.GetInstance().gold);
            Assert.Equal(0, SelfModel.GetInstance().force);
        }
    }
}
