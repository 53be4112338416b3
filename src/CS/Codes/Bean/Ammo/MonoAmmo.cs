/*
 * Moves a projectile each frame with a constant velocity plus an accelerating drop, and detonates
 * it once when it reaches the ground or comes within touchRange of a living enemy. Detonation
 * rolls a critical hit, plays sound and effect, then damages up to hit_max enemies inside
 * damageRange in list order, with damage falling off with distance, and may give survivors up to
 * three configured buffs. Multi-kills add a bonus to the level score. After detonation,
 * needDestroy stops further checks while the object keeps moving until it is destroyed a second
 * later.
 */
using CS.Codes.Actor;
using CS.Codes.Buff;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Util;
using UnityEngine;
namespace CS.Codes.Bean.Ammo
{
    public class MonoAmmo : MonoBehaviour
    {
        #region Field
        /// <summary>
        /// Ammo config row that supplies the effect name, the hit cap and the three buff slots read
        /// in OnTrigger.
        /// </summary>
        public DataAdapter cfg;
        public Vector3 direction;
        public float speed;

        public float cfgSpeed;
        public Transform myTrans;
        public float dropSpeed;
        public float dropAccelerateSpeed;

        protected bool needDestroy;
        public float touchRange;
        public float damageRange;
        /// <summary>
        /// Minimum and maximum damage, both inclusive; when the maximum is 0 or less, no damage is
        /// dealt.
        /// </summary>
        public int[] damage;
        public string triggerAudio;
        public int playerId;
        public bool isCrit;

        /// <summary>
        /// Percent chance of a critical hit, and the multiplier applied to a critical hit's damage.
        /// </summary>
        public int critRandom = 30;
        public int critHurtRate = 2;
        #endregion

        #region Method
        private void Start()
        {
            myTrans = transform;
            // Only the direction is normalised, so speed alone sets the distance covered per
            // second.
            direction = direction.normalized;
        }

        private void Update()
        {
            // Movement runs before the needDestroy check, so a spent shot keeps flying during its
            // destroy delay.
            UpdatePosition();
            if (needDestroy)
                return;
            if (CheckTrigger())
            {
                OnTrigger();
                OnTriggerEnd();
            }
        }

        protected virtual void UpdatePosition()
        {
            Vector3 newPos = myTrans.position;
            newPos += direction * speed * Time.deltaTime;
            // The drop uses dropSpeed from before this frame's increase: starting at 0 with
            // acceleration 10, the first frame drops nothing and the next drops 10 times its frame
            // time.
            newPos += Vector3.down * dropSpeed * Time.deltaTime;
            dropSpeed += dropAccelerateSpeed * Time.deltaTime;
            myTrans.position = newPos;
        }

