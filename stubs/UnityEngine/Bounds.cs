// Stand-in for the Unity engine: an axis-aligned box.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents => new Vector3(size.x / 2, size.y / 2, size.z / 2);
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}
}
