/*
 * Implements the base touch-driven weapon. InitByCfg places the grab point, sizes the touch radius
 * and finds the PullPoint container. Start then loads the ammo model into that container, so
 * InitByCfg, currAmmoCfg and aimProjector are expected before Start. Each Update re-projects the
 * grab point for 1.5 s after an orientation change. It then fires when the tracked finger lifts
 * during a pull, starts a pull on a new touch near the grab point, or passes finger moves to
 * ResetPullState. touchFingerId, lastPullPos and touchScreenPoint carry one gesture across frames,
 * and subclasses override ResetPullState and Fire.
 */
using System;
using UnityEngine;

using CS.Codes.Other;
using CS.Codes.Manager;
using CS.Codes.Bean.Ammo;
using CS.Codes.Config;
using CS.Codes.UI;
using CS.Codes.Model;
using CS.Codes.Scene;

namespace CS.Codes.Bean.Weapon
{
    public class MonoWeapon : MonoBehaviour
    {
        /// <summary>
        /// Name of the descendant transform that the ammo model is parented to;
        /// FindAmmoTransContainer searches for it.
        /// </summary>
        public const string AMMO_CONTAINER_NAME = "PullPoint";
        public const string PULL_ANI_NAME = "pull";
        public const string LET_ANI_NAME = "let";
        public const string THANKS_ANI_NAME = "zhuanshen";

        /// <summary>
        /// PULL is set when a tracked touch begins, LET is set by subclasses when firing, and STILL
        /// is idle.
        /// </summary>
        public enum WEAPON_STATE
        {
            PULL = 1,
            LET,
            STILL
        }

        /// <summary>
        /// World-space grab point, built in InitByCfg from the config's local touch_pos.
        /// </summary>
        public Vector3 touchPoint;
        /// <summary>
        /// Radius in screen pixels within which a new touch starts a pull.
        /// </summary>
        public float touchRange;

        /// <summary>
        /// Screen projection of touchPoint, refreshed after orientation changes.
        /// </summary>
        public Vector3 oldScreenPoint;

        public Vector3 fireDir;
        /// <summary>
        /// Minimum and maximum launch speed that subclasses interpolate by the pull percent.
        /// </summary>
        public Vector2 range;

        /// <summary>
        /// -1 means no finger is being tracked.
        /// </summary>
        public int touchFingerId = -1;


        /// <summary>
        /// Y轴拉动最大距离
        /// </summary>
        public float maxPullDisY;

        public WEAPON_STATE state = WEAPON_STATE.STILL;

        protected float currPullPercent;

        public Animation myAnimation;

        protected Transform transAmmoContainer;
        protected GameObject goAmmo;

        /// <summary>
        /// Last screen position seen for the tracked finger in the Moved phase.
        /// </summary>
        protected Vector3 lastPullPos;

        protected string fireAudio;
        protected string[] pullAudio;

        /// <summary>
        /// Screen position where the tracked touch began; subclasses measure the pull from it.
        /// </summary>
        protected Vector3 touchScreenPoint;

        private ScreenOrientation lastScreenOrientation;
        private bool needResetTouchPoint;
        private float lastResetTouchPointTime;

        public DataAdapter cfg;
        public DataAdapter currAmmoCfg;

        public MonoDragAreaPanel dragAreaPanel;
        public MonoWeaponCoolDownPanel weaponCoolDownPanel;
        public MonoSelectAmmoPanel selectAmmoPanel;

        public MonoLine line;
        public MonoAimProjector aimProjector;

        public int playerId;

        /// <summary>
        /// Bounds passed to the arc drawing; the y minimum of -0.1 sits just below the ground.
        /// </summary>
        protected static Vector3 CURVE_MIN = new Vector3(-9999, -0.1f, -9999);
        protected static Vector3 CURVE_MAX = new Vector3(9999, 9999, 9999);

        public virtual void Start()
        {
            touchFingerId = -1;
            myAnimation = GetComponent<Animation>();

            // ResetAmmo reads currAmmoCfg and aimProjector and parents to transAmmoContainer, so
            // these must already be set.
            ResetAmmo();
        }

        public void InitByCfg(DataAdapter _cfg)
        {
            cfg = _cfg;

            touchPoint = transform.TransformPoint(cfg.vector3Of("touch_pos"));
            // touch_range is scaled by the shorter screen side over 360, with a floor of 100 px.
            // On a 720-wide portrait screen, 60 gives 120 and 30 gives 60, which is raised to 100.
            touchRange = Mathf.Clamp(cfg.floatOf("touch_range") / 360.0f * Mathf.Min(Screen.width, Screen.height),
                100, cfg.floatOf("touch_range") / 360.0f * Mathf.Min(Screen.width, Screen.height));
            fireDir = cfg.vector3Of("fire_dir");
            range = cfg.vector2Of("range");

            fireAudio = cfg.stringOf("sound_fire");
            pullAudio = cfg.stringArrayOf("sound_drag");

            // A weapon without a PullPoint descendant cannot be used, so InitByCfg throws.
            if (!FindAmmoTransContainer(transform))
            {
                throw new Exception("not find ammo point[PullPoint] in weapon:" + cfg.stringOf("name"));
            }
        }

