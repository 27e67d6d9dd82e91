/*
 * Logs when the scene starts showing a dreamscope region, keeping the last result so only a change
 * is logged.
 */
using UnityEngine;

public static class Dreamscope
{
	static bool s_charged;

	// Charged while the scene shows a dreamscope region.
	public static void ShowChargedIfNeeded(QuestScene scene)
	{
		bool charged = false;
		foreach (DreamscopeRegion region in Object.FindObjectsOfType<DreamscopeRegion>()) {
			if (region.transform.root == scene.transform) charged = true;
		}
		if (charged && !s_charged) Debug.Log("dreamscope charged");
		s_charged = charged;
	}
}
