/*
 * Shows a speech bubble over an actor: its world position is projected to screen pixels,
 * re-centred so the screen middle is the origin, then passed to MonoBubleup_.AddBubleup under this
 * panel's object.
 */
using CS.Codes.Actor;
using UnityEngine;

namespace CS.Codes.UI
{
	/**
 * 角色气泡
 */
	public class MonoNpcTalk : MonoBehaviour
	{
		private static MonoNpcTalk _inst;

		private void Start()
		{
			_inst  = GetComponent<MonoNpcTalk>();
		}

		public static void NpcTalk(string text, MonoActor goActor)
		{
			Vector3 worldPos = goActor.transform.position;
			Vector2 pos = Camera.main.WorldToScreenPoint(worldPos);
			pos = new Vector2(pos.x - Screen.width*0.5f, pos.y - Screen.height*0.5f);
			
			MonoBubleup_.AddBubleup(_inst.gameObject, new Vector3(pos.x,pos.y,0f), text, goActor, 4.5f);
		}
	}
}
