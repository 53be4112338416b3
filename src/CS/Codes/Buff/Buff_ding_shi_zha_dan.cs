/*
 * Deals hp_pertime damage to the target once, when duration has passed since Init, and then ends.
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
    /// <summary>
    /// 定时炸弹
    /// </summary>
    public class Buff_ding_shi_zha_dan : BaseBuff
    {
        public int damage;

        public override void Init(DataAdapter cfg)
        {
            base.Init(cfg);
            damage = cfg.intOf("hp_pertime");
        }

        /// <summary>
        /// Overrides Do without calling base and without a priority check, so the damage fires
        /// regardless of other buffs.
        /// </summary>
        public override void Do(int maxPriority)
        {
            if (Time.time - startTime >= duration)
            {
                // Damage is applied with a null source.
                target.Hurt(null, damage);
                End();
            }

        }
    }
}
