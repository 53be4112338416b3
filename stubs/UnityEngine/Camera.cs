// Stands in for UnityEngine.Camera of the Unity engine: nothing is rendered; a plain perspective projection
// (vertical field of view, screen pixels from the bottom left, z = distance along the view) maps between the
// world and the screen.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth;

		// the first enabled Camera on an active object
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.live)
						foreach (Component c in go.components)
							if (c is Camera cam && cam.isEnabled) return cam;
				return null;
			}
		}

		[Obsolete("Use fieldOfView")]
		public float fov { get => fieldOfView; set => fieldOfView = value; }

		public float aspect => Screen.width / (float)Screen.height;

		// pixels per world unit at distance 1
		float Focal => Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Focal / v.z;
			return new Vector3(Screen.width * 0.5f + v.x * f, Screen.height * 0.5f + v.y * f, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float f = Focal;
			Vector3 v = new Vector3((position.x - Screen.width * 0.5f) / f, (position.y - Screen.height * 0.5f) / f, 1f);
			return new Ray(transform.position, transform.rotation * v);
		}
	}
}
