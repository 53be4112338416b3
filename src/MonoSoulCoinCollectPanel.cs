/*
 * Shows the player's gold and treasure counts from SelfModel and stretches the top title bar to
 * the scaled screen width at a height of 7. Refresh rewrites both labels and must be called after
 * gold or treasure changes, as the super ammo panel does after spending treasure.
 */
using CS.Codes.Model;
using CS.Codes.Scene;
using UnityEngine;

public class MonoSoulCoinCollectPanel : MonoBehaviour
{
    public UILabel coinLbl;
	public UILabel treasureLbl;
    public UISprite topTitleIcon;
	
	private static MonoSoulCoinCollectPanel _inst;
	
	public static MonoSoulCoinCollectPanel GetInstance()
	{
		return _inst;
	}

	void Start()
	{
		_inst = GetComponent<MonoSoulCoinCollectPanel> ();
        coinLbl.text = SelfModel.GetInstance().gold.ToString();
		treasureLbl.text = SelfModel.GetInstance().treasure.ToString();
	    topTitleIcon.transform.localScale = new Vector3(Screen.width*GameLevel.manScale, 7, 1);
	}

	public void Refresh()
	{
        coinLbl.text = SelfModel.GetInstance().gold.ToString();
		treasureLbl.text = SelfModel.GetInstance().treasure.ToString();
	}
}
