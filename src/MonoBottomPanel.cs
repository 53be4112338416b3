/*
 * Runs the bottom tab bar. Each tab click closes the other main panels, hides the other tabs'
 * highlights, shows its own highlight and opens its panel last. Static Open, Close and
 * HideAllBtnBg act through the instance stored in Start, so they need Start to have run.
 */
using UnityEngine;
using CS.Codes.UI;

public class MonoBottomPanel : MonoBehaviour {
	private bool isOpen;
	private static MonoBottomPanel _inst;
	private GameObject go;

	public GameObject curAutoWeaponBg;
	public GameObject curFruitionBg;
	public GameObject curWeaponAmmoBg;
	public GameObject curActivityBg;
	
	// Use this for initialization
	void Start () {
		isOpen = true;
		go = this.gameObject;
		_inst = this.GetComponent<MonoBottomPanel>();
		go.SetActive(true);
		
		HideAllBtnBg();
	}
	
	public static void HideAllBtnBg() {
		
		_inst.curFruitionBg.SetActive(false);
		_inst.curAutoWeaponBg.SetActive(false);
		_inst.curWeaponAmmoBg.SetActive(false);
		_inst.curActivityBg.SetActive(false);

		
	}
	
	// auto weapon
	private void AutoWeaponBtnClick() 
	{

		MonoWeaponAmmoPanel.Close();
		curWeaponAmmoBg.SetActive(false);
		MonoFruitionPanel.Close();
		curFruitionBg.SetActive(false);
		MonoActivityPanel.Close();
		curActivityBg.SetActive(false);
		
		MonoChapterPanel.Close();
		MonoLevelPanel.Close();
		MonoNineGridBoxPanel.Close();
		MonoShopPanel.Close();
		
		curAutoWeaponBg.SetActive(true);
		
		// Opened last, once the others are closed. Activating it runs its OnEnable, which builds
		// the weapon list.
		MonoAutoWeaponPanel.Open();
	}
	
	// WeaponAmmo
	private void WeaponAmmoBtnClick()
	{
		
		MonoFruitionPanel.Close();
		curFruitionBg.SetActive(false);
		MonoAutoWeaponPanel.Close();
		curAutoWeaponBg.SetActive(false);
		MonoChapterPanel.Close();
		MonoLevelPanel.Close();
		MonoActivityPanel.Close();
		MonoShopPanel.Close();
		MonoNineGridBoxPanel.Close();
		curActivityBg.SetActive(false);
		curWeaponAmmoBg.SetActive(true);	
		
		MonoWeaponAmmoPanel.Open();
	}
	
	// Activity
	private void ActivityBtnClick()
	{
		MonoWeaponAmmoPanel.Close();
		curWeaponAmmoBg.SetActive(false);
		MonoAutoWeaponPanel.Close();
		curAutoWeaponBg.SetActive(false);
		MonoChapterPanel.Close();
		MonoLevelPanel.Close();
		MonoNineGridBoxPanel.Close();
		MonoShopPanel.Close();
		MonoFruitionPanel.Close();
		curFruitionBg.SetActive(false);
		curActivityBg.SetActive(true);
		
		MonoActivityPanel.Open();
	}
	
	// Fruition
	private void FruitionBtnClick()
	{
		MonoWeaponAmmoPanel.Close();
		curWeaponAmmoBg.SetActive(false);
		MonoAutoWeaponPanel.Close();
		curAutoWeaponBg.SetActive(false);
		MonoChapterPanel.Close();
		MonoLevelPanel.Close();
		MonoActivityPanel.Close();
		MonoShopPanel.Close();
		MonoNineGridBoxPanel.Close();
		curActivityBg.SetActive(false);
		curFruitionBg.SetActive(true);	
		
		MonoFruitionPanel.Open();
	}

	/// <summary>
	/// Keeps isOpen in step with the object so a later Open activates it again.
	/// </summary>
	public static void Close()
	{
		_inst.isOpen = false;
		_inst.go.SetActive(false);
	}
	
	public static void Open()
	{
		// Opening an already open bar only clears the highlights. For example, returning from the
		// auto-weapon panel leaves no tab marked.
		if(_inst.isOpen)
		{
			HideAllBtnBg();
		}
		else
		{
			_inst.isOpen = true;
			_inst.go.SetActive(true);
		}
	}
}
