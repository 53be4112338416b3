/*
 * Drives the mouse-fight bonus round end to end on the fight-scene harness. BuildScene fills each
 * loaded scene, and for the fight scene keeps the level, countdown and result panels in fields the
 * tests read. StartBonusRound selects scene row 1, gives the player 500 gold and 10 force, opens
 * the explain panel, checks its cost label, clicks start and steps frames until the loading scene
 * has handed over to GameMouseFightLevel. The tests then check gold, force, enemy stands, kills,
 * drops, timeouts and the result panel, or that the explain panel's return path leaves gold and
 * force as they were.
 */
using System.Linq;
using CS.Codes.Actor;
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BonusRoundTests : FightScene
    {
        /// <summary>
        /// These three are set only when GameMouseFightLevel is built, so they stay null until
        /// StartBonusRound has reached that scene.
        /// </summary>
        GameMouseFightLevel level;
        MonoMouseResultPanel result;
        MonoCountDownPanel countdown;

        /// <summary>
        /// Called once per scene load by the harness, after it has added the camera; a scene name
        /// not matched here gets only that camera.
        /// </summary>
        protected override void BuildScene(string scene)
        {
            if (scene == "MouseFightLevelLoading") BuildLoading<MouseFightLevelLoading>();
            else if (scene == "GameMouseFightLevel")
            {
                level = Make<GameMouseFightLevel>();
                level.headInfoPrefab = Template<MonoHeadInfo>();
                (level.dragAreaPanel, level.weaponCoolDownPanel, level.selectAmmoPanel, level.line, level.aimProjector) = WeaponPanels();
                MakeEnemyPanels();
                Make<MonoTipsPanel>();
                countdown = Make<MonoCountDownPanel>();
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
            // One frame passes so the panel made just above has been stepped once before the
            // static Open is called.
            Engine.Step();
            MonoMouseExplainPanel.Open();
            // The 100 in this label is what the first test sees taken from the 500 gold: 500 - 100
            // = 400.
            Assert.Equal("开始关卡金币消耗：100", explain.costLbl.text);
            Click(explain, "StartBtnOnClick");
            Engine.Step();
            // One frame after the click only reaches the loading scene; RunUntil then allows up to
            // 30 frames for the fight scene, failing the test otherwise.
            Assert.Equal("MouseFightLevelLoading", Application.loadedLevelName);
            RunUntil(() => Application.loadedLevelName == "GameMouseFightLevel", 30);
        }

        [Fact]
        public void BonusRoundRunsFromTheExplainPanelToTheHall()
        {
            StartBonusRound();
            Assert.Equal(400, SelfModel.GetInstance().gold);
            // Starting the round raises force by 5, from 10 to 15.
            Assert.Equal(15, SelfModel.GetInstance().force);
            Assert.Equal(20f, MouseFightLevelModel.GetInstance().GetMouseTime());
            Assert.IsType<MonoTouShiChe>(GameMouseFightLevel.currWeapon);
            Assert.Equal(20008, GameMouseFightLevel.currWeapon.currAmmoCfg.intOf("id"));
            Engine.Step();   // the fight scene starts
            Assert.Equal("20", countdown.leftTimeLbl.text);

            var enemies = Enemies;
            // Stand positions in table order, so an enemy's standPos indexes this list.
            var stands = CfgMousePos.GetInstance().GetAll().Select(r => r.vector3Of("pos")).ToList();
            RunUntil(() => enemies.Count == 1, 40);
            Assert.True(GameMouseFightLevel.goMap.activeSelf);
            MonoActor first = enemies[0];
            Assert.Equal(stands[first.standPos], first.transform.position);
            // standList holds the free stands; the first enemy's stand has been taken out of it.
            Assert.Equal(8, GameMouseFightLevel.standList.Count);
            Assert.DoesNotContain(first.standPos, GameMouseFightLevel.standList);

            // The player's shot kills it; its drops pay gold (15 in chapter 1) or crystals (2).
            Shoot(GameMouseFightLevel.currWeapon, first.transform.position);
            RunUntil(() => first.IsDead, 90);
            MouseFightLevelModel model = MouseFightLevelModel.GetInstance();
            Assert.True(model.totalMoney + model.totalTreasure > 0);
            // Every drop pays a whole 15 gold or 2 crystals, so both totals must be multiples of
            // those.
            Assert.Equal(0, model.totalMoney % 15);
            Assert.Equal(0, model.totalTreasure % 2);
            // The round's gold is credited on top of the 400 left after the start cost.
            Assert.Equal(400 + model.totalMoney, SelfModel.GetInstance().gold);
            Assert.Equal(model.totalTreasure, SelfModel.GetInstance().treasure);

            // An enemy left alone goes after its 4 s and gives its stand back.
            MonoActor next = enemies.First(e => !e.IsDead);
            // 4 s at 30 frames a second plus 5 spare frames, the same rate as the 20 * 30 budget
            // for the 20 s round below.
            RunUntil(() => !enemies.Contains(next), 4 * 30 + 5);
            Assert.True(Time.time - next.createTime > 4f);
            Assert.Contains(next.standPos, GameMouseFightLevel.standList);

            // Time up: the result panel counts up to the totals; its button goes back to the hall.
            RunUntil(() => result.gameObject.activeSelf, 20 * 30);
            Assert.True(SelfModel.GetInstance().isGameOver);
            Assert.Equal("0", countdown.leftTimeLbl.text);
            // 60 frames let the result panel's count-up reach the final totals before the labels
            // are read.
            Engine.Run(60);
            Assert.Equal("奖励金币：" + model.totalMoney, result.moneyLbl.text);
            Assert.Equal("奖励水晶：" + model.totalTreasure, result.treasureLbl.text);
            Click(result, "RetrunBtnOnClick");
            Engine.Step();
            Assert.Equal("GameHall", Application.loadedLevelName);
            // Returning sets the hall to open its level panel and the fight map object is gone.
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
            model.SetMouseTime(30); // the round outlasts its schedule, whose last entry comes at 25 s
            Engine.Step();
            // Up to 31 s of frames, enough for the 30 s set just above.
            RunUntil(() => result.gameObject.activeSelf, 31 * 30);
            Engine.Run(5);
            // No shot is fired, so labels at 0 rather than 30 and 4 show that the earlier totals
            // are not carried into this round.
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
            // Without the start click no cost is charged and no force is added.
            Assert.Equal(500, SelfModel.GetInstance().gold);
            Assert.Equal(0, SelfModel.GetInstance().force);
        }
    }
}
