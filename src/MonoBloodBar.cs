using UnityEngine;
using CS.Codes.Scene;

public class MonoBloodBar : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		UISprite spriteTop = this.gameObject.GetComponentInChildren<UIFilledSprite>();
		// The bar width scales with screen width, GameLevel.manScale and a 0.83 factor, e.g. 800
		// px at scale 1 gives 664.
		float Width = System.Convert.ToSingle(Screen.width * GameLevel.manScale * 0.83);
		spriteTop.transform.localScale = new Vector3(Width, spriteTop.transform.localScale.y, 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
