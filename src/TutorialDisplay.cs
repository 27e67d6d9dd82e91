/*
 * Awake builds the window and a skip button parented under it, and the button's click calls
 * Tutorial.Skip. Tutorial calls Show for each step, which logs "step n: text" as the window opens
 * and replaces the arrows with that step's list.
 */
using System.Collections.Generic;
using UnityEngine;

// The tutorial's window with its text and skip button, and its arrows.
public class TutorialDisplay : GenericPanel<TutorialDisplay>
{
	GameElement m_window;
	GameElement m_skip;
	string m_text;
	List<Vector2> m_arrows = new List<Vector2>();

	void Awake()
	{
		m_window = AddElement<GameElement>("tutorialWindow");
		m_skip = AddElement<GameElement>("btnSkipTutorial");
		m_skip.transform.parent = m_window.transform;
		m_skip.onMouseClick += skip => Tutorial.instance.Skip();
		m_window.Hide();
	}

	internal void Show(int step, string text, List<Vector2> arrows)
	{
		m_text = "step " + step + ": " + text;
		ShowWindow();
		ResetArrows();
		SetArrows(arrows);
	}

	internal bool IsSkipButton(MouseResponder responder)
	{
		return responder == m_skip;
	}

	public void ShowWindow()
	{
		m_window.Show();
		Debug.Log("tutorial " + m_text);
	}

	public void HideWindow()
	{
		if (m_window.visible) Debug.Log("tutorial window hidden");
		m_window.Hide();
	}

	public void SetArrows(List<Vector2> arrows)
	{
		// Appends to what is already there; Show clears first, so only a direct call adds to
		// earlier arrows.
		m_arrows.AddRange(arrows);
		if (m_arrows.Count > 0) Debug.Log("tutorial arrows: " + string.Join(" ", m_arrows));
	}

	public void ResetArrows()
	{
		m_arrows.Clear();
	}

	public void HideArrows()
	{
		m_arrows.Clear();
	}
}
