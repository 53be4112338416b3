using UnityEngine;
using CS.Codes.Bean;
using CS.Codes.Manager;

namespace CS.Codes.UI
{
	// 血滴面板上使用的脚本
	internal class MonoBloodPanel: MonoBehaviour
	{
		private Transform myTrans;
		private static MonoBloodPanel _inst;
		
		// 血滴的font
		public UIFont bloodFont;
		
		// Use this for initialization
		private void Start()
		{
			_inst = this.GetComponent<MonoBloodPanel>();
			this.myTrans = base.transform;
		}
		
		/// <summary>
		/// 弹出血量.
		/// </summary>
		/// <param name="bloodNum">Blood number.</param>
		/// <param name="worldPosition">World position.</param>
		public static void AddBlood(int bloodNum, Vector3 worldPosition)
		{
			// Throws if called before Start sets _inst.
			_inst._AddBlood(bloodNum, worldPosition);
		}
		
		private void _AddBlood(int bloodNum, Vector3 worldPosition)
		{	
			// 文字
			GameObject obj = new GameObject("blood");
			// The UI layer is set so the label is drawn by the camera for that layer.
			obj.layer = UIManager.UI_LAYER;
			UILabel labelBlood = obj.AddComponent<UILabel>();
			
			labelBlood.font = this.bloodFont;
			labelBlood.text = bloodNum.ToString();
			
			// 方向
			labelBlood.pivot = UIWidget.Pivot.Bottom;
			
			Transform trans = obj.transform;
			trans.parent = this.transform;
			trans.localScale = new Vector3(24, 24, 24);
			Vector2 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
			// Screen coordinates have their origin at the bottom left; subtracting half the screen
			// makes them centre-relative, as NGUI local positions are.
			screenPosition = new Vector2(screenPosition.x - Screen.width * 0.5f, screenPosition.y - Screen.height * 0.5f);
			// UIRoot.adjustment converts pixels to UI units so the number stays over the world
			// point on any resolution.
			trans.localPosition = new Vector3(screenPosition.x * UIRoot.adjustment, screenPosition.y * UIRoot.adjustment, 0);
			
			MonoBlood mb = obj.AddComponent<MonoBlood>();
			mb.duration = 0.6f;
		}
	}
}
