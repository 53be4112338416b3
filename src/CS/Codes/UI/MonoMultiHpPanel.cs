/*
 * Shows hp as a whole percentage of maxHp, rounded down; for example, 1 of 3 shows 33%.
 */
using UnityEngine;

namespace CS.Codes.UI
{
	public class MonoMultiHpPanel : MonoBehaviour
	{
		public UILabel lbl;

		public void SetHp (int hp, int maxHp)
		{
			lbl.text = 100*hp/maxHp+"%";
		}
	}
}
