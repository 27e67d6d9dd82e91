using System;
using System.Collections.Generic;
using System.Linq;

public class Tutorial
{
	// The last step the game registers; the tutorial is complete once it finishes.
	const int LAST_STEP = 301;

	static Tutorial s_instance;
	static bool s_finished;

	public static int currentStep;

	public List<MouseResponder> availablesResponders = new List<MouseResponder>();

	Dictionary<int, TutorialStep> m_steps = new Dictionary<int, TutorialStep>();
	TutorialStep m_shown;

	public static Tutorial instance => s_instance ?? (s_instance = new Tutorial());

	public static bool isComplete => s_finished || !Profiles.current.options.showTutorial;

	public TutorialDisplay m_display => TutorialDisplay.instance;

	public void RegisterTutorialStep(TutorialStep step)
	{
		m_steps[step.number] = step;
	}

	public void Start(Scene screen, bool arg2, Action onStarted = null)
	{
		if (isComplete) return;
		if (m_steps.TryGetValue(currentStep, out TutorialStep step) && step.screen == screen) ActivateStep(currentStep);
		if (onStarted != null) onStarted();
	}

	// Shows step n, if registered and its scene is there, and holds clicks to its elements; else the
	// window of the step shown before goes, and nothing is held.
	public void ActivateStep(int step)
	{
		if (isComplete) return;
		currentStep = step;
		if (!m_steps.TryGetValue(step, out TutorialStep shown) || !shown.screen) {
			HideTutorial();
			m_shown = null;
			return;
		}
		m_shown = shown;
		shown.visible = true;
		m_display.Show(shown.number, shown.text, shown.arrowsPos);
		App.HoldForTutorial(true);
		if (shown.onStart != null) shown.onStart(shown);
	}

	public void RevertStep(int step)
	{
		if (m_steps.TryGetValue(step, out TutorialStep reverted)) {
			foreach (TutorialStep.TutorialActionObject o in reverted.availableObjects) o.alredyUsed = false;
		}
		ActivateStep(step);
	}

	public void HideTutorial()
	{
		if (m_shown != null) m_shown.visible = false;
		m_display.HideWindow();
		m_display.HideArrows();
		App.HoldForTutorial(false);
	}

	public void ShowTutorial()
	{
		if (m_shown == null) return;
		m_shown.visible = true;
		m_display.Show(m_shown.number, m_shown.text, m_shown.arrowsPos);
		App.HoldForTutorial(true);
	}

	internal void Finish(TutorialStep step, bool activateNext)
	{
		currentStep = step.number + 1;
		App.HoldForTutorial(false);
		if (step.onFinish != null) step.onFinish(step);
		if (step.number == LAST_STEP) s_finished = true;
		if (activateNext) ActivateStep(step.number + 1);
	}

	// The skip button: the shown step is skipped and finished, and nothing is activated.
	internal void Skip()
	{
		if (m_shown == null || m_shown.number != currentStep || isComplete) return;
		m_shown.skipped = true;
		HideTutorial();
		Finish(m_shown, false);
	}

	internal bool Allows(MouseResponder responder)
	{
		return m_shown != null && m_shown.availableObjects.Any(o => o.element != null && o.element == responder)
			|| availablesResponders.Contains(responder) || m_display.IsSkipButton(responder);
	}
}
