/*
 * Checks the config tables as the game reads them: a scene row's chapter picks a damage rate from
 * a complex-table array, a weapon lists ammo ids that all exist in the ammo table, and a level
 * file's rows name monsters in the monster table. It also checks row counts and id lookup, Init
 * replacing a table's rows, and cells read as vectors, arrays and strings, with single,
 * multi-column and id-list queries.
 */
using System.Linq;
using CS.Codes.Config;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests : GameTest
    {
        [Fact]
        public void LevelRowChainAsTheLevelMapReadsIt()
        {
            DataAdapter scene = CfgScenes.GetInstance().GetByChapter(2)[0];
            DataAdapter weapon = CfgWeapon.GetInstance().GetById(10001);
            // Chapters count from 1, so chapter 2 reads index 1 of row 4's value array, which is
            // 0.8.
            float damageRate = CfgComplex.GetInstance().GetById(4).floatArrayOf("value")[scene.intOf("chapter") - 1];

            // The first chapter-2 scene is id 4, since ids 1 to 3 are chapter 1, as the GetMultiBy
            // check below shows.
            Assert.Equal(4, scene.intOf("id"));
            Assert.Equal(Vector3.zero, scene.vector3Of("weapon_pos"));
            Assert.Equal(0.8f, damageRate);
            Assert.Equal(1f, CfgComplex.GetInstance().GetFloatDataByKey("public_cd"));
            // Every ammo the weapon fires is in the ammo table, and the level's monsters in the monster table.
            Assert.Equal(Enumerable.Range(20001, 8), weapon.intArrayOf("ammo_id"));
            Assert.All(weapon.intArrayOf("ammo_id"), id => Assert.NotNull(CfgAmmo.GetInstance().GetById(id)));
            // The level file is chosen by the scene's guanka column under the guanka folder.
            CfgLevel.GetInstance().Init("guanka/" + scene.stringOf("guanka"));
            Assert.All(CfgLevel.GetInstance().GetAll(), row => Assert.NotNull(CfgMonster.GetInstance().GetById(row.intOf("monster"))));
        }

        [Fact]
        public void RowsStartAfterTheHeaderAreFoundByIdAndReplacedByInitAgain()
        {
            CfgScenes scenes = CfgScenes.GetInstance();
            // Five rows, ids 0 to 4; the header line is not counted as a row.
            Assert.Equal(5, scenes.count);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, scenes.GetAll().Select(d => d.intOf("id")));
            Assert.Null(scenes.GetById(99));

            CfgLevel level = CfgLevel.GetInstance();
            level.Init("guanka/1");
            Assert.Equal(1, level.GetById(2).intOf("monster"));
            // A second Init replaces the rows of guanka/1: row 2 now names monster 2 and only
            // three rows remain.
            level.Init("guanka/4");
            Assert.Equal(2, level.GetById(2).intOf("monster"));
            Assert.Equal(3, level.count);
            Assert.Equal(new[] { 1, 2, 3 }, level.GetAll().Select(d => d.intOf("id")));
        }

        [Fact]
        public void CellsSplitOnBarAndRowsAreQueriedByColumns()
        {
            DataAdapter weapon = CfgWeapon.GetInstance().GetById(10001);
            // One cell, 6 and 14, read both as a Vector2 and as a float array.
            Assert.Equal(new Vector2(6, 14), weapon.vector2Of("range"));
            Assert.Equal(new Vector3(0, 2, 0), weapon.vector3Of("touch_pos"));
            Assert.Equal(new[] { 6f, 14f }, weapon.floatArrayOf("range"));
            // Index 7 is the last of the eight ammo ids 20001 to 20008.
            Assert.Equal("20008", weapon.stringArrayOf("ammo_id")[7]);
            Assert.Equal("10001", weapon.stringOf("id"));

            CfgScenes scenes = CfgScenes.GetInstance();
            Assert.Equal(1, CfgComplex.GetInstance().GetSingleBy("key", "public_cd").intOf("id"));
            Assert.Null(scenes.GetSingleBy("map_file", "nowhere"));
            // Rows must match both column and value pairs; a pair no row satisfies gives an empty
            // result.
            Assert.Equal(new[] { 1, 2, 3 }, scenes.GetMultiBy("chapter", "1", "map_file", "chapter1").Select(d => d.intOf("id")));
            Assert.Empty(scenes.GetMultiBy("chapter", "1", "id", "4"));
            // Results follow the order of the ids given, 4 before 1, and 99, which has no row, is
            // left out.
            Assert.Equal(new[] { 4, 1 }, scenes.GetByIds("4|99|1").Select(d => d.intOf("id")));
        }
    }
}
