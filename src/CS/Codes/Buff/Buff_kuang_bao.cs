/*
 * Sets the target's atkPercent while active. Do resets it to 1 and ends the buff once duration has
 * passed since Init.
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
    /// 狂暴
    /// </summary>
    public class Buff_kuang_bao : BaseBuff
    {
        public int times;
        private float lastTime;

        public int currTimes;

        /// <summary>
        /// Starts at 1 and gains the integer part of atk_pertime / 100.
        /// </summary>
        public int atkPercent=1;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.kuang_bao;
            base.Init(cfg);

            // Integer division truncates: atk_pertime 150 adds 1 for a total of 2, while 50 adds 0
            // and leaves 1.
            atkPercent += cfg.intOf("atk_pertime") / 100;
            times = cfg.intOf("times");
            lastTime = Time.time;           
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            target.atkPercent = atkPercent;       
        }

        public override void Do(int maxPriority)
        {
            // Does not call base.Do; timing comes from lastTime set at Init, and the end is also
            // limited by currTimes < times.
            if (Time.time - lastTime >= duration && currTimes < times)
            {
                lastTime = Time.time;
                currTimes++;
                target.atkPercent = 1;
                End();
            }
            else if (currTimes >= times)
            {
                return;
            }
            if (isEnd)
                return;
            if (priority != 0 && maxPriority > priority)
                return;
           
        }

        public override void End()
        {
            base.End();
            target.state = MonoActor.ActorState.idle;
        }
    }
}
