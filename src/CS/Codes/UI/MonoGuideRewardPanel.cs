/*
 * Reward notice shown after a scene is completed for the first time. SetNoticeInfo records the
 * newly completed scene and loads the notice and reward from the star config, or closes if there
 * is none. The button then grants the reward, opens the matching weapon or ammo panel and closes.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.Model;

namespace CS.Codes.UI
{
    public class MonoGuideRewardPanel : MonoBehaviour {
        public UILabel lblNotice;
        private static MonoGuideRewardPanel _inst = null;
        private static GameObject go;
        public static bool isOpen = false;
        /// <summary>
        /// Reward command from the star config: 1 equips a weapon, and 2 opens the ammo panel.
        /// </summary>
        private int cmd;
        private int awardId;
        private int num;

        void Start()
        {
            go = gameObject;
            _inst = go.GetComponent<MonoGuideRewardPanel>();
            go.SetActive(false);
        }

        public void SetNoticeInfo()
        {
            int openedScene = SelfModel.GetInstance().openedScene;
            int hasDoneScene = SelfModel.GetInstance().hasDoneScene;
            // Only a newly reached scene shows a notice. With opened 3 and done 4, opened becomes
            // 4 and the row with sceneId 4 is read. A second call then finds the two equal and
            // closes.
            if (openedScene < hasDoneScene)
            {
                SelfModel.GetInstance().openedScene = hasDoneScene;
                SelfModel.GetInstance().SaveToMemory();
                DataAdapter da = CfgStar.GetInstance().GetSingleBy("sceneId", hasDoneScene + "");
                if (da != null)
                {
                    lblNotice.text = da.stringOf("notice");
                    cmd = da.intOf("cmd");
                    awardId = da.intOf("award");
                    num = da.intOf("num");
                    return;
                }
            }
            Close();
        }

        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            go.SetActive(true);
            isOpen = true;
        }

        public static MonoGuideRewardPanel GetInstance()
        {
            if (_inst == null)
            {
                _inst = go.GetComponent<MonoGuideRewardPanel>();
            }
            return _inst;
        }

        public static void Close()
        {
            isOpen = false;
            go.SetActive(false);
        }

        public void BtnClickHandle()
        {
            if (cmd == 1)
            {
                DataAdapter da = CfgAutoWeapon.GetInstance().GetById(awardId);
                // The weapon is equipped in the slot of its series, taken from the weapon config.
                SelfModel.GetInstance().AddEquipedWeaponBySeries(da.intOf("series"), awardId);
                SelfModel.GetInstance().SaveEquipedWeaponToMemory();
                MonoAutoWeaponPanel.Open();
                MonoLevelPanel.Close();
                MonoChapterPanel.Close();
            }
            else if (cmd == 2)
            {
                MonoWeaponAmmoPanel.Open();
                MonoLevelPanel.Close();
                MonoChapterPanel.Close();
            }
            // This ammo grant runs for every cmd value, with awardId and num from the config.
            SelfModel.GetInstance().AddAmmoNumById(awardId, num);
            SelfModel.GetInstance().SaveAmmoToMemory();
           
            Close();
        }
    }
}
