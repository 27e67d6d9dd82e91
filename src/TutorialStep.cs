/*
 * OnElementAction, by element or by name, passes a click to Act. Act takes the first matching
 * available object, marks it used, may hide the window, and has Tutorial finish the step. The
 * object's StepAction decides how: Complete finishes and activates the next step, and
 * AcivateAllResponders finishes without activating one. None finishes the step and activates the
 * next only when no None object is left unused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A step of the tutorial: its window, arrows and the elements whose actions move it on.
public class TutorialStep
{
	public enum DisplayAction
	{
		None,
		Hide
	}

	public enum StepAction
	{
		None,
		Complete,
		AcivateAllResponders
	}

	public class TutorialActionObject
	{
		/// <summary>
		/// RevertStep clears this on every object of the step so it can be played again.
		/// </summary>
		public bool alredyUsed;
		public DisplayAction displayAction;
		public StepAction stepAction;
		public MouseResponder element;
		public string elementName;
	}

	public int number;
	public string text;
	public string actionText;
	public Vector2 position;
	public Scene screen;
	public List<Vector2> arrowsPos = new List<Vector2>();
	public HashSet<TutorialActionObject> availableObjects = new HashSet<TutorialActionObject>();
	public bool visible;
	public bool skipped;
	public Action<TutorialStep> onStart;
	public Action<TutorialStep> onFinish;

	public void OnElementAction(MouseResponder element)
	{
		Act(o => o.element != null && o.element == element);
	}

	public void OnElementAction(string elementName)
	{
		Act(o => o.elementName == elementName);
	}

	public void Complete()
	{
		Tutorial.instance.Finish(this, true);
	}

	// Counts only for the current step, visible in the current scene.
	void Act(Func<TutorialActionObject, bool> matches)
	{
		if (Tutorial.isComplete || Tutorial.currentStep != number || !visible || screen != Scene.CurrentScene) return;
		TutorialActionObject used = availableObjects.FirstOrDefault(matches);
		if (used == null) return;
		used.alredyUsed = true;
		if (used.displayAction == DisplayAction.Hide) {
			visible = false;
			Tutorial.instance.m_display.HideWindow();
		}
		if (used.stepAction == StepAction.Complete) {
			Tutorial.instance.Finish(this, true);
		} else if (used.stepAction == StepAction.AcivateAllResponders) {
			Tutorial.instance.Finish(this, false);
		} else if (availableObjects.All(o => o.stepAction != StepAction.None || o.alredyUsed)) {
			Tutorial.instance.Finish(this, true);
		}
	}
}
