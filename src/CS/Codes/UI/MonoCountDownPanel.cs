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
            // Seconds elapsed since the fight started, rounded up; for mouseTime 10 and 3.2
            // seconds gone, t is 4 and the label shows 5.
            int t = Mathf.CeilToInt(Time.time - GameMouseFightLevel.startTime);
            // Once t reaches mouseTime the label stops updating and keeps its last value.
            if (t < mouseTime)
            {
                leftTimeLbl.text = (mouseTime-1-t).ToString();
            }
        }
    }
}
