using System.Collections.Generic;

// The hidden-object scene's slots, one per item; an item is held in its slot once all of its
// sprites are found.
public class SymbolHOPanel : GenericPanel<SymbolHOPanel>
{
	public List<GameElement> slots = new List<GameElement>();

	// The item each slot holds, or null.
	public List<string> items = new List<string>();

	internal GameElement AddSlot()
	{
		GameElement slot = AddElement<GameElement>("slot[" + slots.Count + "]");
		slots.Add(slot);
		items.Add(null);
		return slot;
	}

	internal void Clear()
	{
		foreach (GameElement slot in slots) Destroy(slot.gameObject);
		slots.Clear();
		items.Clear();
	}
}
