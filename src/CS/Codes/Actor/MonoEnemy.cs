/*
 * Drives a hostile actor: it sets up an animator, a character controller and a floating head-info
 * panel, walks the actor toward a target point, and turns hits into damage, death, score and loot.
 * Every write to state is passed on to the animator's "state" integer, so myAnimator must exist
 * before the first write. Hurt calls DealDrop on death, and which of the score, counter and drop
 * steps run depends on whether the session is a mouse fight, a multi fight or neither. ShootAmmo
 * spawns a spinning MonoEnemyAmmo aimed at the main camera.
 */
using CS.Codes.Bean.Ammo;
using CS.Codes.Buff;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using CS.Codes.Util;
using UnityEngine;
namespace CS.Codes.Actor
{
    public class MonoEnemy : MonoActor
    {
        /// <summary>
        /// Shared by all enemies and cloned in Start for each head-info panel, so it must be
        /// assigned before any enemy starts.
        /// </summary>
        public static GameObject headInfoPrefab;
        public Transform headInfoPanel;
        /// <summary>
        /// Time of the last SetGlow call, read by ClearGlow.
        /// </summary>
        protected float glowStartTime;
        protected MonoHeadInfo monoHeadInfo;

        public string ammoModel;
        public int ammoFlyType;

        public override void Start()
        {
            myTrans = transform;
            // The animator is fetched before the state is assigned below, because the state setter
            // writes to it.
            myAnimator = GetComponent<Animator>();
            // The controller is added at runtime with its center at the pivot; DoMove moves
            // through it and ammo measures hits against its bounds.
            myController = gameObject.AddComponent<CharacterController>();
            myController.center = new Vector3(0, 0, 0);
            if (SelfModel.GetInstance().isMouseFight)
                state = ActorState.cheer;
            else
                state = ActorState.idle;
            createMonsterTime = Time.time;
            actorHeight = cfg.floatOf("height");
            habitus = cfg.floatOf("habitus");
            // The head-info object is cloned from the static prefab and placed under
            // headInfoPanel, not under the enemy, with zero offset and unit scale.
            goHeadInfo = Instantiate(headInfoPrefab) as GameObject;
            transformName = goHeadInfo.transform;
            transformName.parent = headInfoPanel;
            transformName.localPosition = Vector3.zero;
            transformName.localScale = Vector3.one;
            monoHeadInfo = goHeadInfo.GetComponent<MonoHeadInfo>();
            monoHeadInfo.lbl.text = actorName;
            // Animation runs at half the speed value, so speed 3 gives an animator speed of 1.5;
            // Hurt sets it back to 1 on death.
            myAnimator.speed = speed / 2;

            lastSpecialIntervalTime = Time.time;
            // The first wait before a special action is drawn at random between the two configured
            // bounds and counted from the time stored above.
            needSpecialIntervalTime = UnityEngine.Random.Range(cfgSpecialIntervalTime[0], cfgSpecialIntervalTime[1]);
            goHeadInfo.SetActive(true);
        }

        public override void LayoutHeadInfo()
        {
            //将世界坐标转为屏幕坐标  
            Vector3 worldPos = new Vector3(myTrans.position.x, myTrans.position.y + actorTrueHeight + 0.3f,
                                             myTrans.position.z);
            // The anchor point sits 0.3 units above the actor's true height.
            Vector2 position = Camera.main.WorldToScreenPoint(worldPos);
            // Screen coordinates start at the bottom-left, so subtracting Screen.height measures y
            // down from the top edge: on a 720-pixel screen, y 600 becomes -120, while x still
            // counts from the left.
            position = new Vector2(position.x,
                                    position.y - Screen.height);
            if (goHeadInfo != null)
            {
                // UIRoot.adjustment converts screen pixels into UI units before the panel is
                // placed.
                goHeadInfo.transform.localPosition = new Vector3(position.x * UIRoot.adjustment, position.y * UIRoot.adjustment, 0);
            }
        }

