/*
 * Awake records the scene that is current at load as the parent. Close runs only once: it leaves,
 * unloads this scene, makes the parent current again and tells the parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// A close-up opened over a level (its parent).
public class ZoomScene : Scene
{
	bool m_closed;

	public Scene parent { get; private set; }

	public override void Awake()
	{
		parent = CurrentScene ? CurrentScene : null;
		base.Awake();
	}

	protected void Disable()
	{
		GameState.Set(name + "_disabled");
		Close();
	}

	public void Close()
	{
		if (m_closed) return;
		m_closed = true;
		OnLeave();
		SceneManager.UnloadSceneAsync(name);
		Debug.Log("zoom closed: " + name);
		CurrentScene = parent;
		if (parent) parent.OnZoomClose(this);
	}
}
