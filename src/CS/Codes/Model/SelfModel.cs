/*
 * Holds the player's money, stamina, level progress, stock and achievement counts in memory and
 * writes them to PlayerPrefs. The single instance is made on first use, and if a last login name
 * was saved its constructor loads that player's data through InitFromMemory. Changes stay in
 * memory until a matching Save method writes them; every Save method flushes with
 * PlayerPrefs.Save, directly or through the call it ends with. Level order and unlocking are
 * worked out from the scenes table on each call, and achievement counts from the fruition table.
 */
using System;
using System.Collections.Generic;
using CS.Codes.Config;
using UnityEngine;

namespace CS.Codes.Model
{
    /// <summary>
    /// The player's own state. Everything saved is kept in PlayerPrefs under keys that start with
    /// the player's name; dictionaries are one string each, written "id:n|id:n".
    /// </summary>
    public class SelfModel
    {
        static SelfModel _inst;

        // 一关最多7颗星：评分1-3星，另有无伤、高级子弹、特别子弹、三杀各1星（见FightLevelModel.star）
        const int MAX_LEVEL_STAR = 7;

        /// <summary>
        /// Matched against the type column of the fruition table; every fruition row of a type gets
        /// the same count change.
        /// </summary>
        const int FRUITION_TYPE_KILL_MONSTER = 1;
        const int FRUITION_TYPE_STAR = 2;
        const int FRUITION_TYPE_AUTO_WEAPON_LEVEL = 3;

        /// <summary>
        /// Prefix of every saved key, so each player name keeps its own data: the gold of a player
        /// named A sits under "Agold".
        /// </summary>
        public string userName = string.Empty;

        // 战斗中的状态，不保存
        public bool isGameOver;
        public bool isMultiFight;
        public bool isMouseFight;

        public int gold;
        public int treasure;   //水晶
        public int force;      //体力 0-100
        public int superAmmoNum;
        /// <summary>
        /// These two are reset to 0 by InitFromMemory and never written to PlayerPrefs.
        /// </summary>
        public int lastLevelGold;
        public int lastLevelTreasure;

        public int hasDoneScene;
        public int openedScene;

        public int hasFightGuide;
        public int isChapterGuide;
        public int isLevelGuide;

        public int autoWeapon1Id;
        public int autoWeapon2Id;

        public Dictionary<int, int> dictGoods = new Dictionary<int, int>();
        public Dictionary<int, int> dictEquipedWeapon = new Dictionary<int, int>();   //系列 -> 当前自动武器id

        /// <summary>
        /// Scene id to best star count; a scene with no entry reads as 0 stars, that is, not
        /// passed.
        /// </summary>
        private Dictionary<int, int> dictLevelStar = new Dictionary<int, int>();
        /// <summary>
        /// Ammo id to count, changed only through the methods below and saved by SaveAmmoToMemory.
        /// </summary>
        private Dictionary<int, int> dictAmmo = new Dictionary<int, int>();
        private Dictionary<int, int> dictFruitionCount = new Dictionary<int, int>();
        /// <summary>
        /// An id counts as got by its presence alone; GetFruitionInfo and the award count never
        /// read its value.
        /// </summary>
        private Dictionary<int, int> dictFruitionGot = new Dictionary<int, int>();

        public static SelfModel GetInstance()
        {
            if (_inst == null)
            {
                _inst = new SelfModel();
            }
            return _inst;
        }

        public SelfModel()
        {
            // MonoLogin saves the last login name, so a returning player is known before login.
            string name = PlayerPrefs.GetString("username");
            // With no saved name every field keeps its initial value: zero and empty dictionaries.
            if (name != string.Empty)
            {
                InitFromMemory(name);
            }
        }

