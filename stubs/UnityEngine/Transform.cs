// Stand-in for the Unity engine: position and parent of a GameObject (world position only).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Find here matches only a direct child's exact name, unlike Unity's, which also accepts
	/// slash-separated paths.
	/// </summary>
	public class Transform : Component
	{
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;

		public Vector3 position { get; set; }

		public Transform parent
		{
			get => m_parent;
			set {
				m_parent?.m_children.Remove(this);
				m_parent = value;
				m_parent?.m_children.Add(this);
			}
		}

		public Transform root => m_parent == null ? this : m_parent.root;

		public int childCount => m_children.Count;

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public Transform Find(string childName)
		{
			return m_children.Find(t => t.name == childName);
		}
	}
}
