// Stands in for UnityEngine.CharacterController of the Unity engine: a capsule (as its bounding box) that Move
// shifts by the motion given; nothing blocks it.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Abs(transform.lossyScale);
				float r = radius * System.Math.Max(s.x, s.z);
				return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, System.Math.Max(height * s.y, 2f * r), 2f * r));
			}
		}

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
	}
}