        public override void Hurt(MonoAmmo ammo, int bloodNum)
        {
            // A dying enemy takes no more hits, so a second blast cannot score or drop again.
            if (IsDead)
                return;
            if (ammo != null)
            {
                // belongPlayerId keeps its old value when the hit has no ammo.
                belongPlayerId = ammo.playerId;
            }
            // The damage number appears habitus times actorHeight above the feet, for example 1.6
            // units up for height 2 and habitus 0.8.
            MonoBloodPanel.AddBlood(bloodNum, myTrans.position + Vector3.up * habitus * actorHeight);
            hp -= bloodNum;
            // hp is floored at 0, so the zero test below also catches overkill: 30 hp taking 50
            // damage leaves 0.
            hp = hp > 0 ? hp : 0;
            if (hp <= maxHp * 1.0f)
            {
                goHeadInfo.SetActive(true);
                monoHeadInfo.SetHp(hp, maxHp);
            }
            // A hit that is not fatal plays the hit animation with a chance of hitAniRate percent,
            // because the roll takes the integers 0 to 99; a rate of 30 succeeds on 30 of them.
            if (hp == 0)
            {
                AudioManager.GetInstance().Play(AudioManager.LAYER_DEATH, strDeathAudio, false);
                // In a mouse fight only drops are rolled; otherwise, unless it is a multi fight,
                // the kill also adds score, shows a score popup, lowers the remaining-monster
                // count and refreshes that counter before rolling drops; a multi fight skips all
                // of these.
                if (SelfModel.GetInstance().isMouseFight)
                {
                    DealDrop();
                }
                else if (!SelfModel.GetInstance().isMultiFight)
                {
                    FightLevelModel.GetInstance().killMonsterScore += score;
                    Vector2 pos = Camera.main.WorldToScreenPoint(myTrans.position);
                    // The popup position is measured from the screen centre: on a 1280 by 720
                    // screen, a point at (900, 500) becomes (260, 140) before it is scaled to UI
                    // units.
                    pos = new Vector2(pos.x - Screen.width * 0.5f,
                                     pos.y - Screen.height * 0.5f);
                    Vector3 screenpos = new Vector3(pos.x * UIRoot.adjustment, pos.y * UIRoot.adjustment, 0);
                    MonoDropPanel.AddScoreDrop(score, screenpos);
                    GameLevel.remainMonsterCount--;
                    MonoFightInfoPanel.GetInstance().RefreshMonsterCount();
                    DealDrop();
                }
                // Setting the die state also updates the animator, and the stored time marks when
                // dying began.
                state = ActorState.die;
                startDieTime = Time.time;
                goHeadInfo.SetActive(false);
                myAnimator.speed = 1;
                if (ammo != null)
                {
                    // The knockback direction runs level from the blast to the enemy.
                    dieDir = myTrans.position - ammo.myTrans.position;
                    dieDir.y = 0;
                    // The upward speed and the push strength both equal the blast's damage range
                    // minus the level distance between the two centres, so closer blasts push
                    // harder: a range of 5 at a distance of 2 gives 3.
                    dieSpeedY = dieForced = ammo.damageRange - Vector2.Distance(new Vector2(myTrans.position.x, myTrans.position.z), new Vector2(ammo.myTrans.position.x, ammo.myTrans.position.z));
                    AnalysisDieActionType(ammo);
                }
                else
                    dieActionType = DieActionType.none;
            }
            else
            {
                //播放受伤动作
                if (Random.Range(0, 100) < hitAniRate)
                    state = ActorState.hit;
            }
        }

