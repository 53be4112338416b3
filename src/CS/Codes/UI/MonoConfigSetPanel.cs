/*
 * Settings panel that keeps the volume slider, the silent checkbox, the audio listener volume and
 * the saved game volume in step. Start loads the saved volume into the slider and hides the panel.
 * The static Open and Close use the object cached there.
 */
using UnityEngine;
using CS.Codes.Model;

namespace CS.Codes.UI
{
    public class MonoConfigSetPanel : MonoBehaviour {
        private static MonoConfigSetPanel _inst = null;
        private static GameObject go;
        public static bool isOpen = false;
        public UISlider musicBar;
        public UICheckbox silentCheckBox;

        void Start()
        {
            musicBar.sliderValue = SelfModel.GetInstance().gameVolume;
            go = gameObject;
            _inst = go.GetComponent<MonoConfigSetPanel>();
            go.SetActive(false);
        }

        void Update()
        {

        }

        /// <summary>
        /// Falls back to reading the component from the cached object, which needs Start to have
        /// stored it.
        /// </summary>
        public static MonoConfigSetPanel GetInstance()
        {
            if (_inst == null)
            {
                _inst = go.GetComponent<MonoConfigSetPanel>();
            }
            return _inst;
        }

        private void BtnClickHandle()
        {
            Close();
        }

        private void OnThumbMove()
        {
            AudioListener.volume = musicBar.sliderValue;
            SelfModel.GetInstance().gameVolume = AudioListener.volume;
            // The checkbox mirrors the slider: dragging to 0 ticks it, and any other value clears
            // it.
            if (AudioListener.volume == 0)
            {
                silentCheckBox.isChecked = true;
            }
            else
            {
                silentCheckBox.isChecked = false;
            }
        }

        private void OnCheckboxClick()
        {
            if (silentCheckBox.isChecked)
            {
                AudioListener.volume = 0;
            }
            else
            {
                // Muting leaves the slider value alone, so unticking restores the volume the
                // slider still shows, such as 0.6.
                AudioListener.volume = musicBar.sliderValue;
            }
            SelfModel.GetInstance().gameVolume = AudioListener.volume;
        }

        public static  void Open()
        {
            if (isOpen)
            {
                return;
            }
            isOpen = true;
            go.SetActive(true);
        }

        public static void Close()
        {
            isOpen = false; 
            go.SetActive(false);
        }
    }
}
