using System.Collections.Generic;
using UnityEngine;

// The in-game panel: return and hint buttons, and the goals.
public class IngamePanel : GenericPanel<IngamePanel>
{
	const float HINT_COOLDOWN = 30f;

	public GameElement btnReturn;
	public GameElement btnHint;
	public float hintCooldown;

	Dictionary<(int, int), bool> m_goals = new Dictionary<(int, int), bool>();

	void Awake()
	{
		btnReturn = AddElement<GameElement>("btnReturn");
		btnReturn.onMouseClick += OnReturn;
		btnHint = AddElement<GameElement>("btnHint");
		btnHint.onMouseClick += OnHint;
	}

	void Update()
	{
		if (hintCooldown > 0) hintCooldown -= Time.deltaTime;
	}

	// Closes the zoom open over a level, else goes to the scene's return location.
	void OnReturn(MouseResponder button)
	{
		Scene scene = Scene.CurrentScene;
		if (scene is ZoomScene zoom && zoom.parent) zoom.Close();
		else if (scene) App.LoadLevel(scene.m_returnLocationID);
	}

	void OnHint(MouseResponder button)
	{
		if (hintCooldown > 0 || !Profiles.current.options.showHint || !Scene.CurrentScene) return;
		Scene.isHintOnRobot = false;
		Vector2? hint = Scene.CurrentScene.GlobalHintCandidate();
		Debug.Log(Scene.isHintOnRobot ? "hint: robot" : hint.HasValue ? "hint: " + hint.Value : "hint: nothing here");
		hintCooldown = HINT_COOLDOWN;
	}

	public void AddGoal(int group, int goal, bool showWindow)
	{
		if (m_goals.TryAdd((group, goal), false)) Debug.Log("goal added: " + group + "," + goal);
	}

	public void CompleteGoal(int group, int goal)
	{
		if (m_goals.TryGetValue((group, goal), out bool done) && done) return;
		m_goals[(group, goal)] = true;
		Debug.Log("goal completed: " + group + "," + goal);
	}

	public static void ShowDynamically()
	{
		Show();
	}

	public static void HideDynamically()
	{
		Hide();
	}
}
