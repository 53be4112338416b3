/*
 * Slows the actor by the move_pertime percentage and, once at Start, sends it toward a random far
 * point on its own height plane. End restores the captured speed and sets the actor idle.
 * InterruptEnd only restores speed.
 */
using System;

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
    /// 错乱
    /// </summary>
    public class Buff_cuo_luan : BaseBuff
    {
        private float oldSpeed;

        private float move_pertime;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.cuo_luan;
            base.Init(cfg);
            move_pertime = cfg.floatOf("move_pertime");
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            oldSpeed = target.speed;
            // move_pertime is a percentage: speed 4 with a value of 50 gives 2.
            target.speed = oldSpeed * move_pertime / 100;

            Vector3 vec = new Vector3(
                UnityEngine.Random.Range(-1f, 1f),
                0,
                UnityEngine.Random.Range(-1f, 1f)
                );

            // The random direction, with each axis between -1 and 1, is scaled by 10000 so the
            // point lies far beyond reach. Setting y to the actor's height keeps the walk level.
            vec *= 10000;
            vec += target.myTrans.position;
            vec.y = target.myTrans.position.y;

            target.MoveTo(vec);
        }

        public override void End()
        {
            base.End();
            target.speed = oldSpeed;
            target.state = MonoActor.ActorState.idle;
        }

        /// <summary>
        /// Does not call base, so isEnd is not set and the state is left as is; ClearBuff empties
        /// the list afterwards anyway.
        /// </summary>
        public override void InterruptEnd()
        {
            target.speed = oldSpeed;
        }
    }
}
