// Stands in for UnityEngine.Collider of the Unity engine: an axis-aligned box around the transform
// (a unit box scaled by the transform, unless a subclass says otherwise); no physics.
namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));

		public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
			return true;
		}

		internal static Vector3 Abs(Vector3 v) => new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z));
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
