/*
 * Drives the level fight end to end through a built scene. BuildScene answers each level load by
 * building either the loading scene or the level's panels with GameLevel. Tests start from
 * StartLoading, which fills GameLevel's static scene, weapon and position before the loading scene
 * is built; PlayLevel then runs the engine until GameLevel.inst exists. From there the tests steer
 * the weapon with touches (Pull, then Release), click handlers by name and wait with RunUntil.
 * Fight state lives in singletons and in GameLevel's statics, so SelfModel fields such as
 * hasFightGuide are set before PlayLevel for the level to see them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CS.Codes.Actor;
using CS.Codes.Bean.Weapon;
using CS.Codes.Buff;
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
    /// <summary>Level loading, the level fight, and how a level is won, lost, paused and left.</summary>
    public class FightTests : FightScene
    {
        /// <summary>
        /// GetInstance runs on each read, so every use reaches the current singleton rather than a
        /// copy taken earlier.
        /// </summary>
        static SelfModel Self => SelfModel.GetInstance();
        /// <summary>
        /// The base's remaining hp in the fight model; a fresh fight starts it at 20, as the replay
        /// check in the lose test shows.
        /// </summary>
        static int Hp => FightLevelModel.GetInstance().hp;
        /// <summary>
        /// All holds on an empty list, so this is also true with no enemies; callers pair it with a
        /// count check such as Enemies.Count == 2.
        /// </summary>
        static bool AllAttack => Enemies.All(e => e.state == MonoActor.ActorState.attack);
        /// <summary>
        /// Set by a test before PlayLevel; BuildScene reads it on every GameLevel load, so a second
        /// fight gets the weapon guide panel again.
        /// </summary>
        bool weaponGuide;

        /// <summary>
        /// Called with the name of each scene the engine loads; this override builds nothing for
        /// other names, and the weapon guide is made after the level.
        /// </summary>
        protected override void BuildScene(string name)
        {
            if (name == "LevelLoading") BuildLoading<LevelLoading>();
            if (name == "GameLevel") BuildLevel();
            if (name == "GameLevel" && weaponGuide) Make<MonoGuideWeaponPanel>();
        }

        /// <summary>
        /// The win and lose panels get seven slots each, which bounds the star count the win test
        /// checks (1 to 7).
        /// </summary>
        static void BuildLevel()
        {
            // Panels reached through GetInstance start before the level, which calls them in its Start.
            Make<MonoFightInfoPanel>();
            MakeEnemyPanels();
            Make<MonoSuperAmmoPanel>();
            Make<MonoFightGuidePanel>();
            Make<MonoStoryPanel>();
            Make<MonoMouseExplainPanel>();
            Make<MonoLevelTopRightPanel>();
            Make<MonoPauseSelectPanel>();
            MonoDropPanel drop = Make<MonoDropPanel>();
            // The drop panel clones these templates for item and score drops, which the kill
            // test's gold and ice-round pickups rely on.
            drop.dropItemPrefab = Template<MonoDropItem>();
            drop.dropScorePrefab = Template<MonoScoreItem>();
            MonoWinResultPanel win = Make<MonoWinResultPanel>();
            // One object per possible star; the win test counts the active ones against the
            // awarded star.
            for (int i = 0; i < 7; i++) win.listStar.Add(new GameObject("star"));
            MonoLoseResultPanel lose = Make<MonoLoseResultPanel>();
            for (int i = 0; i < 7; i++) lose.listTrans.Add(new GameObject("entry").transform);

            GameLevel level = Make<GameLevel>();
            // The five weapon UI parts from WeaponPanels are handed to the level on the next line;
            // the tests later read them through GameLevel.currWeapon.
            level.headInfoPrefab = Template<MonoHeadInfo>();
            (level.dragAreaPanel, level.weaponCoolDownPanel, level.selectAmmoPanel, level.line, level.aimProjector) = WeaponPanels();
        }

        /// <summary>What MonoLevelItem.ItemClickHandler hands over, then the loading scene.</summary>
        static MonoBehaviour StartLoading(int sceneId)
        {
            GameLevel.currSceneCfg = CfgScenes.GetInstance().GetById(sceneId);
            // Weapon 10001 is fixed for every test; the loading test expects it to come out as a
            // MonoTouShiChe with touch point (0, 2, 0).
            GameLevel.currWeaponCfg = CfgWeapon.GetInstance().GetById(10001);
            // The weapon's spot comes from the scene config's weapon_pos entry of the chosen
            // scene.
            GameLevel.weaponPosition = GameLevel.currSceneCfg.vector3Of("weapon_pos");
            // Returned as MonoBehaviour; the loading test casts it to MonoLoadingPanel to read its
            // progress label.
            return BuildLoading<LevelLoading>();
        }

        /// <summary>Loads the level and runs until its scene has started.</summary>
        static void PlayLevel(int sceneId)
        {
            StartLoading(sceneId);
            // The lose test finds GameLevel.inst null again once the level is left, so waiting on
            // it marks a new fight's start and PlayLevel can be called again.
            RunUntil(() => GameLevel.inst != null);
        }

        /// <summary>The ammo ids on the in-fight ammo strip, in order.</summary>
        static int[] Strip()
        {
            var ids = new List<int>();
            // Grid child order is strip order; each child's MonoAmmoItem gives its id. With one
            // ice round held the strip reads 20001, 20002, 20008.
            foreach (Transform t in GameLevel.currWeapon.selectAmmoPanel.grid.transform) ids.Add(t.GetComponent<MonoAmmoItem>().id);
            return ids.ToArray();
        }

        /// <summary>A finger pressed on the weapon and dragged down by pull (0..1 of the span), sideways so as to
        /// turn it by yaw degrees (towards +x when positive).</summary>
        static void Pull(float pull, float yaw = 0)
        {
            MonoWeapon w = GameLevel.currWeapon;
            Vector2 from = w.oldScreenPoint;
            // The drag is a fraction of the weapon's maxPullDisY: pull 0.05 with a maxPullDisY of
            // 200 gives dy 10.
            float dy = pull * w.maxPullDisY;
            // The sideways offset is tan(yaw) times the drag, floored at 1 so a zero pull can
            // still turn. The minus sign puts the finger towards -x for positive yaw. Example: yaw
            // 45, dy 10 gives to = from + (-10, -10); Pull(0) with yaw 0 leaves to equal to from.
            Vector2 to = from + new Vector2(-(float)Math.Tan(yaw * Mathf.Deg2Rad) * Math.Max(dy, 1), -dy);
            // The press starts at the weapon's oldScreenPoint so it lands on the weapon; the Moved
            // touch stays held until Release.
            Touch(TouchPhase.Began, from);
            Touch(TouchPhase.Moved, to);
        }

        static void Release()
        {
            // Ends the touch where the held touch stands, then resets the touch list with
            // SetTouches() so the next Pull starts from a fresh Began.
            Touch(TouchPhase.Ended, Input.touches[0].position);
            Input.SetTouches();
        }

        [Fact]
        public void LevelLoading_BuildsMapWeaponAndEquippedAutoWeapon_ThenLoadsTheLevel()
        {
            // Turret 30101 in slot 1 is built by the loader; slot 2 is left empty.
            Self.autoWeapon1Id = 30101;
            var panel = (MonoLoadingPanel)StartLoading(1);
            // loaded records each scene handed to the builder; its first entry appears once
            // loading hands over to GameLevel.
            RunUntil(() => loaded.Count > 0);

            Assert.Equal(new[] { "GameLevel" }, loaded);
            Assert.Equal("100%", panel.lbl.text);
            // Built while loading, kept through the load, switched on by the level.
            Assert.Equal(SceneManager.MAP_LAYER, GameLevel.goMap.layer);
            Assert.IsType<MonoTouShiChe>(GameLevel.currWeapon);
            Assert.Equal(new Vector3(0, 2, 0), GameLevel.currWeapon.touchPoint);
            MonoAutoWeapon turret = GameLevel.goAutoWeapon1.GetComponent<MonoAutoWeapon>();
            Assert.Equal(30101, turret.cfg.intOf("id"));
            // The turret test relies on the two slots standing at x -4 and 4.
            Assert.Equal(new Vector3(-4, 0, 2), turret.transform.position);
            Assert.Null(GameLevel.goAutoWeapon2); // empty slot
            // Everything built while loading stays hidden until the level runs; a single
            // Engine.Step switches all three on.
            Assert.False(GameLevel.goMap.activeSelf || GameLevel.goWeapon.activeSelf || GameLevel.goAutoWeapon1.activeSelf);
            Engine.Step();
            Assert.True(GameLevel.goMap.activeSelf && GameLevel.goWeapon.activeSelf && GameLevel.goAutoWeapon1.activeSelf);
        }

        [Fact]
        public void LevelFight_BatchesComeByTime_DraggedShotKillsAndDrops_SuperSkillClearsTheNext()
        {
            // hasFightGuide 1 skips the fight guide, which otherwise holds the enemies back; 100
            // crystals pay for the super skill later.
            Self.hasFightGuide = 1;
            Self.treasure = 100;
            PlayLevel(1);
            MonoWeapon weapon = GameLevel.currWeapon;

            // Batch 1: two soldiers, at 0 s and 1 s; they walk to the hit points and beat the base.
            RunUntil(() => Enemies.Count == 1);
            RunUntil(() => Enemies.Count == 2);
            // The second soldier arrives at least a second after the batch began.
            Assert.True(Time.time - GameLevel.currBatcheTime >= 1);
            // Hp below 20 proves the attacking soldiers have hit the base.
            RunUntil(() => AllAttack && Hp < 20);
            Assert.All(Enemies, e => Assert.InRange(e.myTrans.position.z, 5.3f, 5.6f));
            // Integer division gives a whole percentage: hp 17 gives 1700 / 20 = 85, shown as
            // "85%".
            Assert.Equal(100 * Hp / 20 + "%", MonoFightInfoPanel.GetInstance().lbl.text);

            // Pulling aims (trajectory, landing marker between them); release fires and cools down.
            Pull(0.02f);
            Assert.True(weapon.aimProjector.gameObject.activeSelf);
            Assert.InRange(weapon.aimProjector.transform.position.z, 5f, 6f);
            Assert.True(weapon.line.GetComponent<LineRenderer>().positionCount > 10);
            Release();
            Assert.False(weapon.aimProjector.gameObject.activeSelf || weapon.dragAreaPanel.gameObject.activeSelf);
            Assert.True(weapon.weaponCoolDownPanel.isCooling);
            Pull(0.02f);
            Assert.False(weapon.aimProjector.gameObject.activeSelf); // no pull while cooling
            Release();

            // The blast kills both; their drops (5 gold, 2 ice rounds each) collect themselves. A second blast on a
            // dying one scores and drops nothing more.
            RunUntil(() => Enemies.All(e => e.IsDead));
            Enemies[0].Hurt(null, 5);
            Assert.Equal("X 1", MonoFightInfoPanel.GetInstance().monsterNumLbl.text);
            // The two soldiers' drops add up to 10 gold and 4 ice rounds; once held, the ice round
            // also shows on the strip.
            RunUntil(() => Self.gold == 10 && Self.GetAmmoNumById(20002) == 4);
            Assert.Contains(20002, Strip());

            // Batch 2 once they are gone; the super skill costs 20 crystals, nothing while cooling.
            RunUntil(() => Enemies.Count == 1 && Enemies[0].maxHp == 20);
            Assert.Equal(new Vector3(0, 0, 14), Enemies[0].myTrans.position);
            // The drag area is back on for the new batch.
            Assert.True(weapon.dragAreaPanel.gameObject.activeSelf);
            MonoSuperAmmoPanel super = MonoSuperAmmoPanel.GetInstance();
            Assert.Equal("20", super.treasuerLbl.text);
            // Two clicks in a row: the first pays 20 of the 100 crystals; the second comes while
            // the skill cools and is free, leaving 80.
            Click(super, "SuperAmmoBtnClick");
            Click(super, "SuperAmmoBtnClick");
            Assert.Equal(80, Self.treasure);
            RunUntil(() => Enemies.Count == 0);
            Assert.Equal(0, GameLevel.remainMonsterCount);
            Assert.Equal(1, Self.superAmmoNum); // the shield's drop, spent first next time
            // Wait for the cooldown bar to empty, then one more step before clicking again.
            RunUntil(() => super.superAmmoProgressBar.sliderValue <= 0);
            Engine.Step();
            // With a super round held, the click spends the round (1 to 0) and the crystals stay
            // at 80.
            Click(super, "SuperAmmoBtnClick");
            Assert.Equal(0, Self.superAmmoNum);
            Assert.Equal(80, Self.treasure);
        }

        [Fact]
        public void FightGuideOnFirstPlay_ThenTheStory_HoldTheEnemies_NoStoryOnceStarred()
        {
            // Without hasFightGuide, level 2 opens the fight guide, which saves itself in
            // PlayerPrefs under the user name plus "hasFightGuide".
            PlayLevel(2);
            MonoFightGuidePanel guide = MonoFightGuidePanel.GetInstance();
            Assert.True(guide.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt(Self.userName + "hasFightGuide"));
            // Sixty frames pass with no enemy while the guide is up.
            Engine.Run(60);
            Assert.Empty(Enemies);

            Click(guide, "GuideBtn1OnClick");
            Assert.True(guide.guideBtn2.activeSelf);
            Click(guide, "GuideBtn2OnClick");
            MonoStoryPanel story = MonoStoryPanel.GetInstance();
            Assert.False(guide.gameObject.activeSelf);
            Assert.True(story.gameObject.activeSelf && GameLevel.isInStory);
            Engine.Run(30);
            Assert.Equal("村长", story.lblName.text);
            // xUnit's StartsWith takes the expected start first, so this checks that the typed
            // text is the start of the full line.
            Assert.StartsWith(story.lblContent.text, "，敌人又来了！"); // typed so far
            Assert.Empty(Enemies);

            // Skipping closes the story and lets the enemies come.
            Click(story, "SkipBtnOnClick");
            RunUntil(() => Enemies.Count > 0);
            Assert.False(story.gameObject.activeSelf);

            // Once level 2 has a star, opening the story again does nothing.
            Self.RecordPassedLevel(2, 1);
            GameLevel.OpenStoryPanel();
            Assert.False(GameLevel.isInStory);
        }

        [Fact]
        public void AmmoBuff_SlowsTheEnemiesAndEnds_TheLastPaidRoundLeavesTheStrip()
        {
            Self.hasFightGuide = 1;
            // One ice round on hand puts 20002 on the strip between 20001 and 20008.
            Self.AddAmmoNumById(20002, 1);
            PlayLevel(1);
            Assert.Equal(new[] { 20001, 20002, 20008 }, Strip());
            RunUntil(() => Enemies.Count == 2 && AllAttack);
            foreach (MonoActor e in Enemies) e.hp = e.maxHp = 1000; // so the blast leaves them standing

            // Child 1 is the ice round, by the strip order just checked.
            Transform ice = GameLevel.currWeapon.selectAmmoPanel.grid.transform.GetChild(1);
            Click(ice.GetComponent<MonoAmmoItem>(), "OnClick");
            Assert.Equal(20002, GameLevel.currWeapon.currAmmoCfg.intOf("id"));
            // Pull(0) presses and releases with no drag at all, and that still fires the selected
            // round.
            Pull(0);
            Release();
            // That was the last paid round: the strip drops it and the weapon falls back to 20001.
            Assert.Equal(0, Self.GetAmmoNumById(20002));
            Assert.Equal(new[] { 20001, 20008 }, Strip());
            Assert.Equal(20001, GameLevel.currWeapon.currAmmoCfg.intOf("id"));

            MonoActor enemy = Enemies[0];
            // Wait for the ice blast's slow buff to land.
            RunUntil(() => enemy.GetBuff(BaseBuff.BuffType.jian_su) != null);
            Assert.True(enemy.hp < 1000);
            // Slowed to half speed, 3 to 1.5, with the slow tint.
            Assert.Equal(1.5f, enemy.speed);
            Assert.Equal(enemy.JIAN_SU_COLOR, enemy.mainColor);
            // When the buff runs out the list empties and both speed and colour return.
            RunUntil(() => enemy.listBuff.Count == 0);
            Assert.Equal(3f, enemy.speed);
            Assert.Equal(Color.white, enemy.mainColor);
        }

        [Fact]
        public void AnAgilityBuffSendsEachWalkingEnemyAwayItsOwnWay()
        {
            Self.hasFightGuide = 1;
            PlayLevel(1);
            // Only enemies still walking, state run, are given the buff.
            RunUntil(() => Enemies.Count == 2 && Enemies.All(e => e.state == MonoActor.ActorState.run));
            foreach (MonoActor e in Enemies)
            {
                Buff_ling_min buff = new Buff_ling_min();
                // Each enemy gets its own buff instance, initialised from buff config 10.
                buff.Init(CfgBuff.GetInstance().GetById(10));
                e.AddBuff(buff);
            }
            // One step lets each buff move its enemy's targetPoint more than 1000 units away.
            Engine.Step();
            Assert.All(Enemies, e => Assert.True(Vector3.Distance(e.targetPoint, e.myTrans.position) > 1000));
        }

        [Fact]
        public void AutoWeapon_ShootsAnEnemyInRange()
        {
            Self.hasFightGuide = 1;
            Self.autoWeapon1Id = 30101;
            // Both slots filled: 30101 in slot 1 and 30201 in slot 2.
            Self.autoWeapon2Id = 30201;
            PlayLevel(1);
            // A turret shoots once its attack clip is attack_time (half) through.
            MonoAutoWeapon first = GameLevel.goAutoWeapon1.GetComponent<MonoAutoWeapon>();
            RunUntil(() => first.lastFireTime > 0);
            // normalizedTime % 1 is how far the current loop of the clip has gone; at the first
            // shot it is past half.
            Assert.True(first.myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 > 0.5f);
            // The turrets stand at x -4 and 4, the enemies come between them: each faces its own target, its model's
            // front being its back.
            foreach (GameObject go in new[] { GameLevel.goAutoWeapon1, GameLevel.goAutoWeapon2 })
            {
                MonoAutoWeapon turret = go.GetComponent<MonoAutoWeapon>();
                RunUntil(() => turret.lastFireTime > 0);
                // The aim is flattened to the ground plane, so only the turn is compared.
                Vector3 aim = turret.targetPos - turret.transform.position;
                // The model's front is its back, so -forward must point at the target within one
                // degree.
                Assert.True(Vector3.Angle(-turret.transform.forward, new Vector3(aim.x, 0, aim.z)) < 1);
            }
            // At least one enemy takes turret damage, with no shot fired by hand.
            RunUntil(() => Enemies.Any(e => e.hp < e.maxHp));
        }

        [Fact]
        public void LowHpFlashesTheBloodFogWithOneHeartbeat_HealingStopsIt()
        {
            Self.hasFightGuide = 1;
            PlayLevel(1);
            MonoFightInfoPanel info = MonoFightInfoPanel.GetInstance();
            AudioManager audio = AudioManager.GetInstance();
            FightLevelModel.GetInstance().Hurt(17); // from 20 straight to 3, 15%
            // Hp 3 of 20 is 15%; the blood fog reaches alpha 0.8 within the limit of 30, with only
            // the fast heartbeat playing.
            RunUntil(() => info.bloodFog.alpha == 0.8f, 30);
            Assert.True(audio.IsPlay("heartbeatfast") && !audio.IsPlay("heartbeatslow"));
            // At 5 of 20, a quarter, the heartbeat switches to the slow one.
            info.SetHp(5, 20);
            Assert.True(audio.IsPlay("heartbeatslow") && !audio.IsPlay("heartbeatfast"));
            // Full hp stops both heartbeats.
            info.SetHp(20, 20);
            Assert.False(audio.IsPlay("heartbeatslow") || audio.IsPlay("heartbeatfast"));
        }

        [Fact]
        public void TheWeaponGuideShowsAgainInTheNextFight()
        {
            // Makes BuildScene add the weapon guide panel to every GameLevel load.
            weaponGuide = true;
            Self.hasFightGuide = 1;
            PlayLevel(1);
            // The guide shows one step after the level starts.
            Engine.Step();
            Assert.True(MonoGuideWeaponPanel.GetInstance().gameObject.activeSelf);
            Click(MonoLevelTopRightPanel.GetInstance(), "PauseClickHandler");
            // Pause, then Return, leaves for the hall; the next PlayLevel builds a fresh level,
            // and the guide shows there too.
            Click(MonoPauseSelectPanel.go.transform, "ReturnBtnClickHandle");
            Engine.Step();
            PlayLevel(1);
            Engine.Step();
            Assert.True(MonoGuideWeaponPanel.GetInstance().gameObject.activeSelf);
        }

        [Fact]
        public void APainFadeTintsItsObjectThenFadesOut()
        {
            PainFade fade = new GameObject("fade").AddComponent<PainFade>();
            fade.painFadeObj = new GameObject("tint");
            // Fade to red over 1; the tint's alpha is checked mid-fade, between 0.4 and 0.6.
            fade.FadeIn(Color.red, 1f);
            Engine.Run(15);
            Assert.InRange(fade.painFadeObj.GetComponent<GUITexture>().color.a, 0.4f, 0.6f);
        }

        [Fact]
        public void TheCameraManagerPlacesTheMainCameraAndShakesItToItsOwnLeft()
        {
            Transform cam = Camera.main.transform;
            CameraManager.GetInstance().SetInitLookPosition(new Vector3(0, 0, 10), 30, 20);
            // The expected spot is 20 units back from the look point, rotated by pitch 45 and yaw
            // 30, then lifted by 1: Euler(45, 30, 0) applied to (0, 0, -20), plus (0, 1, 10).
            Vector3 at = Quaternion.Euler(45, 30, 0) * new Vector3(0, 0, -20) + new Vector3(0, 1, 10);
            Assert.True(Vector3.Distance(at, cam.position) < 0.001f);
            CameraManager.GetInstance().Shake(1, 5, Vector3.left, 1);
            Engine.Step();
            // A shake along Vector3.left moves the camera towards its own -right, within a degree.
            Assert.True(Vector3.Angle(cam.position - at, -cam.right) < 1);
        }

        [Fact]
        public void AnActorsSpeechBubbleFollowsItAndGoesAfterItsDuration()
        {
            Self.hasFightGuide = 1;
            PlayLevel(1);
            // The talk panel is made after the level has started.
            MonoNpcTalk talk = Make<MonoNpcTalk>();
            RunUntil(() => Enemies.Count > 0);
            MonoActor enemy = Enemies[0];
            Vector3 point = Camera.main.WorldToScreenPoint(enemy.transform.position);
            MonoNpcTalk.NpcTalk("救命", enemy);
            Transform bubble = talk.transform.GetChild(0);
            // The bubble sits in centred UI space, the screen point minus half the screen: x 600
            // on a 1000-wide screen gives 100.
            Assert.Equal(point.x - Screen.width * 0.5f, bubble.localPosition.x, 3);
            Assert.Equal(point.y - Screen.height * 0.5f, bubble.localPosition.y, 3);
            UILabel label = bubble.GetComponentInChildren<UILabel>();
            Assert.Equal("救命", label.text);
            Assert.Equal(Vector3.one, label.transform.localScale);
            Vector3 back = bubble.GetComponentInChildren<UISprite>().transform.localScale;
            // The background is the label's size plus 54 on each axis.
            Assert.Equal(label.relativeSize.x + 54, back.x, 3);
            Assert.Equal(label.relativeSize.y + 54, back.y, 3);
            Assert.Same(enemy, bubble.GetComponent<MonoBubleupPanel_>().FollowObject);
            float said = Time.time;
            RunUntil(() => talk.transform.childCount == 0, 150);
            // The bubble goes between 4.5 and 4.6 after it was said.
            Assert.InRange(Time.time - said, 4.5f, 4.6f);
        }

        [Fact]
        public void Win_AmmoKillsTheLastEnemy_AwardAndStarsRecorded_PanelLeadsToLevelsOrBonusRound()
        {
            Self.hasFightGuide = 1;
            PlayLevel(1);
            RunUntil(() => Enemies.Count == 2 && AllAttack);
            // A zero pull kills both batch-1 soldiers at their hit points.
            Pull(0);
            Release();
            RunUntil(() => Enemies.Count == 1 && Enemies[0].maxHp == 20 && AllAttack);
            Pull(0.05f, -17); // at the shield on its hit point
            Release();
            RunUntil(() => Self.isGameOver);

            int star = FightLevelModel.GetInstance().star;
            // Stars run from 1 to 7, matching the seven slots built on the win panel.
            Assert.InRange(star, 1, 7);
            Assert.Equal(star, Self.GetLevelStar(1));
            Assert.Equal(1, Self.hasDoneScene);
            // The level award is 100, 110 or 120 gold.
            Assert.Contains(Self.lastLevelGold, new[] { 100, 110, 120 });
            Assert.Equal(10 + Self.lastLevelGold, Self.gold); // and the soldiers' drops
            var win = MonoWinResultPanel.go.GetComponent<MonoWinResultPanel>();
            Assert.True(win.gameObject.activeSelf);
            Assert.Equal(star, win.listStar.Count(s => s.activeSelf));
            Assert.Equal(Self.lastLevelGold.ToString(), win.lblGold.text);

            // Back asks for the hall with its level panel; the bonus-round button shows the
            // explain panel and hides the win panel. One step later the hall is the last scene
            // loaded.
            Click(win, "BtnBackHandler");
            Click(win, "BtnMouseFightHandler");
            Assert.True(MonoMouseExplainPanel.go.activeSelf);
            Assert.False(win.gameObject.activeSelf);
            Engine.Step();
            Assert.Equal("GameHall", loaded.Last());
            Assert.True(GameHall.needOpenLevelPanel);
        }

        [Fact]
        public void Lose_AllHpGone_PanelButtonsReplayOrGoToTheHallPanelTheyName()
        {
            Self.hasFightGuide = 1;
            PlayLevel(1);
            // No shot is fired, so the enemies wear the base down to 0 within 600.
            RunUntil(() => Hp == 0, 600);
            Assert.True(MonoLoseResultPanel.go.activeSelf && Self.isGameOver);
            // Every enemy cheers once the base falls.
            Assert.All(Enemies, e => Assert.Equal(MonoActor.ActorState.cheer, e.state));

            // Replay goes through the loading scene again, so three loads are recorded.
            Click(MonoLoseResultPanel.go.transform, "BtnReplayHandler");
            Engine.Step();
            RunUntil(() => GameLevel.inst != null);
            Assert.Equal(new[] { "GameLevel", "LevelLoading", "GameLevel" }, loaded);
            Assert.False(Self.isGameOver);
            // Game over and hp are reset for the new fight.
            Assert.Equal(20, Hp);

            foreach (var (button, flag) in new (string, Func<bool>)[] {
                ("BtnBackHandler", () => GameHall.needOpenLevelPanel),
                ("AutoWeaponBtnOnClick", () => GameHall.needOpenAutoWeaponPanel),
                ("WeaponAmmoBtnOnClick", () => GameHall.needOpenWeaponAmmoPanel) })
            {
                // After a hall button the level is gone, so each later button needs a fresh fight.
                if (GameLevel.inst == null) PlayLevel(1);
                Engine.Step();
                // Hurt(20) takes all 20 hp at once to end the fight.
                FightLevelModel.GetInstance().Hurt(20);
                Click(MonoLoseResultPanel.go.transform, button);
                Engine.Step();
                Assert.Equal("GameHall", loaded.Last());
                // The button name is the failure message, so a failing check names its button.
                Assert.True(flag(), button);
            }
        }

        [Fact]
        public void PauseStopsTheFight_ContinueResumes_ReturnGoesToTheLevelList()
        {
            Self.hasFightGuide = 1;
            PlayLevel(1);
            RunUntil(() => Enemies.Count > 0 && Enemies[0].state == MonoActor.ActorState.run);
            Transform enemy = Enemies[0].myTrans;
            MonoLevelTopRightPanel top = MonoLevelTopRightPanel.GetInstance();

            Click(top, "PauseClickHandler");
            // The position is taken after pausing; 30 frames later the enemy has not moved.
            Vector3 at = enemy.position;
            Engine.Run(30);
            Assert.Equal(at, enemy.position);
            Assert.True(MonoPauseSelectPanel.go.activeSelf);

            Click(MonoPauseSelectPanel.go.transform, "ContinueBtnClickHandle");
            Assert.False(MonoPauseSelectPanel.go.activeSelf);
            Assert.Equal("button_supend_nml", top.pauseSprite.spriteName);
            // Three frames after continuing, the enemy has moved again.
            Engine.Run(3);
            Assert.NotEqual(at, enemy.position);

            Click(top, "PauseClickHandler");
            Click(MonoPauseSelectPanel.go.transform, "ReturnBtnClickHandle");
            Engine.Step();
            // Leaving from the pause leaves the time scale at 1 for the hall.
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("GameHall", loaded.Last());
            Assert.True(GameHall.needOpenLevelPanel);
            Assert.True(GameLevel.goMap == null && GameLevel.goWeapon == null); // the level cleared up
        }
    }
}
