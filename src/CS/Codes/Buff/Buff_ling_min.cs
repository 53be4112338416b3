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
    public class Buff_ling_min : BaseBuff
    {
        public int times;

        public int currTimes;

        private float oldSpeed;

        private float move_pertime;

        public float lastTime;
        
        /// <summary>
        /// These flags are static, so they are shared by every instance.
        /// </summary>
        public static bool isLeft = false;
        public static bool isHead;

        /// <summary>
        /// Set once this buff has chosen its direction.
        /// </summary>
        public bool isDirectionChosen;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.ling_min;
            base.Init(cfg);

            times = cfg.intOf("times");

            lastTime = Time.time;  
            isLeft = true;
            move_pertime = cfg.floatOf("move_pertime");
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            oldSpeed = target.speed;
            target.speed = oldSpeed * move_pertime / 100;
        }

        public override void Do(int maxPriority)
        {
            base.Do(maxPriority);
            if (isEnd)
                return;
            if (priority != 0 && maxPriority > priority)
                return;

            Vector3 vec=new Vector3(0,0,0);
            // Each buff chooses its direction on its first Do. On later frames vec stays zero, so
            // the target is the actor's own position, which an enemy ignores as it keeps running.
            if (!isDirectionChosen)
            {
                // Each of the four directions has a 25% chance.
                int num = UnityEngine.Random.Range(0, 100);
                if (num < 25)
                {
                    vec = new Vector3(-1, 0, 1);
                }
                else if (num < 50)
                {
                    vec = new Vector3(-1, 0, -1);
                }
                else if (num < 75)
                {
                    vec = new Vector3(0, 0, 1);
                }
                else
                {
                    vec = new Vector3(0, 0, -1);
                }
                isDirectionChosen = true;
            }          

            vec *= 10000;
            vec += target.myTrans.position;
            vec.y = target.myTrans.position.y;

            target.MoveTo(vec);
        }

        public override void End()
        {
            base.End();
            isDirectionChosen = false;
            // Restores the speed captured at Start and clears isDirectionChosen.
            target.speed = oldSpeed;
            target.state = MonoActor.ActorState.idle;
        }

      
    }
}
