using System;
using UnityEngine;

// Shows a found tool; it closes after a second of game time or a click.
public class ToolFoundScreen : MouseResponder
{
	const float SHOW_TIME = 1f;

	public static bool invLocked;

	static ToolFoundScreen s_instance;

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
		if (s_instance.gameObject.activeSelf) s_instance.Close();
		Debug.Log("found: " + tool.name);
		s_instance.m_onClose = onClose;
		s_instance.m_left = SHOW_TIME;
		s_instance.gameObject.SetActive(true);
	}

	void Update()
	{
		m_left -= Time.deltaTime;
		if (m_left <= 0) Close();
	}

	void Close()
	{
		gameObject.SetActive(false);
		InventoryPanel.Reload(true);
		if (!invLocked) InventoryPanel.DoClose();
		Action<ToolFoundScreen> onClose = m_onClose;
		m_onClose = null;
		if (onClose != null) onClose(this);
	}
}
