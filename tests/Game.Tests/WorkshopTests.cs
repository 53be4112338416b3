/*
 * Drives the workshop's auto-weapon and ammo tabs through the UI and checks the resulting player
 * state, on-screen labels and saved PlayerPrefs. Each test starts a player named "tester", so
 * every saved key begins with that name, as in "testergold". OpenTab enters the hall and opens a
 * panel. Later clicks act on that live panel. The asserts then read state from three places: the
 * player object `self`, the PlayerPrefs keys, and the labels on the panels.
 */
using System.Linq;
using CS.Codes.Config;
using CS.Codes.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WorkshopTests : HallTest
    {
        /// <summary>Enters the hall and opens the panel of the bottom tab whose button sends handler.</summary>
        T OpenTab<T>(string handler) where T : Component
        {
            EnterHall();
            Click(Find<MonoBottomPanel>(), handler);
            return Find<T>();
        }

        /// <summary>
        /// Gives the ids of the listed weapons in grid order, so the tests can assert both which
        /// weapons appear and in what order.
        /// </summary>
        int[] Listed(MonoAutoWeaponPanel panel) =>
            Items<MonoAutoWeaponItem>(panel.weaponTransGrid).Select(i => i.autoWeapCfg.intOf("id")).ToArray();

        [Fact]
        public void AnAutoWeaponLoadsUpgradesUnloadsAndALockedOneIsBoughtWithCrystals()
        {
            self.InitFromMemory("tester");
            self.AddEquipedWeaponBySeries(1, 30101);
            var panel = OpenTab<MonoAutoWeaponPanel>("AutoWeaponBtnClick");
            // Series 1 is equipped as 30101. The other listed weapon, 30201, is the one locked
            // item that is bought later in this test.
            Assert.Equal(new[] { 30101, 30201 }, Listed(panel));
            Click(panel, "LoadBtnClickHandle");
            Assert.Equal(30101, PlayerPrefs.GetInt("testerautoWeapon1Id"));
            Assert.True(panel.unloadBtn.isEnabled);

            Click(panel, "UpGradeBtnClickHandle");
            // Upgrading replaces the loaded id with the next level, 30101 to 30102, in both the
            // load slot and the equipped series entry.
            Assert.Equal((30102, 30102), (self.autoWeapon1Id, self.dictEquipedWeapon[1]));
            Assert.Equal(900, PlayerPrefs.GetInt("testergold"));
            Assert.Equal("900", Find<MonoTopPanel>().goldLbl.text);
            Assert.Equal("箭塔Lv.2", panel.weaponNameLabel.text);
            self.GetFruitionInfo(3, out int upgrades, out _);
            Assert.Equal(1, upgrades);

            Click(panel, "UnloadBtnClickHandle");
            Assert.Equal(0, PlayerPrefs.GetInt("testerautoWeapon1Id"));

            // Single also proves that exactly one locked item is listed.
            var locked = Items<MonoAutoWeaponItem>(panel.weaponTransGrid).Single(i => i.isLock);
            locked.gameObject.SendMessage("OnClick");
            Assert.True(panel.unlockPanel.activeSelf);
            Assert.Equal("0 / 10", panel.gemNumLabel.text);
            Click(panel, "UnlockBtnClickHandle");
            var buy = Find<MonoAutoWeaponBuyPanel>();
            // The player has no gems, so all 10 needed are paid in crystals. The 50 spent leaves
            // 50 of the 100 crystals that the next test shows a new player keeps.
            Assert.Equal("50", buy.lblCost.text); // 10 gems at 5 crystals
            Click(buy, "BtnClickHandle");
            Assert.Equal(50, PlayerPrefs.GetInt("testertreasure"));
            // The unlock equips the bought weapon as series 2 next to the upgraded series 1.
            Assert.Equal("1:30102|2:30201", PlayerPrefs.GetString("testerequipedWeapon"));
            Assert.DoesNotContain(Items<MonoAutoWeaponItem>(panel.weaponTransGrid), i => i.isLock);
        }

        [Fact]
        public void WithMoreGemsThanNeededALockedWeaponUnlocksForNoCrystals()
        {
            self.InitFromMemory("tester");
            self.AddGoodsNumById(40001, 12);
            var panel = OpenTab<MonoAutoWeaponPanel>("AutoWeaponBtnClick");
            // There are 12 gems against 10 needed, so the shortfall is zero, the crystal cost is
            // zero and the treasure stays at 100.
            Assert.Equal("12 / 10", panel.gemNumLabel.text);
            Click(panel, "UnlockBtnClickHandle");
            Click(Find<MonoAutoWeaponBuyPanel>(), "BtnClickHandle");
            Assert.Equal(100, self.treasure);
            Assert.Equal("1:30101", PlayerPrefs.GetString("testerequipedWeapon"));
        }

        [Fact]
        public void TheWorkshopListsReachedChaptersKeepsTwoSlotsAndNeedsGoldToUpgrade()
        {
            self.InitFromMemory("tester");
            // Passing levels 1 to 3 is what lets the series-3 weapon 30301 appear in the list.
            for (int level = 1; level <= 3; level++) self.RecordPassedLevel(level, 1);
            self.AddEquipedWeaponBySeries(1, 30101);
            self.AddEquipedWeaponBySeries(2, 30201);
            self.AddEquipedWeaponBySeries(3, 30301);
            self.autoWeapon1Id = 30101;
            self.autoWeapon2Id = 30201;
            var panel = OpenTab<MonoAutoWeaponPanel>("AutoWeaponBtnClick");
            Assert.Equal(new[] { 30201, 30101, 30301 }, Listed(panel)); // chapter 2 reached; equipped first

            var free = Items<MonoAutoWeaponItem>(panel.weaponTransGrid).Single(i => i.autoWeapCfg.intOf("id") == 30301);
            free.gameObject.SendMessage("OnClick");
            // Both slots are already filled, so loading a third weapon changes neither slot and
            // shows a tips panel instead.
            Click(panel, "LoadBtnClickHandle");
            Assert.Equal((30101, 30201), (self.autoWeapon1Id, self.autoWeapon2Id));
            Assert.True(Shown<MonoTipsPanel>());

            var first = Items<MonoAutoWeaponItem>(panel.weaponTransGrid).Single(i => i.autoWeapCfg.intOf("id") == 30101);
            first.gameObject.SendMessage("OnClick");
            // The gold is lowered below the upgrade price, so the upgrade must be refused without
            // spending anything or changing the weapon id.
            self.gold = 99;
            Click(panel, "UpGradeBtnClickHandle");
            Assert.Equal(99, self.gold);
            Assert.Equal(30101, self.autoWeapon1Id);
            Assert.True(Shown<MonoRemindPanel>());
            Assert.Equal("您的金币不够了", Find<MonoRemindPanel>().lblTitle.text);
        }

        MonoWeaponAmmoItem Ammo(MonoWeaponAmmoPanel panel, int id) =>
            Items<MonoWeaponAmmoItem>(panel.ammoTransGrid).Single(i => i.ammoCfg.intOf("id") == id);

        void Buy(MonoWeaponAmmoPanel panel, int id)
        {
            // Buys through the item's buy panel and confirms at once, without checking the
            // displayed price.
            Click(Ammo(panel, id), "BuyPanelClickHandle");
            Click(Find<MonoWeaponAmmoBuyPanel>(), "BtnClickHandle");
        }

        [Fact]
        public void AWeaponListsItsAmmoAndAmmoIsBoughtWithGoldOrCrystals()
        {
            self.InitFromMemory("tester");
            var panel = OpenTab<MonoWeaponAmmoPanel>("WeaponAmmoBtnClick");
            var listed = Items<MonoWeaponAmmoItem>(panel.ammoTransGrid);
            // Id 20007 is left out of the list.
            Assert.Equal(new[] { 20001, 20002, 20003, 20004, 20005, 20006, 20008 }, listed.Select(i => i.ammoCfg.intOf("id")));
            // The first ammo is unlimited, so it shows a count of "∞" and hides its buy button.
            Assert.Equal("∞", listed[0].lblNum.text);
            Assert.False(listed[0].buyBtn.activeSelf);

            Click(Ammo(panel, 20002), "BuyPanelClickHandle");
            var buy = Find<MonoWeaponAmmoBuyPanel>();
            Assert.Equal("100", buy.lblCost.text); // 10 rounds at 10 gold
            Click(buy, "BtnClickHandle");
            Assert.False(buy.gameObject.activeSelf);
            Assert.Equal("10", Ammo(panel, 20002).lblNum.text);

            Buy(panel, 20005); // 5 rounds at 2 crystals
            Assert.Equal("20002:10|20005:5", PlayerPrefs.GetString("testerammo"));
            // 1000 gold less 100 gives 900, and 100 crystals less 10 (5 rounds at 2) gives 90.
            Assert.Equal((900, 90), (PlayerPrefs.GetInt("testergold"), PlayerPrefs.GetInt("testertreasure")));
            Assert.False(Shown<MonoRemindPanel>());

            // With a gold and a crystal price, the buy panel shows the crystal total, as the list does.
            DataAdapter row = Ammo(panel, 20005).ammoCfg;
            // The row's string array is cloned so that setting a gold price changes only this copy
            // and leaves the listed item's config untouched.
            DataAdapter both = new DataAdapter { dictHead = row.dictHead, arrStrData = (string[])row.arrStrData.Clone() };
            both.arrStrData[both.dictHead["money_cost"]] = "10";
            buy.SetPanelInfo(both);
            // The crystal total, 5 rounds at 2, is still shown, not the gold price that was set.
            Assert.Equal("10", buy.lblCost.text);
        }

        [Fact]
        public void TooLittleGoldOrCrystalsBuysNoAmmoAndOpensTheRemindPanel()
        {
            self.InitFromMemory("tester");
            // Both amounts are one short: 99 gold against the 100 for 20002, and 9 crystals
            // against the 10 for 20005.
            self.gold = 99;
            self.treasure = 9;
            var panel = OpenTab<MonoWeaponAmmoPanel>("WeaponAmmoBtnClick");
            var remind = Find<MonoRemindPanel>();

            Buy(panel, 20002);
            Assert.True(remind.gameObject.activeSelf);
            Assert.Equal("您的金币不够了", remind.lblTitle.text);
            // Closing the remind panel before the second purchase lets its reopening and new title
            // be checked.
            Click(remind, "BackBtnOnClick");
            Buy(panel, 20005);
            Assert.True(remind.gameObject.activeSelf);
            Assert.Equal("您的水晶不够了", remind.lblTitle.text);
            Assert.Equal((99, 9), (self.gold, self.treasure));
            // Neither purchase spent anything or added rounds, and the buy panel was closed in
            // both cases.
            Assert.Equal(0, self.GetAmmoNumById(20002) + self.GetAmmoNumById(20005));
            Assert.False(Shown<MonoWeaponAmmoBuyPanel>());
        }
    }
}
