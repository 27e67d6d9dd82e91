// Stand-in for the Unity engine: a component attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal bool m_started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}
}
