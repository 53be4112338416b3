/*
 * Animates the defeat panel as a chain of stages run by Update. Start moves every part and both
 * buttons off screen, hides the panel and stores the instance in statics, so the static Open can
 * only be used after Start has run. After Open clears the flags, a lose sprite fades in, holds and
 * fades out over 4.5 seconds. Then seven parts slide in: the top part first, then pairs from
 * opposite sides. When a part lands it sets its flag, snaps into place and starts a half-second
 * pause. The buttons set a static flag on GameHall and load the hall, or reload the level loading
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CS.Codes.UI
{
    class MonoLoseResultPanel : MonoBehaviour
    {
        public List<Transform> listTrans;
        public Transform autoWeaponBtn;
        public Transform weaponAmmoBtn;
        private static bool isOpen;
        public static GameObject go;
        private float currAlhpa;
        private float needWaitTime;
        private static MonoLoseResultPanel _inst = null;
        /// <summary>
        /// There is one flag for each entry of listTrans, matched by index. Update only ends the
        /// sequence when all seven are true.
        /// </summary>
        private bool[] listFlag = new bool[7];
        private bool isOpenEnd;
        public UISprite spLose;
        private float spLoseTime;

        void Start()
        {
            currAlhpa = 0;
            _inst = gameObject.GetComponent <MonoLoseResultPanel>();
            go = this.gameObject;
            go.SetActive(false);

            // Each part starts 1000 units to the side it slides in from, except part 0, which
            // starts 1500 above. Its resting spot in Update is on the same row.
            autoWeaponBtn.localPosition = new Vector3(-1000f, 60, 0);
            weaponAmmoBtn.localPosition = new Vector3(1000f, -70, 0);
            _inst.listTrans[0].localPosition = new Vector3(0, 1500f, 0);
            _inst.listTrans[1].localPosition = new Vector3(1000f, 36, 0);
            _inst.listTrans[2].localPosition = new Vector3(-1000f, 10, 0);
            _inst.listTrans[3].localPosition = new Vector3(-1000f, -93, 0);
            _inst.listTrans[4].localPosition = new Vector3(1000f, -120, 0);
            _inst.listTrans[5].localPosition = new Vector3(1000f, -232, 0);
            _inst.listTrans[6].localPosition = new Vector3(-1000f, -232, 0);

            isOpen = false;
            spLoseTime = 0f;
        }

        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            for (int i = 0; i < _inst.listFlag.Length; i++)
            {
                _inst.listFlag[i] = false;
            }
            _inst.isOpenEnd = false;
            isOpen = true;
            go.SetActive(true);
        }

        void Update()
        {
            if ((!isOpen) || (isOpenEnd))
            {
                return;
            }
            // needWaitTime pauses the whole sequence. It is set to 0.5 each time a part lands, so
            // the next step waits half a second.
            if (needWaitTime > 0)
            {
                needWaitTime -= Time.deltaTime;
                return;
            }
            if (spLoseTime<4.5f)
            {
                spLoseTime += Time.deltaTime;
                // The alpha follows a trapezoid: it rises with time for the first second, stays at
                // 1 until 3.5, then falls as 4.5 minus the time. For example, at 4.0 it is 0.5.
                spLose.alpha = (spLoseTime < 1) ? (spLoseTime) : (spLoseTime > 3.5f) ? (4.5f - spLoseTime):(1);
                // The last step can go past 4.5 and would give a negative alpha, so it is set to
                // 0.
                if (spLoseTime >= 4.5f)
                {
                    spLose.alpha = 0;
                }
                return;
            }
            if (!listFlag[0])
            {
                // Part 0 drops 3000 local units per second, so from 1500 it reaches y 0 in about
                // half a second and is snapped to the origin.
                _inst.listTrans[0].localPosition += Vector3.down * Time.deltaTime * 1500f*2;
                if (listTrans[0].localPosition.y <= 0f)
                {
                    listFlag[0] = true;
                    _inst.listTrans[0].localPosition = Vector3.zero;
                }
                return;
            }
            // Parts 1 and 2 move together. The else-if chain starts pair 3-4, then pair 5-6, only
            // after both parts of the pair before have landed.
            if ((!listFlag[1])||(!listFlag[2]))
            {
                if (!listFlag[1])
                {
                    // Translate moves by world-unit distances along the part's own axes, but the
                    // stop test reads localPosition. So the on-screen speed depends on the
                    // parent's scale, unlike the local step used for part 0.
                    _inst.listTrans[1].Translate(Vector3.left * Time.deltaTime * 3);
                    if (listTrans[1].localPosition.x <= 66)
                    {
                        listFlag[1] = true;
                        needWaitTime = 0.5f;
                        _inst.listTrans[1].localPosition = new Vector3(66f, 36, 0);
                    }
                }
                
                if (!listFlag[2])
                {
                    _inst.listTrans[2].Translate(Vector3.right * Time.deltaTime * 3);
                    // autoWeaponBtn moves with part 2, and weaponAmmoBtn moves with part 4 further
                    // down, so each button lands with its part.
                    autoWeaponBtn.Translate(Vector3.right * Time.deltaTime * 3);
                    // The stop threshold and the snapped resting spot differ slightly. Here part 2
                    // stops once x reaches -55 but is placed at -45.
                    if (listTrans[2].localPosition.x >= -55)
                    {
                        listFlag[2] = true;
                        needWaitTime = 0.5f;
                        _inst.listTrans[2].localPosition = new Vector3(-45f, 10, 0);
                        autoWeaponBtn.localPosition = new Vector3(-45, 60, 0);
                    }
                }
                
            }
            else if ((!listFlag[3]) || (!listFlag[4]))
            {
                if (!listFlag[3])
                {
                    _inst.listTrans[3].Translate(Vector3.right * Time.deltaTime * 3);
                    if (listTrans[3].localPosition.x >= -60)
                    {
                        listFlag[3] = true;
                        needWaitTime = 0.5f;
                        _inst.listTrans[3].localPosition = new Vector3(-60f, -93, 0);
                    }
                }
                if (!listFlag[4])
                {
                    _inst.listTrans[4].Translate(Vector3.left * Time.deltaTime * 3);
                    weaponAmmoBtn.Translate(Vector3.left * Time.deltaTime * 3);
                    if (listTrans[4].localPosition.x <= 57)
                    {
                        listFlag[4] = true;
                        needWaitTime = 0.5f;
                        _inst.listTrans[4].localPosition = new Vector3(50f, -120, 0);
                        weaponAmmoBtn.localPosition = new Vector3(50, -70, 0);
                    }
                }

            }
            else if ((!listFlag[5]) || (!listFlag[6]))
            {
                if (!listFlag[5])
                {
                    _inst.listTrans[5].Translate(Vector3.left * Time.deltaTime * 3);
                    if (listTrans[5].localPosition.x <= 99)
                    {
                        listFlag[5] = true;
                        needWaitTime = 0.5f;
                        _inst.listTrans[5].localPosition = new Vector3(102f, -232, 0);
                    }
                }
                if (!listFlag[6])
                {
                    _inst.listTrans[6].Translate(Vector3.right * Time.deltaTime * 3);
                    if (listTrans[6].localPosition.x >= -85)
                    {
                        listFlag[6] = true;
                        needWaitTime = 0.5f;
                        _inst.listTrans[6].localPosition = new Vector3(-75f, -232, 0);
                    }
                }

            }
            else
            {
                // Marks the sequence as done, so Update returns straight away from then on.
                isOpenEnd = true;
            }
            
        }
        void BtnBackHandler()
        {
            // These handlers set a static flag on GameHall before loading that scene
            // asynchronously. Each button sets the flag named for its panel.
            Scene.GameHall.needOpenLevelPanel = true;
            Application.LoadLevelAsync("GameHall");
        }
        void BtnReplayHandler()
        {
            Application.LoadLevel("LevelLoading");
        }

        void AutoWeaponBtnOnClick()
        {
            Scene.GameHall.needOpenAutoWeaponPanel = true;
            Application.LoadLevelAsync("GameHall");
        }
        void WeaponAmmoBtnOnClick()
        {
            Scene.GameHall.needOpenWeaponAmmoPanel = true;
            Application.LoadLevelAsync("GameHall");
        }
    }
}