        public void InitFromMemory(string name)
        {
            // userName is set first because every read below, LoadDict included, builds its key
            // from it.
            userName = name;
            // A name with no saved data starts with 1000 gold, 100 treasure and 100 force.
            gold = PlayerPrefs.GetInt(userName + "gold", 1000);
            treasure = PlayerPrefs.GetInt(userName + "treasure", 100);
            force = PlayerPrefs.GetInt(userName + "force", 100);
            superAmmoNum = PlayerPrefs.GetInt(userName + "superAmmoNum", 0);
            lastLevelGold = 0;
            lastLevelTreasure = 0;

            dictLevelStar = LoadDict("levelStar");
            hasDoneScene = PlayerPrefs.GetInt(userName + "hasDoneScene", 0);
            openedScene = PlayerPrefs.GetInt(userName + "openedScene", 0);

            hasFightGuide = PlayerPrefs.GetInt(userName + "hasFightGuide", 0);
            isChapterGuide = PlayerPrefs.GetInt(userName + "isChapterGuide", 0);
            isLevelGuide = PlayerPrefs.GetInt(userName + "isLevelGuide", 0);

            dictAmmo = LoadDict("ammo");
            dictGoods = LoadDict("goods");

            autoWeapon1Id = PlayerPrefs.GetInt(userName + "autoWeapon1Id", 0);
            autoWeapon2Id = PlayerPrefs.GetInt(userName + "autoWeapon2Id", 0);
            dictEquipedWeapon = LoadDict("equipedWeapon");

            dictFruitionCount = LoadDict("fruitionCount");
            dictFruitionGot = LoadDict("fruitionGot");
        }

        /// <summary>
        /// MonoGuideWeaponPanel writes this key itself when the weapon guide ends, so it is read
        /// from PlayerPrefs each time; 1 means the guide has not been done.
        /// </summary>
        public int guideWeaponStep
        {
            get { return PlayerPrefs.GetInt(userName + "guideWeaponStep", 1); }
        }

        /// <summary>
        /// MonoConfigSetPanel sets it as the player moves the volume, so it is saved on every set.
        /// </summary>
        public float gameVolume
        {
            get { return PlayerPrefs.GetFloat(userName + "gameVolume", 1); }
            // Flushed on every set rather than waiting for another Save call.
            set
            {
                PlayerPrefs.SetFloat(userName + "gameVolume", value);
                PlayerPrefs.Save();
            }
        }

        #region 保存
        /// <summary>
        /// 保存战斗后的数据：关卡进度、奖励的金币水晶、拾取的物品和成就计数
        /// </summary>
        public void SaveToMemory()
        {
            // Ammo, automatic weapons and guide flags are not written here; each has its own save
            // method.
            PlayerPrefs.SetString(userName + "levelStar", DictToString(dictLevelStar));
            PlayerPrefs.SetInt(userName + "hasDoneScene", hasDoneScene);
            PlayerPrefs.SetInt(userName + "openedScene", openedScene);
            // SaveBasicToMemory flushes through SaveForceToMemory, and the two calls after it
            // flush again.
            SaveBasicToMemory();
            SaveGoodsToMemory();
            SaveFruitionToMemory();
        }

        public void SaveBasicToMemory()
        {
            PlayerPrefs.SetInt(userName + "gold", gold);
            PlayerPrefs.SetInt(userName + "treasure", treasure);
            PlayerPrefs.SetInt(userName + "superAmmoNum", superAmmoNum);
            SaveForceToMemory();
        }

        public void SaveForceToMemory()
        {
            PlayerPrefs.SetInt(userName + "force", force);
            PlayerPrefs.Save();
        }

        public void SaveFightGuide()
        {
            PlayerPrefs.SetInt(userName + "hasFightGuide", hasFightGuide);
            PlayerPrefs.Save();
        }

        public void SaveGuideInfoToMenory()
        {
            PlayerPrefs.SetInt(userName + "isChapterGuide", isChapterGuide);
            PlayerPrefs.SetInt(userName + "isLevelGuide", isLevelGuide);
            PlayerPrefs.Save();
        }

        public void SaveAmmoToMemory()
        {
            PlayerPrefs.SetString(userName + "ammo", DictToString(dictAmmo));
            PlayerPrefs.Save();
        }

        public void SaveGoodsToMemory()
        {
            PlayerPrefs.SetString(userName + "goods", DictToString(dictGoods));
            PlayerPrefs.Save();
        }

        public void SaveAutoWeaponToMemory()
        {
            PlayerPrefs.SetInt(userName + "autoWeapon1Id", autoWeapon1Id);
            PlayerPrefs.SetInt(userName + "autoWeapon2Id", autoWeapon2Id);
            PlayerPrefs.Save();
        }

