/*
 * A lazily made singleton component: instance builds a GameObject named after the type, keeps it
 * across scene loads and adds T to it. Show and Hide log only real changes.
 */
using UnityEngine;

// A panel made on first use and kept across scene loads.
public class GenericPanel<T> : MonoBehaviour where T : GenericPanel<T>
{
	static T s_instance;

	public static T instance
	{
		get {
			if (!s_instance) {
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<T>();
			}
			return s_instance;
		}
	}

	public static void Show()
	{
		if (!instance.gameObject.activeSelf) Debug.Log(typeof(T).Name + " shown");
		instance.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		if (instance.gameObject.activeSelf) Debug.Log(typeof(T).Name + " hidden");
		instance.gameObject.SetActive(false);
	}

	protected E AddElement<E>(string elementName) where E : Component
	{
		var go = new GameObject(elementName);
		// Elements are parented to the panel, so they survive loads with it.
		go.transform.parent = transform;
		return go.AddComponent<E>();
	}
}
