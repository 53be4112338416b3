/*
 * Flies an enemy projectile in a straight, spinning line toward a randomly shifted copy of
 * targetPos and ends it once it has covered 80% of the distance to the unshifted target.
 * Triggering damages nothing, and the object is removed almost at once.
 */
using CS.Codes.Actor;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Util;
using UnityEngine;
namespace CS.Codes.Bean.Ammo
{
    public class MonoEnemyAmmo : MonoAmmo
    {
        public Vector3 targetPos;
        public int flyType;
        Vector3 oldPos;
        private float flyDis;
        private void Start()
        {
            myTrans = transform;
            oldPos = myTrans.position;
            // The travel limit uses the target before the random shift: a target 50 units away
            // gives a limit of 40.
            flyDis = Vector3.Distance(oldPos, targetPos) * 0.8f;
            //随机坐标
            targetPos = new Vector3(targetPos.x + UnityEngine.Random.Range(-7f, 7f),
                                    targetPos.y + UnityEngine.Random.Range(-7f, 7f),
                                    targetPos.z + UnityEngine.Random.Range(-7f, 7f));
            // Each axis of the target was shifted by up to 7 units either way before this
            // direction is taken.
            direction = targetPos - oldPos;
            direction = direction.normalized;
        }

        protected override void UpdatePosition()
        {
            Vector3 newPos = myTrans.position;
            newPos += direction * speed * Time.deltaTime;
            myTrans.position = newPos;
            // Spins 720 degrees per second around its forward axis.
            myTrans.Rotate(Vector3.forward, 720 * Time.deltaTime);
        }

        protected override bool CheckTrigger()
        {
            return Vector3.Distance(oldPos, myTrans.position) > flyDis;
        }

        protected override void OnTrigger()
        {

        }

        protected override void OnTriggerEnd()
        {
            needDestroy = true;
            Destroy(gameObject, 0.01f);
            Utils.StopEffect(gameObject);
        }
    }
}
