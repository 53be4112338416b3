/*
 * Shows a dropped pickup that waits out a staggered delay, swells, rises for about 1.5 seconds and
 * then collects itself by calling OnClick. OnClick credits gold, ammo or goods to SelfModel and
 * plays the pick sound. Init has to run before Unity's Start: it stores the config row, type,
 * amount and goods id, sets the per-index delay and picks the icon. Start then writes the "+num"
 * label and arms the delay. Once collected, Update only fades the icon and destroys the object
 * when it is fully transparent.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.Manager;
using CS.Codes.UI;

namespace CS.Codes.UI.Bean
{
    public class MonoDropItem : MonoBehaviour
    {
        public enum DropType
        {
            gold = 1,
            ammo = 2,
            goods = 3,
            superAmmo = 4,
        }

        /// <summary>
        /// Config row passed to Init; OnClick reads its pick_sound entry, so Init must have run
        /// before collection.
        /// </summary>
        private DataAdapter cfg;
        public UISprite spIcon;
        public UILabel lblNum;
        private Transform myTrans;
        private Vector3 destinationPos = new Vector3(0, 0, 0);
        /// <summary>
        /// Init replaces this default with 0.5 seconds per index, so the 0.2 only applies if Init
        /// is never called.
        /// </summary>
        private float delayTime = 0.2f;
        private float FADE_IN_TIME = 0.3f;
        private float startTime;

        private bool isCollected;

        /// <summary>
        /// Copy of the initial delay. startTime is taken in Start, before the delay has run down,
        /// so the rise window in Update is widened by this amount to still give about 1.5 seconds
        /// of motion after the delay.
        /// </summary>
        private float startDelay;

        private bool isFadeIning;
        private bool isUping;
        /// <summary>
        /// Time at which the fade-in began; Update measures FADE_IN_TIME from here.
        /// </summary>
        private float lastTime;

        //delay time
        private bool isDelay;

        //Drop type
        private DropType dropType;
        private int num;
        private int goodsId;

        /// <summary>
        /// Caches the transform for the per-frame moves and records startTime, which the rise
        /// window in Update is measured from.
        /// </summary>
        void Start()
        {
            myTrans = transform;
            startTime = Time.time;
            lblNum.text = "+" + num.ToString();
            isDelay = true;
        }

        void Update()
        {
            if (isDelay)
            {
                // While counting down, the early return keeps the item still and uncollectable;
                // when the count reaches zero, the fade-in starts on that same frame.
                if (delayTime > 0)
                {
                    delayTime -= Time.deltaTime;
                    return;
                }
                else
                {
                    isFadeIning = true;
                    lastTime = Time.time;
                    isDelay = false;
                }
            }
            if (isCollected)
            {
                // Alpha falls 3 per second, so a fully opaque icon disappears in about a third of
                // a second before the object is destroyed.
                spIcon.alpha -= Time.deltaTime * 3;
                if (spIcon.alpha <= 0)
                {
                    DestroyImmediate(this.gameObject);
                }
                return;
            }
            // v is read before the fade-in changes only the scale, so the position update below
            // still starts from this frame's position.
            Vector3 v = myTrans.localPosition;
            if (isFadeIning)
            {
                if (Time.time - lastTime < FADE_IN_TIME)
                {
                    // The step is per frame, not per second: Vector3.one / (0.3 * 30) adds one
                    // ninth to each scale axis every frame. At 30 fps that is about 9 frames in
                    // 0.3 seconds, so the scale grows by about 1.
                    myTrans.localScale += Vector3.one / (FADE_IN_TIME * 30);
                }
                else
                {
                    isFadeIning = false;
                }
            }

            // Example: index 2 gives startDelay 1.0, so the item keeps rising at 65 units per
            // second and growing 0.2 scale per second until 2.5 seconds after Start, and is then
            // collected.
            if (Time.time - startTime <= 1.5f + startDelay)
            {
                myTrans.localScale += Time.deltaTime * Vector3.one * 0.2f;
                myTrans.localPosition = new Vector3(v.x, v.y + Time.deltaTime * 65, v.z);
            }
            else
            {
                // Once the window ends, collection is automatic; OnClick sets isCollected, so
                // later frames take the fade branch above and do not call OnClick again.
                OnClick();
            }
        }
        void OnClick()
        {
            // The flag makes crediting happen once even if OnClick is reached both from Update and
            // from a direct click.
            if (!isCollected)
            {
                isCollected = true;
                AudioManager.GetInstance().Play(13, cfg.stringOf("pick_sound"), false);
                if (dropType == DropType.gold)
                {
                    //Click Gold To Money
                    SelfModel.GetInstance().gold += num;
                    SelfModel.GetInstance().SaveBasicToMemory();
                    MonoSoulCoinCollectPanel.GetInstance().Refresh();
                }
                else if (dropType == DropType.ammo)
                {
                    //Click Ammo To Add Num
                    int have = SelfModel.GetInstance().AddAmmoNumById(goodsId, num);

                    //Current Weapon Ammo
                    DataAdapter currWeaponCfg = GameLevel.currWeaponCfg;
                    // Matches the id against each id of the weapon's ammo list.
                    if(System.Array.IndexOf(currWeaponCfg.intArrayOf("ammo_id"), goodsId) >= 0)
                    {
                        //Refresh Ammo Icon In Game Level 
                        if (have > num)
                        {
                            GameLevel.currWeapon.selectAmmoPanel.UpdateAmmoNum(goodsId);
                        }
                        else
                        {
                            GameLevel.currWeapon.selectAmmoPanel.ResetAll();
                        }
                    }
                }
                else if (dropType == DropType.goods)
                {
                    //Click Goods To Add Num
                    SelfModel.GetInstance().AddGoodsNumById(goodsId, num);
                    Debug.Log("Get Goods,id=" + goodsId);
                }
            }
        }
        //Init Drop Item
        public void Init(DataAdapter _cfg, int index)
        {
            this.cfg = _cfg;
            // The integer type column maps directly onto DropType: 1 is gold, 2 ammo, 3 goods, 4
            // superAmmo.
            this.dropType = (DropType)cfg.intOf("type");
            this.num = cfg.intOf("num");
            this.goodsId = cfg.intOf("goods_id");
            // Staggers several drops spawned together: index 0 starts at once, index 1 after 0.5
            // seconds, index 2 after 1.0 second.
            this.delayTime = 0.5f * index;
            this.startDelay = this.delayTime;
            switch (dropType)
            {
                case DropType.gold:
                    spIcon.spriteName = "icon_gold_nml";
                    break;
                case DropType.ammo:
                    DataAdapter ammoCfg = CfgAmmo.GetInstance().GetById(cfg.intOf("goods_id"));
                    spIcon.spriteName = ammoCfg.stringOf("icon");
                    break;
                case DropType.goods:
                    DataAdapter goodsCfg = CfgGoods.GetInstance().GetById(cfg.intOf("goods_id"));
                    spIcon.spriteName = goodsCfg.stringOf("icon");
                    break;
                case DropType.superAmmo:
                    spIcon.spriteName = "power";
                    break;
                // Any other type leaves the sprite set on the prefab.
                default:
                    break;
            }
        }
    }
}
