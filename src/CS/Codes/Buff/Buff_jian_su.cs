/*
 * Scales the actor's speed by move_pertime percent while active and restores the value captured at
 * Start.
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
    /// 减速
    /// </summary>
    public class Buff_jian_su : BaseBuff
    {
        private float oldSpeed;

        private float move_pertime;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.jian_su;
            base.Init(cfg);
            move_pertime = cfg.floatOf("move_pertime");
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            oldSpeed = target.speed;
            // Example: speed 5 with move_pertime 30 gives 1.5.
            target.speed = oldSpeed * move_pertime / 100;
        }

        public override void End()
        {
            base.End();
            // Restores the captured value directly rather than dividing back, so speed changes
            // made in between are overwritten.
            target.speed = oldSpeed;
        }
    }
}
