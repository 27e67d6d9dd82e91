// Stand-in for the Unity engine: one call runs one frame: pending loads, Start where due, Update.
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			SceneManager.LoadPending();
			var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.m_started)) {
				if (!b || !b.gameObject.activeInHierarchy) continue;
				b.m_started = true;
				Behaviour.Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b && b.m_started && b.gameObject.activeInHierarchy) Behaviour.Call(b, "Update");
			}
		}
	}
}
