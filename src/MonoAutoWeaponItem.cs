/*
 * Auto-weapon item button that reports clicks and presses to eventReceiver by name.
 */
using CS.Codes.Config;
using UnityEngine;


public class MonoAutoWeaponItem : UIButtonMessage
{
    public DataAdapter autoWeapCfg;
    public GameObject eventReceiver;
    public GameObject iconLock, iconSelected, iconFrameLight;
    public UISprite weaponIcon;
    public bool isLock = true;

    public void SetIcon(string iconName)
    {
        this.weaponIcon.spriteName = iconName;
    }
    /// <summary>
    /// Locked and unlocked items call different receiver methods, both with this item's config, and
    /// both cases then ask the receiver to move the frame icon.
    /// </summary>
    void OnClick()
    {
        if (this.isLock)
        {
            this.eventReceiver.SendMessage("LockWeaponItemClick", this.autoWeapCfg);
        }
        else
        {
            this.eventReceiver.SendMessage("EquipWeaponItemClick", this.autoWeapCfg);
        }

        this.eventReceiver.SendMessage("SetFrameIconPosition");
    }
    void OnPress(bool isPressed)
    {
        // A disabled item sends no arrow messages.
        if (enabled)
        {
            if (isPressed)
            {
                this.eventReceiver.SendMessage("WeaponItemTriggerArrow", true);
            }
            else if (!isPressed)
            {
                this.eventReceiver.SendMessage("WeaponItemTriggerArrow", false);
            }
            Send();
        }
    }
    public void Send()
    {
    }
    void Start()
    {
    }

    void Update()
    {
    }
}
