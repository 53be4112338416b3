/*
 * Tests the player's saved state through the SelfModel singleton, changing it with its record and
 * add methods and reading it back. The first test saves under one name and checks that a new
 * SelfModel restores it from the saved username, while another name starts fresh. The other tests
 * check level unlocking and best stars, ammo floored at zero, and achievement counts with a
 * once-only award.
 */
using CS.Codes.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SelfModelTests : GameTest
    {
        [Fact]
        public void StateIsSavedUnderThePlayersNameAndLoadedForThatNameOnly()
        {
            // Login as MonoLogin does it.
            SelfModel me = SelfModel.GetInstance();
            // Loads the name first, as login does. The saved username is what a new SelfModel
            // reads later in this test.
            me.InitFromMemory("ann");
            PlayerPrefs.SetString("username", "ann");
            me.gold = 5;
            me.force = 40;
            me.RecordPassedLevel(1, 2);
            me.AddAmmoNumById(20002, 3);
            me.AddGoodsNumById(40001, 2);
            me.autoWeapon1Id = 30101;
            me.AddEquipedWeaponBySeries(1, 30102);
            me.RecordFruitionCountTypeKillMonster(4);
            me.SaveToMemory();
            // Ammo, auto weapon, and equipped weapons each have their own save call besides
            // SaveToMemory.
            me.SaveAmmoToMemory();
            me.SaveAutoWeaponToMemory();
            me.SaveEquipedWeaponToMemory();

            // The next run knows the returning player from the saved name.
            SelfModel again = new SelfModel();
            Assert.Equal("ann", again.userName);
            Assert.Equal(5, again.gold);
            Assert.Equal(40, again.force);
            Assert.Equal(2, again.GetLevelStar(1));
            Assert.Equal(3, again.GetAmmoNumById(20002));
            Assert.Equal(2, again.dictGoods[40001]);
            Assert.Equal(30101, again.autoWeapon1Id);
            Assert.Equal(30102, again.dictEquipedWeapon[1]);
            // Achievement 1 counts kills, and 4 were recorded above.
            again.GetFruitionInfo(1, out int kills, out _);
            Assert.Equal(4, kills);

            // Another player starts fresh.
            again.InitFromMemory("bob");
            // A name with nothing saved starts with 1000 gold and empty records.
            Assert.Equal(1000, again.gold);
            Assert.Equal(0, again.GetLevelStar(1));
            Assert.Equal(0, again.GetAmmoNumById(20002));
            Assert.Empty(again.dictGoods);
            Assert.Equal(0, again.autoWeapon1Id);
        }

        [Fact]
        public void LevelsOpenInOrderAndKeepTheBestStars()
        {
            SelfModel me = SelfModel.GetInstance();
            // Level 1 is open and level 2 is locked. Level 0 is open too.
            Assert.False(me.IsLockedLevel(1));
            Assert.True(me.IsLockedLevel(2));
            Assert.False(me.IsLockedLevel(0)); // the bonus round
            Assert.True(me.IsCurrLevel(1));
            Assert.Equal(1, me.getMaxChapter());

            me.RecordPassedLevel(1, 2);
            // A worse result of 1 after 2 keeps the 2.
            me.RecordPassedLevel(1, 1);
            Assert.Equal(2, me.GetLevelStar(1));
            me.RecordPassedLevel(1, 3);
            Assert.Equal(3, me.GetLevelStar(1));
            // Passing level 1 opens level 2 and makes it the current level.
            Assert.False(me.IsLockedLevel(2));
            Assert.True(me.IsLockedLevel(3));
            Assert.True(me.IsCurrLevel(2));
            Assert.False(me.IsCurrLevel(1));

            me.RecordPassedLevel(2, 1);
            me.RecordPassedLevel(3, 1);
            // With levels 1 to 3 passed, level 4 is current and is in chapter 2. The stars total 3
            // + 1 + 1 = 5.
            Assert.Equal(2, me.getMaxChapter());
            Assert.True(me.IsCurrLevel(4));
            Assert.Equal(5, me.totalCurrStar);
            Assert.Equal(4 * 7, me.totalMaxStar);
        }

        [Fact]
        public void AmmoIsAddedAndSpentButNeverBelowZero()
        {
            SelfModel me = SelfModel.GetInstance();
            // Each call returns the new count: 10, then 10 - 4 = 6, then 6 - 9 is held at 0 rather
            // than -3.
            Assert.Equal(10, me.AddAmmoNumById(20002, 10));
            Assert.Equal(6, me.ReduceAmmoNumById(20002, 4));
            Assert.Equal(0, me.ReduceAmmoNumById(20002, 9));
            Assert.Equal(0, me.GetAmmoNumById(20002));
            // An id that was never added reads 0.
            Assert.Equal(0, me.GetAmmoNumById(20003));
        }

        [Fact]
        public void AchievementsAreCountedAndTheirAwardClaimedOnce()
        {
            SelfModel me = SelfModel.GetInstance();
            me.InitFromMemory("ann");
            me.RecordFruitionCountTypeKillMonster(2);
            me.RecordFruitionCountTypeKillMonster(1);
            me.RecordPassedLevel(1, 3);
            me.RecordFruitionCountTypeStar();
            me.RecordFruitionCountTypeAutoWeaponLevel();
            int count;
            bool got;
            me.GetFruitionInfo(1, out count, out got);
            // Kills add up across calls, 2 + 1 = 3, and the award is not yet claimed.
            Assert.Equal((3, false), (count, got));
            me.GetFruitionInfo(2, out count, out got);
            // Counted after a 3-star pass of level 1.
            Assert.Equal(3, count);
            me.GetFruitionInfo(3, out count, out got);
            Assert.Equal(1, count);

            me.RecordFruitionGetAward(1);
            // The second claim has no effect, so after reloading, the claimed count is still 1.
            me.RecordFruitionGetAward(1);
            me.SaveFruitionToMemory();
            me.InitFromMemory("ann");
            me.GetFruitionInfo(1, out count, out got);
            Assert.Equal((3, true), (count, got));
            Assert.Equal(1, me.getedAwardFruitionCount);
        }
    }
}
