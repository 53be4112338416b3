/*
 * Tracks a two-player level: both players' hp share one maxHp, and each player has a kill score.
 * ResetInfo reads hp from GameMultiLevel.currSceneCfg at level start, Hurt lowers one player's hp
 * and updates that player's panel, and AddMonsterSocre credits kills. The level is lost as soon as
 * either player reaches 0 hp.
 */
using CS.Codes.Actor;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Scene;

namespace CS.Codes.Model
{
    public class MultiFightLevelModel
    {
        static MultiFightLevelModel _inst;

        public int maxHp = 1;
        public int hp1;
        public int hp2;
        public int killMonsterScore1;
        public int killMonsterScore2;

        public static MultiFightLevelModel GetInstance()
        {
            if (_inst == null)
            {
                _inst = new MultiFightLevelModel();
            }
            return _inst;
        }

        public void Hurt(int playerId, int bloodNum)
        {
            // Once either player is dead every further hit is ignored, which also keeps the defeat
            // block below from running twice.
            if (IsDead || bloodNum == 0) return;
            // Player id 1 hurts player one; any other id is applied to player two.
            if (playerId == 1)
            {
                hp1 -= bloodNum;
                hp1 = hp1 > 0 ? hp1 : 0;
                GameMultiLevel.inst.multiHpPanel1.SetHp(hp1, maxHp);
            }
            else
            {
                hp2 -= bloodNum;
                hp2 = hp2 > 0 ? hp2 : 0;
                GameMultiLevel.inst.multiHpPanel2.SetHp(hp2, maxHp);
            }

            // Unlike the single-player model, defeat here does not check isGameOver first and
            // saves right away.
            if (IsDead)  //失败条件
            {
                AudioManager.GetInstance().Play(AudioManager.LAYER_SOUND_EFFECT, "fail", false);
                UI.MonoMultiFightEndPanel.Open();
                SelfModel.GetInstance().isGameOver = true;
                SelfModel.GetInstance().SaveToMemory();
                foreach (MonoEnemy enemy in GameManager.GetInstance().listEnemy)
                {
                    enemy.state = MonoActor.ActorState.cheer;
                }
            }
        }

        public void AddMonsterSocre(MonoActor actor)
        {
            // Same routing as Hurt: belongPlayerId 1 credits player one, anything else player two.
            if (actor.belongPlayerId == 1)
            {
                killMonsterScore1 += actor.score;
            }
            else
            {
                killMonsterScore2 += actor.score;
            }
        }

        
        public void ResetInfo()
        {
            hp1 = hp2 = maxHp = GameMultiLevel.currSceneCfg.intOf("hp");
            killMonsterScore1 = 0;
            killMonsterScore2 = 0;
        }
        
        public bool IsDead
        {
            get { return hp1 <= 0 || hp2 <= 0; }

        }
    }
}
