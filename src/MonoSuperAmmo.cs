/*
 * Drops a special-skill shell straight down from its spawn point, spinning, and detonates it once
 * it has travelled as far as the distance from spawn to targetPos. The blast hits every living,
 * non-invulnerable enemy whose controller bounds lie within damageRange of targetPos, with no
 * falloff, defence or hit cap, and adds the same multi-kill bonus as ordinary ammo. At the end
 * step it shakes the camera, plays the config's hit sound and removes itself almost at once.
 */
using CS.Codes.Actor;
using CS.Codes.Bean.Ammo;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Util;
using UnityEngine;

//必杀技炮弹
public class MonoSuperAmmo : MonoAmmo
{
    public Vector3 targetPos;
    private Vector3 oldPos;
    public float flyDis;
    public int height;
    private float curDis;

    private void Start()
    {
        myTrans = transform;
        oldPos = myTrans.position;
        direction = Vector3.down;
        flyDis = Vector3.Distance(oldPos, targetPos);
    }

    protected override void UpdatePosition()
    {
        Vector3 newPos = myTrans.position;
        newPos += direction * speed * Time.deltaTime;
        myTrans.position = newPos;
        myTrans.Rotate(Vector3.forward, 720f * Time.deltaTime);
        // The scale is forced back to one every frame.
        myTrans.localScale = Vector3.one;
    }

    protected override bool CheckTrigger()
    {
        curDis = Vector3.Distance(oldPos, myTrans.position);
        return curDis > flyDis;
    }

    protected override void OnTrigger()
    {
        int killNum = 0;
        int killScore = 0;
        EffectManager.CreateEffect("unique_skill_hit", myTrans.position);
        //爆炸
        foreach (var item in GameManager.GetInstance().listEnemy)
        {
            if (item.IsDead || item.myController == null || item.isWuDi)
                continue;
            Vector3 target = item.myController.ClosestPointOnBounds(myTrans.position);
            // Range is measured from targetPos, not from where the shell actually is.
            if (Vector3.Distance(target, targetPos) < damageRange)
            {
                if (damage[1] > 0)
                {
                    // Damage is a random integer between the two bounds, both inclusive, so 200 to
                    // 300 can yield either end.
                    item.Hurt(this, Random.Range(damage[0], damage[1] + 1));
                }
                if (item.IsDead)
                {
                    killScore += item.score;
                    killNum++;
                    continue;
                }
            }
        }
        if (killNum > 1)
        {
            // As with ordinary ammo, three kills worth 300 in total add 30.
            FightLevelModel.GetInstance().killMonsterScore += (int)(killScore * (killNum - 1) * 0.05f);
        }
        if (killNum >= 3)
        {
            FightLevelModel.GetInstance().tripleKillCount++;
        }
    }

    protected override void OnTriggerEnd()
    {
        CameraManager.GetInstance().Shake(0.05f, 5f, Vector3.up, 0.2f);
        AudioManager.GetInstance().PlayOnce(cfg.stringOf("hit_sound"));
        needDestroy = true;
        Destroy(gameObject, 0.01f);
        Utils.StopEffect(gameObject);
    }
}
