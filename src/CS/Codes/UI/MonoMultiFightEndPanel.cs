/*
 * Shows the end of a two-player fight with each player's monster kill score from the multi fight
 * model. Open is static and relies on the instance Start stored. The back button loads the hall
 * asynchronously.
 */
using UnityEngine;
using CS.Codes.Model;

namespace CS.Codes.UI
{
	public class MonoMultiFightEndPanel : MonoBehaviour
	{
		private static bool isOpen;
		public static GameObject go;
		private static MonoMultiFightEndPanel _inst = null;
		public UILabel lblSocre1;
		public UILabel lblSocre2;
		void Start ()
		{
			_inst = gameObject.GetComponent <MonoMultiFightEndPanel>();
			go = this.gameObject;
			go.SetActive(false);
			isOpen = false;
		}

		public static void Open()
		{
			if (isOpen)
			{
				return;
			}
			isOpen = true;
			go.SetActive(true);
			_inst.lblSocre1.text = MultiFightLevelModel.GetInstance().killMonsterScore1.ToString();
			_inst.lblSocre2.text = MultiFightLevelModel.GetInstance().killMonsterScore2.ToString();
		}

		void BtnBackChapter()
		{
			Application.LoadLevelAsync("GameHall");
		}
	}
}
