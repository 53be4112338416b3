/*
 * One ammo slot button: a click sends its index to goEventReceiver unless the slot is cooling
 * down. StartCooling fills the cooldown slider and Update drains it over the ammo's cool_down
 * seconds. UpdateNum reads that duration from the config and sets the count label, so it must run
 * before cooling starts.
 */
using CS.Codes.Config;
using CS.Codes.Model;
using UnityEngine;

namespace CS.Codes.UI.Bean
{
    internal class MonoAmmoItem : MonoBehaviour
    {
        public UILabel lblNum; //弹药数量，大于0才能显示
        public UISprite ammoIcon;
        public UISlider coolingSlider;
        public int index;
        public GameObject goEventReceiver;

        private bool _selected = false;
        private Vector3 lastMousePosition;
        private bool isDrag;

        public int id;//当前弹药id

        private bool isCooling;//是否开始冷却
        /// <summary>
        /// Only set by UpdateNum.
        /// </summary>
        private float coolDownTime;//冷却时间

        void Start()
        {
            coolingSlider.sliderValue = 0;
        }
        /// <summary>
        /// Clicks during a cooldown are dropped, so the receiver never sees them.
        /// </summary>
        void OnClick()
        {
            if (!isCooling)
            {
                goEventReceiver.SendMessage("OnItemClick", index);
            }
        }
        /// <summary>
        /// 开始冷却
        /// </summary>
        public void StartCooling()
        {
            isCooling = true;
            coolingSlider.sliderValue = 1;
        }
        public void Update()
        {
            if (isCooling)
            {
                // Cooling ends only once the slider reads exactly 0.
                if (coolingSlider.sliderValue == 0)
                {
                    isCooling = false;
                }
                else
                {
                    // Draining 1/coolDownTime per second empties a full slider in coolDownTime
                    // seconds; with 2 seconds at 30 frames per second each frame takes about
                    // 0.017.
                    coolingSlider.sliderValue -= Time.deltaTime / coolDownTime;

                }
            }
        }
        public void UpdateNum()
        {

            DataAdapter cfgAmmo = CfgAmmo.GetInstance().GetById(id);
            coolDownTime = cfgAmmo.floatOf("cool_down");
            //单机,有成本才显示数量
            if (!SelfModel.GetInstance().isMultiFight)
            {
                // In single play a count is shown only for ammo with a money or treasure cost;
                // free ammo shows the infinity sign.
                if (cfgAmmo.intOf("money_cost") > 0 || cfgAmmo.intOf("treasure_cost") > 0)
                {
                    lblNum.text = SelfModel.GetInstance().GetAmmoNumById(this.id).ToString();
                }
                else
                {
                    lblNum.text = "∞";
                    // The infinity sign gets a fixed larger scale of 35.
                    lblNum.transform.localScale = new Vector3(35, 35, 1);
                }
            }
            else
            {
                // In multi-fight every ammo type shows as unlimited.
                lblNum.text = "∞";
                lblNum.transform.localScale = new Vector3(35, 35, 1);
            }

        }
        public bool selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }
    }
}
