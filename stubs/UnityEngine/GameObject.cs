// Stand-in for the Unity engine: a GameObject with its components and its place in a scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal static List<GameObject> s_all = new List<GameObject>();

		internal List<Component> m_components = new List<Component>();
		internal string m_scene;
		bool m_active = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			m_scene = SceneManagement.SceneManager.s_activeScene;
			transform = (Transform)Attach(typeof(Transform));
			s_all.Add(this);
		}

		public bool activeSelf => m_active;

		public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		// The scene a GameObject belongs to is its root's; null once kept with DontDestroyOnLoad.
		internal string sceneName => transform.parent == null ? m_scene : transform.parent.gameObject.sceneName;

		public void SetActive(bool value)
		{
			m_active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Attach(typeof(T));
			Behaviour.Call(c, "Awake");
			return c;
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components) {
				if (c is T t && !c.m_destroyed) return t;
			}
			return default(T);
		}

		// Calls the named method on every component that has one, as Unity's SendMessage.
		public void SendMessage(string methodName)
		{
			foreach (Component c in m_components.ToArray()) {
				if (!c.m_destroyed) Behaviour.Call(c, methodName);
			}
		}

		internal void DestroyTree()
		{
			m_destroyed = true;
			m_active = false;
			foreach (Component c in m_components) c.m_destroyed = true;
			foreach (Transform child in transform.m_children.ToArray()) child.gameObject.DestroyTree();
			s_all.Remove(this);
		}
	}

	// How the stand-in calls Unity's messages (Awake, Start, Update, OnMouseDown...) by name.
	internal static class Behaviour
	{
		internal static void Call(Component c, string methodName)
		{
			MethodInfo m = null;
			for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
				m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			if (m != null) {
				try {
					m.Invoke(c, null);
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}
}
