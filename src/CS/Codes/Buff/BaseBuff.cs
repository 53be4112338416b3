/*
 * Defines the base class for timed effects on a MonoActor. Init reads the config and stamps
 * startTime, and Start binds the target. Do runs each tick with the highest priority among the
 * actor's buffs and ends the buff once its duration has passed. End only sets isEnd; the owning
 * MonoBuffEntity removes ended buffs on its next DoBuff.
 */
using UnityEngine;

using CS.Codes.Util;
using CS.Codes.Bean.Ammo;
using CS.Codes.Actor;
using CS.Codes.Model;
using CS.Codes.Manager;
using CS.Codes.Config;
using CS.Codes.Scene;


namespace CS.Codes.Buff
{
    public class BaseBuff
    {
        public enum BuffType
        {
            ji_yun = 1,
            jian_su,
            dot,
            you_huo,
            cuo_luan,
            ci_li,
            ding_shi_zha_dan,
            kuang_bao,
            wu_di,//无敌
            ling_min
        }

        public BuffType type;

        protected MonoActor target;

        /// <summary>
        /// 优先级 互斥的buff存在时生效
        /// </summary>
        public int priority;

        /// <summary>
        /// Default of 5 seconds, replaced by the config value in Init.
        /// </summary>
        protected float duration = 5;

        /// <summary>
        /// MonoBuffEntity.AddBuff resets this to refresh a buff of the same type.
        /// </summary>
        public float startTime;

        public bool isEnd;

        public string effectName;

        /// <summary>
        /// Effect height in scaled units: a release_height of 150 becomes 1.5.
        /// </summary>
        public float effectPos;

        public virtual void Init(DataAdapter cfg)
        {
            duration = cfg.floatOf("duration");

            priority = cfg.intOf("level");

            effectName = cfg.stringOf("effect_model");

            effectPos = cfg.floatOf("release_height") * 0.01f;

            // Timing starts at Init, not at Start.
            startTime = Time.time;
        }

        public virtual void Start(MonoActor _target)
        {
            this.target = _target;
        }

        public virtual void Do(int maxPriority)
        {
            // A buff ends on the first Do where elapsed time strictly exceeds duration.
            if (Time.time - startTime > duration)
            {
                End();
            }
        }

        public virtual void End()
        {
            isEnd = true;
        }

        /// <summary>
        /// The default interruption behaves like a normal End; MonoBuffEntity.ClearBuff calls it
        /// for every buff.
        /// </summary>
        public virtual void InterruptEnd()
        {
            End();
        }
    }
}
