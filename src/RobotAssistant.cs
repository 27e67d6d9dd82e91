using UnityEngine;

// The robot in the panel: Normal while the player has taken it.
public static class RobotAssistant
{
	public enum State
	{
		Deactive,
		Normal
	}

	static bool s_backLight;

	public static State state { get; private set; }

	public static void SetState(State value)
	{
		state = value;
		Debug.Log("robot: " + value);
	}

	// Lit while the scene has an open robot task on a visible zone.
	public static void ShowBackLightIfNeeded(QuestScene scene)
	{
		bool lit = scene.robotTasks.Exists(t => !t.complete && t.trigger.visible);
		if (lit != s_backLight) Debug.Log("robot backlight " + (lit ? "on" : "off"));
		s_backLight = lit;
	}
}
