using UnityEngine;
using UnityEngine.SceneManagement;

public static class App
{
	static MouseResponder s_targetResponder;

	public static void LoadLevel(string level)
	{
		Scene current = Scene.CurrentScene;
		if (current) {
			current.OnLeave();
			if (current is ZoomScene zoom && zoom.parent) zoom.parent.OnLeave();
		}
		SceneManager.LoadScene(level);
	}

	public static void OpenZoom(string zoom)
	{
		SceneManager.LoadScene(zoom, LoadSceneMode.Additive);
	}

	// While set, clicks reach only this responder; null lifts it.
	public static void SetTargetResponder(MouseResponder responder)
	{
		s_targetResponder = responder;
	}

	internal static bool Allows(MouseResponder responder)
	{
		return !s_targetResponder || responder == s_targetResponder;
	}
}
