/*
 * Defines HallTest, the base for the hall tests, and the login and hall-start tests built on it.
 * HallTest's constructor hooks the engine's scene builder, so every load is recorded in loaded and
 * a GameHall load builds the hall. Building the hall makes each panel, gives it its item templates
 * and registers it by type for Find and Shown, with GameHall made last. Tests load a saved player,
 * may set flags on SelfModel or GameHall, call EnterHall, then click handlers by name and check
 * panels, labels and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hall scene as the tests build it: every panel the hall holds, item prefabs from the kit's
    /// Template (so their clones are live), GameHall last so its Start finds the panels started.
    /// Every level load is recorded; loading GameHall builds the hall.
    /// </summary>
    public abstract class HallTest : GameTest
    {
        /// <summary>
        /// GetInstance runs on each read, so this follows whatever instance the model holds at the
        /// time.
        /// </summary>
        protected static SelfModel self => SelfModel.GetInstance();

        /// <summary>
        /// Every scene name handed to the scene builder, in order; tests compare the whole list or
        /// check its last entry.
        /// </summary>
        protected readonly List<string> loaded = new List<string>();

        protected HallTest()
        {
            // xUnit makes a new instance for each test, so each test gets its own load record and
            // hall registry.
            Engine.SceneBuilder = name =>
            {
                loaded.Add(name);
                if (name == "GameHall") BuildHall();
            };
        }

        /// <summary>
        /// Holds one panel per type; adding a second panel of a type replaces the first.
        /// </summary>
        readonly Dictionary<System.Type, Component> hall = new Dictionary<System.Type, Component>();

        T Add<T>(T panel) where T : Component
        {
            hall[typeof(T)] = panel;
            return panel;
        }

        /// <summary>
        /// An unregistered type makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        protected T Find<T>() where T : Component => (T)hall[typeof(T)];

        protected bool Shown<T>() where T : Component => Find<T>().gameObject.activeSelf;

        /// <summary>
        /// A bare sprite object used as a placeholder child.
        /// </summary>
        static GameObject Blank(Transform parent) => Make<UISprite>(parent).gameObject;

        void BuildHall()
        {
            // Each hall build adds its own main camera.
            new GameObject("Main Camera").AddComponent<Camera>();
            Add(Make<MonoTopPanel>());
            Add(Make<MonoBottomPanel>());
            var chapters = Add(Make<MonoChapterPanel>());
            // Two chapter items: chapter 0 opens and chapter 1 stays locked in the tests.
            for (int i = 0; i < 2; i++) chapters.listChapterItem.Add(Make<MonoChapterItem>(chapters.transform));
            GameObject levelItem = Template<MonoLevelItem>();
            // The star slots go on the template itself, so every cloned level item carries three.
            for (int i = 0; i < 3; i++) levelItem.GetComponent<MonoLevelItem>().listStarY.Add(Blank(levelItem.transform));
            Add(Make<MonoLevelPanel>()).itemPrefab = levelItem;
            Add(Make<MonoAutoWeaponPanel>()).autoWeaponPrefab = Template<MonoAutoWeaponItem>();
            Add(Make<MonoAutoWeaponBuyPanel>());
            var ammo = Add(Make<MonoWeaponAmmoPanel>());
            ammo.weaponItemPrefab = Template<MonoWeaponItem>();
            ammo.ammoItemPrefab = Template<MonoWeaponAmmoItem>();
            // The ammo buy panel reports to the ammo panel's object.
            Add(Make<MonoWeaponAmmoBuyPanel>()).eventReceiver = ammo.gameObject;
            Add(Make<MonoShopPanel>()).itemPrefab = Template<MonoShopGoodsItem>();
            Add(Make<MonoShopGoodsBuyPanel>());
            var nine = Add(Make<MonoNineGridBoxPanel>());
            for (int i = 0; i < 9; i++) // three rows of three boxes, 100 apart
            {
                Transform box = Blank(nine.transform).transform;
                // i % 3 is the column and i / 3 the row: box 5 sits at (200, 100, 0).
                box.localPosition = new Vector3(100 * (i % 3), 100 * (i / 3), 0);
                nine.listTrans.Add(box);
                nine.listSprite.Add(Make<UISprite>(box));
                nine.listSpriteFg.Add(Make<UISprite>(box));
                nine.listLbl.Add(Make<UILabel>(box));
            }
            Add(Make<MonoFruitionPanel>()).itemPrefab = Template<MonoFruitionItem>();
            Add(Make<MonoActivityPanel>()).smallGamePrefab = Template<MonoSmallGameItem>();
            Add(Make<MonoConfigSetPanel>());
            Add(Make<MonoRemindPanel>());
            Add(Make<MonoTipsPanel>());
            Add(Make<MonoGuideRewardPanel>());
            var welcome = Add(Make<MonoWelcomPanel>()).gameObject;
            var slide = welcome.AddComponent<TweenTransform>(); // slides it in and out, calling OnTweenOver at each end
            slide.eventReceiver = welcome;
            slide.callWhenFinished = "OnTweenOver";
            // The tween is off until the panel starts a slide.
            slide.enabled = false;
            Add(Make<GameHall>());
        }

        /// <summary>Loads the hall as a scene does and runs its Starts.</summary>
        protected static void EnterHall()
        {
            // LoadLevel goes through the scene builder, so "GameHall" lands in loaded before the
            // hall is built; the two frames that follow start it.
            Application.LoadLevel("GameHall");
            Engine.Run(2);
        }

        /// <summary>
        /// Children in grid order; a child without a T gives null in its place.
        /// </summary>
        protected static List<T> Items<T>(Transform grid) where T : Component =>
            Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<T>()).ToList();
    }

    public class LoginHallTests : HallTest
    {
        /// <summary>
        /// Each call makes a new login with its waiting screen hidden, started by one step.
        /// </summary>
        MonoLogin BuildLogin()
        {
            MonoLogin login = Make<MonoLogin>();
            login.uiWaiting = Make<MonoWaitingLogin>(login.transform).gameObject;
            login.uiWaiting.SetActive(false);
            Engine.Step();
            return login;
        }

        [Fact]
        public void LoginRollsANameAndGoesToTheHallThroughTheWaitingScreenOnlyOnTheFirstLogin()
        {
            // Every name in the name config, to check the rolled names against.
            var names = CfgName.GetInstance().GetAll().Select(d => d.stringOf("name")).ToList();
            MonoLogin login = BuildLogin();
            Assert.Contains(login.lblUserName.text, names);
            var rolled = new HashSet<string>();
            // A hundred rolls are expected to reach every name, the last one included.
            for (int i = 0; i < 100; i++)
            {
                Click(login, "SelectNameBtnOnClick");
                rolled.Add(login.lblUserName.text);
            }
            Assert.Equal(names.ToHashSet(), rolled); // the last name too
            Assert.Equal("icon_shaizhi_02", login.selectBg.spriteName);

            string name = login.lblUserName.text;
            Click(login, "BtnLoginOnClick");
            Assert.Equal(name, self.userName);
            Assert.Equal(name, PlayerPrefs.GetString("username"));
            Assert.True(login.uiWaiting.activeSelf);
            // Nothing loads on the click itself; the hall load comes from the waiting screen's
            // Start.
            Assert.Empty(loaded);
            Engine.Step(); // MonoWaitingLogin.Start
            Assert.Equal(new[] { "GameHall" }, loaded);

            login = BuildLogin(); // the next login shows the remembered name and goes straight on
            Assert.Equal(name, login.lblUserName.text);
            Click(login, "BtnLoginOnClick");
            Assert.False(login.uiWaiting.activeSelf);
            Engine.Step();
            Assert.Equal(new[] { "GameHall", "GameHall" }, loaded);
        }

        [Fact]
        public void ClearingSavedDataForgetsThePlayerSoTheWaitingScreenShowsAgain()
        {
            // A first login saves the name.
            Click(BuildLogin(), "BtnLoginOnClick");
            Engine.Step();
            MonoLogin login = BuildLogin();
            // Clearing removes the saved name, so the next login counts as a first login again.
            Click(login, "BtnClearHandler");
            Assert.False(PlayerPrefs.HasKey("username"));
            Click(login, "BtnLoginOnClick");
            Assert.True(login.uiWaiting.activeSelf);
        }

        [Fact]
        public void HallStartOpensTheFlaggedPanelAndTheRewardOfTheLastClearedLevelEquipsItsWeapon()
        {
            self.InitFromMemory("tester");
            // hasDoneScene 1 marks level 1 as the last cleared; its reward is turret 30101.
            self.hasDoneScene = 1;
            GameHall.needOpenLevelPanel = true;
            EnterHall();
            // Hall start uses up the flag.
            Assert.False(GameHall.needOpenLevelPanel);
            Assert.True(Shown<MonoLevelPanel>());
            Assert.False(Shown<MonoChapterPanel>());

            var reward = Find<MonoGuideRewardPanel>();
            Assert.True(reward.gameObject.activeSelf);
            Assert.Equal("获得自动武器：箭塔", reward.lblNotice.text);
            Click(reward, "BtnClickHandle");
            // Accepting equips the turret in slot 1, saved as "1:30101" under testerequipedWeapon.
            Assert.Equal("1:30101", PlayerPrefs.GetString("testerequipedWeapon"));
            Assert.True(Shown<MonoAutoWeaponPanel>());
            Assert.False(Shown<MonoLevelPanel>());
        }

        [Fact]
        public void AnAmmoRewardOpensTheAmmoPanelAndIsOfferedOnlyOnce()
        {
            self.InitFromMemory("tester");
            self.hasDoneScene = 2;
            self.SaveToMemory(); // as the won level saved it
            EnterHall();
            Assert.True(Shown<MonoChapterPanel>()); // no flag: the chapters stay
            Assert.Equal("获得冰弹x5", Find<MonoGuideRewardPanel>().lblNotice.text);
            Click(Find<MonoGuideRewardPanel>(), "BtnClickHandle");
            Assert.True(Shown<MonoWeaponAmmoPanel>());
            // Five ice rounds (20002) are saved as "20002:5".
            Assert.Equal("20002:5", PlayerPrefs.GetString("testerammo"));

            self.InitFromMemory("tester"); // a restart
            EnterHall();
            // Once accepted, the reward does not show again after a reload.
            Assert.False(Shown<MonoGuideRewardPanel>());
        }

        [Fact]
        public void AnOpenChapterListsItsLevelsAndALevelSpendsForceAndLoads()
        {
            self.InitFromMemory("tester");
            // Level 1 passed with 2 stars: level 2 opens and level 3 stays locked.
            self.RecordPassedLevel(1, 2);
            EnterHall();
            Click(Find<MonoChapterPanel>().listChapterItem[0], "OnClick");
            Assert.False(Shown<MonoChapterPanel>());
            Assert.True(Shown<MonoLevelPanel>());
            Assert.Equal("第一章", Find<MonoLevelPanel>().lblTitle.text);

            var levels = Items<MonoLevelItem>(Find<MonoLevelPanel>().transGrid);
            Assert.Equal(new[] { "1", "2", "3" }, levels.Select(l => l.lblId.text));
            // Two of level 1's three star slots are lit.
            Assert.Equal(new[] { true, true, false }, levels[0].listStarY.Select(s => s.activeSelf));
            Assert.Equal(new[] { false, false, true }, levels.Select(l => l.goLocked.activeSelf));
            Assert.Equal(new[] { false, true, false }, levels.Select(l => l.goGlory.activeSelf));

            // Entering costs 5 force, 100 to 95, saved at once, and sets the scene config before
            // loading.
            Click(levels[1], "ItemClickHandler");
            Assert.Equal(95, PlayerPrefs.GetInt("testerforce"));
            Assert.Equal("95/100", Find<MonoTopPanel>().forceLbl.text);
            Assert.Equal(2, GameLevel.currSceneCfg.intOf("id"));
            Engine.Step();
            // The loading scene comes on the next step.
            Assert.Equal(new[] { "GameHall", "LevelLoading" }, loaded);
        }

        [Fact]
        public void LockedChaptersAndLevelsIgnoreClicksAndTooLittleForceOpensTheRemindPanel()
        {
            self.InitFromMemory("tester");
            EnterHall();
            var chapters = Find<MonoChapterPanel>().listChapterItem;
            Assert.True(chapters[1].goLocked.activeSelf);
            // A locked chapter ignores the click, and the chapter list stays.
            Click(chapters[1], "OnClick");
            Assert.True(Shown<MonoChapterPanel>());

            Click(chapters[0], "OnClick");
            var levels = Items<MonoLevelItem>(Find<MonoLevelPanel>().transGrid);
            // Level 3 is locked when nothing has been passed, so the click does nothing, not even
            // a reminder.
            Click(levels[2], "ItemClickHandler");
            Assert.False(Shown<MonoRemindPanel>());
            // With 4 force, fewer than the 5 an entry costs, the click opens the remind panel and
            // spends nothing.
            self.force = 4;
            Click(levels[0], "ItemClickHandler");
            Assert.Equal("您的体力不够了", Find<MonoRemindPanel>().lblTitle.text);
            Assert.True(Shown<MonoRemindPanel>());
            Assert.Equal(4, self.force);
            Engine.Step();
            // No level load follows.
            Assert.Equal(new[] { "GameHall" }, loaded);
        }

        [Fact]
        public void TheTopBarShowsThePlayerAndTheBottomTabsOpenOnePanelEach()
        {
            self.InitFromMemory("tester");
            self.RecordPassedLevel(1, 3);
            // Force 50 of 100 fills the bar to 0.5; the star label reads 3 of 28.
            self.force = 50;
            EnterHall();
            var top = Find<MonoTopPanel>();
            Assert.Equal(new[] { "tester", "1000", "100", "3/28", "50/100" },
                new[] { top.playerNameLbl.text, top.goldLbl.text, top.gemLbl.text, top.starLbl.text, top.forceLbl.text });
            Assert.Equal(0.5f, top.forceBar.sliderValue);

            Click(top, "CfgBtnOnClick");
            Assert.True(Shown<MonoConfigSetPanel>());
            Click(top, "ShopBtnOnClick");
            Assert.True(Shown<MonoShopPanel>());
            Assert.False(Shown<MonoChapterPanel>() || Shown<MonoConfigSetPanel>());

            var bottom = Find<MonoBottomPanel>();
            var tabs = new (string handler, System.Func<bool> shown, GameObject bg)[]
            {
                ("AutoWeaponBtnClick", Shown<MonoAutoWeaponPanel>, bottom.curAutoWeaponBg),
                ("WeaponAmmoBtnClick", Shown<MonoWeaponAmmoPanel>, bottom.curWeaponAmmoBg),
                ("ActivityBtnClick", Shown<MonoActivityPanel>, bottom.curActivityBg),
                ("FruitionBtnClick", Shown<MonoFruitionPanel>, bottom.curFruitionBg),
            };
            // The order covers all 12 ordered pairs of the four tabs.
            foreach (int i in new[] { 0, 1, 0, 2, 0, 3, 1, 2, 1, 3, 2, 3, 0 }) // each tab after each other
            {
                var tab = tabs[i];
                Click(bottom, tab.handler);
                // Tuple == compares each element, so only the clicked entry matches; exactly its
                // panel and highlight are on and the rest are off.
                Assert.Equal(tabs.Select(t => t == tab), tabs.Select(t => t.shown()));
                Assert.Equal(tabs.Select(t => t == tab), tabs.Select(t => t.bg.activeSelf));
                Assert.False(Shown<MonoShopPanel>());
            }
        }
    }
}
