/*
 * Tests the hall's two small games: the activity panel that lists them, and the nine-grid box
 * game. Held and RewardRows let the grid tests check each pick's grant against the normal and rare
 * goods tables, matched by row name. The grid tests follow refresh, start, the shuffle animation,
 * nine paid picks and back, and also a low-gold run where refresh and picks are refused and quit
 * reveals the boxes.
 */
using System.Collections.Generic;
using System.Linq;
using CS.Codes.Config;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SmallGameTests : HallTest
    {
        [Fact]
        public void Activity_ShowsRules_AndStartsTheChosenGame()
        {
            self.InitFromMemory("tester");
            EnterHall();
            var panel = Find<MonoActivityPanel>();

            MonoActivityPanel.Open();
            var items = Items<MonoSmallGameItem>(panel.smallGameTransGrid);
            // Two games are listed, and the second one is chosen by sending it OnClick.
            Assert.Equal(2, items.Count);
            items[1].gameObject.SendMessage("OnClick");
            Assert.Equal("九宫格游戏规则", panel.smallGameNameLbl.text);
            Assert.Equal("翻开格子获得奖励\n每次翻开都要消耗金币或水晶", panel.smallGameDesLbl.text);
            // The chosen item's icon is at full alpha and the other is dimmed to 0.4.
            Assert.Equal((0.4f, 1f), (items[0].smallGameIcon.alpha, items[1].smallGameIcon.alpha));
            Click(panel, "StartBtnOnClick");
            Assert.False(Shown<MonoActivityPanel>());
            Assert.True(Shown<MonoNineGridBoxPanel>());

            // Reopened, the first game (the two-player fight) is selected and starts its loading scene.
            MonoActivityPanel.Open();
            Assert.Equal("双人对战游戏规则", panel.smallGameNameLbl.text);
            Click(panel, "StartBtnOnClick");
            Engine.Step();
            // loaded lists the scene loads so far in order: the hall, then the fight's loading
            // scene.
            Assert.Equal(new[] { "GameHall", "MultiLevelLoading" }, loaded);
            Assert.Equal(1, GameMultiLevel.currSceneCfg.intOf("id"));
            Assert.Equal(10001, GameMultiLevel.currWeaponCfg.intOf("id"));
        }

        // What the player holds of a reward row's kind (1 gold, 2 crystals, 3 force, 4 ammo, 5 goods).
        static int Held(DataAdapter row)
        {
            int have;
            // For kinds 4 and above, the amount is looked up by the row's goods_id. A goods id
            // that is not held leaves have at 0.
            switch (row.intOf("type"))
            {
                case 1: return self.gold;
                case 2: return self.treasure;
                case 3: return self.force;
                case 4: return self.GetAmmoNumById(row.intOf("goods_id"));
                default: self.dictGoods.TryGetValue(row.intOf("goods_id"), out have); return have;
            }
        }

        static List<DataAdapter> RewardRows()
        {
            // Copied into a new list, so adding the rare rows does not touch the normal table's
            // own collection.
            var rows = new List<DataAdapter>(CfgNormalGoods.GetInstance().GetAll());
            rows.AddRange(CfgRareGoods.GetInstance().GetAll());
            return rows;
        }

        [Fact]
        public void NineGrid_RefreshStartOpenQuitBack()
        {
            self.InitFromMemory("tester");
            EnterHall();
            var grid = Find<MonoNineGridBoxPanel>();
            var dealt = new HashSet<string>();   // every reward can be dealt, each table's last row too
            for (int i = 0; i < 40; i++)
            {
                grid.DispatchRewards();
                dealt.UnionWith(grid.listLbl.Select(l => l.text));
            }
            // The dealt names equal the table names exactly: none is missing and none comes from
            // outside the tables.
            Assert.Equal(RewardRows().Select(r => r.stringOf("name")).ToHashSet(), dealt);
            // A rate is out of 10000: at 0 no pick before the last draws the rare prize (which ends the round).
            foreach (DataAdapter rare in CfgRareGoods.GetInstance().GetAll()) rare.arrStrData[rare.dictHead["rate"]] = "0";
            MonoNineGridBoxPanel.Open();
            Click(grid, "RefreshBtnClickHandle");
            // From the new player's 1000 gold, a refresh costs 500.
            Assert.Equal(500, self.gold);
            Assert.True(grid.startBtn.isEnabled);
            Assert.DoesNotContain(grid.listLbl, l => l.text == "");

            Click(grid, "StartBtnClickHandle");
            // Starting hides every reward name.
            Assert.All(grid.listLbl, l => Assert.Equal("", l.text));
            Assert.True(grid.quitBtn.isEnabled);
            Engine.Run(20);    // the shuffle gathers the boxes on the middle one, then spreads them back
            // After 20 frames, box 5 is within 30 of (100, 100). After 100 more frames, it is back
            // within 0.2 of (200, 100).
            Assert.Equal(new Vector3(100, 100, 0), grid.listTrans[5].localPosition, new Vec3Comparer(30));
            Engine.Run(100);
            Assert.Equal(new Vector3(200, 100, 0), grid.listTrans[5].localPosition, new Vec3Comparer(0.2f));

            // Each pick pays the sudoku row for the boxes still shut (10..50 gold, then 1..3 crystals,
            // the last free) and grants the reward its box then shows.
            int[] gold = { 10, 20, 30, 40, 50, 0, 0, 0, 0 }, crystals = { 0, 0, 0, 0, 0, 1, 2, 3, 0 };
            // For example, pick 5 costs no gold and 1 crystal. If its reward were 3 crystals,
            // treasure would end 2 higher.
            for (int i = 0; i < 9; i++)
            {
                // Holdings by reward name, taken before the click, so the grant can be measured
                // against them.
                var held = RewardRows().ToDictionary(r => r.stringOf("name"), Held);
                int goldBefore = self.gold, crystalsBefore = self.treasure;
                Click(grid, "GridBox" + i + "ClidkHandle");
                // The picked box's label now names its reward, and that name finds the row.
                DataAdapter row = RewardRows().Find(r => r.stringOf("name") == grid.listLbl[i].text);
                int kind = row.intOf("type"), num = row.intOf("num");
                Assert.Equal(goldBefore - gold[i] + (kind == 1 ? num : 0), self.gold);
                Assert.Equal(crystalsBefore - crystals[i] + (kind == 2 ? num : 0), self.treasure);
                // Kinds 1 and 2 are already covered by the gold and crystal checks above.
                if (kind > 2) Assert.Equal(held[row.stringOf("name")] + num, Held(row));
                Assert.Contains(row.stringOf("name"), Find<MonoTipsPanel>().textLbl.text);
            }
            // The gold is saved under the key made of the player name followed by "gold".
            Assert.Equal(self.gold, PlayerPrefs.GetInt("testergold"));
            Engine.Run(60);
            // Once the round ends, refresh is enabled again and quit is disabled.
            Assert.True(grid.refreshBtn.isEnabled);
            Assert.False(grid.quitBtn.isEnabled);

            Click(grid, "BackBtnClickHandle");
            Assert.False(Shown<MonoNineGridBoxPanel>());
            Assert.True(Shown<MonoLevelPanel>());
        }

        [Fact]
        public void NineGrid_TooLittleGold_RefusesRefreshAndPick_QuitRevealsTheRest()
        {
            self.InitFromMemory("tester");
            EnterHall();
            var grid = Find<MonoNineGridBoxPanel>();
            MonoNineGridBoxPanel.Open();
            // One short of the 500 a refresh costs.
            self.gold = 499;
            Click(grid, "RefreshBtnClickHandle");
            Assert.Equal(499, self.gold);
            // The refused refresh leaves start disabled.
            Assert.False(grid.startBtn.isEnabled);
            Assert.Contains("没有足够的金币", Find<MonoTipsPanel>().textLbl.text);

            Click(grid, "StartBtnClickHandle");
            self.gold = 9;
            Click(grid, "GridBox0ClidkHandle");
            // 9 gold is below the first pick's price of 10, so box 0 stays shut and no gold is
            // taken.
            Assert.Equal(("", 9), (grid.listLbl[0].text, self.gold));

            Click(grid, "QuitBtnClickHandle");
            // Quitting reveals a name in every box.
            Assert.DoesNotContain(grid.listLbl, l => l.text == "");
            Assert.True(grid.refreshBtn.isEnabled);
            Assert.False(grid.quitBtn.isEnabled);
        }

        /// <summary>
        /// Counts two vectors as equal when they are closer than near. GetHashCode returns 0 for
        /// every vector, so the comparison rests on Equals alone.
        /// </summary>
        class Vec3Comparer : IEqualityComparer<Vector3>
        {
            readonly float near;
            public Vec3Comparer(float near) { this.near = near; }
            public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < near;
            public int GetHashCode(Vector3 v) => 0;
        }
    }
}
