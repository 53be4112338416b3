/*
 * Implements a pull-and-release launcher on top of MonoWeapon. Start freezes both animation clips
 * and parks the release clip on its end pose, so the clips are only scrubbed by normalizedTime.
 * While a pull is tracked, each finger move goes through the base Update into ResetPullState.
 * ResetPullState turns the downward drag into currPullPercent, scrubs the pull clip, turns the
 * weapon toward the sideways drag, and redraws the predicted arc and landing marker. When the
 * finger lifts, Fire spawns a MonoAmmo whose speed comes from the same percentage, charges ammo
 * stock in single-player, and starts the cooldown. Update then waits for the release clip before
 * going back to STILL.
 */
using UnityEngine;

using CS.Codes.Other;
using CS.Codes.Bean.Ammo;
using CS.Codes.Model;
using CS.Codes.Config;
using CS.Codes.UI;
using CS.Codes.Manager;
using CS.Codes.Scene;

namespace CS.Codes.Bean.Weapon
{
    public class MonoTouShiChe : MonoWeapon
    {
        /// <summary>
        /// Signed absolute yaw in degrees applied on the last pull update; it is kept so each
        /// update rotates only by the difference.
        /// </summary>
        protected float currRotateY;
        /// <summary>
        /// Drag sound for the current pull: the first configured entry at Start, then a random
        /// entry after each completed release.
        /// </summary>
        private string pullAudioName;

        public override void Start()
        {
            base.Start();
            // Both clips get zero speed so they hold whatever normalizedTime is set, rather than
            // advancing on their own.
            myAnimation[PULL_ANI_NAME].speed = 0;
            myAnimation[LET_ANI_NAME].speed = 0;
            myAnimation.Play(LET_ANI_NAME);
            // Showing the release clip at normalizedTime 1 puts the weapon in its released pose
            // while idle.
            myAnimation[LET_ANI_NAME].normalizedTime = 1;
            state = WEAPON_STATE.STILL;

            // pullAudio is filled by InitByCfg, so that call must come first and the array needs
            // at least one entry.
            pullAudioName = pullAudio[0];
        }

        protected override void ResetPullState()
        {
            base.ResetPullState();
            // The drag sound is replayed on every moved frame; IsFingerMoved stops it when a Moved
            // touch has not changed position.
            AudioManager.GetInstance().Play(AudioManager.LAYER_WEAPON, pullAudioName, false);

            if (!myAnimation.IsPlaying(PULL_ANI_NAME))
            {
                myAnimation.Play(PULL_ANI_NAME);
            }
            // The finger position is clamped so it never sits above the touch start, which keeps
            // yDistance at zero or above and makes only downward drags count.
            Vector3 pullPos = lastPullPos;
            if (pullPos.y > touchScreenPoint.y)
            {
                pullPos.y = touchScreenPoint.y;
            }
            float xDistance = touchScreenPoint.x - pullPos.x;
            float yDistance = touchScreenPoint.y - pullPos.y;
            // The guide advances to step 3 on the first update with any vertical pull.
            if (yDistance != 0 && MonoGuideWeaponPanel.GetInstance() != null)
            {
                MonoGuideWeaponPanel.GetInstance().SetStep(3);
            }
            // Example: touch start y 500, finger y 200, maxPullDisY 600 gives yDistance 300 and a
            // percent of 0.5.
            currPullPercent = yDistance / maxPullDisY;
            myAnimation[PULL_ANI_NAME].normalizedTime = currPullPercent;

            // A floor of 1 on y keeps the vector non-zero with no vertical pull. Vector2.Angle is
            // unsigned: x 100, y 100 gives 45 degrees.
            float rotateAngle = Vector2.Angle(Vector2.up, new Vector2(xDistance, System.Math.Max(yDistance, 1)));
            // The sign comes from the horizontal drag, so a drag of x -100, y 100 becomes -45
            // degrees.
            rotateAngle = xDistance > 0 ? rotateAngle : -rotateAngle;
            // Rotate is relative, so only the change from the previous absolute angle in
            // currRotateY is applied.
            transform.Rotate(Vector3.up, rotateAngle - currRotateY);
            currRotateY = rotateAngle;


            line.SetStartPoint(touchPoint);
            // fireDir is local, so it is converted after the rotation above to follow the new yaw.
            Vector3 direction = transform.TransformDirection(fireDir);
            // Launch speed is linear in the pull: range (10, 30) at 0.5 gives 20. Fire uses the
            // same formula, so the drawn arc matches the shot.
            float force = currPullPercent * (range.y - range.x) + range.x;
            // 计算抛物线
            Vector3 endPoint = line.DrawCurveRay(touchPoint, direction, force, 0,
                Vector3.down, 0, GameLevel.GRAVITY, 0.1f, CURVE_MIN, CURVE_MAX);
            // The landing marker keeps the arc's x and z and is placed at a fixed height of 0.1.
            aimProjector.SetPosition(new Vector3(endPoint.x, 0.1f, endPoint.z));
        }

