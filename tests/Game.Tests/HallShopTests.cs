using CS.Codes.Model;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The GameHall panels the handlers under test reach, each started (most hide in Start).</summary>
    public abstract class HallPanelsTest : GameTest
    {
        protected static SelfModel Self => SelfModel.GetInstance();
        protected MonoTopPanel top;
        protected MonoTipsPanel tips;
        protected MonoNineGridBoxPanel grid;
        protected MonoShopPanel shop;
        protected MonoShopGoodsBuyPanel buy;

        // A prefab: an active object kept under a hidden holder, so its clones come out live.
        protected static GameObject Template<T>() where T : Component
        {
            GameObject holder = new GameObject("prefabs");
            holder.SetActive(false);
            return Make<T>(holder.transform).gameObject;
        }

        protected void BuildHall()
        {
            Self.InitFromMemory("tester");
            top = Make<MonoTopPanel>();
            tips = Make<MonoTipsPanel>();
            Make<MonoBottomPanel>();
            Make<MonoLevelPanel>().itemPrefab = Template<MonoLevelItem>();
            Make<MonoWeaponAmmoPanel>();
            Make<MonoAutoWeaponPanel>();
            shop = Make<MonoShopPanel>();
            shop.itemPrefab = Template<MonoShopGoodsItem>();
            buy = Make<MonoShopGoodsBuyPanel>();
            grid = Make<MonoNineGridBoxPanel>();
            for (int i = 0; i < 9; i++)
            {
                Transform box = new GameObject("box" + i).transform;
                box.parent = grid.transform;
                box.localPosition = new Vector3(100 * (i % 3), 100 * (i / 3), 0);
                grid.listTrans.Add(box);
                grid.listSprite.Add(Make<UISprite>(box));
                grid.listSpriteFg.Add(Make<UISprite>(box));
                grid.listLbl.Add(Make<UILabel>(box));
            }
            Engine.Step();
        }

        protected static T[] Items<T>(Transform grid) where T : Component => grid.GetComponentsInChildren<T>();
    }

    public class HallShopTests : HallPanelsTest
    {
        [Fact]
        public void Fruition_ShowsProgress_AndAwardIsClaimedOnce()
        {
            BuildHall();
            MonoFruitionPanel panel = Make<MonoFruitionPanel>();
            panel.itemPrefab = Template<MonoFruitionItem>();
            Engine.Step();
            Self.RecordFruitionCountTypeKillMonster(3);
            MonoFruitionPanel.Open();

            MonoFruitionItem[] items = Items<MonoFruitionItem>(panel.transGrid);
            Assert.Equal(3, items.Length);
            Assert.Equal("消灭怪物3/3", items[0].lblDesc.text);
            Assert.True(items[0].goBtnGetAward.isEnabled);
            Assert.Equal("获得星星0/3", items[1].lblDesc.text);
            Assert.False(items[1].goBtnGetAward.isEnabled);

            Click(items[0], "GetAwardClick");
            Assert.Equal(1100, Self.gold);
            Assert.Equal("1100", top.goldLbl.text);
            Assert.Equal("1/3", panel.lblInfo.text);
            Assert.False(items[0].goBtnGetAward.isEnabled);

            // The claim is saved: after a reload the row stays claimed and the gold stays paid.
            Self.InitFromMemory("tester");
            MonoFruitionPanel.Close();
            MonoFruitionPanel.Open();
            Assert.Equal(1100, Self.gold);
            Assert.False(items[0].goBtnGetAward.isEnabled);
            Assert.Equal("1/3", panel.lblInfo.text);
        }

        [Fact]
        public void Shop_BuysGoldAndForceWithCrystals()
        {
            BuildHall();
            Self.force = 20;
            MonoShopPanel.Open();
            MonoShopGoodsItem[] items = Items<MonoShopGoodsItem>(shop.transGrid);
            Assert.Equal(3, items.Length);

            Click(items[0], "BuyBtnClickHandle");
            Assert.True(buy.gameObject.activeSelf);
            Assert.Equal("10", buy.lblCost.text);
            Click(buy, "BtnClickHandle");
            Assert.Equal((2000, 90), (Self.gold, Self.treasure));
            Assert.Equal("2000", top.goldLbl.text);
            Assert.False(buy.gameObject.activeSelf);

            Click(items[2], "BuyBtnClickHandle");
            Click(buy, "BtnClickHandle");
            Assert.Equal((70, 85), (Self.force, Self.treasure));
            Assert.Equal("70/100", top.forceLbl.text);
            Assert.Equal(85, PlayerPrefs.GetInt("testertreasure"));
            Assert.Equal(70, PlayerPrefs.GetInt("testerforce"));
        }

        [Fact]
        public void Shop_TooFewCrystals_BuysNothing()
        {
            BuildHall();
            Self.treasure = 4;
            MonoShopPanel.Open();
            Click(Items<MonoShopGoodsItem>(shop.transGrid)[2], "BuyBtnClickHandle");
            Click(buy, "BtnClickHandle");
            Assert.Equal((4, 100), (Self.treasure, Self.force));
            Assert.Contains("水晶不足", tips.textLbl.text);
            Assert.False(buy.gameObject.activeSelf);
        }

        [Fact]
        public void Settings_SliderAndSilentBox_SetTheVolume()
        {
            MonoConfigSetPanel panel = Make<MonoConfigSetPanel>();
            Engine.Step();
            MonoConfigSetPanel.Open();
            Assert.Equal(1f, panel.musicBar.sliderValue);

            panel.musicBar.sliderValue = 0.4f;
            panel.SendMessage("OnThumbMove", 0.4f);
            Assert.Equal((0.4f, 0.4f), (AudioListener.volume, Self.gameVolume));
            Assert.False(panel.silentCheckBox.isChecked);

            panel.silentCheckBox.isChecked = true;
            panel.SendMessage("OnCheckboxClick", true);
            Assert.Equal((0f, 0f), (AudioListener.volume, Self.gameVolume));
            panel.silentCheckBox.isChecked = false;
            panel.SendMessage("OnCheckboxClick", false);
            Assert.Equal((0.4f, 0.4f), (AudioListener.volume, Self.gameVolume));

            panel.musicBar.sliderValue = 0f;
            panel.SendMessage("OnThumbMove", 0f);
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(panel.silentCheckBox.isChecked);

            Click(panel, "BtnClickHandle");
            Assert.False(panel.gameObject.activeSelf);
            AudioListener.volume = 1f;
        }

        [Fact]
        public void RemindAndWelcome_ButtonsLeadWhereTheySay()
        {
            BuildHall();
            MonoRemindPanel remind = Make<MonoRemindPanel>();
            MonoWelcomPanel welcome = Make<MonoWelcomPanel>();
            TweenTransform tween = welcome.gameObject.AddComponent<TweenTransform>();
            tween.eventReceiver = welcome.gameObject;
            tween.callWhenFinished = "OnTweenOver";
            tween.enabled = false;
            Engine.Step();

            MonoLevelPanel.Open();
            remind.SetPanelInfo(3);
            Assert.Equal("您的体力不够了", remind.lblTitle.text);
            Click(remind, "NineBoxBtnOnClick");
            Assert.False(remind.gameObject.activeSelf);
            Assert.False(MonoLevelPanel.go.activeSelf);
            Assert.True(grid.gameObject.activeSelf);

            remind.SetPanelInfo(1);
            Assert.Equal("点击去商城，补充金币", remind.lblShop.text);
            Click(remind, "ShopBtnOnClick");
            Assert.False(remind.gameObject.activeSelf);
            Assert.True(shop.gameObject.activeSelf);

            remind.SetPanelInfo(2);
            Click(remind, "BackBtnOnClick");
            Assert.False(remind.gameObject.activeSelf);

            // The welcome panel tweens in; its button tweens it out, and it hides at the end.
            MonoWelcomPanel.Open();
            Engine.Run(40);
            Assert.True(welcome.gameObject.activeSelf);
            Click(welcome, "BtnClick");
            Engine.Run(40);
            Assert.False(welcome.gameObject.activeSelf);
        }
    }
}
