/*
 * Holds the state of one single-player level: remaining hp, whether the player was hurt, ammo use
 * and kill score. ResetInfo must run at level start, after GameLevel.currSceneCfg is set, because
 * it reads hp from that config; Hurt and RecordUseAmmo then update the counters during play.
 * Score, grade and stars are derived on demand from these counters and the scene thresholds, and
 * GrantAward turns the grade into gold and possibly treasure at most once per level.
 */
using CS.Codes.Actor;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Scene;
using CS.Codes.UI;

namespace CS.Codes.Model
{
    public class FightLevelModel
    {
        static FightLevelModel _inst;
        public int chapter = 1;

        /// <summary>
        /// Starts at 1 so the hp divisions below are defined before ResetInfo; a config hp of 0
        /// would make them divide by zero.
        /// </summary>
        public int maxHp = 1;
        public int hp;
        public bool isUnhurt = true;
        public float damageRate = 1;
        public int useExpertAmmoCount;  //使用高级子弹数量
        public int useSpecialAmmoCount; //使用特别子弹数量

        public int tripleKillCount;

        public int killMonsterScore;
        public int useAmmoScore;
        public bool hasGrantAward;

        public int currMaxLevelId;

        public static FightLevelModel GetInstance()
        {
            if (_inst == null)
            {
                _inst = new FightLevelModel();
            }
            return _inst;
        }

        public void Hurt(int bloodNum)
        {
            // Does nothing once dead or for zero damage, so the lose panel opens only once and a
            // zero hit keeps isUnhurt.
            if (IsDead || bloodNum == 0) return;
            isUnhurt = false;
            hp -= bloodNum;
            hp = hp > 0 ? hp : 0;
            MonoFightInfoPanel.GetInstance().SetHp(hp, maxHp);
            // The penalty scales with remaining health in integer arithmetic: maxHp 10, hp 10 and
            // a hit of 3 leave hp 7 and subtract 3 * 7 / 10 = 2.
            killMonsterScore -= bloodNum * hp / maxHp;
            MonoFightInfoPanel.GetInstance().RefreshScore();
            // Skips the defeat when the game has already ended, for example after a victory.
            if (IsDead && !SelfModel.GetInstance().isGameOver)  //失败条件
            {
                AudioManager.GetInstance().Play(AudioManager.LAYER_SOUND_EFFECT, "fail", false);
                MonoLoseResultPanel.Open();
                SelfModel.GetInstance().isGameOver = true;
                foreach (MonoEnemy enemy in GameManager.GetInstance().listEnemy)
                {
                    enemy.state = MonoActor.ActorState.cheer;
                }
            }
        }

        public void RecordUseAmmo(DataAdapter ammoCfg)
        {
            // Every ammo adds its score; type 1 counts as expert and type 2 as special, other
            // types only add score.
            useAmmoScore += ammoCfg.intOf("score");
            
            int type = ammoCfg.intOf("type");
            if (type == 1)
            {
                useExpertAmmoCount++;
            }
            else if (type == 2)
            {
                useSpecialAmmoCount++;
            }
        }

        /// <summary>
        /// 获得当前关卡的评价分
        /// </summary>
        public int socre
        {
            get
            {
                // Scaled by remaining health: kill score 80 plus ammo score 20 with hp 7 of 10
                // gives 100 * 7 / 10 = 70.
                return (killMonsterScore + useAmmoScore) * hp / maxHp;
            }
        }

        /// <summary>
        /// 获得当前关卡评价
        /// </summary>
        public string assessment
        {
            get
            {
                int secondStarScore = GameLevel.currSceneCfg.intOf("second_star");
                int thirdStarScore = GameLevel.currSceneCfg.intOf("third_star");
                int currScore = socre;
                // S at or above third_star, A at or above second_star, otherwise B.
                return currScore >= thirdStarScore ? "S" : currScore >= secondStarScore ? "A" : "B";
            }
        }

        /// <summary>
        /// 获得当前关卡星星个数
        /// </summary>
        public int star
        {
            get
            {
                int secondStarScore = GameLevel.currSceneCfg.intOf("second_star");
                int thirdStarScore = GameLevel.currSceneCfg.intOf("third_star");
                int expertAmmoCount = GameLevel.currSceneCfg.intOf("expert_ammo");
                int specialAmmoCount = GameLevel.currSceneCfg.intOf("special_ammo");
                int tripleKillKount = GameLevel.currSceneCfg.intOf("trible");

                int currScore = socre;

                // Base 1 to 3 from the same thresholds as the grade, plus one star each for taking
                // no damage and for meeting the expert ammo, special ammo and triple kill counts,
                // so the result ranges from 1 to 7; a config count of 0 always earns its star.
                int starCount = currScore >= thirdStarScore ? 3 : currScore >= secondStarScore ? 2 : 1;
                starCount += isUnhurt ? 1 : 0;
                starCount += useExpertAmmoCount >= expertAmmoCount ?  1 : 0;
                starCount += useSpecialAmmoCount >= specialAmmoCount ? 1 : 0;
                starCount += tripleKillCount >= tripleKillKount ? 1 : 0;

                return starCount;
            }
        }

        /// <summary>
        /// 发奖励
        /// </summary>
        public void GrantAward()
        {
            // hasGrantAward is cleared only by ResetInfo, so repeated calls within one level pay
            // once.
            if (hasGrantAward)
                return;
            hasGrantAward = true;

            string type = assessment;
            var goldNum = GameLevel.currSceneCfg.intOf("award");
            // B pays the award, A the award times 1.1 and S times 1.2, truncated: an award of 105
            // gives 105, 115 or 126.
            SelfModel.GetInstance().lastLevelGold = (int)(type == "B" ? goldNum : type == "A" ? goldNum * 1.1f : goldNum * 1.2f);
            if (type == "S")
            {
                // Range(0, 10000) yields 0 to 9999 and values up to 100 win, so an S grade gives
                // 10 treasure with 101 chances in 10000.
                int randomValue = UnityEngine.Random.Range(0, 10000);
                SelfModel.GetInstance().lastLevelTreasure = randomValue <= 100? 10 : 0;
            }
            else
            {
                SelfModel.GetInstance().lastLevelTreasure = 0;
            }
            // Adds to the player's totals, while lastLevelGold and lastLevelTreasure keep this
            // level's share.
            SelfModel.GetInstance().gold += SelfModel.GetInstance().lastLevelGold;
            SelfModel.GetInstance().treasure += SelfModel.GetInstance().lastLevelTreasure;
        }

        public void ResetInfo()
        {
            hp = maxHp = GameLevel.currSceneCfg.intOf("hp");
            isUnhurt = true;
            useExpertAmmoCount = 0;
            useSpecialAmmoCount = 0;
            tripleKillCount = 0;
            killMonsterScore = 0;
            useAmmoScore = 0;
            hasGrantAward = false;
        }

        public bool IsDead
        {
            get { return hp <= 0; }

        }
    }
}
