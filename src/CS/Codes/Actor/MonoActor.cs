using System.Collections.Generic;
using CS.Codes.AI;
using CS.Codes.Bean.Ammo;
using CS.Codes.Buff;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Scene;
using UnityEngine;
namespace CS.Codes.Actor
{
    /// <summary>
    /// Base of every character on the map: runs its buffs, its AI and its walk each frame, hurts the
    /// player when it attacks, and takes itself off the map after its death or, in the mouse fight,
    /// once its time is up.
    /// </summary>
    public class MonoActor : MonoBuffEntity
    {
        /// <summary>
        /// Written into the animator's integer "state", numbered as MonoAutoWeapon's states.
        /// </summary>
        public enum ActorState
        {
            idle = 1,
            run,
            hit,
            attack,
            die,
            cheer,
        }

        /// <summary>
        /// How the body moves while the die clip plays: stays, is pushed back, or is thrown up and back.
        /// </summary>
        public enum DieActionType
        {
            none,
            ji_tui,
            ji_fei,
        }

        public const float HIT_TIME = 0.5f;
        public const float DIE_FORCE_TIME = 0.5f;
        public const float DIE_TIME = 1.5f;

        public Color ZHONG_DU_COLOR = new Color(0.4f, 1f, 0.4f);
        public Color JIAN_SU_COLOR = new Color(0.4f, 0.7f, 1f);

        public Transform myTrans;
        public Animator myAnimator;
        public CharacterController myController;
        public DataAdapter cfg;

        public GameObject goHeadInfo;
        public Transform transformName;
        public Transform namePanel;
        public UILabel lblName;

        public string actorName;
        public string strDeathAudio;
        public int hp;
        public int maxHp;
        public int[] damage;
        public int defense;
        public int score;
        public float speed;
        public float range;
        public float atk_speed;
        public float[] cfgSpecialIntervalTime;
        public int specialRate;
        public int hitAniRate;
        public int idleTime;

        public float lastSpecialIntervalTime;
        public float needSpecialIntervalTime;
        public float lastAttackTime;

        public float actorHeight;
        public float habitus;

        public float createMonsterTime;
        public float startDieTime;
        public Vector3 dieDir;
        public float dieSpeedY;
        public float dieForced;
        public DieActionType dieActionType;

        public Vector3 targetPoint;
        public SmartEnemyAI ai;
        public List<Transform> listTargetHit;

        public int aimPlayerId;
        public int belongPlayerId;

        public int standPos;
        public float createTime;
        public float delayTime;

        public bool isWuDi;
        public bool isJiYun;
        public bool isCiLi;
        public bool isYouHuo;
        public int atkPercent = 1;

        public Color mainColor = Color.white;
        public bool isGlow;

        public float stateStartTime;
        protected ActorState _state;
        protected ActorState prevState;

        private bool hasRemoved;
        private Vector3 dieStartPos;
        private float animatorSpeedBeforeCiLi;
        private List<MonoActor> listClick;
        private Dictionary<BaseBuff.BuffType, GameObject> dictBuffEffect = new Dictionary<BaseBuff.BuffType, GameObject>();

        /// <summary>
        /// Height of the model on the map: the config height times its scale.
        /// </summary>
        public float actorTrueHeight
        {
            get { return actorHeight * habitus; }
        }

        /// <summary>
        /// Only an actor with a life can die, so an npc (maxHp 0) never does.
        /// </summary>
        public bool IsDead
        {
            get { return maxHp > 0 && hp <= 0; }
        }

        public virtual ActorState state
        {
            get { return _state; }
            // The time of the last change lets the hit clip and the idle wait run for a set time.
            set
            {
                if (value != _state)
                {
                    prevState = _state;
                    stateStartTime = Time.time;
                }
                _state = value;
            }
        }

        public virtual void Start()
        {
            myTrans = transform;
            myAnimator = GetComponent<Animator>();
            myController = gameObject.AddComponent<CharacterController>();
            state = ActorState.idle;
            createMonsterTime = Time.time;
        }

