/*
 * Runs the super ammo skill button. A use spends a stored super ammo when the player has one, and
 * SUPER_CONSUME treasure otherwise. It then fires the chapter's unique skill as a burst of
 * projectiles and runs a cooldown bar. The skill settings come from CfgUniqueSkill, looked up by
 * FightLevelModel's current chapter, on the click and again for every projectile in Fire. Update
 * fires the rest of the burst, counts the cooldown down and types out a speaker dialog once
 * ResetDialogInfo has started one.
 */
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Model;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
public class MonoSuperAmmoPanel : MonoBehaviour
{
    private static MonoSuperAmmoPanel _inst;
    private List<MonoSuperAmmo> superEffectList;
    private float lastTime;
    public UILabel roleName;
    public Transform roleTrans, dialogTrans;
    public UILabel dialogLbl;

    public UISprite roleIcon;

    public UISlider superAmmoProgressBar;

    public GameObject superAmmoObj, treasureObj;

    public UILabel curSuperAmmoLbl, treasuerLbl;

    /// <summary>
    /// The treasure charged for each use when no super ammo is left; it is also the number shown
    /// next to the treasure icon.
    /// </summary>
    private int SUPER_CONSUME = 20;

    void Start()
    {
        _inst = GetComponent<MonoSuperAmmoPanel>();
        isCooling = false;
        superAmmoProgressBar.sliderValue = 0;
        UpdateSuperAmmoNum();
    }

    public static MonoSuperAmmoPanel GetInstance()
    {
        return _inst;
    }

    /// <summary>
    /// Switches the cost display between the super ammo count and the treasure price. It also sets
    /// isCostSuperAmmo, which decides what the next click spends.
    /// </summary>
    public void UpdateSuperAmmoNum()
    {
        if (SelfModel.GetInstance().superAmmoNum > 0)
        {
            treasureObj.SetActive(false);
            superAmmoObj.SetActive(true);
            curSuperAmmoLbl.text = SelfModel.GetInstance().superAmmoNum.ToString();
            isCostSuperAmmo = true;
        }
        else
        {
            treasureObj.SetActive(true);
            superAmmoObj.SetActive(false);
			treasuerLbl.text = SUPER_CONSUME.ToString();
            isCostSuperAmmo = false;
        } 
    }

    private int shotNum, roleIndx;
    private string currDialog;
    private bool isFiring = false, isDialog;
    private float stopPosX;

    public void RemoveDialog()
    {
        // Moves the dialog and portrait far off screen instead of deactivating them.
        dialogTrans.localPosition = new Vector3(-2000, 2000, 0);
        roleTrans.localPosition = new Vector3(-2000, 2000, 0);
        dialogLbl.text = string.Empty;
    }

    private void ResetDialogInfo(DataAdapter uniqueskill)
    {
        isDialog = true;
        currTextIndex = 0;
        // Picks one of the skill config's numbered sound, dialog and portrait sets at random. Each
        // case plays that set's sound and places the portrait for it.
        roleIndx = UnityEngine.Random.Range(1, 4);
        roleName.text = SelfModel.GetInstance().userName;
        dialogTrans.localPosition = new Vector3(-220, -680, 0);
        switch (roleIndx)
        {
            case 1:
                AudioManager.GetInstance().PlayOnce(uniqueskill.stringOf("sound1"));
                currDialog = uniqueskill.stringOf("dialog1");
                roleTrans.localPosition = new Vector3(-200, -690, 0);
                roleIcon.spriteName = "icon_head_01";
                break;
            case 2:
                AudioManager.GetInstance().PlayOnce(uniqueskill.stringOf("sound2"));
                currDialog = uniqueskill.stringOf("dialog2");
                roleTrans.localPosition = new Vector3(-100, -690, 0);
                roleIcon.spriteName = "icon_head_02";
                break;
            case 3:
                AudioManager.GetInstance().PlayOnce(uniqueskill.stringOf("sound3"));
                currDialog = uniqueskill.stringOf("dialog3");
                roleTrans.localPosition = new Vector3(-200, -690, 0);
                roleIcon.spriteName = "icon_head_01";
                break;
            case 4:
                AudioManager.GetInstance().PlayOnce(uniqueskill.stringOf("sound4"));
                currDialog = uniqueskill.stringOf("dialog4");
                roleTrans.localPosition = new Vector3(-100, -690, 0);
                roleIcon.spriteName = "icon_head_02";
                break;
        }
    }

