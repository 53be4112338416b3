/*
 * Shows the explain panel for the mouse fight stage and plays its opening animation. Start stores
 * the instance and GameObject in statics, fills the cost label from the current scene config and
 * hides the panel. The static Open then resets the stage flags and shrinks both buttons to zero.
 * Update runs one stage at a time: the title glow fades, the content drops past its spot, bounces
 * up, settles, and then the buttons grow. Starting the fight charges gold, adds force, sets up the
 * mouse fight level's scene, weapon and weapon position, and loads its loading scene.
 */
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Manager;
using CS.Codes.Scene;

using UnityEngine;
namespace CS.Codes.UI
{
    public class MonoMouseExplainPanel:MonoBehaviour
    {
        private static bool isOpen;
        public static GameObject go;
        public UILabel costLbl;
        public UISprite lightTitleBg;
        public GameObject titleTrans;
        public Transform contentTrans;
        public Transform returnBtn;
        public Transform startBtn;
        private static MonoMouseExplainPanel _inst = null;
        private bool isStarting;
        private bool isTitleAlphaing;
        private bool isBtnScaling;
        /// <summary>
        /// needWaitTime gates every stage. The fade and motion stages set it to one frame's delta,
        /// so they advance about every other frame. The button stage sets it to 0.1 seconds.
        /// </summary>
        private float needWaitTime;
        private bool isOpenEnd;
        private bool isFalling;
        private bool isShakeUp;
        private bool isShakeDown;
        void Start()
        {
            _inst = gameObject.GetComponent<MonoMouseExplainPanel>();
            go = this.gameObject;
            go.SetActive(false);
            costLbl.text = "开始关卡金币消耗：" + GameLevel.currSceneCfg.intOf("mouse_cost");
            isStarting = false;
            isTitleAlphaing = false;
            isBtnScaling = false;
            contentTrans.localPosition = new Vector3(0, 1000f, 0);
            returnBtn.localScale = new Vector3(1, 1, 1);
            startBtn.localScale = new Vector3(1, 1, 1);
        }

        public static void Open()
        {
            isOpen = true;
            go.SetActive(true);
            _inst.isShakeUp = false;
            _inst.isShakeDown = false;
            _inst.isStarting = true;
            _inst.isOpenEnd = false;
            _inst.isTitleAlphaing = true;
            _inst.isFalling = false;
            _inst.isBtnScaling = false;
            _inst.returnBtn.localScale = new Vector3(0, 0, 0);
            _inst.startBtn.localScale = new Vector3(0, 0, 0);
        }

        void Update()
        {
            if (isOpenEnd)
            {
                return;
            }
            if (needWaitTime>0)
            {
                needWaitTime -= Time.deltaTime;
                return;
            }
            if (isStarting)
            {
                if (isTitleAlphaing)
                {
                    needWaitTime = Time.deltaTime;
                    // The alpha drops by 0.1 per step and is set to 0 as soon as it reaches 0.3 or
                    // lower, which ends the fade early.
                    lightTitleBg.alpha -= 0.1f;
                    if (lightTitleBg.alpha <= 0.3f)
                    {
                        lightTitleBg.alpha = 0;
                        isTitleAlphaing = false;
                        isFalling = true;
                    }
                }
                else if(isFalling)
                {
                    needWaitTime = Time.deltaTime;
                    // The content falls from y 1000 to -50, rises to 30, then settles to -5, at
                    // Translate speeds of 20, 10 and 5. Each stage is snapped to its limit. The
                    // button stage then puts the content at 0.
                    contentTrans.Translate(Vector3.down * Time.deltaTime * 20f);
                    if (contentTrans.localPosition.y <= -50)
                    {
                        contentTrans.localPosition = new Vector3(0, -50, 0);
                        isFalling = false;
                        isShakeUp = true;
                    }
                }
                else if (isShakeUp)
                {
                    needWaitTime = Time.deltaTime;
                    contentTrans.Translate(Vector3.up * Time.deltaTime * 10f);
                    if (contentTrans.localPosition.y>=30)
                    {
                        contentTrans.localPosition = new Vector3(0, 30, 0);
                        isShakeUp = false;
                        isShakeDown = true;
                    }
                }
                else if (isShakeDown)
                {
                    needWaitTime = Time.deltaTime;
                    contentTrans.Translate(Vector3.down * Time.deltaTime * 5f);
                    if (contentTrans.localPosition.y <= -5)
                    {
                        contentTrans.localPosition = new Vector3(0, -5, 0);
                        isShakeDown = false;
                        isBtnScaling = true;
                    }
                }
                else if (isBtnScaling)
                {
                    contentTrans.localPosition = Vector3.zero;
                    needWaitTime = 0.1f;
                    // Both buttons grow by 0.2 every 0.1 seconds starting from 0, so they reach
                    // scale 1 after about five steps, roughly half a second. The start button's x
                    // scale decides when the animation ends.
                    _inst.startBtn.localScale += new Vector3(0.2f, 0.2f, 0.2f);
                    _inst.returnBtn.localScale += new Vector3(0.2f, 0.2f, 0.2f);
                    if (_inst.startBtn.localScale.x>=1)
                    {
                        isBtnScaling = false;
                        isStarting = false;
                        isOpenEnd = true;
                    }
                }
            }
            
        }

        public void Shake()
        {
            
        }

        public static void Close()
        {
            isOpen = false;
            go.SetActive(false);
        }

        void StartBtnOnClick()
        {
            Close();
            // These values are read from GameLevel.currSceneCfg, so that config must already be
            // set. After that, the mouse fight level is switched to scene config 0 and weapon
            // 10001, and the weapon position is read from that scene.
            MouseFightLevelModel.GetInstance().SetMouseTime(GameLevel.currSceneCfg.floatOf("mouse_time"));
            SelfModel.GetInstance().gold -= GameLevel.currSceneCfg.intOf("mouse_cost");
            SelfModel.GetInstance().force += GameLevel.currSceneCfg.intOf("mouse_comensation");
            GameMouseFightLevel.currSceneCfg = CfgScenes.GetInstance().GetById(0);
            GameMouseFightLevel.currWeaponCfg = CfgWeapon.GetInstance().GetById(10001);
            GameMouseFightLevel.weaponPosition = GameMouseFightLevel.currSceneCfg.vector3Of("weapon_pos");
            Application.LoadLevel("MouseFightLevelLoading");
            
        }
        void ReturnBtnOnClick()
        {
            Close();
            Scene.GameHall.needOpenLevelPanel = true;
            Application.LoadLevelAsync("GameHall");
        }

    }
}
