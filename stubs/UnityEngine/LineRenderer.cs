// Stands in for the Unity engine's renderers the game touches (UnityEngine.Renderer, LineRenderer, MeshFilter, Mesh):
// nothing is drawn; they keep what they were told.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];

		public int positionCount => points.Length;

		public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) => points[index];
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
