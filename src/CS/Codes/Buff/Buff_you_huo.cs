/*
 * Sets isYouHuo and steers the actor toward targetPoint on every Do until the duration runs out.
 * End clears the flag and sets the actor idle.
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
    /// 诱惑
    /// </summary>
    public class Buff_you_huo : BaseBuff
    {
        /// <summary>
        /// Public field that this class never sets; the caller must assign it before Do runs.
        /// </summary>
        public Vector3 targetPoint;

        public override void Init(DataAdapter cfg)
        {
            type = BuffType.you_huo;
            base.Init(cfg);
        }

        public override void Start(MonoActor _target)
        {
            base.Start(_target);
            target.isYouHuo = true;
        }

        public override void Do(int maxPriority)
        {
            base.Do(maxPriority);
            if (isEnd)
                return;
            if (priority != 0 && maxPriority > priority)
                return;
            // The move order is reissued every tick, so the actor keeps heading to the point even
            // if something else redirects it.
            target.MoveTo(targetPoint);
        }

        public override void End()
        {
            base.End();
            target.isYouHuo = false;

            target.state = MonoActor.ActorState.idle;
        }
    }
}
