/*
 * Picks the actor under the mouse on a left click. Update clears the found flag and rebuilds the
 * mouse ray each frame; TestClickActor tests the given actors' colliders against that ray and
 * calls OnClicked on the first hit, after which further calls do nothing until the next Update.
 */
using System.Collections.Generic;
using CS.Codes.Actor;
using UnityEngine;
using CS.Codes.Game;

namespace CS.Codes.Manager
{
	public class SceneManager : MonoBehaviour
	{
		public bool hasFindClickActor = false;
		private static SceneManager _inst;

		public const int MAP_LAYER = 17;
		
		private Ray ray;
		public static SceneManager GetInstance()
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("_SceneManager");
				_inst = go.AddComponent<SceneManager>();
				GameObject.DontDestroyOnLoad(go);
			}
			return _inst;
		}
		
		void Start()
		{
			
		}

		void Update()
		{
			hasFindClickActor = false;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}

		public void TestClickActor(List<MonoActor> list)
		{
			if (hasFindClickActor)
				return;
			if (!Input.GetMouseButtonDown(0))
				return;
			
			RaycastHit hitInfo;
			foreach (var actor in list)
			{
				// The first actor in list order whose collider the ray meets within 1000 units
				// wins, not necessarily the nearest.
				if (actor.GetComponent<Collider>().Raycast(ray, out hitInfo, 1000))
				{
					hasFindClickActor = true;
					actor.OnClicked();
					return ;
				}
			}
		}
	}
}
