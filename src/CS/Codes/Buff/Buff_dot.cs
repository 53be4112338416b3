/*
 * Deals hp_pertime damage up to times hits, spaced evenly across the duration.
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

using Object = System.Object;


namespace CS.Codes.Buff
{
    /// <summary>
    /// 持续伤害
    /// </summary>
    public class Buff_dot : BaseBuff
    {
        public int hp_pertime;

        public int times;

        public int currTimes;

        private float lastTime;

        private float delta;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.dot;
            base.Init(cfg);

            hp_pertime = cfg.intOf("hp_pertime");
            times = cfg.intOf("times");

            // Ticks are timed from Init, so the first hit lands one interval after Init.
            lastTime = Time.time;
            // Example: duration 5 and times 5 give one hit per second.
            delta = duration / times;
        }

        public override void Do(int maxPriority)
        {
            // base.Do may set isEnd on this frame, but a tick that is due is still applied below.
            base.Do(maxPriority);
            if (priority != 0 && maxPriority > priority)
                return;
            // currTimes caps the hits at times even if frames come late.
            if (Time.time - lastTime >= delta && currTimes < times)
            {
                lastTime = Time.time;
                currTimes++;
                target.Hurt(null, hp_pertime);
            }
        }

        public override void End()
        {
            base.End();
        }
    }
}
