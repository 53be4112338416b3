/*
 * Runs the login screen. Start scales the background to fill the screen and shows either the saved
 * user name or a random one from the name config, and the dice button rolls a new one. Logging in
 * loads the name into the player model, saves it as "username", then shows the waiting view on
 * that name's first entry or loads the hall after that. Update replays the login music every 100
 * to 109 seconds.
 */
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Manager;
using UnityEngine;

namespace CS.Codes.UI
{
	public class MonoLogin : MonoBehaviour
	{
		public GameObject uiLogin;
		public UISprite selectBg;
		public UISprite loginBg;
		public UISprite bg;
		public GameObject uiWaiting;
		public UILabel lblUserName;
		public UIRoot mRoot;

		private int maxNum;
		private float lastPlayTime;
		private float deltaPlayTime;
		private float mScale = 1;
		void Start ()
		{
			// mScale turns screen pixels into UI units using the root's active height. For
			// example, activeHeight 640 on a 1920x1280 screen gives 0.5, so the background is
			// scaled to 960x640.
			mScale = 1f*mRoot.activeHeight/Screen.height;
			bg.transform.localScale = new Vector3(Screen.width*mScale, Screen.height*mScale, 1);
			maxNum = CfgName.GetInstance().GetAll().Count;
			if(SelfModel.GetInstance().userName == string.Empty)
			{
				// Random.Range with ints excludes the upper bound, hence the +1 so id maxNum can
				// be picked; ids start at 1.
				int nameId = Random.Range(1, maxNum + 1);
				DataAdapter nameCfg = CfgName.GetInstance().GetById(nameId);
				lblUserName.text = nameCfg.stringOf("name");
			}
			else
			{
				lblUserName.text = SelfModel.GetInstance().userName;
			}
		}

		void SelectNameBtnOnClick ()
		{
			int nameId = Random.Range(1, maxNum + 1);
			DataAdapter nameCfg = CfgName.GetInstance().GetById(nameId);
			lblUserName.text = nameCfg.stringOf("name");

			selectBg.spriteName = "icon_shaizhi_02";
		}

		void BtnLoginOnClick ()
		{
			SelfModel.GetInstance().InitFromMemory(lblUserName.text);
			PlayerPrefs.SetString("username", lblUserName.text);
			PlayerPrefs.Save();
			uiLogin.SetActive(false);
			// The key is the name followed by "needWaiting". The default of 0 means this name has
			// never entered, so the flag is set to 1 and the waiting view is shown instead of the
			// hall.
			bool isEnter = PlayerPrefs.GetInt(lblUserName.text+"needWaiting",0)==0;
			if (isEnter)
			{
				PlayerPrefs.SetInt(lblUserName.text+"needWaiting",1);
				PlayerPrefs.Save();
				uiWaiting.SetActive(true);
			}
			else
			{
				Application.LoadLevel("GameHall");
			}
		}

		void Update ()
		{
			// Both times start at 0, so the music plays on the first frame that has a positive
			// time.
			if (Time.time - lastPlayTime > deltaPlayTime)
			{
				AudioManager.GetInstance().Play(AudioManager.LAYER_BACKGROUD,"denglu",false);
				deltaPlayTime = Random.Range(100,110);
				lastPlayTime = Time.time;
			}

		}

		void SelectBtnOnPress ()
		{
			selectBg.spriteName = "icon_shaizhi_01";
		}

		void BtnLoginOnPress ()
		{
			loginBg.spriteName = "button_entergame_dwn";
		}

		void BtnClearHandler()
		{
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            Debug.Log("清除所有用户数据！");
		}
	}
}
