/*
 * Turns Unity's mouse messages into click, enter and leave callbacks, but only while the object is
 * active, not ignoring the mouse, and allowed by App.
 */
using System;
using UnityEngine;

public class MouseResponder : MonoBehaviour
{
	public Action<MouseResponder> onMouseClick;
	public Action<MouseResponder> onMouseEnter;
	public Action<MouseResponder> onMouseLeave;
	public bool ignoreMouse;

	protected bool reachable => gameObject.activeInHierarchy && !ignoreMouse && App.Allows(this);

	void OnMouseEnter()
	{
		if (reachable && onMouseEnter != null) onMouseEnter(this);
	}

	void OnMouseExit()
	{
		if (reachable && onMouseLeave != null) onMouseLeave(this);
	}

	void OnMouseUpAsButton()
	{
		if (!reachable) return;
		// The tool is read before the click handlers run, so a handler that takes or drops it is
		// noticed afterwards.
		Tool tool = InventoryPanel.instance.activeTool;
		if (onMouseClick != null) onMouseClick(this);
		// A tool that nothing here took goes back to the inventory.
		if (tool != null && InventoryPanel.instance.activeTool == tool) {
			Scene.ShowTip(Scene.m_wrongTipInfo.GetNext());
			InventoryPanel.instance.DropActiveTool(true, true);
		}
	}
}
