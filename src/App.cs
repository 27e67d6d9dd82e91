/*
 * Shared static state for mouse drags, scene loading and click gating. TrackMouse registers
 * handlers that TrackFrame, called from the current scene's Update, drives each frame until the
 * button is released. MouseResponder checks Allows before it reacts, which combines a single
 * target responder with the tutorial's hold.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class App
{
	static Action<Vector2> s_onMove;
	static Action<Vector2> s_onRelease;
	static Vector2 s_lastMouse;
	static MouseResponder s_targetResponder;
	static bool s_heldByTutorial;

	public static Vector3 mousePosition => Input.mousePosition;

	public static Vector2 mousePosition2D => Input.mousePosition;

	// Each frame while the button is held and the mouse moved, onMove; on release, onRelease.
	public static void TrackMouse(Action<Vector2> onMove, Action<Vector2> onRelease)
	{
		s_onMove = onMove;
		s_onRelease = onRelease;
		s_lastMouse = mousePosition2D;
	}

	internal static void TrackFrame()
	{
		// A null onRelease means no drag is in progress.
		if (s_onRelease == null) return;
		if (Input.GetMouseButton(0)) {
			if (mousePosition2D != s_lastMouse) s_onMove(mousePosition2D);
			s_lastMouse = mousePosition2D;
			return;
		}
		Action<Vector2> onRelease = s_onRelease;
		// The handlers are cleared before onRelease runs, so a release handler can start a new
		// drag with TrackMouse without having it cleared.
		s_onMove = s_onRelease = null;
		onRelease(mousePosition2D);
	}

	public static void LoadLevel(string level)
	{
		Scene current = Scene.CurrentScene;
		if (current) {
			current.OnLeave();
			// Leaving from a zoom also tells the level under it that it is being left.
			if (current is ZoomScene zoom && zoom.parent) zoom.parent.OnLeave();
		}
		SceneManager.LoadScene(level);
	}

	public static void OpenZoom(string zoom)
	{
		SceneManager.LoadScene(zoom, LoadSceneMode.Additive);
	}

	// While set, clicks reach only this responder (and what the tutorial's step allows); null lifts it.
	public static void SetTargetResponder(MouseResponder responder)
	{
		s_targetResponder = responder;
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
