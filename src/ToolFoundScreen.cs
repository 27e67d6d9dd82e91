/*
 * A single screen object, created on first use and kept across scene loads, works through a queue.
 * Show enqueues the tool and displays it only when the screen is inactive. Close, reached from the
 * countdown in Update or from a click, reloads the inventory, runs that tool's callback and then
 * shows the next waiting tool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Shows a found tool; it closes after a second of game time or a click. A tool found meanwhile
// waits for its turn.
public class ToolFoundScreen : MouseResponder
{
	const float SHOW_TIME = 1f;

	/// <summary>
	/// While set, Close still reloads the inventory panel but leaves it open.
	/// </summary>
	public static bool invLocked;

	static ToolFoundScreen s_instance;

	Queue<(Tool tool, Action<ToolFoundScreen> onClose)> m_waiting = new Queue<(Tool, Action<ToolFoundScreen>)>();
	Action<ToolFoundScreen> m_onClose;
	float m_left;

	public static void Show(Tool tool, Action<ToolFoundScreen> onClose)
	{
		if (!s_instance) {
			var go = new GameObject("ToolFoundScreen");
			go.SetActive(false);
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<ToolFoundScreen>();
			s_instance.onMouseClick += screen => s_instance.Close();
		}
		s_instance.m_waiting.Enqueue((tool, onClose));
		if (!s_instance.gameObject.activeSelf) s_instance.ShowNext();
	}

	void ShowNext()
	{
		var (tool, onClose) = m_waiting.Dequeue();
		Debug.Log("found: " + tool.name);
		m_onClose = onClose;
		m_left = SHOW_TIME;
		gameObject.SetActive(true);
	}

	void Update()
	{
		m_left -= Time.deltaTime;
		if (m_left <= Timer.EPSILON) Close();
	}

	void Close()
	{
		gameObject.SetActive(false);
		InventoryPanel.Reload(true);
		if (!invLocked) InventoryPanel.DoClose();
		if (m_onClose != null) m_onClose(this);
		if (m_waiting.Count > 0) ShowNext();
	}
}