    private float waitingTime;
    private int currTextIndex;
    private float coolDownTime, skillTime;
    private bool isCooling;
    private bool isCostSuperAmmo;
    void SuperAmmoBtnClick()
    {
        // A click is ignored while the burst or the cooldown is still running.
        if (isFiring || isCooling)
        {
            return;
        }
        if (isCostSuperAmmo)
        {
            SelfModel.GetInstance().superAmmoNum--;
        }
        else
        {
            SelfModel.GetInstance().treasure -= SUPER_CONSUME;
			MonoSoulCoinCollectPanel.GetInstance().Refresh();
        }
        isCooling = true;
        superAmmoProgressBar.sliderValue = 1f;
        UpdateSuperAmmoNum();
        DataAdapter uniqueskill = CfgUniqueSkill.GetInstance().GetById(FightLevelModel.GetInstance().chapter);
        shotNum = uniqueskill.intOf("num");
        skillTime = uniqueskill.floatOf("skill_time");
        coolDownTime = uniqueskill.floatOf("cool_down"); ;
        // A third of num is fired at once and the rest is fired from Update after skill_time / 3
        // seconds. With a num of 9, that is 3 now and 6 later.
        for (int i = 0; i < shotNum / 3; i++)
        {
            Fire();
        }
        lastTime = Time.time;
        isFiring = true;
    }

    void Update()
    {
        if (Time.time - lastTime > skillTime / 3 && isFiring)
        {
            for (int i = 0; i < (shotNum / 3) * 2; i++)
            {
                Fire();
            }
            lastTime = Time.time;
            isFiring = false;
        }
        if (isCooling)
        {
            if (superAmmoProgressBar.sliderValue <= 0)
            {
                isCooling = false;
            }
            else
            {
                // The bar loses 1 / (cool_down * 30) each frame, so at 30 frames per second it
                // empties in cool_down seconds. With a cool_down of 10 that is 300 frames.
                superAmmoProgressBar.sliderValue -= 1f / (coolDownTime * 30);
            }
        }
        if (isDialog)
        {
            // One more character is revealed every 0.29 s. Once the whole text is showing, the
            // next step removes the dialog and ends it.
            if (waitingTime > 0)
            {
                waitingTime -= Time.deltaTime;
            }
            else if (currTextIndex < currDialog.Length)
            {
                currTextIndex++;
                dialogLbl.text = currDialog.Substring(0, currTextIndex);
                waitingTime = 0.29f;
            }
            else
            {
                RemoveDialog();
                isDialog = false;
            }
        }
    }

    /// <summary>
    /// Each projectile loads the prefab named by the skill's effect from Resources under "Effect/".
    /// It attaches a MonoSuperAmmo carrying the target, range, damage, height, speed and config,
    /// and plays the fly sound.
    /// </summary>
    protected void Fire()
    {
        DataAdapter uniqueskill = CfgUniqueSkill.GetInstance().GetById(FightLevelModel.GetInstance().chapter);
        AudioManager.GetInstance().PlayOnce(uniqueskill.stringOf("fly_sound"));
        UnityEngine.Object ammoBall = Resources.Load("Effect/" + uniqueskill.stringOf("effect"));
        GameObject ammoGameObject = (GameObject)Instantiate(ammoBall);
        MonoSuperAmmo superAmmo = ammoGameObject.AddComponent<MonoSuperAmmo>();
        superAmmo.targetPos = uniqueskill.vector3Of("pos");
        superAmmo.damageRange = uniqueskill.intOf("range");
        superAmmo.damage = uniqueskill.intArrayOf("damage");
        superAmmo.height = uniqueskill.intOf("height");
        superAmmo.speed = uniqueskill.intOf("speed") + UnityEngine.Random.Range(-5, 5);
        // The start point is scattered around the target: x within -10 to 20 units, the height
        // within 20 units above the configured height, and z within 10 units either way. Speed is
        // likewise varied by up to 5, so the projectiles of one burst spread out.
        ammoGameObject.transform.localPosition = new Vector3(superAmmo.targetPos.x + UnityEngine.Random.Range(-10, 20), superAmmo.height + UnityEngine.Random.Range(0, 20), superAmmo.targetPos.z + UnityEngine.Random.Range(-10, 10));
        ammoGameObject.transform.localScale = Vector3.one;
        superAmmo.cfg = uniqueskill;
    }
}
