// Stand-in for the Unity engine: a box collider, as far as its bounds go.
namespace UnityEngine
{
	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public Bounds bounds => new Bounds(transform.position + center, size);
	}
}
