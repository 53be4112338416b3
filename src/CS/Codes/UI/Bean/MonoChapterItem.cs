/*
 * One chapter button on the chapter panel. InitData locks it when the chapter's first level is
 * locked. A click on an unlocked chapter sets the chapter and its last level in FightLevelModel,
 * ends the chapter guide on the first click and swaps the chapter panel for the level panel.
 */
using CS.Codes.Config;
using CS.Codes.Model;
using UnityEngine;

namespace CS.Codes.UI.Bean
{
    //章节项
    public class MonoChapterItem : MonoBehaviour
    {
        public int chapter;//章节数
        public GameObject goLocked;
        private bool isLocked;
        public GameObject glory;

        void OnClick()
        {
            if (this.isLocked)
                return;
            //章节指引未完成时，点击之后去掉章节指引的引导手指，同时赋值为1
            if (SelfModel.GetInstance().isChapterGuide != 1)
            {
                SelfModel.GetInstance().isChapterGuide = 1;
                SelfModel.GetInstance().SaveGuideInfoToMenory();
                MonoChapterPanel.GetInstance().RemoveFinger();
            }
            FightLevelModel.GetInstance().chapter = this.chapter;
            // The chapter's end_guangka value sets the level limit for the level panel.
            FightLevelModel.GetInstance().currMaxLevelId = CfgChapter.GetInstance().GetById(this.chapter).intOf("end_guangka");

            MonoChapterPanel.Close();
            MonoLevelPanel.Open();
        }

        void Update()
        {
            if (!this.isLocked)
            {
                // Turns about the z axis at 40 degrees per second.
                this.glory.transform.Rotate(Vector3.forward * Time.deltaTime * 40);
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitData(DataAdapter cfg)
        {
            this.chapter = cfg.intOf("id");
            // A chapter is locked exactly when its starting level is locked.
            this.isLocked = SelfModel.GetInstance().IsLockedLevel(cfg.intOf("start_guangka"));
            this.goLocked.SetActive(this.isLocked);
            this.glory.SetActive(!this.isLocked);
        }
    }
}