        /// <summary>
        /// Depth-first search: Transform.Find checks direct children of trans, then the search
        /// recurses into each child that has children and stops at the first match. trans itself is
        /// never compared.
        /// </summary>
        protected virtual bool FindAmmoTransContainer(Transform trans)
        {
            transAmmoContainer = trans.Find(AMMO_CONTAINER_NAME);
            if (transAmmoContainer != null)
            {
                return true;
            }
            int childNum = trans.childCount;
            Transform child;
            for (int i = 0; i < childNum; i++)
            {
                child = trans.GetChild(i);
                if (child.childCount > 0)
                {
                    if (FindAmmoTransContainer(child))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual void Update()
        {
            // lastScreenOrientation starts at the enum's zero value, so an orientation reported as
            // anything else also triggers a reset on the first frame.
            if (Screen.orientation != lastScreenOrientation)
            {
                lastScreenOrientation = Screen.orientation;
                needResetTouchPoint = true;
                lastResetTouchPointTime = Time.time;
            }

            // The grab point is re-projected and the panels are moved on every frame until more
            // than 1.5 s have passed since the orientation change.
            if (needResetTouchPoint)
            {
                oldScreenPoint = Camera.main.WorldToScreenPoint(touchPoint);
                // The maximum pull is the distance from the anchor up to the screen top: a height
                // of 1280 with the anchor at y 400 gives 880.
                maxPullDisY = Screen.height - oldScreenPoint.y;
                dragAreaPanel.SetPosition(oldScreenPoint);
                weaponCoolDownPanel.SetPosition(oldScreenPoint);

                if (MonoGuideWeaponPanel.GetInstance() != null)
                {
                    MonoGuideWeaponPanel.GetInstance().SetStep1Position(oldScreenPoint);
                }
                if (Time.time - lastResetTouchPointTime > 1.5f)
                {
                    needResetTouchPoint = false;
                }
            }

            // Orientation handling above still runs while paused; touch handling below does not.
            if (Time.timeScale == 0)
            {
                return;
            }
            if (SelfModel.GetInstance().isGameOver || GameLevel.isInStory)
            {
                return;
            }
            // Lifting the tracked finger ends the gesture and fires only if a pull was in
            // progress. The return keeps the same frame from starting a new pull.
            if (touchFingerId != -1 && IsTouchEnd(touchFingerId))
            {
                touchFingerId = -1;
                line.Clear();

                if (state == WEAPON_STATE.PULL)
                {
                    Fire();

                    if (MonoGuideWeaponPanel.GetInstance() != null)
                    {
                        MonoGuideWeaponPanel.GetInstance().SetStep(4);
                    }
                }
                return;
            }

            // A new pull can start only when no finger is tracked; a touch that begins elsewhere
            // on screen is ignored.
            if (touchFingerId == -1 && FindRightTouch())
            {
                aimProjector.Show();
                state = WEAPON_STATE.PULL;

                if (MonoGuideWeaponPanel.GetInstance() != null)
                {
                    MonoGuideWeaponPanel.GetInstance().SetStep(2);
                }
            }

            // ResetPullState runs only on frames where the tracked finger reached a new position.
            if (state == WEAPON_STATE.PULL && IsFingerMoved(touchFingerId))
            {
                ResetPullState();
            }
        }

        /// <summary>
        /// lastPullPos is updated as a side effect. Returns true only for a Moved touch at a new
        /// position.
        /// </summary>
        protected bool IsFingerMoved(int fingerId)
        {
            foreach (Touch temp in Input.touches)
            {
                if (temp.fingerId == fingerId)
                {
                    if (temp.phase == TouchPhase.Moved)
                    {
                        Vector3 posNow = new Vector3(temp.position.x, temp.position.y, 0);
                        // A Moved phase at an unchanged position stops the weapon sound and counts
                        // as no movement.
                        if (lastPullPos == posNow)
                        {
                            AudioManager.GetInstance().Stop(AudioManager.LAYER_WEAPON);
                            return false;
                        }
                        lastPullPos = posNow;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the first touch in its Began phase within touchRange of the projected grab point,
        /// and records its finger id and start position.
        /// </summary>
        protected bool FindRightTouch()
        {
            foreach (Touch temp in Input.touches)
            {
                if (temp.phase == TouchPhase.Began)
                {
                    float disofTouch = Vector3.Distance(oldScreenPoint, temp.position);

                    if (disofTouch < touchRange)
                    {
                        touchFingerId = temp.fingerId;
                        touchScreenPoint = temp.position;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A finger no longer among the touches counts as ended, so a vanished touch still releases
        /// the pull.
        /// </summary>
        protected bool IsTouchEnd(int fingerId)
        {
            foreach (Touch temp in Input.touches)
            {
                if (temp.fingerId == fingerId)
                {
                    return temp.phase == TouchPhase.Ended || temp.phase == TouchPhase.Canceled;
                }
            }
            return true;
        }

        /// <summary>
        /// Destroys any previous ammo model, sizes the aim marker from the ammo's damage_range,
        /// then loads the ammo model prefab into the container.
        /// </summary>
        public void ResetAmmo()
        {
            if (goAmmo != null)
            {
                Destroy(goAmmo);
            }

            aimProjector.SetSize(currAmmoCfg.intOf("damage_range"));
            goAmmo = (GameObject)Instantiate(Resources.Load("Effect/" + currAmmoCfg.stringOf("model")));
            goAmmo.transform.parent = transAmmoContainer;
            // The model is hidden by a far local offset instead of being deactivated;
            // ResetPullState brings it back to the container origin.
            goAmmo.transform.localPosition = new Vector3(10000, 10000, 10000);
        }

        protected virtual void ResetPullState()
        {
            goAmmo.transform.localPosition = Vector3.zero;

        }

        protected virtual void Fire()
        {
            // The loaded model is sent back to the far offset so it disappears as the projectile
            // is spawned.
            aimProjector.Hide();
            goAmmo.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
    }
}
