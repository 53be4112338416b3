/*
 * Fills one achievement row from its config and the player's progress in SelfModel, and pays out
 * its reward when claimed. UpdateView picks one of three states: already claimed, condition met
 * but unclaimed, or not yet reached. Only the middle state enables the claim button. GetAwardClick
 * adds the rewards, records the claim, saves, then calls UpdateView again so the row switches to
 * its claimed state.
 */
using UnityEngine;
using CS.Codes.Config;
using CS.Codes.Model;

namespace CS.Codes.UI.Bean
{
    public class MonoFruitionItem : MonoBehaviour
    {

        private DataAdapter cfg;

        public UILabel lblName;
        public UILabel lblCount;
        public UILabel lblDesc;
        public UILabel lblAward;
        //Bg Image
        public UISprite gotImage;
        public UISprite gotBtnImage;
        public UISprite listBg;

        public UIButton goBtnGetAward;


        public void SetCfg(DataAdapter _cfg)
        {
            cfg = _cfg;
            UpdateView();
        }

        public void UpdateView()
        {
            lblName.text = cfg.stringOf("name");

            // A zero treasure_award means the row pays money, so the label and currency sprite
            // show the money award instead.
            if (cfg.intOf("treasure_award") == 0)
            {
                lblAward.text = cfg.stringOf("money_award");
                gotImage.spriteName = "currency_money";
            }
            else
            {
                lblAward.text = cfg.stringOf("treasure_award");
                gotImage.spriteName = "currency_treasure";
            }
            int count;
            bool isGetAward;
            SelfModel.GetInstance().GetFruitionInfo(cfg.intOf("id"), out count, out isGetAward);
            // Example: description "Kill enemies ", count 7 and condition "10" display "Kill
            // enemies 7/10".
            lblDesc.text = cfg.stringOf("description") + count + "/" + cfg.stringOf("condition");
            //Get Award
            if (isGetAward)
            {
                goBtnGetAward.isEnabled = false;
                listBg.spriteName = "fruition_bar";
                gotBtnImage.spriteName = "fruition_getBg";
                return;
            }
            //Get Award
            if (count >= cfg.intOf("condition"))
            {
                
                goBtnGetAward.isEnabled = true;
                listBg.spriteName = "fruition_bar";
                gotBtnImage.spriteName = "fruition_got";
            }
            else
            {
                //No  Award
                goBtnGetAward.isEnabled = false;
                listBg.spriteName = "fruition_bar1";
                gotBtnImage.spriteName = "fruition_no";
            }
        }
        //领取奖励
        private void GetAwardClick()
        {
            // Both treasure_award and money_award are added; whichever is zero in the row adds
            // nothing.
            SelfModel.GetInstance().treasure += cfg.intOf("treasure_award");
            SelfModel.GetInstance().gold += cfg.intOf("money_award");
            // The claim is recorded before UpdateView, so the refreshed row sees isGetAward and
            // disables the button.
            SelfModel.GetInstance().RecordFruitionGetAward(cfg.intOf("id"));
            SelfModel.GetInstance().SaveBasicToMemory();
            UpdateView();
            SelfModel.GetInstance().SaveFruitionToMemory();
            MonoFruitionPanel.GetInstance().UpdateInfo();

        }
    }
}