        protected virtual bool CheckTrigger()
        {
            // Reaching y 0 counts as a hit even when no enemy is near.
            if (myTrans.position.y <= 0)
                return true;
            foreach (var item in GameManager.GetInstance().listEnemy)
            {
                if (item.IsDead || item.myController == null)
                    continue;
                // Distance is measured to the nearest point on the enemy's controller bounds, not
                // to its centre, so larger enemies are reached sooner.
                Vector3 target = item.myController.ClosestPointOnBounds(myTrans.position);
                if (Vector3.Distance(target, myTrans.position) < touchRange)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void OnTrigger()
        {
            //暴击
            if (critRandom > Random.Range(0, 100))
            {
                // With the default critRandom of 30, the roll of 0 to 99 gives a 30% crit chance,
                // marked by a light camera shake.
                CameraManager.GetInstance().Shake(0.05f, 5f, Vector3.up, 0.2f);
                isCrit = true;
            }
            // Stopping the layer first cuts off the previous ammo sound, so only this one plays.
            AudioManager.GetInstance().Stop(AudioManager.LAYER_AMMO);
            AudioManager.GetInstance().Play(AudioManager.LAYER_AMMO, triggerAudio, false);
            EffectManager.CreateEffect(cfg.stringOf("attack_effect"), myTrans.position);
            // hit_max caps how many enemies take damage; enemies are taken in listEnemy order, not
            // by distance.
            int hitMax = cfg.intOf("hit_max");
            int hitNum = 0;
            int killNum = 0;
            int killScore = 0;
            //爆炸
            foreach (var item in GameManager.GetInstance().listEnemy)
            {
                // Dead enemies, enemies with no controller and invulnerable enemies are skipped
                // and do not count toward the cap.
                if (item.IsDead || item.myController == null || item.isWuDi)
                    continue;
                Vector3 target = item.myController.ClosestPointOnBounds(myTrans.position);
                if (hitNum < hitMax && Vector3.Distance(target, myTrans.position) < damageRange)
                {
                    ++hitNum;
                    if (damage[1] > 0)
                    {
                        // Damage falls off linearly, from full at the blast point to zero at
                        // damageRange.
                        float hurtRate = 1f - Vector3.Distance(target, myTrans.position) / damageRange;
                        // For example, damage 100 to 100, defense 20, damageRate 1 and a bounds
                        // point 1 unit away in a range of 4 give (100 - 20) * 1 * 0.75 = 60, or
                        // 120 on a crit; the cast truncates toward zero.
                        int injuredBlood = (int)((Random.Range(damage[0], damage[1] + 1) - item.cfg.intOf("defense")) * FightLevelModel.GetInstance().damageRate * hurtRate);
                        if (isCrit)
                        {
                            item.Hurt(this, injuredBlood * critHurtRate);
                        }
                        else
                        {
                            item.Hurt(this, injuredBlood);
                        }
                    }
                    // Kills count toward the combo bonus and get no buffs; each survivor rolls all
                    // three buff slots.
                    if (item.IsDead)
                    {
                        killScore += item.score;
                        killNum++;
                        CameraManager.GetInstance().Shake(0.1f, 5f, Vector3.up, 0.2f);
                        continue;
                    }
                    DealBuff(item, cfg.intOf("buff1"), cfg.intOf("rate1"));
                    DealBuff(item, cfg.intOf("buff2"), cfg.intOf("rate2"));
                    DealBuff(item, cfg.intOf("buff3"), cfg.intOf("rate3"));
                }
            }
            if (killNum > 1)
            {
                // Each kill beyond the first adds 5% of the killed enemies' total score: three
                // kills worth 300 add 300 * 2 * 0.05 = 30.
                FightLevelModel.GetInstance().killMonsterScore += (int)(killScore * (killNum - 1) * 0.05f);
            }
            if (killNum >= 3)
            {
                FightLevelModel.GetInstance().tripleKillCount++;
            }
        }

        /// <summary>
        /// Rolls one buff slot against an actor; an id or rate of 0, or a dead actor, does nothing.
        /// </summary>
        protected virtual void DealBuff(MonoActor actor, int buffId, int rate)
        {
            if (buffId == 0 || rate == 0 || actor.IsDead)
                return;
            DataAdapter buffAdapter = CfgBuff.GetInstance().GetById(buffId);
            // The roll takes 0 to 99 and passes when it is at most rate, so a rate of 30 passes on
            // 31 of the 100 values and a rate of 99 or more always passes.
            if (UnityEngine.Random.Range(0, 100) <= rate)
            {
                switch ((BaseBuff.BuffType)buffAdapter.intOf("type"))
                {
                    // This buff and the you_huo buff get the blast position as their target point,
                    // set to the actor's own height so the point is level with the actor.
                    case BaseBuff.BuffType.ci_li:
                        Buff_ci_li buff0 = new Buff_ci_li();
                        buff0.Init(buffAdapter);
                        buff0.targetPoint = myTrans.position;
                        buff0.targetPoint.y = actor.myTrans.position.y;
                        actor.AddBuff(buff0);
                        break;
                    case BaseBuff.BuffType.cuo_luan:
                        Buff_cuo_luan buff1 = new Buff_cuo_luan();
                        buff1.Init(buffAdapter);
                        actor.AddBuff(buff1);
                        break;
                    case BaseBuff.BuffType.dot:
                        Buff_dot buff2 = new Buff_dot();
                        buff2.Init(buffAdapter);
                        actor.AddBuff(buff2);
                        // This buff and jian_su also tint the actor with their matching colour.
                        actor.SetMainColor(actor.ZHONG_DU_COLOR);
                        break;
                    case BaseBuff.BuffType.ji_yun:
                        Buff_ji_yun buff3 = new Buff_ji_yun();
                        buff3.Init(buffAdapter);
                        actor.AddBuff(buff3);
                        break;
                    case BaseBuff.BuffType.jian_su:
                        Buff_jian_su buff4 = new Buff_jian_su();
                        buff4.Init(buffAdapter);
                        actor.AddBuff(buff4);
                        actor.SetMainColor(actor.JIAN_SU_COLOR);
                        break;
                    case BaseBuff.BuffType.you_huo:
                        Buff_you_huo buff5 = new Buff_you_huo();
                        buff5.Init(buffAdapter);
                        buff5.targetPoint = myTrans.position;
                        buff5.targetPoint.y = actor.myTrans.position.y;
                        actor.AddBuff(buff5);
                        break;
                    case BaseBuff.BuffType.ding_shi_zha_dan:
                        Buff_ding_shi_zha_dan buff6 = new Buff_ding_shi_zha_dan();
                        buff6.Init(buffAdapter);
                        actor.AddBuff(buff6);
                        break;
                }
            }

        }

        protected virtual void OnTriggerEnd()
        {
            // needDestroy stops Update from checking or triggering again during the one-second
            // delay before destruction, while the effect stops at once.
            needDestroy = true;
            Destroy(gameObject, 1);
            Utils.StopEffect(gameObject);
        }
        #endregion
    }
}
