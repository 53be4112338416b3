using System.Collections.Generic;
using CS.Codes.Model;
using UnityEngine;

namespace CS.Codes.UI
{
    /// <summary>
    /// Result panel for a won level: its stars, assessment, score and the gold and treasure it
    /// paid, with the way back to the level list and the way on to the bonus round.
    /// </summary>
    public class MonoWinResultPanel : MonoBehaviour
    {
        public List<GameObject> listStar;
        public UILabel lblAssessment;
        public UILabel lblScore;
        public UILabel lblGold;
        public UILabel lblTreasure;
        private static bool isOpen;
        public static GameObject go;
        private static MonoWinResultPanel _inst = null;

        void Start()
        {
            // As with the lose panel, one panel per scene, hidden until Open.
            _inst = gameObject.GetComponent<MonoWinResultPanel>();
            go = this.gameObject;
            go.SetActive(false);
            isOpen = false;
        }

        public static void Open()
        {
            if (isOpen)
            {
                return;
            }
            isOpen = true;
            FightLevelModel model = FightLevelModel.GetInstance();
            int star = model.star;
            for (int i = 0; i < _inst.listStar.Count; i++)
            {
                _inst.listStar[i].SetActive(i < star);
            }
            _inst.lblAssessment.text = model.assessment;
            _inst.lblScore.text = model.socre + "";
            _inst.lblGold.text = SelfModel.GetInstance().lastLevelGold + "";
            _inst.lblTreasure.text = SelfModel.GetInstance().lastLevelTreasure + "";
            go.SetActive(true);
        }

        void BtnBackHandler()
        {
            Scene.GameHall.needOpenLevelPanel = true;
            Application.LoadLevelAsync("GameHall");
        }

        void BtnMouseFightHandler()
        {
            // The bonus-round panel takes the screen in place of this one.
            isOpen = false;
            go.SetActive(false);
            MonoMouseExplainPanel.Open();
        }
    }
}
