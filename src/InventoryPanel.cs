using System.Collections.Generic;
using UnityEngine;

// One slot per tool in the inventory; the tool of a clicked slot is the active tool.
public class InventoryPanel : GenericPanel<InventoryPanel>
{
	public List<InventorySlot> slots = new List<InventorySlot>();

	bool m_opened;
	bool m_locked;

	public Tool activeTool { get; internal set; }

	// A slot stays while its tool is in the inventory; new tools get new slots.
	public static void Reload(bool arg)
	{
		InventoryPanel panel = instance;
		foreach (InventorySlot slot in panel.slots.FindAll(s => s.tool.state != Tool.State.Owned || !Tools.s_tools.Contains(s.tool))) {
			panel.slots.Remove(slot);
			Destroy(slot.gameObject);
		}
		foreach (Tool tool in Tools.s_tools) {
			if (tool.state != Tool.State.Owned || panel.slots.Exists(s => s.tool == tool)) continue;
			InventorySlot slot = panel.AddElement<InventorySlot>(tool.name);
			slot.tool = tool;
			panel.slots.Add(slot);
		}
		if (panel.activeTool != null && !panel.slots.Exists(s => s.tool == panel.activeTool)) panel.activeTool = null;
	}

	public void DropActiveTool(bool arg1, bool arg2)
	{
		activeTool = null;
	}

	public void LockInventory(object arg = null)
	{
		m_locked = true;
	}

	public void UnlockInventory(object arg = null)
	{
		m_locked = false;
	}

	public static void DoOpen()
	{
		if (!instance.m_opened) Debug.Log("inventory opened");
		instance.m_opened = true;
	}

	// While the inventory is locked it stays open.
	public static void DoClose()
	{
		if (instance.m_locked || !instance.m_opened) return;
		instance.m_opened = false;
		Debug.Log("inventory closed");
	}
}