        public void SaveEquipedWeaponToMemory()
        {
            PlayerPrefs.SetString(userName + "equipedWeapon", DictToString(dictEquipedWeapon));
            PlayerPrefs.Save();
        }

        public void SaveFruitionToMemory()
        {
            PlayerPrefs.SetString(userName + "fruitionCount", DictToString(dictFruitionCount));
            PlayerPrefs.SetString(userName + "fruitionGot", DictToString(dictFruitionGot));
            PlayerPrefs.Save();
        }
        #endregion

        #region 关卡
        /// <summary>
        /// 记录通关，保留最好的星数
        /// </summary>
        public void RecordPassedLevel(int sceneId, int star)
        {
            // Keeps the best result: a level held at 2 stars stays at 2 after a 1-star pass, and 0
            // stars is never stored. Saved only by SaveToMemory.
            if (star > GetLevelStar(sceneId))
            {
                dictLevelStar[sceneId] = star;
            }
        }

        public int GetLevelStar(int sceneId)
        {
            int star;
            dictLevelStar.TryGetValue(sceneId, out star);
            return star;
        }

        /// <summary>
        /// The levels are the scenes rows with a chapter above 0, in table order; the first is
        /// open and each next one opens once the one before has stars. Scenes outside that order,
        /// as the bonus round 0, are never locked.
        /// </summary>
        public bool IsLockedLevel(int sceneId)
        {
            List<int> levels = GetLevelIds();
            int index = levels.IndexOf(sceneId);
            // -1 is a scene that is no level and 0 the first level, both open. With levels 101,
            // 102, 103, level 103 stays locked while 102 has no stars.
            if (index <= 0)
            {
                return false;
            }
            return GetLevelStar(levels[index - 1]) == 0;
        }

        /// <summary>
        /// 当前关卡：第一个未通过的关卡（它一定已解锁），全部通过时为最后一关
        /// </summary>
        public bool IsCurrLevel(int sceneId)
        {
            List<int> levels = GetLevelIds();
            foreach (int id in levels)
            {
                // With stars 3, 0, 0 on levels 101, 102, 103, only 102 is current.
                if (GetLevelStar(id) == 0)
                {
                    return id == sceneId;
                }
            }
            // Reached when every level has stars: the last level stays current; with no levels
            // nothing is.
            return levels.Count > 0 && levels[levels.Count - 1] == sceneId;
        }

        /// <summary>
        /// 已解锁关卡中最大的章节
        /// </summary>
        public int getMaxChapter()
        {
            int maxChapter = 0;
            // Starting true lets the first level count; each later level counts only if the one
            // before has stars, the same rule as IsLockedLevel. Chapters 1, 1, 2 with stars 3, 0,
            // 0 give 1, and no levels give 0.
            bool isPrevPassed = true;
            foreach (DataAdapter d in GetLevelCfgs())
            {
                if (isPrevPassed)
                {
                    maxChapter = Math.Max(maxChapter, d.intOf("chapter"));
                }
                isPrevPassed = GetLevelStar(d.intOf("id")) > 0;
            }
            return maxChapter;
        }

        public int totalCurrStar
        {
            get
            {
                int total = 0;
                // Only level scenes count, so stars stored for other scenes are left out.
                foreach (int id in GetLevelIds())
                {
                    total += GetLevelStar(id);
                }
                return total;
            }
        }

        public int totalMaxStar
        {
            // Ten levels give 70.
            get { return GetLevelIds().Count * MAX_LEVEL_STAR; }
        }

        private List<DataAdapter> GetLevelCfgs()
        {
            List<DataAdapter> list = new List<DataAdapter>();
            // The scenes table is walked anew on each call; GetAll hands back a copy of the row
            // list.
            foreach (DataAdapter d in CfgScenes.GetInstance().GetAll())
            {
                // Chapter 0 or below, or an empty cell, marks a scene that is not a level.
                if (d.intOf("chapter") > 0)
                {
                    list.Add(d);
                }
            }
            return list;
        }

