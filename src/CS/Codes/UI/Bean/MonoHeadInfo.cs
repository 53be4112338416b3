/*
 * Drives a head-up health bar: SetHp hides the label and sets the slider to the hp fraction.
 */
using CS.Codes.UI;
using UnityEngine;
using CS.Codes.Config;

namespace CS.Codes.UI.Bean
{
    public class MonoHeadInfo : MonoBehaviour
    {
        public UISlider slider;
        public UILabel lbl;
        float lastEnableTime;
        bool hasShowName = true;

        public void HideName()
        {
            hasShowName = false; 
        }
        public void ShowName()
        {
            hasShowName = true; 
        }
        //设置Hp信息
        public void SetHp(int hp, int maxHp)
        {
            lbl.gameObject.SetActive(false);
            // The float casts avoid integer division; for example hp 30 of maxHp 120 gives 0.25
            // rather than 0.
            slider.sliderValue = (float)hp / (float)maxHp;
        }
    }
}
