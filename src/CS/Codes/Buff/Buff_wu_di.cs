/*
 * Start sets isWuDi on the target and End clears it. Do ends the buff once duration has passed
 * since Init, while it is not outranked by a higher-priority buff.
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
    public class Buff_wu_di : BaseBuff
    {
        public int times;

        public int currTimes;

        private float lastTime;

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            target.isWuDi = true;
        }

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.wu_di;
            base.Init(cfg);

            times = cfg.intOf("times");

            lastTime = Time.time;     
        }

        /// <summary>
        /// Does not call base.Do. While another buff has higher priority the end check is skipped;
        /// because it compares wall time, it fires on the first free frame after duration.
        /// </summary>
        public override void Do(int maxPriority)
        {
            if (isEnd)
                return;
            if (priority != 0 && maxPriority > priority)
                return;
            // currTimes only advances when End is called, so this check passes once per buff.
            if (Time.time - lastTime >= duration && currTimes < times)
            {
                lastTime = Time.time;
                currTimes++;
                End();
            }         
        }

      

        public override void End()
        {
            base.End();
            target.isWuDi = false;
        }
 
    }
}
