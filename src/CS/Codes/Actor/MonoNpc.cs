/*
 * Gives a non-hostile actor a floating name label and opens a UI panel when the actor is clicked.
 * Start runs the base setup and then builds the label in code under namePanel; DestroySelf removes
 * the label along with the actor; the glow clears only when the left mouse button is released.
 */
using CS.Codes.Bean.Ammo;
using CS.Codes.Buff;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.UI;
using CS.Codes.Util;
using UnityEngine;
namespace CS.Codes.Actor
{
    public class MonoNpc : MonoActor
    {
        public override void Start()
        {
            base.Start();

            goHeadInfo = new GameObject("actorName");
            // The label goes on the UI layer so the UI camera that draws the name panel renders it.
            goHeadInfo.layer = UIManager.UI_LAYER;
            lblName = goHeadInfo.AddComponent<UILabel>();
            lblName.font = UIManager.GetInstance().uiFont;
            lblName.text = actorName;
            lblName.effectStyle = UILabel.Effect.Outline;
            lblName.effectColor = Color.black;
            lblName.pivot = UIWidget.Pivot.Bottom;
            transformName = goHeadInfo.transform;
            transformName.parent = namePanel;
            // The label is scaled up 20 times under the name panel.
            transformName.localScale = new Vector3(20, 20, 20);
        }

        public override void DestroySelf()
        {
            base.DestroySelf();
            Destroy(goHeadInfo);
        }

        public override void OnClicked()
        {
            base.OnClicked();
            // The panel is chosen by an exact match on actorName; any other name gets only the
            // base click handling.
            if (actorName == "新手指导员")
            {
                MonoWelcomPanel.Open();
            }
            else if (actorName == "副本传送员")
            {
                MonoLevelPanel.Open();
            }
        }

        public override void ClearGlow()
        {
            // The glow clears only in the frame in which the left button is released.
            if (Input.GetMouseButtonUp(0))
            {
                base.ClearGlow();
            }
        }

    }
}
