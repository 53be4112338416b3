/*
 * Pause menu kept as a static singleton. Start records the object and hides it, and Open and Close
 * toggle it through the shared isOpen flag. The return and continue handlers reset Time.timeScale
 * to 1 and the frame rate to 30, then either load the hall scene or resume play. Update slides the
 * panel toward destinationPos each frame.
 */
using UnityEngine;
using CS.Codes.Scene;

namespace CS.Codes.UI
{
	public class MonoPauseSelectPanel : MonoBehaviour {

		private static bool isOpen;
		public static GameObject go;
		private static MonoPauseSelectPanel _inst = null;
		private Vector3 destinationPos = new Vector3(0f, 0f, 0f);
		private Vector3 slideSpeed = new Vector3(0, 200f, 0);
		
		void Start () {
			_inst = GetComponent<MonoPauseSelectPanel>();
			go = gameObject;
			isOpen = false;
			go.SetActive(false);
			go.transform.localPosition = new Vector3(0f, 0, 0);
		}
		
		public static void Open() {
			if (isOpen) {
				return;
			}
			isOpen = true;
			go.SetActive(true);
		}
		
		public static void Close() {
			isOpen = false;
			go.SetActive(false);
		}

		void ReturnBtnClickHandle() {
			// Time.timeScale is global and persists across scene loads, so it is restored before
			// leaving.
			Time.timeScale = 1;
			GameHall.needOpenLevelPanel = true;
			Application.targetFrameRate = 30;
			Application.LoadLevel("GameHall");
			Close();
		}

		void ContinueBtnClickHandle() {
			Time.timeScale = 1;
			MonoLevelTopRightPanel.GetInstance().pauseSprite.spriteName = "button_supend_nml";
			Application.targetFrameRate = 30;
			Close();
		}

		void Update () {
			if ((go.transform.localPosition - destinationPos).magnitude > 1f) {
				go.transform.localPosition = go.transform.localPosition - Time.deltaTime * slideSpeed;
			}
		}
	}
}
