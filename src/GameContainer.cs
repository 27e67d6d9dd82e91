/*
 * Finds a child transform by name, optionally searching through all descendants.
 */
using UnityEngine;

public class GameContainer : GameElement
{
	public Transform GetChild(string childName, bool recursive)
	{
		return FindChild(transform, childName, recursive);
	}

	internal static Transform FindChild(Transform parent, string childName, bool recursive)
	{
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == childName) return child;
			// Depth-first: a match deep under an earlier child wins over a later direct child.
			Transform found = recursive ? FindChild(child, childName, true) : null;
			if (found != null) return found;
		}
		return null;
	}
}