        protected virtual void Update()
        {
            if (IsDead)
            {
                DoDie();
                return;
            }
            // Mouse-fight enemies leave once their time on the map is over.
            if (SelfModel.GetInstance().isMouseFight && delayTime > 0 && Time.time - createTime > delayTime)
            {
                TakeOff(false);
                return;
            }
            // A click reaches OnClicked only through TestClickActor: each living actor offers itself.
            if (listClick == null)
                listClick = new List<MonoActor> { this };
            SceneManager.GetInstance().TestClickActor(listClick);

            DoBuff();
            // After the hit clip the actor goes back to what it was doing.
            if (state == ActorState.hit && Time.time - stateStartTime > HIT_TIME)
                state = prevState;
            if (ai != null)
                ai.Think();
            if (state == ActorState.run || isCiLi)
                DoMove();
            if (isGlow)
                ClearGlow();
            LayoutHeadInfo();
        }

        /// <summary>
        /// Plays the knockback worked out at the death for DIE_FORCE_TIME, and takes the body off
        /// the map once the die clip is over.
        /// </summary>
        protected virtual void DoDie()
        {
            if (hasRemoved)
                return;
            float t = Time.time - startDieTime;
            if (dieActionType != DieActionType.none)
            {
                float p = Mathf.Clamp(t / DIE_FORCE_TIME, 0f, 1f);
                // Pushed dieForced units away from the blast; thrown up to dieSpeedY on the way.
                Vector3 pos = dieStartPos + dieDir.normalized * dieForced * p;
                if (dieActionType == DieActionType.ji_fei)
                    pos.y += 4 * dieSpeedY * p * (1 - p);
                myTrans.position = pos;
            }
            if (t >= DIE_TIME)
                TakeOff(true);
        }

        /// <summary>
        /// Destroys the actor and gives back what it held: a killed enemy goes through RemoveEnemy
        /// (score, kill count and the win check); one that leaves is only taken out of the list.
        /// </summary>
        protected void TakeOff(bool killed)
        {
            hasRemoved = true;
            DestroySelf();
            if (SelfModel.GetInstance().isMouseFight)
                GameMouseFightLevel.standList.Add(standPos);
            if (killed)
                GameManager.GetInstance().RemoveEnemy(this);
            else
                GameManager.GetInstance().listEnemy.Remove(this);
        }

        /// <summary>
        /// Ammo that lands close throws the body up, farther ammo only pushes it back, and ammo at
        /// the edge of its range leaves it where it falls.
        /// </summary>
        public virtual void AnalysisDieActionType(MonoAmmo ammo)
        {
            dieStartPos = myTrans.position;
            if (dieForced <= 0)
                dieActionType = DieActionType.none;
            else if (dieForced > ammo.damageRange * 0.5f)
                dieActionType = DieActionType.ji_fei;
            else
                dieActionType = DieActionType.ji_tui;
        }

        /// <summary>
        /// One blow at the player every atk_speed seconds once the attack has started; the first
        /// lands one period after the actor reaches its target.
        /// </summary>
        public virtual void Attack()
        {
            if (state != ActorState.attack)
            {
                state = ActorState.attack;
                lastAttackTime = Time.time;
                return;
            }
            if (Time.time - lastAttackTime < atk_speed)
                return;
            lastAttackTime = Time.time;
            int hurt = Random.Range(damage[0], damage[1] + 1) * atkPercent;
            if (SelfModel.GetInstance().isMultiFight)
                MultiFightLevelModel.GetInstance().Hurt(aimPlayerId, hurt);
            else
                FightLevelModel.GetInstance().Hurt(hurt);
        }

