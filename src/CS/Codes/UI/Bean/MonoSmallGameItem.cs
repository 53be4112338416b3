/*
 * Makes one icon button in the small-game list: a click sends its config row to eventReceiver
 * through SendMessage("SmallGameItemOnClick"). The panel that builds the list fills eventReceiver,
 * smallGameCfg and the icon.
 */
using System;
using UnityEngine;
using CS.Codes.Config;
namespace CS.Codes.UI.Bean
{
    public class MonoSmallGameItem : UIButtonMessage
    {
        public DataAdapter smallGameCfg;
        public GameObject eventReceiver;
        public UISprite smallGameIcon;
        public bool isClicked;

        void Start()
        {
        }
        public void SetIcon(String icon)
        {
            this.smallGameIcon.spriteName = icon;
        }

        void OnClick()
        {
            // SendMessage calls every method of that name on the receiver's components; with no
            // such method Unity logs an error.
            eventReceiver.SendMessage("SmallGameItemOnClick", smallGameCfg);
        }
        void Update()
        {
        }
    }
}
