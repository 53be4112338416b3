using CS.Codes.Actor;
using CS.Codes.Model;
using UnityEngine;
namespace CS.Codes.AI
{
    /// <summary>
    /// Drives one enemy, called by the actor each frame while it lives: it stands for idleTime,
    /// walks to the nearest hit target, attacks it once in range, and now and then tries its
    /// special action.
    /// </summary>
    public class SmartEnemyAI
    {
        private MonoEnemy actor;
        private Transform target;

        public SmartEnemyAI(MonoEnemy actor)
        {
            this.actor = actor;
        }

        public void Think()
        {
            // Stunned, pulled or lured actors are moved by their buffs; the mouse fight has no
            // walking or attacks, and cheering (the player lost) ends the fight for them.
            if (actor.IsDead || actor.isJiYun || actor.isCiLi || actor.isYouHuo)
                return;
            if (SelfModel.GetInstance().isGameOver || SelfModel.GetInstance().isMouseFight)
                return;
            if (actor.state == MonoActor.ActorState.cheer || actor.state == MonoActor.ActorState.hit)
                return;

            DoSpecial();

            if (target == null)
                target = FindTarget();
            if (target == null)
                return;
            if (actor.HorizontalDistanceTo(target.position) <= actor.range)
            {
                actor.Attack();
            }
            else if (actor.state == MonoActor.ActorState.attack
                     || (actor.state == MonoActor.ActorState.idle && Time.time - actor.stateStartTime >= actor.idleTime))
            {
                // Kept at its own height, so the walk stays on the ground.
                actor.MoveTo(new Vector3(target.position.x, actor.myTrans.position.y, target.position.z));
            }
        }

        /// <summary>
        /// Every needSpecialIntervalTime seconds a roll of specialRate percent; a monster with a
        /// fly_model throws it.
        /// </summary>
        private void DoSpecial()
        {
            if (Time.time - actor.lastSpecialIntervalTime < actor.needSpecialIntervalTime)
                return;
            actor.lastSpecialIntervalTime = Time.time;
            actor.needSpecialIntervalTime = Random.Range(actor.cfgSpecialIntervalTime[0], actor.cfgSpecialIntervalTime[1]);
            if (Random.Range(0, 100) < actor.specialRate && !string.IsNullOrEmpty(actor.ammoModel) && actor.ammoModel != "0")
                actor.ShootAmmo();
        }

        private Transform FindTarget()
        {
            Transform nearest = null;
            float distance = float.MaxValue;
            foreach (Transform hit in actor.listTargetHit)
            {
                float d = actor.HorizontalDistanceTo(hit.position);
                if (d < distance)
                {
                    distance = d;
                    nearest = hit;
                }
            }
            return nearest;
        }
    }
}
