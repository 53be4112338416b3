/*
 * Fight HUD for hp, score and remaining monsters. SetHp updates the hp bar and percent label,
 * restarts a one-second label pulse, and picks a low-hp state that shows a red fog and loops a
 * slow or fast heartbeat. Update plays the pulse and flashes the fog at the interval that state
 * chose. The flashing flag, pulse timer and interval are static, so every instance shares them.
 */
using UnityEngine;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.Config;
using CS.Codes.Manager;

namespace CS.Codes.UI
{
    class MonoFightInfoPanel:MonoBehaviour
    {
        private static MonoFightInfoPanel _inst;
        public UILabel lbl;
        public UILabel monsterNumLbl;
        public UISlider bloodSlider;
        public UISlider scoreSlider;
        public UISprite bloodFog;
        private static bool isBloodFog;
        private static float time;
        private float needWaitTime;
        private bool isTurn = true;
        /// <summary>
        /// Seconds between fog flashes: 0.5 in the slow band and 0.2 in the fast one.
        /// </summary>
        private static float WAIT_TIME = 0.5f;

        void Start()
        {
            isBloodFog = false;
            _inst = GetComponent<MonoFightInfoPanel>();
            SetHp(FightLevelModel.GetInstance().hp, FightLevelModel.GetInstance().maxHp);
            scoreSlider.sliderValue = 0;
            bloodSlider.sliderValue = 1;
        }

        public static MonoFightInfoPanel GetInstance()
        {
            return _inst;
        }

        public void RefreshMonsterCount()
        {
            monsterNumLbl.text = "X " + GameLevel.remainMonsterCount.ToString();
        }

        public void RefreshScore()
        {
            // Fills the bar to score over 80 percent of the scene's target score. With a target of
            // 1000, a score of 400 gives 0.5 and a score of 800 gives 1.
            this.scoreSlider.sliderValue = FightLevelModel.GetInstance().socre / GameLevel.currSceneCfg.floatOf("score") * 1.25f;

        }

        public void SetHp(int hp, int maxHp)
        {
            // Returns quietly if Start has not yet stored the instance.
            if (_inst == null)
            {
                return;
            }
            this.bloodSlider.sliderValue = hp / (float)maxHp;
            // Integer division rounds down: hp 37 of 120 shows 30%.
            _inst.lbl.text = (100*hp/maxHp) + "%";
            // Restarts the label pulse, which Update shrinks from scale 32 to 22 over one second.
            time = 1;
            _inst.bloodFog.transform.localPosition = new Vector3(0, 0, 0);
            // Between 15 and 30 percent hp the fog flashes slowly; at 15 percent or lower it
            // flashes faster with the fast heartbeat.
            if (hp * 1f / maxHp < 0.3f && hp * 1f / maxHp >0.15f)
            {
                isBloodFog = true;
                _inst.bloodFog.transform.localScale = new Vector3(Screen.width * 1.1f, Screen.height * 1.1f, 0);
                WAIT_TIME = 0.5f;
                // Each band stops the other band's layer first, so only one heartbeat loop plays
                // when hp crosses 15 percent in either direction.
                AudioManager.GetInstance().Stop(AudioManager.LAYER_HEART_BEAT_FAST);
                AudioManager.GetInstance().Play(AudioManager.LAYER_HEART_BEAT_SLOW, "heartbeatslow", true);
            }
            else if (hp * 1f / maxHp <= 0.15f)
            {
                isBloodFog = true;
                _inst.bloodFog.transform.localScale = new Vector3(Screen.width * 1.1f, Screen.height * 1.1f, 0);
                AudioManager.GetInstance().Stop(AudioManager.LAYER_HEART_BEAT_SLOW);
                AudioManager.GetInstance().Play(AudioManager.LAYER_HEART_BEAT_FAST, "heartbeatfast", true);
                WAIT_TIME = 0.2f;
            }
            else
            {
                AudioManager.GetInstance().Stop(AudioManager.LAYER_HEART_BEAT_SLOW);
                AudioManager.GetInstance().Stop(AudioManager.LAYER_HEART_BEAT_FAST);
                isBloodFog = false;
                _inst.bloodFog.alpha = 0f;
            }
        }

        void Update()
        { 
            if (time > 0)
            {
                time -= Time.deltaTime;
                _inst.lbl.transform.localScale = Vector3.one*(22+time*10);
            }
            // While a flash interval is still running, Update returns before toggling the fog.
            if (needWaitTime > 0)
            {
                needWaitTime -= Time.deltaTime;
                return;
            }
            if (isBloodFog)
            {
                // Alternates the fog alpha between 1 and 0.8, holding each value for WAIT_TIME.
                if (isTurn)
                {
                    bloodFog.alpha = 1f;
                    isTurn = false;
                }
                else
                {
                    bloodFog.alpha = 0.8f;
                    isTurn = true;
                }
                needWaitTime = WAIT_TIME;
            }
        }
    }
}
