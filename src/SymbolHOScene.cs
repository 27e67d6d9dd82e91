using System;
using System.Collections.Generic;
using UnityEngine;

// A hidden-object scene: each item's sprites are found, then the item is used on its zone.
public class SymbolHOScene : Scene
{
	// The items in the order of their slots.
	List<(List<Sprite> layers, ActiveZone zone)> m_items = new List<(List<Sprite> layers, ActiveZone zone)>();

	public override void Awake()
	{
		base.Awake();
		SymbolHOPanel.instance.Clear();
	}

	// Item i gets slot i. A found sprite is destroyed; found sprites and used items are kept in
	// GameState, so a return shows them as they were.
	protected void RegisterItem(string tool, List<Sprite> layers, ActiveZone zone, Action<bool, int> onUse)
	{
		SymbolHOPanel panel = SymbolHOPanel.instance;
		int slot = panel.slots.Count;
		m_items.Add((layers, zone));
		string used = name + "_" + tool + "_used";
		// A click on a slot that holds its item takes it in hand.
		panel.AddSlot().onMouseClick += clicked => {
			if (panel.items[slot] != null) InventoryPanel.instance.activeTool = new Tool { name = panel.items[slot] };
		};
		for (int i = 0; i < layers.Count; i++) {
			Sprite sprite = layers[i];
			string found = name + "_" + tool + "_" + i;
			if (GameState.Has(found)) {
				Destroy(sprite);
				continue;
			}
			sprite.onMouseClick += clicked => {
				if (!readyToPlay) return;
				GameState.Set(found);
				Destroy(sprite);
				if (layers.TrueForAll(s => s == null)) Hold(slot, tool);
			};
		}
		if (!GameState.Has(used) && layers.TrueForAll(s => s == null)) Hold(slot, tool);
		// The item in hand dropped on this zone: its own zone uses it up, any other calls this
		// zone's handler with false and the item stays.
		zone.onMouseClick += clicked => {
			Tool inHand = InventoryPanel.instance.activeTool;
			int from = inHand == null ? -1 : panel.items.IndexOf(inHand.name);
			if (from < 0) return;
			InventoryPanel.instance.DropActiveTool(true, true);
			if (from == slot) {
				panel.items[slot] = null;
				GameState.Set(used);
			}
			onUse(from == slot, from);
		};
	}

	// The visible zone of an item held in its slot, else a visible sprite still to be found.
	public override Vector2? GlobalHintCandidate()
	{
		for (int i = 0; i < m_items.Count; i++) {
			if (SymbolHOPanel.instance.items[i] != null && m_items[i].zone.visible) return m_items[i].zone.globalPos;
		}
		foreach (var item in m_items) {
			Sprite left = item.layers.Find(sprite => sprite != null && sprite.visible);
			if (left != null) return left.globalPos;
		}
		return base.GlobalHintCandidate();
	}

	static void Hold(int slot, string tool)
	{
		SymbolHOPanel.instance.items[slot] = tool;
		Debug.Log("ho slot " + slot + ": " + tool);
	}
}
