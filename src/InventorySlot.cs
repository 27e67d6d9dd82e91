/// <summary>
/// A click makes the slot's tool active, or clears it when that tool is already active.
/// </summary>
public class InventorySlot : MouseResponder
{
	public Tool tool;

	void Awake()
	{
		onMouseClick += slot => {
			InventoryPanel panel = InventoryPanel.instance;
			panel.activeTool = panel.activeTool == tool ? null : tool;
		};
	}
}
