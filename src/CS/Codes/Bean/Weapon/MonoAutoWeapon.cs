/*
 * Runs an automatic turret. Each frame, unless paused or the game is over, it waits out its
 * cooldown, picks the nearest living enemy in range, turns toward it and plays the attack
 * animation sped up to fit one cooldown. When the looping clip passes the configured attack point,
 * Fire spawns a homing shot and restarts the cooldown, which puts the weapon back to idle on the
 * next frame. Shared settings come from the level's current weapon config and per-turret ones from
 * cfg, which must be assigned before Start.
 */
using CS.Codes.Actor;
using CS.Codes.Bean.Ammo;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.Util;
using UnityEngine;
namespace CS.Codes.Bean.Weapon
{
    class MonoAutoWeapon : MonoBehaviour
    {
        public WeaponState _state;
        public Animator myAnimator;
        public CharacterController myController;
        public Transform transAmmoContainer;
        public Transform myTrans;

        public GameObject goAmmo;
        public string fireAudio;

        public Vector3 fireDir;
        public Vector2 range;
        public DataAdapter cfg;
        public DataAdapter cfgAmmo;

        /// <summary>
        /// Time of the last shot; together with deltaFireTime it decides whether Update may attack.
        /// </summary>
        public float lastFireTime;
        public float deltaFireTime;
        public float animationSpeed;

        public Vector3 targetPos;

        public float attackRange;
        float attackTime;

        public enum WeaponState
        {
            idle = 1,//待机
            attack = 4,//攻击
        }

        void Start()
        {
            myAnimator = GetComponent<Animator>();
            myController = gameObject.AddComponent<CharacterController>();
            myTrans = transform;
            fireDir = GameLevel.currWeaponCfg.vector3Of("fire_dir");
            range = GameLevel.currWeaponCfg.vector2Of("range");
            fireAudio = GameLevel.currWeaponCfg.stringOf("sound_fire");
            attackRange = cfg.floatOf("range");
            attackTime = cfg.floatOf("attack_time");
            state = WeaponState.idle;
            // The ammo row is loaded before ResetAmmo, which reads its model name.
            cfgAmmo = CfgAmmo.GetInstance().GetById(cfg.intOf("ammo_id"));
            // attack_rate is shots per second, and a value of 0 makes the cooldown infinite;
            // attack_time is the percent of the attack clip at which the shot leaves.
            deltaFireTime = 1f / cfg.floatOf("attack_rate");
            ResetAmmo();
        }

        public WeaponState state
        {
            get { return _state; }
            set
            {
                _state = value;
                // 设置动画状态
                myAnimator.SetInteger("state", (int)value);
            }
        }

        void Update()
        {
            // With a time scale of 0 the weapon does nothing and keeps its current state.
            if (Time.timeScale == 0)
                return;
            if (SelfModel.GetInstance().isGameOver)
            {
                state = WeaponState.idle;
                return;
            }
            //冷却中
            if (Time.time - lastFireTime < deltaFireTime)
            {
                // While cooling down, the weapon idles at normal animation speed.
                state = WeaponState.idle;
                myAnimator.speed = 1;
                return;
            }
            MonoActor target = FindAimActor();
            if (target == null)
            {
                return;
            }
            targetPos = target.myTrans.position;
            // Aiming at half the target's true height points the shot at its middle.
            targetPos.y += target.actorTrueHeight * 0.5f;
            // The rotation is reset before turning, so the turn is absolute; Vector2.Angle has no
            // sign, so it is negated for targets on the +x side.
            myTrans.rotation = Quaternion.identity;
            Vector3 dir = targetPos - myTrans.position;
            float angle = Vector2.Angle(Vector2.up, new Vector2(dir.x, dir.z));
            if (dir.x > 0)
                angle = -angle;
            transform.Rotate(Vector3.down, angle + 180);
            if (state != WeaponState.attack)
            {
                state = WeaponState.attack;
                AnimatorStateInfo animatorInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
                // The clip is sped up so one play fits one cooldown: a 1.5-second clip with a
                // 0.5-second cooldown plays at speed 3. This runs only when attack is entered, so
                // the speed is set once per shot.
                animationSpeed = animatorInfo.length / deltaFireTime;
                myAnimator.speed = animationSpeed;
            }
            CheckAttack();
        }
        //开火
        protected void Fire()
        {
            // Restarting the cooldown first makes the next Update idle instead of firing again.
            lastFireTime = Time.time;//开始冷却
            var ammo = Resources.Load("Effect/" + cfgAmmo.stringOf("fly_effect"));
            GameObject goShot = Instantiate(ammo) as GameObject;
            MonoAutoAmmo autoAmmo = goShot.AddComponent<MonoAutoAmmo>();
            autoAmmo.speed = cfgAmmo.floatOf("speed");
            autoAmmo.targetPos = targetPos;
            autoAmmo.touchRange = cfgAmmo.floatOf("touch_range");
            autoAmmo.damageRange = cfgAmmo.floatOf("damage_range");
            autoAmmo.damage = cfgAmmo.intArrayOf("damage");
            autoAmmo.triggerAudio = cfgAmmo.stringOf("sound");
            autoAmmo.cfg = cfgAmmo;
            // The shot spawns 4 units along world x and 0.5 up from the weapon; its own Start then
            // aims it at the targetPos set here.
            goShot.transform.position = myTrans.position + new Vector3(4, 0.5f, 0);
        }

        public void ResetAmmo()
        {
            if (goAmmo != null)
                Destroy(goAmmo);
            // Replaces any earlier ammo model with one from the Ammo folder, placed 10000 units
            // out on each axis under the container with its particles stopped.
            goAmmo = Instantiate(Resources.Load("Ammo/" + cfgAmmo.stringOf("model"))) as GameObject;
            goAmmo.transform.parent = transAmmoContainer;
            goAmmo.transform.localPosition = new Vector3(10000, 10000, 10000);
            Utils.StopParticleSystem(goAmmo);
        }

        protected MonoActor FindAimActor()
        {
            Vector3 pos = myTrans.position;
            // Only enemies strictly closer than attackRange on the level plane qualify; the
            // closest living one is chosen, and null means none.
            float distance = attackRange;
            float curDist;
            MonoActor target = null;
            foreach (var item in GameManager.GetInstance().listEnemy)
            {
                curDist = item.HorizontalDistanceTo(pos);
                if (curDist < distance && !item.IsDead)
                {
                    distance = curDist;
                    target = item;
                }
            }
            return target;
        }

        /// <summary>
        /// Fires when the attack-tagged clip, within its current loop, passes attack_time percent.
        /// </summary>
        private void CheckAttack()
        {
            //检测攻击帧
            AnimatorStateInfo currStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
            //动作未开始
            if (!currStateInfo.IsTag("attack"))
                return;
            float timePos = currStateInfo.normalizedTime;
            // Dropping the whole part keeps only the position within the current loop:
            // normalizedTime 2.45 becomes 0.45, which fires when attack_time is 40.
            timePos -= (int)timePos;
            //攻击点已达到
            if (timePos > attackTime / 100)
            {
                Fire();
            }
        }
    }

}
