/*
 * Shows one level button on the level map with its lock state, earned stars and a rotating glow
 * for the current level. Clicking an unlocked level checks the player's force against the scene's
 * cost. It then fills the static GameLevel settings, deducts and saves the force and loads the
 * LevelLoading scene. SetLocked should be called before SetStar, because SetStar does nothing on a
 * locked item.
 */
using UnityEngine;
using System.Collections.Generic;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;

namespace CS.Codes.UI.Bean
{
    internal class MonoLevelItem : MonoBehaviour
    {
        public DataAdapter sceneCfg;

        public UILabel lblId;

        public UISprite pressBg;
        public GameObject goLocked;
        public GameObject goStarN;
        public GameObject goGlory;
        public List<GameObject> listStarY;
        public List<GameObject> listBg;

        private bool isLocked = false;
        private bool isCurrLevel = false;
        #region 事件
        void ItemClickHandler()
        {
            if(isLocked)
            {
                return;
            }
            // If the player lacks the force this scene costs, a reminder panel opens and nothing
            // is deducted or loaded.
            if(SelfModel.GetInstance().force < sceneCfg.intOf("force"))
            {
                MonoRemindPanel.GetInstance().SetPanelInfo(3);
                return;
            }
            // The first level entered marks the level guide as done and saves that flag.
            if(SelfModel.GetInstance().isLevelGuide  == 0)
            {
                SelfModel.GetInstance().isLevelGuide = 1;
                SelfModel.GetInstance().SaveGuideInfoToMenory();
            }
            GameLevel.currSceneCfg = sceneCfg;
            GameLevel.currWeaponCfg = CfgWeapon.GetInstance().GetById(10001);
            GameLevel.weaponPosition = GameLevel.currSceneCfg.vector3Of("weapon_pos");
            DataAdapter harmComplex = CfgComplex.GetInstance().GetById(4);
            // The damage rate comes from the value array of complex entry 4, indexed by chapter
            // minus one; for example chapter 1 reads value[0] and chapter 3 reads value[2].
            FightLevelModel.GetInstance().damageRate = harmComplex.floatArrayOf("value")[sceneCfg.intOf("chapter") - 1];

            // Force is taken only after every check has passed, and it is saved and shown before
            // the scene changes.
            SelfModel.GetInstance().force -= sceneCfg.intOf("force");
            SelfModel.GetInstance().SaveForceToMemory();
            MonoTopPanel.GetInstance().RefreshForce();
            // The static GameLevel settings above are all set before this load, so they are in
            // place when the next scene starts.
            Application.LoadLevel("LevelLoading");
        }
        #endregion
        void Update()
        {
            if (isCurrLevel)
            {
                // Turns the glow 40 degrees per second around the z axis, only while this is the
                // current level.
                goGlory.transform.Rotate(Vector3.forward * Time.deltaTime * 40); 
            }
        }
        void ItemPressHandler()
        {
            pressBg.alpha = 1;
        }
        void ItemReleaseHandler()
        {
            pressBg.alpha = 0;
        }
        //Public target
        public void SetText(string str)
        {
            lblId.text = str;
        }
        public void SetStar(int v)
        {
            if(isLocked)
            {
                return;
            }
            // Example: v = 2 with three star objects turns on the first two and turns off the
            // third; v of 0 or less turns all of them off.
            for (int i = 0; i < listStarY.Count; i++)
            {
                if (i < v)
                {
                    listStarY[i].SetActive(true);
                }
                else
                {
                    listStarY[i].SetActive(false);
                }
            }
        }
        public void SetCurrGlory(bool v)
        {
            isCurrLevel = v;
            goGlory.SetActive(v);
        }
        /// <summary>
        /// Locking shows the lock, and hides the empty-star background and every earned star;
        /// unlocking shows the stars again until SetStar narrows them.
        /// </summary>
        public void SetLocked(bool v)
        {
            goLocked.SetActive(v);
            goStarN.SetActive(!v);
            for (int i = 0; i < listStarY.Count; i++)
            {
                listStarY[i].SetActive(!v);
            }
            isLocked = v;
        }
    }
}
