using UnityEngine;
using UnityEngine.SceneManagement;

public static class App
{
	static MouseResponder s_targetResponder;
	static bool s_heldByTutorial;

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

	// While set, clicks reach only this responder (and what the tutorial's step allows); null
	// lifts it, and the tutorial's hold too.
	public static void SetTargetResponder(MouseResponder responder)
	{
		s_targetResponder = responder;
		if (!responder) s_heldByTutorial = false;
	}

	internal static void HoldForTutorial(bool hold)
	{
		s_heldByTutorial = hold;
	}

	internal static bool Allows(MouseResponder responder)
	{
		bool held = s_heldByTutorial && !Tutorial.isComplete;
		if (!s_targetResponder && !held) return true;
		return responder == s_targetResponder || held && Tutorial.instance.Allows(responder);
	}
}
