// Stand-in for the Unity engine: scene loading. A load asked for now happens at the start of the
// next frame; scenes are built from SceneTable, as placeholders of the scripts' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Queues loads and runs them when PlayerLoop calls LoadPending at a frame's start: each load
	/// builds a root with the scene's script from SceneTable, fills its serialized component fields
	/// with placeholder children, then calls Awake, placeholders first.
	/// </summary>
	public static class SceneManager
	{
		internal static string s_activeScene;
		static List<(string name, LoadSceneMode mode)> s_pending = new List<(string, LoadSceneMode)>();

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			s_pending.Add((sceneName, mode));
		}

		/// <summary>
		/// Destroys the scene's root objects at once and returns nothing, unlike Unity, whose
		/// unload finishes over later frames and returns an AsyncOperation.
		/// </summary>
		public static void UnloadSceneAsync(string sceneName)
		{
			foreach (GameObject go in GameObject.s_all.ToArray()) {
				if (go.transform.parent == null && go.m_scene == sceneName) go.DestroyTree();
			}
		}

		internal static void LoadPending()
		{
			var loads = s_pending.ToArray();
			s_pending.Clear();
			foreach (var (sceneName, mode) in loads) {
				Type script = SceneTable.ScriptOf(sceneName);
				if (script == null) {
					Debug.Log("scene " + sceneName + " is not part of this project");
					continue;
				}
				if (mode == LoadSceneMode.Single) {
					foreach (GameObject go in GameObject.s_all.ToArray()) {
						if (go.transform.parent == null && go.m_scene != null) go.DestroyTree();
					}
					s_activeScene = sceneName;
				}
				Build(sceneName, script);
			}
		}

		static void Build(string sceneName, Type script)
		{
			var root = new GameObject(sceneName);
			root.m_scene = sceneName;
			var made = new List<Component> { root.Attach(script) };
			for (int i = 0; i < made.Count; i++) Fill(made[i], made);
			for (int i = made.Count - 1; i >= 0; i--) {
				if (!made[i].m_destroyed) Behaviour.Call(made[i], "Awake");
			}
		}

		// Every serialized field of a component type gets a blank child with that component; a list
		// or array of them gets five, or the size the scene table gives; other serialized lists start
		// empty, as Unity gives them.
		static void Fill(Component owner, List<Component> made)
		{
			for (Type t = owner.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(owner) != null) continue;
					Type ft = f.FieldType;
					Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
					if (typeof(Component).IsAssignableFrom(ft)) {
						f.SetValue(owner, Placeholder(owner, f.Name, ft, made));
					} else if (element != null && typeof(Component).IsAssignableFrom(element)) {
						int count = SceneTable.listSizes.GetValueOrDefault(t.Name + "." + f.Name, 5);
						var items = Enumerable.Range(0, count).Select(i => Placeholder(owner, f.Name + "[" + i + "]", element, made)).ToArray();
						IList list = ft.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < count; i++) {
							if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]);
						}
						f.SetValue(owner, list);
					} else if (element != null) {
						f.SetValue(owner, ft.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(ft));
					}
				}
			}
		}

		static Component Placeholder(Component owner, string fieldName, Type type, List<Component> made)
		{
			var go = new GameObject(fieldName);
			go.transform.parent = owner.transform;
			if (type == typeof(Transform)) return go.transform;
			Component c = go.Attach(type);
			made.Add(c);
			return c;
		}
	}
}
