/*
 * Drags the actor from where it stood at Start toward targetPoint over the buff's duration. It
 * holds the actor idle and keeps isCiLi set until End.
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
    /// 刺痛
    /// </summary>
    public class Buff_ci_li : BaseBuff
    {
        public Vector3 oldPosition;
        /// <summary>
        /// Public field that this class never sets, so the caller must assign it before the first
        /// Do.
        /// </summary>
        public Vector3 targetPoint;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.ci_li;
            base.Init(cfg);
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            target.isCiLi = true;
            oldPosition = target.myTrans.position;
        }

        public override void Do(int maxPriority)
        {
            base.Do(maxPriority);
            if (isEnd)
                return;
            // A buff with priority 0 always runs; any other runs only while no buff on the actor
            // has a higher priority.
            if (priority != 0 && maxPriority > priority)
                return;
            target.state = MonoActor.ActorState.idle;

            float percent = (Time.time - startTime) / duration;
            // Movement is capped at 80 percent of the way. With duration 2 at 1 s elapsed, percent
            // 0.5 moves 0.4 of the way, and the buff ends near the 0.8 mark.
            target.myTrans.position = Vector3.Lerp(oldPosition, targetPoint, percent * 0.8f);
        }

        public override void End()
        {
            base.End();
            target.isCiLi = false;
        }
    }
}
