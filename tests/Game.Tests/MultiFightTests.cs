/*
 * Drives the two-player fight from the hall to the end panel. BuildScene supplies the loading
 * scene and a fight level with one set of weapon panels and one HP panel per player, plus an end
 * panel, and StartTwoPlayerFight reaches that level through the activity panel. The first test
 * lets player 1 kill one attacking enemy and leaves player 2 idle until his hp runs out, then
 * checks scores, HP labels and the return to the hall. The second test shoots each attacking enemy
 * with its own player's weapon until the end panel opens. Both tests read the level and end
 * fields, which are set only once the fight scene is built.
 */
using System.Collections.Generic;
using System.Linq;
using CS.Codes.Actor;
using CS.Codes.Bean.Weapon;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MultiFightTests : FightScene
    {
        /// <summary>
        /// Set only when the GameMultiLevel scene is built, and null before that.
        /// </summary>
        GameMultiLevel level;
        MonoMultiFightEndPanel end;

        /// <summary>
        /// Receives the name of each scene the game loads; a name other than these two builds
        /// nothing.
        /// </summary>
        protected override void BuildScene(string scene)
        {
            if (scene == "MultiLevelLoading") BuildLoading<MultiLevelLoading>();
            else if (scene == "GameMultiLevel")
            {
                level = Make<GameMultiLevel>();
                // Made with Template, so the copies the level instantiates come out active.
                level.headInfoPrefab = Template<MonoHeadInfo>();
                (level.dragAreaPanel1, level.weaponCoolDownPanel1, level.selectAmmoPanel1, level.line1, level.aimProjector1) = WeaponPanels();
                (level.dragAreaPanel2, level.weaponCoolDownPanel2, level.selectAmmoPanel2, level.line2, level.aimProjector2) = WeaponPanels();
                level.multiHpPanel1 = Make<MonoMultiHpPanel>();
                level.multiHpPanel2 = Make<MonoMultiHpPanel>();
                // Not kept in a field, because no assertion reads it.
                Make<MonoBloodPanel>();
                // Kept because both tests poll its active state to tell that the match has ended.
                end = Make<MonoMultiFightEndPanel>();
            }
        }

        /// <summary>The hall's small-games panel starts game 1, which loads and opens the fight.</summary>
        void StartTwoPlayerFight()
        {
            MonoActivityPanel activity = Make<MonoActivityPanel>();
            activity.smallGamePrefab = Template<MonoSmallGameItem>();
            MonoNineGridBoxPanel grid = Make<MonoNineGridBoxPanel>();   // the activity panel opens it too
            // Nine entries in each list, one per box. Every listTrans entry is the grid's own
            // transform.
            for (int i = 0; i < 9; i++)
            {
                grid.listTrans.Add(grid.transform);
                grid.listSprite.Add(Make<UISprite>(grid.transform));
                grid.listSpriteFg.Add(Make<UISprite>(grid.transform));
                grid.listLbl.Add(Make<UILabel>(grid.transform));
            }
            Engine.Step();
            MonoActivityPanel.Open();
            // The first game is the one selected when the panel opens, so its rules title shows.
            Assert.Equal("双人对战游戏规则", activity.smallGameNameLbl.text);
            Click(activity, "StartBtnOnClick");
            Engine.Step();
            // After one step the loading scene is current. The fight level follows within the
            // bound of 30.
            Assert.Equal("MultiLevelLoading", Application.loadedLevelName);
            RunUntil(() => Application.loadedLevelName == "GameMultiLevel", 30);
        }

        /// <summary>
        /// An aimPlayerId of 1 gives player 1's weapon, and any other value gives player 2's.
        /// </summary>
        static MonoWeapon WeaponOf(MonoActor enemy) => enemy.aimPlayerId == 1 ? GameMultiLevel.currWeapon1 : GameMultiLevel.currWeapon2;

        [Fact]
        public void TwoPlayerFightScoresEachPlayerAndEndsWhenOneFalls()
        {
            SelfModel.GetInstance().isMouseFight = true; // as a bonus round before leaves it
            StartTwoPlayerFight();
            MonoWeapon w1 = GameMultiLevel.currWeapon1, w2 = GameMultiLevel.currWeapon2;
            Assert.IsType<MonoTouShiChe>(w1);
            Assert.IsType<MonoTouShiChe>(w2);
            // The weapons sit mirrored at x = 6 and x = -6. Each first-row enemy appears at its
            // player's x and z = 14.
            Assert.Equal(new Vector3(6, 0, 0), w1.transform.position);
            Assert.Equal(new Vector3(-6, 0, 0), w2.transform.position);
            Assert.Equal(20008, w1.currAmmoCfg.intOf("id"));
            Assert.Equal(20008, w2.currAmmoCfg.intOf("id"));

            // The first row comes twice, one enemy in front of each player.
            var enemies = Enemies;
            RunUntil(() => enemies.Count == 2, 5);
            // Single throws if both enemies aim at the same player, so this also checks that there
            // is one enemy per player.
            MonoActor e1 = enemies.Single(e => e.aimPlayerId == 1), e2 = enemies.Single(e => e.aimPlayerId == 2);
            Assert.Equal(new Vector3(6, 0, 14), e1.transform.position);
            Assert.Equal(new Vector3(-6, 0, 14), e2.transform.position);
            Assert.Equal(1, w1.playerId);
            Assert.Equal(2, w2.playerId);

            // Player 1 kills his enemy once it attacks; the kill is his.
            RunUntil(() => e1.state == MonoActor.ActorState.attack, 150);
            Shoot(w1, e1.transform.position);
            RunUntil(() => e1.IsDead, 60);
            // belongPlayerId records which player made the kill.
            Assert.Equal(1, e1.belongPlayerId);
            // Scores are read only after the dead enemy has been removed from Enemies.
            RunUntil(() => !enemies.Contains(e1), 60);
            MultiFightLevelModel model = MultiFightLevelModel.GetInstance();
            // Player 1's score equals e1.score exactly, so this single kill is all that has
            // counted.
            Assert.Equal(e1.score, model.killMonsterScore1);
            Assert.Equal(0, model.killMonsterScore2);

            // Player 2 does not fight: his enemies wear his hp down, which ends the match.
            RunUntil(() => end.gameObject.activeSelf, 30 * 30);
            Assert.Equal(0, model.hp2);
            Assert.True(model.hp1 > 0);
            Assert.Equal("0%", level.multiHpPanel2.lbl.text);
            // The label is hp out of 20 as a whole percent. For example, hp1 = 13 gives 100 * 13 /
            // 20 = 65, which shows "65%".
            Assert.Equal(100 * model.hp1 / 20 + "%", level.multiHpPanel1.lbl.text);
            Assert.Equal(e1.score.ToString(), end.lblSocre1.text);
            Assert.Equal("0", end.lblSocre2.text);
            Assert.True(SelfModel.GetInstance().isGameOver);

            Click(end, "BtnBackChapter");
            Engine.Step();
            Assert.Equal("GameHall", Application.loadedLevelName);
            // A destroyed Unity object compares equal to null, so this checks that the map and
            // both weapons were destroyed on leaving.
            Assert.True(GameMultiLevel.goMap == null && w1 == null && w2 == null);
        }

        [Fact]
        public void TwoPlayerFightEndsWhenEveryEnemyIsGone()
        {
            StartTwoPlayerFight();
            var enemies = Enemies;
            Engine.Step();
            // Each player shoots the enemies that attack him, with no more than one shell in the air for each.
            var shotAt = new Dictionary<MonoActor, float>();
            // Stops after 600 steps or as soon as the end panel shows.
            for (int i = 0; i < 30 * 20 && !end.gameObject.activeSelf; i++)
            {
                Engine.Step();
                // Picks the first living, attacking enemy whose player's weapon is not cooling and
                // that has not been shot at in the last 1.5 s. An enemy never shot at defaults to
                // -9, so it passes at any Time.time of 0 or more.
                MonoActor ready = enemies.FirstOrDefault(e => !e.IsDead && e.state == MonoActor.ActorState.attack
                    && !WeaponOf(e).weaponCoolDownPanel.isCooling && Time.time - shotAt.GetValueOrDefault(e, -9f) > 1.5f);
                if (ready == null) continue;
                // The time is recorded before the shot, so the same enemy is skipped while this
                // shell is in flight.
                shotAt[ready] = Time.time;
                Shoot(WeaponOf(ready), ready.transform.position);
            }
            Assert.True(end.gameObject.activeSelf);
            Assert.True(GameMultiLevel.isAllMonsterCreate);
            Assert.Empty(enemies);
            MultiFightLevelModel model = MultiFightLevelModel.GetInstance();
            Assert.True(model.hp1 > 0 && model.hp2 > 0);
            // Three rows, each once per player: soldiers score 10 and the shield 20.
            Assert.Equal(40, model.killMonsterScore1);
            // Equal totals also show that each player was credited only with the enemies aimed at
            // him.
            Assert.Equal(40, model.killMonsterScore2);
            Assert.Equal("40", end.lblSocre1.text);
        }
    }
}