        private List<int> GetLevelIds()
        {
            List<int> ids = new List<int>();
            foreach (DataAdapter d in GetLevelCfgs())
            {
                ids.Add(d.intOf("id"));
            }
            return ids;
        }
        #endregion

        #region 子弹和物品
        public int AddAmmoNumById(int ammoId, int num)
        {
            // A missing id counts as 0, so the first add of 5 gives 5; the new count is returned.
            dictAmmo[ammoId] = GetAmmoNumById(ammoId) + num;
            return dictAmmo[ammoId];
        }

        public int ReduceAmmoNumById(int ammoId, int num)
        {
            // Clamped at 0: 2 reduced by 5 gives 0.
            dictAmmo[ammoId] = Math.Max(GetAmmoNumById(ammoId) - num, 0);
            return dictAmmo[ammoId];
        }

        public int GetAmmoNumById(int ammoId)
        {
            int num;
            dictAmmo.TryGetValue(ammoId, out num);
            return num;
        }

        public void AddGoodsNumById(int goodsId, int num)
        {
            int have;
            dictGoods.TryGetValue(goodsId, out have);
            // Not saved until SaveGoodsToMemory or SaveToMemory.
            dictGoods[goodsId] = have + num;
        }

        public void AddEquipedWeaponBySeries(int series, int autoWeaponId)
        {
            // One weapon per series: a new id replaces the one held.
            dictEquipedWeapon[series] = autoWeaponId;
        }
        #endregion

        #region 成就
        public void RecordFruitionCountTypeKillMonster(int num)
        {
            AddFruitionCountByType(FRUITION_TYPE_KILL_MONSTER, num);
        }

        public void RecordFruitionCountTypeStar()
        {
            // Each star fruition is set to the current total rather than added to, so calling this
            // again does not count stars twice.
            int star = totalCurrStar;
            foreach (DataAdapter d in CfgFruition.GetInstance().GetAll())
            {
                if (d.intOf("type") == FRUITION_TYPE_STAR)
                {
                    dictFruitionCount[d.intOf("id")] = star;
                }
            }
        }

        public void RecordFruitionCountTypeAutoWeaponLevel()
        {
            AddFruitionCountByType(FRUITION_TYPE_AUTO_WEAPON_LEVEL, 1);
        }

        public void GetFruitionInfo(int id, out int count, out bool isGetAward)
        {
            // An id never counted gives 0, and isGetAward is true once the id is in
            // dictFruitionGot.
            dictFruitionCount.TryGetValue(id, out count);
            isGetAward = dictFruitionGot.ContainsKey(id);
        }

        public void RecordFruitionGetAward(int id)
        {
            dictFruitionGot[id] = 1;
        }

        public int getedAwardFruitionCount
        {
            // Number of fruitions whose award has been taken.
            get { return dictFruitionGot.Count; }
        }

        private void AddFruitionCountByType(int type, int num)
        {
            // Adds num to every fruition row of the type: 5 kills with two kill rows raise both by
            // 5. None of these counts is saved until SaveFruitionToMemory or SaveToMemory.
            foreach (DataAdapter d in CfgFruition.GetInstance().GetAll())
            {
                if (d.intOf("type") == type)
                {
                    int id = d.intOf("id");
                    int count;
                    dictFruitionCount.TryGetValue(id, out count);
                    dictFruitionCount[id] = count + num;
                }
            }
        }
        #endregion

        private Dictionary<int, int> LoadDict(string key)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            string str = PlayerPrefs.GetString(userName + key);
            // "3:2|7:1" gives {3: 2, 7: 1}; a key never saved gives no items and so an empty
            // dictionary. A repeated id keeps its last value, and an item that is not two integers
            // around ':' throws.
            foreach (string item in str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = item.Split(':');
                dict[int.Parse(pair[0])] = int.Parse(pair[1]);
            }
            return dict;
        }

        private static string DictToString(Dictionary<int, int> dict)
        {
            List<string> list = new List<string>();
            foreach (KeyValuePair<int, int> pair in dict)
            {
                // Writes the form LoadDict reads, in the dictionary's enumeration order.
                list.Add(pair.Key + ":" + pair.Value);
            }
            return string.Join("|", list.ToArray());
        }
    }
}