        /// <summary>
        /// Rolls each entry of the config's drop list on its own. The drop panel receives each
        /// entry's position in the list, counted from 1, and the screen point for drop icons is
        /// computed at the first success and reused for the rest.
        /// </summary>
        protected void DealDrop()
        {
            int[] arrDrop = cfg.intArrayOf("drop");
            DataAdapter cfgDrop;
            int random;
            Vector3 center = Vector3.zero;
            int moneyOrJewel = 0;
            int index = 0;
            foreach (var item in arrDrop)
            {
                // index is raised before the zero check, so entries after a zero slot keep their
                // list position.
                index++;
                if (item == 0)
                    continue;
                // Ids from 70300 up to, but not including, 71000 are rolled against a rate out of
                // 10000, and each success adds one super ammo, capped at 3.
                if (item >= 70300 && item < 71000)
                {
                    random = UnityEngine.Random.Range(0, 10000);
                    cfgDrop = CfgDrop.GetInstance().GetById(item);
                    // A rate of 2500 succeeds on rolls 0 to 2499, which is 25%.
                    if (random < cfgDrop.intOf("rate"))
                    {
                        int num = SelfModel.GetInstance().superAmmoNum;
                        num++;
                        SelfModel.GetInstance().superAmmoNum = Mathf.Clamp(num, 0, 3);
                        MonoSuperAmmoPanel.GetInstance().UpdateSuperAmmoNum();
                        // Vector3.zero marks that the icon position has not been computed yet.
                        if (center == Vector3.zero)
                        {
                            Vector2 pos = Camera.main.WorldToScreenPoint(myTrans.position);
                            pos = new Vector2(pos.x - Screen.width * 0.5f,
                                             pos.y - Screen.height * 0.5f);
                            center = new Vector3(pos.x * UIRoot.adjustment, pos.y * UIRoot.adjustment, 0);
                        }
                        MonoDropPanel.AddDrop(cfgDrop, center, index);
                    }
                }
                else if (item >= 71000)
                {
                    // Ids of 71000 and above come from the random-drop table: a money roll gives
                    // gold, and any other roll gives treasure, with the amount scaling with the
                    // chapter.
                    DataAdapter dadapter = CfgRandomDrop.GetInstance().GetById(item);
                    // The float roll covers 0 to 100, so money_rate works as a percentage.
                    float random_num = Random.Range(0, 100);
                    if (random_num < dadapter.floatOf("money_rate"))
                    {
                        // The amount is ratio times chapter plus parameter, truncated: ratio 1.5,
                        // chapter 4 and parameter 10 give 16. It goes into both the fight's
                        // running total and the saved player balance.
                        moneyOrJewel = (int)(dadapter.floatOf("money_ratio") * FightLevelModel.GetInstance().chapter + dadapter.floatOf("money_parameter"));
                        MouseFightLevelModel.GetInstance().totalMoney += moneyOrJewel;
                        SelfModel.GetInstance().gold += moneyOrJewel;
                        SelfModel.GetInstance().SaveBasicToMemory();
                        MonoSoulCoinCollectPanel.GetInstance().Refresh();
                        EffectManager.CreateEffect("gold_drop", myTrans.position);
                        AudioManager.GetInstance().PlayOnce("golddrop");
                    }
                    else
                    {
                        moneyOrJewel = (int)(dadapter.floatOf("treasure_ratio") * FightLevelModel.GetInstance().chapter + dadapter.floatOf("treasure_parameter"));
                        MouseFightLevelModel.GetInstance().totalTreasure += moneyOrJewel;
                        SelfModel.GetInstance().treasure += moneyOrJewel;
                        SelfModel.GetInstance().SaveBasicToMemory();
                        MonoSoulCoinCollectPanel.GetInstance().Refresh();
                        MonoTipsPanel.GetInstance().Show("掉落水晶" + moneyOrJewel);
                    }
                }
                else
                {
                    // Every other id, including ids below 70300, is an ordinary drop rolled
                    // against its rate out of 10000 and shown by the drop panel.
                    cfgDrop = CfgDrop.GetInstance().GetById(item);
                    random = UnityEngine.Random.Range(0, 10000);
                    if (random < cfgDrop.intOf("rate"))
                    {
                        //生成掉落UI对象
                        if (center == Vector3.zero)
                        {
                            Vector2 pos = Camera.main.WorldToScreenPoint(myTrans.position);
                            pos = new Vector2(pos.x - Screen.width * 0.5f,
                                             pos.y - Screen.height * 0.5f);
                            center = new Vector3(pos.x * UIRoot.adjustment, pos.y * UIRoot.adjustment, 0);
                        }
                        MonoDropPanel.AddDrop(cfgDrop, center, index);
                        // Gold drops pick an effect by count: exactly 1 uses the single-coin
                        // effect, more than 10 the large one, and any other count the normal one.
                        if (cfgDrop.intOf("type") == (int)MonoDropItem.DropType.gold)
                        {
                            if (cfgDrop.intOf("num") == 1)
                            {
                                EffectManager.CreateEffect("gold_drop_one", myTrans.position);
                            }
                            else if (cfgDrop.intOf("num") > 10)
                            {
                                EffectManager.CreateEffect("gold_drop_more", myTrans.position);
                            }
                            else
                            {
                                EffectManager.CreateEffect("gold_drop", myTrans.position);
                            }
                            AudioManager.GetInstance().PlayOnce("golddrop");
                        }
                        moneyOrJewel++;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a run toward the point unless the actor already stands exactly on it; DoMove then
        /// does the walking.
        /// </summary>
        public override void MoveTo(Vector3 _targetPoint)
        {
            if (myTrans.position == _targetPoint)
                return;
            targetPoint = _targetPoint;
            state = ActorState.run;
        }

        /// <summary>
        /// Freezes the animation and moves the target point without changing state.
        /// </summary>
        public override void CiLiTo(Vector3 _targetPoint)
        {
            myAnimator.speed = 0;
            targetPoint = _targetPoint;
        }

        public override void SetGlow()
        {
            glowStartTime = Time.time;
            base.SetGlow();
        }

        public override void ClearGlow()
        {
            // A clear request within 0.2 seconds of the last SetGlow is ignored, so a glow shows
            // for at least that long.
            if (Time.time - glowStartTime > 0.2f)
            {
                base.ClearGlow();
            }
        }

        /// <summary>
        /// Walks on the level plane toward targetPoint at speed units per second until within 0.01
        /// units, then snaps onto it and goes idle.
        /// </summary>
        protected override void DoMove()
        {
            Vector2 t = new Vector2(targetPoint.x, targetPoint.z);
            Vector2 m = new Vector2(myTrans.position.x, myTrans.position.z);
            float dis = Vector2.Distance(t, m);
            if (dis > 0.01f)
            {
                if (myController == null)
                {
                    return;
                }
                Vector3 move = targetPoint - myTrans.position;
                // Zeroing y keeps the walk level, and normalising makes each step speed times the
                // frame time, whatever the remaining distance.
                move.y = 0;
                move = move.normalized * speed;
                move *= Time.deltaTime;
                myController.Move(move);
                Debug.DrawRay(myTrans.position, move, Color.green, 1);
                Quaternion oldRot = myTrans.rotation;
                myTrans.LookAt(new Vector3(targetPoint.x, myTrans.position.y, targetPoint.z));
                // Each frame the rotation moves five times the frame time of the way toward facing
                // the target, about 8% at 60 frames per second, so the turn is spread over many
                // frames.
                myTrans.rotation = Quaternion.Lerp(oldRot, myTrans.rotation, Time.deltaTime * 5);
            }
            else
            {
                // The snap also takes the target's y.
                myTrans.position = targetPoint;
                state = ActorState.idle;
            }
        }

        public override void DestroySelf()
        {
            base.DestroySelf();
            // The head-info object sits under headInfoPanel rather than under the enemy, so it is
            // destroyed separately.
            Destroy(goHeadInfo);
        }

        public override void OnClicked()
        {

        }

        /// <summary>
        /// Each write also passes the enum's numeric value to the animator's "state" integer.
        /// </summary>
        public override ActorState state
        {
            get { return base.state; }
            set
            {
                base.state = value;
                // 设置动画状态
                myAnimator.SetInteger("state", (int)value);
            }
        }

        public override void ShootAmmo()
        {
            // The prefab is loaded by name from the Resources Ammo folder on every shot.
            var ammo = Resources.Load("Ammo/" + ammoModel);
            GameObject goAmmo = Instantiate(ammo) as GameObject;
            // The fields are set here, before the component's Start runs later, because Start
            // reads targetPos to fix the flight path.
            MonoEnemyAmmo enemyAmmo = goAmmo.AddComponent<MonoEnemyAmmo>();
            enemyAmmo.speed = 20;
            enemyAmmo.flyType = ammoFlyType;
            // The shot aims at the main camera's position, which MonoEnemyAmmo then shifts at
            // random.
            enemyAmmo.targetPos = Camera.main.transform.position;
            goAmmo.transform.position = myTrans.position;
        }

    }
}
