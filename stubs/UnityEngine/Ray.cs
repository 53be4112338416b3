// Stands in for UnityEngine.Ray of the Unity engine: an origin and a normalized direction.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 dir;
		public Vector3 origin;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }

		public Vector3 direction { get => dir; set => dir = value.normalized; }
		public Vector3 GetPoint(float distance) => origin + dir * distance;
	}
}
