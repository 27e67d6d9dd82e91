/*
 * A scene that steps its queued actions every update; on completion or skip it sets its complete
 * flag and returns to its level.
 */
using System.Collections.Generic;

public class MinigameScene : Scene
{
	List<Actions.SingleAction> m_actions = new List<Actions.SingleAction>();

	public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);
		foreach (Actions.SingleAction action in m_actions.ToArray()) {
			// An action leaves the queue once Step returns leftover time instead of -1.
			if (action.Step(timeDelta) >= 0) m_actions.Remove(action);
		}
	}

	protected void RunAction(Actions.SingleAction action)
	{
		m_actions.Add(action);
	}

	// The minigame panel's skip button.
	public virtual void OnSkip()
	{
		OnComplete();
	}

	protected void OnComplete()
	{
		GameState.Set(name + "_complete");
		App.LoadLevel(m_returnLocationID);
	}
}
