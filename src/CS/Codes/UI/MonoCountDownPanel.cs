using UnityEngine;
using CS.Codes.Model;
using CS.Codes.Scene;

namespace CS.Codes.UI
{
    public class MonoCountDownPanel : MonoBehaviour {
        public UILabel leftTimeLbl;
        private float mouseTime;

        void Start()
        {
            mouseTime = MouseFightLevelModel.GetInstance().GetMouseTime();
        }
        
        void Update()
        {
            // Seconds left in the fight, rounded up; for mouseTime 10 and 3.2 seconds gone, t is
            // 7. It reads 0 as the round ends, and the label then keeps that value.
            int t = Mathf.CeilToInt(mouseTime - (Time.time - GameMouseFightLevel.startTime));
            if (t >= 0)
            {
                leftTimeLbl.text = t.ToString();
            }
        }
    }
}
