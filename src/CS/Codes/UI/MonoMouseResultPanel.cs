/*
 * Shows the mouse fight rewards by counting the gold and crystal labels up to the totals held in
 * the mouse fight model. Open resets both counters and labels and shows the panel, but does
 * nothing while isOpen is already set. Update then advances both counters together until each
 * reaches its total. The return button sets the hall's level-panel flag and loads the hall.
 */
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Manager;
using CS.Codes.Scene;

using UnityEngine;
namespace CS.Codes.UI
{
    public class MonoMouseResultPanel:MonoBehaviour
    {
        private static bool isOpen;
        public static GameObject go;
        private static MonoMouseResultPanel _inst = null;
        public UILabel moneyLbl;
        public UILabel treasureLbl;
        private int money;
        private int treasue;
        private float needWaitTime;
        private bool isTreasueRollingEnd;
        private bool isMoneyRollingEnd;
        void Start()
        {
            _inst = gameObject.GetComponent<MonoMouseResultPanel>();
            go = this.gameObject;
            go.SetActive(false);
            isOpen = false;
        }

        void RetrunBtnOnClick()
        {
            Scene.GameHall.needOpenLevelPanel = true;
            Application.LoadLevelAsync("GameHall");
        }

        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            _inst.isMoneyRollingEnd = false;
            _inst.isTreasueRollingEnd = false;
            _inst.money = 0;
            _inst.treasue = 0;
            _inst.moneyLbl.text = "奖励金币：0";
            _inst.treasureLbl.text = "奖励水晶：0";
            isOpen = true;
            go.SetActive(true);
        }
        void Update()
        {
            if ((isMoneyRollingEnd)&&(isTreasueRollingEnd))
            {
                return;
            }
            if (needWaitTime > 0)
            {
                needWaitTime -= Time.deltaTime;
                return;
            }
            if (money < MouseFightLevelModel.GetInstance().totalMoney)
            {
                _inst.moneyLbl.text = "奖励金币：" + money.ToString();
                // The counter goes up by 13 each step, and the label shows the value from before
                // the step. Once the counter reaches or passes the total, the exact total is
                // shown. For example, a total of 30 shows 0, 13, 26, then 30.
                money += 13;
            }
            else
            {
                _inst.moneyLbl.text = "奖励金币：" + MouseFightLevelModel.GetInstance().totalMoney.ToString();
                isMoneyRollingEnd = true;
            }

            if (treasue < MouseFightLevelModel.GetInstance().totalTreasure)
            {
                _inst.treasureLbl.text = "奖励水晶：" + treasue.ToString();
                treasue += 13;
            }
            else
            {
                _inst.treasureLbl.text = "奖励水晶：" + MouseFightLevelModel.GetInstance().totalTreasure.ToString();
                isTreasueRollingEnd = true;
            }
            // Waits one frame's delta between steps, so the counting advances about every other
            // frame.
            needWaitTime = Time.deltaTime;
        }
    }
}
