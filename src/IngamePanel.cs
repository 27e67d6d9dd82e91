/*
 * Builds the in-game panel's buttons as child elements in Awake and wires their clicks: return,
 * hint, goals and the robot. The hint button asks the current scene for a hint position, then
 * starts a cooldown that Update counts down in game time. Goals are kept by group and number; each
 * is added once and completed once.
 */
using System.Collections.Generic;
using UnityEngine;

// The in-game panel: return and hint buttons, and the goals.
public class IngamePanel : GenericPanel<IngamePanel>
{
	/// <summary>
	/// Seconds the hint button stays unavailable after it is used.
	/// </summary>
	const float HINT_COOLDOWN = 30f;

	public GameElement btnReturn;
	public GameElement btnHint;
	public GameElement m_buttonGoals;
	public GameElement m_goalsWindow;
	public GameElement m_buttonTransition;
	public GameElement m_buttonStrategyGuide;
	public GameContainer m_animationRobotEnable;
	public float hintCooldown;

	Dictionary<(int, int), bool> m_goals = new Dictionary<(int, int), bool>();

	void Awake()
	{
		btnReturn = AddElement<GameElement>("btnReturn");
		btnReturn.onMouseClick += OnReturn;
		btnHint = AddElement<GameElement>("btnHint");
		btnHint.onMouseClick += OnHint;
		m_goalsWindow = AddElement<GameElement>("m_goalsWindow");
		m_goalsWindow.onMouseClick += window => ShowGoals(false);
		m_goalsWindow.Hide();
		m_buttonGoals = AddElement<GameElement>("m_buttonGoals");
		// The goals button toggles the window, and clicking the window itself closes it.
		m_buttonGoals.onMouseClick += button => ShowGoals(!m_goalsWindow.visible);
		m_buttonTransition = AddElement<GameElement>("m_buttonTransition");
		m_buttonStrategyGuide = AddElement<GameElement>("m_buttonStrategyGuide");
		m_animationRobotEnable = AddElement<GameContainer>("m_animationRobotEnable");
		// The robot is a child of m_animationRobotEnable, so hiding that container hides the robot
		// too.
		var jimmy = new GameObject("jimmy");
		jimmy.transform.parent = m_animationRobotEnable.transform;
		// Clicking the robot takes it, or puts it back.
		jimmy.AddComponent<GameElement>().onMouseClick += robot =>
			RobotAssistant.SetState(RobotAssistant.state == RobotAssistant.State.Normal ? RobotAssistant.State.Deactive : RobotAssistant.State.Normal);
		m_animationRobotEnable.Hide();
	}

	void Update()
	{
		if (hintCooldown > 0) hintCooldown -= Time.deltaTime;
	}

	// Closes the zoom open over a level, else goes to the scene's return location, if it has one.
	void OnReturn(MouseResponder button)
	{
		Scene scene = Scene.CurrentScene;
		// A zoom with no level under it falls through to the return location.
		if (scene is ZoomScene zoom && zoom.parent) zoom.Close();
		else if (scene && scene.m_returnLocationID != null) App.LoadLevel(scene.m_returnLocationID);
	}

	void OnHint(MouseResponder button)
	{
		if (hintCooldown > 0 || !Profiles.current.options.showHint || !Scene.CurrentScene) return;
		// Reset before asking, so a value from an earlier hint is not reused.
		Scene.isHintOnRobot = false;
		Vector2? hint = Scene.CurrentScene.GlobalHintCandidate();
		Debug.Log(Scene.isHintOnRobot ? "hint: robot" : hint.HasValue ? "hint: " + hint.Value : "hint: nothing here");
		// The cooldown restarts even when no hint was found.
		hintCooldown = HINT_COOLDOWN;
	}

	public void AddGoal(int group, int goal, bool showWindow)
	{
		// TryAdd fails for a known goal, so adding it again neither resets it nor reopens the
		// window.
		if (!m_goals.TryAdd((group, goal), false)) return;
		Debug.Log("goal added: " + group + "," + goal);
		if (showWindow) ShowGoals(true);
	}

	public void CompleteGoal(int group, int goal)
	{
		// Completing a goal twice logs once; completing an unknown goal adds it as done.
		if (m_goals.TryGetValue((group, goal), out bool done) && done) return;
		m_goals[(group, goal)] = true;
		Debug.Log("goal completed: " + group + "," + goal);
	}

	public static void ShowGoals(bool show)
	{
		instance.m_goalsWindow.visible = show;
		if (show) Debug.Log("goals window opened");
	}

	public void ShowGadgets()
	{
		btnHint.Show();
	}

	public void HideGadgets()
	{
		btnHint.Hide();
	}

	public void ShowRobotAssistant()
	{
		m_animationRobotEnable.Show();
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