        protected override void Fire()
        {
            // The base hides the aim marker and moves the loaded ammo model out of sight.
            base.Fire();

            AudioManager.GetInstance().Play(AudioManager.LAYER_WEAPON, fireAudio, false);

            state = WEAPON_STATE.LET;

            myAnimation[LET_ANI_NAME].speed = 1;
            myAnimation.Play(LET_ANI_NAME);
            // Starting just above 0 keeps Update's check for normalizedTime == 0 from treating the
            // release as already finished.
            myAnimation[LET_ANI_NAME].normalizedTime = 0.01f;

            // The projectile prefab is loaded from the Effect folder under the ammo config's
            // fly_effect name.
            Object prefab = Resources.Load("Effect/" + currAmmoCfg.stringOf("fly_effect"));
            GameObject go = (GameObject)Instantiate(prefab);
            MonoAmmo ammo = go.AddComponent<MonoAmmo>();

            // Same speed formula as the arc preview in ResetPullState.
            ammo.speed = currPullPercent * (range.y - range.x) + range.x;
            ammo.direction = transform.TransformDirection(fireDir);
            ammo.dropAccelerateSpeed = GameLevel.GRAVITY;
            ammo.touchRange = currAmmoCfg.floatOf("touch_range");
            ammo.damageRange = currAmmoCfg.floatOf("damage_range");
            ammo.damage = currAmmoCfg.intArrayOf("damage");
            ammo.triggerAudio = currAmmoCfg.stringOf("sound");
            ammo.cfg = currAmmoCfg;
            ammo.playerId = playerId;

            // The projectile starts at the world-space touchPoint, which is also the preview arc's
            // start.
            go.transform.position = touchPoint;

            // Ammo use is recorded and stock is charged only outside multiplayer fights, and only
            // for ammo with a money or treasure cost.
            if (!SelfModel.GetInstance().isMultiFight)
            {
                FightLevelModel.GetInstance().RecordUseAmmo(currAmmoCfg);
                if (currAmmoCfg.intOf("money_cost") > 0 || currAmmoCfg.intOf("treasure_cost") > 0)
                {
                    int ammoId = currAmmoCfg.intOf("id");
                    int ammoNum = SelfModel.GetInstance().ReduceAmmoNumById(ammoId, 1);

                    // When stock reaches 0 the selection panel is fully reset; otherwise it only
                    // returns to its start position.
                    if (ammoNum == 0)
                    {
                        selectAmmoPanel.ResetAll();
                    }
                    else
                    {
                        selectAmmoPanel.ResetToStartPos();
                    }
                    selectAmmoPanel.UpdateAmmoNum(ammoId);
                    selectAmmoPanel.UpdateCoolDown(ammoId);
                }
            }

            // After firing, the drag area closes and the cooldown panel opens and starts counting.
            dragAreaPanel.Close();

            weaponCoolDownPanel.Open();
            weaponCoolDownPanel.StartCoolDown();
        }

        public override void Update()
        {
            // These returns also skip the base Update, including its orientation handling and
            // touch tracking, so no new pull can start while paused, after game over or during
            // cooldown.
            if (Time.timeScale == 0)
            {
                return;
            }
            if (SelfModel.GetInstance().isGameOver)
            {
                return;
            }
            if (weaponCoolDownPanel != null && weaponCoolDownPanel.isCooling)
            {
                return;
            }

            base.Update();

            // The release is treated as finished once the clip reads normalizedTime 0; the weapon
            // is frozen again and a new drag sound is drawn, with index range 0 to Length-1.
            if (state == WEAPON_STATE.LET && myAnimation[LET_ANI_NAME].normalizedTime == 0)
            {
                myAnimation[LET_ANI_NAME].speed = 0;
                state = WEAPON_STATE.STILL;

                int random = Random.Range(0, pullAudio.Length);
                pullAudioName = pullAudio[random];
            }
        }
    }
}
