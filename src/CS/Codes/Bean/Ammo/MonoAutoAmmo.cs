/*
 * Flies a projectile in a straight line toward targetPos, which must be set before Start fixes its
 * direction and facing; it has no drop and detonates through the base checks.
 */
using CS.Codes.Actor;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Util;
using UnityEngine;
namespace CS.Codes.Bean.Ammo
{
    //跟踪武器
    public class MonoAutoAmmo : MonoAmmo
    {
        public Vector3 targetPos;

        private void Start()
        {
            myTrans = transform;
            direction = targetPos - myTrans.position;
            direction = direction.normalized;
            myTrans.LookAt(targetPos);
        }

        protected override void UpdatePosition()
        {
            Vector3 newPos = myTrans.position;
            newPos += direction * speed * Time.deltaTime;
            myTrans.position = newPos;
        }
    }
}
