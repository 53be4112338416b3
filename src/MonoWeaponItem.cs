/*
 * Makes a weapon icon button that sends its config row to eventReceiver's WeaponItemClick method
 * and lights its highlight on click; nothing here turns the highlight off again.
 */
using UnityEngine;

using CS.Codes.Config;

public class MonoWeaponItem : MonoBehaviour
{

    public DataAdapter weapCfg;
    public GameObject eventReceiver;
    public UISprite weaponIcon;
    public GameObject iconLight;
    public void SetIcon(string iconName)
    {
        weaponIcon.spriteName = iconName;
    }

    void OnClick()
    {
        eventReceiver.SendMessage("WeaponItemClick", this.weapCfg);
        iconLight.SetActive(true);

    }
}
