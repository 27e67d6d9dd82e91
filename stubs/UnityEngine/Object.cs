// Stand-in for the Unity engine: the base of every engine object, with Unity's rule that a
// destroyed object compares equal to null.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;

		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) {
				go.DestroyTree();
			} else if (obj is Component c) {
				c.m_destroyed = true;
				c.gameObject.SetActive(false);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			go.m_scene = null;
		}

		// Active components of type T in every loaded scene, as Unity's FindObjectsOfType.
		public static List<T> FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in GameObject.s_all) {
				if (!go.m_destroyed && go.activeInHierarchy) {
					foreach (Component c in go.m_components) {
						if (c is T t && !c.m_destroyed) found.Add(t);
					}
				}
			}
			return found;
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.m_destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}
	}
}
