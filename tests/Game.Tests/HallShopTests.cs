/*
 * Exercises the hall panels reached from the top bar and the tabs: the fruition list and its
 * one-time award, crystal purchases in the shop, the settings volume controls, and the remind and
 * welcome panels. Most tests load the saved player "tester", enter the hall HallTest builds and
 * open a panel with its static Open. They then drive it by clicking handler names or sending
 * messages, and read the results from SelfModel, PlayerPrefs and the panel labels.
 */
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HallShopTests : HallTest
    {
        [Fact]
        public void Fruition_ShowsProgress_AndAwardIsClaimedOnce()
        {
            self.InitFromMemory("tester");
            EnterHall();
            // Three kills meet the first row's target of 3, so its award button is live; the star
            // row, at 0 of 3, is not.
            self.RecordFruitionCountTypeKillMonster(3);
            MonoFruitionPanel.Open();
            var panel = Find<MonoFruitionPanel>();

            var items = Items<MonoFruitionItem>(panel.transGrid);
            Assert.Equal(3, items.Count);
            Assert.Equal("消灭怪物3/3", items[0].lblDesc.text);
            Assert.True(items[0].goBtnGetAward.isEnabled);
            Assert.Equal("获得星星0/3", items[1].lblDesc.text);
            Assert.False(items[1].goBtnGetAward.isEnabled);

            Click(items[0], "GetAwardClick");
            // Claiming adds 100 to the 1000 starting gold; the info label counts 1 of 3 claimed.
            Assert.Equal(1100, self.gold);
            Assert.Equal("1100", Find<MonoTopPanel>().goldLbl.text);
            Assert.Equal("1/3", panel.lblInfo.text);
            Assert.False(items[0].goBtnGetAward.isEnabled);

            // The claim is saved: after a reload the row stays claimed and the gold stays paid.
            self.InitFromMemory("tester");
            MonoFruitionPanel.Close();
            // Reopening reads the reloaded state, so the claimed row cannot be paid twice.
            MonoFruitionPanel.Open();
            Assert.Equal(1100, self.gold);
            Assert.False(items[0].goBtnGetAward.isEnabled);
            Assert.Equal("1/3", panel.lblInfo.text);
        }

        [Fact]
        public void Shop_BuysGoldAndForceWithCrystals()
        {
            self.InitFromMemory("tester");
            EnterHall();
            self.force = 20;
            MonoShopPanel.Open();
            var items = Items<MonoShopGoodsItem>(Find<MonoShopPanel>().transGrid);
            Assert.Equal(3, items.Count);
            var buy = Find<MonoShopGoodsBuyPanel>();
            var top = Find<MonoTopPanel>();

            // Item 0 trades 10 crystals for 1000 gold: crystals go from 100 to 90 and gold from
            // 1000 to 2000.
            Assert.Equal("花费：10水晶", items[0].costLbl.text);
            Click(items[0], "BuyBtnClickHandle");
            Assert.True(buy.gameObject.activeSelf);
            Assert.Equal("10", buy.lblCost.text);
            Click(buy, "BtnClickHandle");
            Assert.Equal((2000, 90), (self.gold, self.treasure));
            Assert.Equal("2000", top.goldLbl.text);
            Assert.False(buy.gameObject.activeSelf);

            // Item 2 trades 5 crystals for 50 force: force goes from 20 to 70 and crystals from 90
            // to 85, both saved under the user name plus the field.
            Click(items[2], "BuyBtnClickHandle");
            Click(buy, "BtnClickHandle");
            Assert.Equal((70, 85), (self.force, self.treasure));
            Assert.Equal(("70/100", "85"), (top.forceLbl.text, top.gemLbl.text));
            Assert.Equal(85, PlayerPrefs.GetInt("testertreasure"));
            Assert.Equal(70, PlayerPrefs.GetInt("testerforce"));
        }

        [Fact]
        public void Shop_TooFewCrystals_BuysNothing()
        {
            self.InitFromMemory("tester");
            EnterHall();
            // 4 crystals are fewer than item 2's 5, so nothing changes, force stays 100 and a tip
            // shows.
            self.treasure = 4;
            MonoShopPanel.Open();
            Click(Items<MonoShopGoodsItem>(Find<MonoShopPanel>().transGrid)[2], "BuyBtnClickHandle");
            Click(Find<MonoShopGoodsBuyPanel>(), "BtnClickHandle");
            Assert.Equal((4, 100), (self.treasure, self.force));
            Assert.Contains("水晶不足", Find<MonoTipsPanel>().textLbl.text);
            Assert.False(Shown<MonoShopGoodsBuyPanel>());
        }

        [Fact]
        public void Settings_SliderAndSilentBox_SetTheVolume()
        {
            // Made on its own outside the hall; one step starts it before Open.
            MonoConfigSetPanel panel = Make<MonoConfigSetPanel>();
            Engine.Step();
            MonoConfigSetPanel.Open();
            Assert.Equal(1f, panel.musicBar.sliderValue);

            panel.musicBar.sliderValue = 0.4f;
            // The message carries the value the panel applies both to AudioListener and to the
            // saved volume.
            panel.SendMessage("OnThumbMove", 0.4f);
            Assert.Equal((0.4f, 0.4f), (AudioListener.volume, self.gameVolume));
            Assert.False(panel.silentCheckBox.isChecked);

            panel.silentCheckBox.isChecked = true;
            // Checking silent zeroes the volume; unchecking restores the last slider value, 0.4.
            panel.SendMessage("OnCheckboxClick", true);
            Assert.Equal((0f, 0f), (AudioListener.volume, self.gameVolume));
            panel.silentCheckBox.isChecked = false;
            panel.SendMessage("OnCheckboxClick", false);
            Assert.Equal((0.4f, 0.4f), (AudioListener.volume, self.gameVolume));
            Assert.Equal(0.4f, new CS.Codes.Model.SelfModel().gameVolume); // kept for the next start

            panel.musicBar.sliderValue = 0f;
            // Sliding to zero ticks the silent box as well.
            panel.SendMessage("OnThumbMove", 0f);
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(panel.silentCheckBox.isChecked);

            Click(panel, "BtnClickHandle");
            Assert.False(panel.gameObject.activeSelf);
            // AudioListener.volume is global, so it is put back for the tests that follow.
            AudioListener.volume = 1f;
        }

        [Fact]
        public void RemindAndWelcome_ButtonsLeadWhereTheySay()
        {
            self.InitFromMemory("tester");
            EnterHall();
            var remind = Find<MonoRemindPanel>();

            MonoLevelPanel.Open();
            // Info type 3 is the force reminder; its nine-grid button closes both it and the level
            // panel.
            remind.SetPanelInfo(3);
            Assert.Equal("您的体力不够了", remind.lblTitle.text);
            Click(remind, "NineBoxBtnOnClick");
            Assert.False(Shown<MonoRemindPanel>());
            Assert.False(Shown<MonoLevelPanel>());
            Assert.True(Shown<MonoNineGridBoxPanel>());

            // Type 1 offers the shop, and its button opens the shop panel.
            remind.SetPanelInfo(1);
            Assert.Equal("点击去商城，补充金币", remind.lblShop.text);
            Click(remind, "ShopBtnOnClick");
            Assert.False(Shown<MonoRemindPanel>());
            Assert.True(Shown<MonoShopPanel>());

            remind.SetPanelInfo(2);
            // Type 2's back button just closes the reminder.
            Click(remind, "BackBtnOnClick");
            Assert.False(Shown<MonoRemindPanel>());

            // The welcome panel tweens in; its button tweens it out, and it hides at the end.
            MonoWelcomPanel.Open();
            Engine.Run(40);
            Assert.True(Shown<MonoWelcomPanel>());
            Click(Find<MonoWelcomPanel>(), "BtnClick");
            Engine.Run(40);
            Assert.False(Shown<MonoWelcomPanel>());
        }
    }
}
