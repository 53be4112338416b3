/*
 * Plain singleton store for a mouse-mode level: a time value set and read through SetMouseTime and
 * GetMouseTime, and money and treasure totals exposed as properties over private fields. Nothing
 * here resets these values, so they persist until overwritten.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.UI;

namespace CS.Codes.Model
{
    public class MouseFightLevelModel
    {
        private static MouseFightLevelModel _inst;
        private float mouseTime;
        private int _totalMoney;
        private int _totalTreasure;

        public int totalMoney
        {
            get { return _totalMoney; }
            set { _totalMoney = value; }
        }

        public int totalTreasure
        {
            get { return _totalTreasure; }
            set { _totalTreasure = value; }
        }

        public static MouseFightLevelModel GetInstance()
        {
            if (_inst == null)
            {
                _inst = new MouseFightLevelModel();
            }
            return _inst;
        }

        public void SetMouseTime( float time)
        {
            mouseTime = time;
        }

        public float GetMouseTime()
        {
            return mouseTime;
        }

        void Start()
        {

        }

        void Update()
        {

        }

    }
}
