/*
 * Stuns the actor: Start sets isJiYun and forces the actor idle, and End clears the flag. The base
 * Do handles timing.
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
    public class Buff_ji_yun : BaseBuff
    {
        public override void Init(DataAdapter cfg)
        {
            type = BuffType.ji_yun;
            base.Init(cfg);
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            target.isJiYun = true;
            target.state = MonoActor.ActorState.idle;
        }

        public override void End()
        {
            base.End();
            target.isJiYun = false;
        }
    }
}