        /// <summary>
        /// A buff already running is only refreshed by AddBuff; a new one starts on this actor and
        /// shows its effect model release_height above the feet.
        /// </summary>
        public override void AddBuffEffect(BaseBuff buff)
        {
            if (GetBuff(buff.type) != null)
                return;
            buff.Start(this);
            if (buff.type == BaseBuff.BuffType.ci_li)
            {
                animatorSpeedBeforeCiLi = myAnimator.speed;
                CiLiTo(((Buff_ci_li)buff).targetPoint);
            }
            Object prefab = string.IsNullOrEmpty(buff.effectName) ? null : Resources.Load("Effect/" + buff.effectName);
            if (prefab != null)
            {
                GameObject go = (GameObject)Instantiate(prefab);
                go.transform.parent = myTrans;
                go.transform.position = myTrans.position + Vector3.up * buff.effectPos;
                dictBuffEffect[buff.type] = go;
            }
        }

        public override void RemoveBuffEffect(BaseBuff buff)
        {
            GameObject go;
            if (dictBuffEffect.TryGetValue(buff.type, out go))
            {
                Destroy(go);
                dictBuffEffect.Remove(buff.type);
            }
            if (buff.type == BaseBuff.BuffType.ci_li)
                myAnimator.speed = animatorSpeedBeforeCiLi;
            // The tint of poison or slow goes, unless the other one still runs.
            if (buff.type == BaseBuff.BuffType.dot || buff.type == BaseBuff.BuffType.jian_su)
            {
                if (buff.type == BaseBuff.BuffType.dot && GetBuff(BaseBuff.BuffType.jian_su) != null)
                    SetMainColor(JIAN_SU_COLOR);
                else if (buff.type == BaseBuff.BuffType.jian_su && GetBuff(BaseBuff.BuffType.dot) != null)
                    SetMainColor(ZHONG_DU_COLOR);
                else
                    SetMainColor(Color.white);
            }
        }

        /// <summary>
        /// The tint of the model; the engine stand-in draws nothing, so it is kept here.
        /// </summary>
        public void SetMainColor(Color color)
        {
            mainColor = color;
        }

        public float HorizontalDistanceTo(Vector3 pos)
        {
            return Vector2.Distance(new Vector2(myTrans.position.x, myTrans.position.z), new Vector2(pos.x, pos.z));
        }

        /// <summary>
        /// Follows the name label above the head.
        /// </summary>
        public virtual void LayoutHeadInfo()
        {
            if (transformName != null)
                transformName.position = myTrans.position + Vector3.up * actorTrueHeight;
        }

        public virtual void Hurt(MonoAmmo ammo, int bloodNum)
        {
            if (IsDead)
                return;
            hp = Mathf.Max(hp - bloodNum, 0);
            if (hp == 0)
            {
                state = ActorState.die;
                startDieTime = Time.time;
                dieActionType = DieActionType.none;
            }
        }

        public virtual void MoveTo(Vector3 _targetPoint)
        {
            targetPoint = _targetPoint;
            state = ActorState.run;
        }

        public virtual void CiLiTo(Vector3 _targetPoint)
        {
            targetPoint = _targetPoint;
        }

        /// <summary>
        /// Walks straight at targetPoint on the ground plane and stops there.
        /// </summary>
        protected virtual void DoMove()
        {
            Vector3 move = targetPoint - myTrans.position;
            move.y = 0;
            if (move.magnitude <= speed * Time.deltaTime)
            {
                myTrans.position = new Vector3(targetPoint.x, myTrans.position.y, targetPoint.z);
                state = ActorState.idle;
            }
            else
            {
                myTrans.position += move.normalized * speed * Time.deltaTime;
            }
        }

        public virtual void SetGlow()
        {
            isGlow = true;
        }

        public virtual void ClearGlow()
        {
            isGlow = false;
        }

        public virtual void DestroySelf()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// A clicked actor lights up; the subclasses add what the click opens.
        /// </summary>
        public virtual void OnClicked()
        {
            SetGlow();
        }

        /// <summary>
        /// A plain actor carries no missile; MonoEnemy throws its fly_model.
        /// </summary>
        public virtual void ShootAmmo()
        {
        }
    }
}
