/*
 * Drives the game from typed commands: Run splits a line into words, dispatches on the first word
 * joined with the word count, then runs one zero-length frame of the player loop so the command's
 * effects settle. The mouse is faked by setting Input's position and button and sending the Unity
 * mouse messages that MouseResponder handles. m_hovered remembers which element last got
 * OnMouseEnter so Hover can pair each enter with an exit. The first scene is held back until the
 * first non-option command, so option commands can change the profile first.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Host
{
	/// <summary>
	/// One step of game time for Wait and Drag; a command on its own advances only a zero-length
	/// frame.
	/// </summary>
	const float FRAME = 1f / 30f;

	MouseResponder m_hovered;
	string m_firstScene;

	// The first scene loads with the first command that is not an option, as a game starts after
	// its options screen.
	public Host(string scene)
	{
		m_firstScene = scene;
	}

	public void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped and run no frame.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		if (m_firstScene != null && words[0] != "option") {
			// The game's panels, which Unity keeps loaded beside the scenes.
			IngamePanel.Show();
			App.LoadLevel(m_firstScene);
			m_firstScene = null;
			// A zero-length frame right after loading, so the command below runs against the
			// loaded scene rather than before it.
			PlayerLoop.RunFrame(0);
		}
		// Keying on word and count picks the overload: "set flag" stores true through
		// GameState.Set, "set key value" goes through Set below, and any other count falls to the
		// default.
		switch (words[0] + "/" + words.Length) {
			case "load/2": App.LoadLevel(words[1]); break;
			case "open/2": App.OpenZoom(words[1]); break;
			case "hover/2": Hover(Find(words[1])); break;
			case "click/2": Click(Find(words[1])); break;
			case "use/3": Use(words[1], words[2]); break;
			// Wait has already run its frames, so it returns without the extra zero-length frame.
			case "wait/2": Wait(Number(words[1])); return;
			case "give/2":
				Tools.Add(words[1]);
				InventoryPanel.Reload(true);
				break;
			case "set/2": GameState.Set(words[1]); break;
			case "set/3": Set(words[1], words[2]); break;
			case "state/1": State(); break;
			case "drag/4": Drag(Find(words[1]), Number(words[2]), Number(words[3])); break;
			case "option/3": Option(words[1], words[2] == "on"); break;
			// Unknown commands are echoed with a ? prefix and run no frame.
			default: Console.WriteLine("? " + line); return;
		}
		PlayerLoop.RunFrame(0);
	}

	static float Number(string word)
	{
		// Invariant culture, so "0.5" parses the same whatever the machine's locale; malformed
		// text throws.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// Presses on the element, moves the mouse to the world point over a few frames, releases.
	void Drag(MouseResponder element, float x, float y)
	{
		if (!element) return;
		Vector2 from = element.transform.position;
		Input.mousePosition = from;
		Input.SetMouseButton(0, true);
		Hover(element);
		element.gameObject.SendMessage("OnMouseDown");
		for (int i = 1; i <= 5; i++) {
			// Step i of 5 puts the mouse i fifths of the way: from (0,0) to (10,5) the points are
			// (2,1), (4,2), (6,3), (8,4), (10,5).
			Input.mousePosition = new Vector3(from.x + (x - from.x) * i / 5, from.y + (y - from.y) * i / 5);
			PlayerLoop.RunFrame(FRAME);
		}
		Input.SetMouseButton(0, false);
		// One more frame after the release lets App.TrackFrame see the button up and call the
		// release handler.
		PlayerLoop.RunFrame(FRAME);
	}

	void Wait(float seconds)
	{
		// Stopping half a frame short keeps float drift from adding a frame: waiting 0.1 runs 3
		// frames of 1/30, not 4.
		for (float t = 0; t < seconds - FRAME / 2; t += FRAME) PlayerLoop.RunFrame(FRAME);
	}

	static void Set(string key, string value)
	{
		// Tries bool, then float, then keeps the text: "true" stores a bool, "2.5" a float, "abc"
		// a string.
		if (bool.TryParse(value, out bool b)) GameState.Set(key, b);
		else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) GameState.Set(key, f);
		else GameState.Set(key, value);
	}

	// The options screen's part.
	static void Option(string option, bool on)
	{
		if (option == "showTutorial") Profiles.current.options.showTutorial = on;
		else if (option == "showHint") Profiles.current.options.showHint = on;
		else Console.WriteLine("? no option " + option);
	}

	// Takes the tool from the inventory, or the item from the hidden-object panel.
	void Use(string toolName, string target)
	{
		// Inventory slots come first; failing that, the hidden-object panel's item list is
		// searched by name and the slot at the same index is used.
		MouseResponder slot = InventoryPanel.instance.slots.FirstOrDefault(s => s && s.tool.name == toolName);
		int item = SymbolHOPanel.instance.items.IndexOf(toolName);
		if (slot == null && item >= 0) slot = SymbolHOPanel.instance.slots[item];
		if (slot == null) {
			Console.WriteLine("? no " + toolName + " in the inventory");
			return;
		}
		MouseResponder element = Find(target);
		if (!element) return;
		// The slot is clicked only when its tool is not already active, because a second click on
		// a slot clears the active tool.
		if (InventoryPanel.instance.activeTool?.name != toolName) Click(slot);
		Click(element);
	}

	void Hover(MouseResponder element)
	{
		// Hovering the same element again sends nothing, so enter and exit messages stay paired.
		if (m_hovered == element) return;
		if (m_hovered) m_hovered.gameObject.SendMessage("OnMouseExit");
		m_hovered = element;
		if (element) element.gameObject.SendMessage("OnMouseEnter");
	}

	void Click(MouseResponder element)
	{
		Hover(element);
		if (!element) return;
		element.gameObject.SendMessage("OnMouseDown");
		// OnMouseDown then OnMouseUpAsButton, the pair Unity sends for a click released over the
		// same object.
		element.gameObject.SendMessage("OnMouseUpAsButton");
	}

	// The visible element of that name in the open zoom, else the level, else the panels.
	static MouseResponder Find(string name)
	{
		Scene top = Scene.CurrentScene;
		// Only a zoom has a level under it; otherwise level is null and IsIn is false for it.
		Scene level = top is ZoomScene zoom ? zoom.parent : null;
		MouseResponder found = UnityEngine.Object.FindObjectsOfType<MouseResponder>()
			.Where(r => r.name == name)
			.OrderBy(r => IsIn(r, top) ? 0 : IsIn(r, level) ? 1 : 2)
			.FirstOrDefault();
		if (found == null) Console.WriteLine("? no visible " + name);
		return found;
	}

	static bool IsIn(Component c, Scene scene)
	{
		if (!scene) return false;
		// An element counts as in a scene only when the scene's object is the root of its
		// hierarchy.
		return c.transform.root == scene.transform;
	}

	static void State()
	{
		Scene top = Scene.CurrentScene;
		// For a zoom, the level under it is named too, as in "scene: A over B".
		Console.WriteLine("scene: " + (top ? top.name : "none") + (top is ZoomScene zoom && zoom.parent ? " over " + zoom.parent.name : ""));
		var shown = UnityEngine.Object.FindObjectsOfType<GameElement>().Where(e => IsIn(e, top)).ToList();
		// ActiveZone instances are listed as visible; every other GameElement in the top scene is
		// listed as a layer.
		Console.WriteLine("visible: " + string.Join(" ", shown.Where(e => e is ActiveZone).Select(e => e.name)));
		Console.WriteLine("layers: " + string.Join(" ", shown.Where(e => !(e is ActiveZone)).Select(e => e.name)));
		Tool active = InventoryPanel.instance.activeTool;
		// The active tool is shown in brackets.
		Console.WriteLine("inventory: " + string.Join(" ", InventoryPanel.instance.slots.Select(s => s.tool == active ? "[" + s.tool.name + "]" : s.tool.name)));
		if (top is SymbolHOScene) Console.WriteLine("ho slots: " + string.Join(" ", SymbolHOPanel.instance.items.Select(i => i ?? "-")));
		Console.WriteLine("tutorial: " + (Tutorial.isComplete ? "complete" : "step " + Tutorial.currentStep));
		// Flags that are true print as the key alone; any other value prints as key=value, so a
		// false flag shows as key=False.
		Console.WriteLine("flags: " + string.Join(" ", GameState.values.Select(kv => kv.Value is bool b && b ? kv.Key : kv.Key + "=" + kv.Value)));
	}
}
