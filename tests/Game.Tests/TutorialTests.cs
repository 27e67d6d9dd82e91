/*
 * Tests the tutorial's step rules in this process. Steps are numbered in the 500s and built on a
 * loaded scene through the Tutorial singleton. Step registers a step for the current scene with
 * its zones and the action each one triggers. A test then activates a step, calls OnElementAction
 * and reads Tutorial.currentStep. The constructor loads the crush zoom for every test, and Dispose
 * hides the tutorial so no shown step holds the next test's clicks.
 */
using UnityEngine;
using Xunit;

// The step rules, run in this process with steps of their own numbers.
[Collection("in-process")]
public class TutorialTests : System.IDisposable
{
	Tutorial m_tutorial = Tutorial.instance;

	// The steps stand in a loaded scene, as the game's steps stand in their room.
	public TutorialTests()
	{
		App.LoadLevel("110_zoom_crush");
		PlayerLoop.RunFrame(0);
	}

	// A step left shown would hold the clicks of the next tests.
	public void Dispose()
	{
		m_tutorial.HideTutorial();
	}

	[Fact]
	public void NoneStepFinishesOnlyOnceEveryNoneObjectIsUsed()
	{
		ActiveZone first = Zone("first"), second = Zone("second");
		TutorialStep step = Step(510, Use(first, TutorialStep.StepAction.None), Use(second, TutorialStep.StepAction.None));
		bool nextStarted = false;
		// Step 511's onStart shows that finishing 510 started the next step. Using first twice
		// still leaves 510 current.
		Step(511).onStart += s => nextStarted = true;
		m_tutorial.ActivateStep(510);
		step.OnElementAction(first);
		step.OnElementAction(first);
		Assert.Equal(510, Tutorial.currentStep);
		step.OnElementAction(second);
		Assert.Equal(511, Tutorial.currentStep);
		Assert.True(nextStarted);
	}

	[Fact]
	public void CompleteActivatesTheNextRegisteredStepAndActivateAllRespondersDoesNot()
	{
		ActiveZone zone = Zone("zone");
		TutorialStep complete = Step(520, Use(zone, TutorialStep.StepAction.Complete));
		// Complete on 520 starts 521. AcivateAllResponders on 521 moves the number to 522 without
		// raising 522's onStart.
		TutorialStep free = Step(521, Use(zone, TutorialStep.StepAction.AcivateAllResponders));
		int started522 = 0;
		Step(522).onStart += s => started522++;
		m_tutorial.ActivateStep(520);
		complete.OnElementAction(zone);
		Assert.Equal(521, Tutorial.currentStep);
		free.OnElementAction(zone);
		Assert.Equal(522, Tutorial.currentStep);
		Assert.Equal(0, started522);
	}

	[Fact]
	public void ActionFromAnotherScreenOrForAStepThatIsNotCurrentIsIgnored()
	{
		ActiveZone zone = Zone("zone");
		TutorialStep elsewhere = Step(530, Use(zone, TutorialStep.StepAction.Complete));
		// Step 530 belongs to the crush scene and 531 to the tube zoom opened over it. While 530
		// is current, neither action moves the number.
		App.OpenZoom("110_zoom_tube");
		PlayerLoop.RunFrame(0);
		TutorialStep here = Step(531, Use(zone, TutorialStep.StepAction.Complete));
		m_tutorial.ActivateStep(530);
		elsewhere.OnElementAction(zone);
		here.OnElementAction(zone);
		Assert.Equal(530, Tutorial.currentStep);
		m_tutorial.ActivateStep(531);
		here.OnElementAction(zone);
		Assert.Equal(532, Tutorial.currentStep);
	}

	[Fact]
	public void StepOfAGoneSceneBecomesCurrentButNeitherShowsNorHoldsAndThePreviousWindowHides()
	{
		TutorialStep shown = Step(560, Use(Zone("named"), TutorialStep.StepAction.None));
		TutorialStep gone = Step(561);
		int started = 0, clicks = 0;
		gone.onStart += s => started++;
		m_tutorial.ActivateStep(560);
		// Loading the tube zoom as a level replaces the scene both steps were built on. 561 still
		// becomes current, yet it is not shown, raises no onStart and lets clicks through, while
		// 560's window is hidden.
		App.LoadLevel("110_zoom_tube");
		PlayerLoop.RunFrame(0);
		m_tutorial.ActivateStep(561);
		ActiveZone other = Zone("other");
		other.onMouseClick += zone => clicks++;
		other.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Equal(561, Tutorial.currentStep);
		Assert.False(shown.visible || gone.visible);
		Assert.Equal(0, started);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void HiddenStepIgnoresActionsUntilShownAgain()
	{
		ActiveZone zone = Zone("zone");
		TutorialStep step = Step(570, Use(zone, TutorialStep.StepAction.Complete));
		m_tutorial.ActivateStep(570);
		m_tutorial.HideTutorial();
		step.OnElementAction(zone);
		Assert.Equal(570, Tutorial.currentStep);
		m_tutorial.ShowTutorial();
		step.OnElementAction(zone);
		Assert.Equal(571, Tutorial.currentStep);
	}

	[Fact]
	public void GoalAddedAgainDoesNotOpenTheWindow()
	{
		IngamePanel.instance.AddGoal(580, 0, true);
		IngamePanel.ShowGoals(false);
		// Adding the same goal again while the goals window is hidden must not show the window.
		IngamePanel.instance.AddGoal(580, 0, true);
		Assert.False(IngamePanel.instance.m_goalsWindow.visible);
	}

	[Fact]
	public void RevertedStepIsCurrentAgainAndNeedsAllItsObjectsAgain()
	{
		ActiveZone first = Zone("first"), second = Zone("second");
		TutorialStep step = Step(540, Use(first, TutorialStep.StepAction.None), Use(second, TutorialStep.StepAction.None));
		m_tutorial.ActivateStep(540);
		step.OnElementAction(first);
		step.OnElementAction(second);
		// Reverting makes 540 current again and forgets both uses, so second alone no longer
		// finishes it.
		m_tutorial.RevertStep(540);
		Assert.Equal(540, Tutorial.currentStep);
		step.OnElementAction(second);
		Assert.Equal(540, Tutorial.currentStep);
		step.OnElementAction(first);
		Assert.Equal(541, Tutorial.currentStep);
	}

	[Fact]
	public void ClicksAreHeldToTheStepsElementsUntilItsWindowIsHidden()
	{
		ActiveZone named = Zone("named"), other = Zone("other");
		int clicks = 0;
		other.onMouseClick += zone => clicks++;
		Step(550, Use(named, TutorialStep.StepAction.None));
		m_tutorial.ActivateStep(550);
		// With no target responder, the click on other is held back while step 550 is shown and
		// reaches it once the tutorial is hidden.
		App.SetTargetResponder(null);
		other.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Equal(0, clicks);
		m_tutorial.HideTutorial();
		other.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Equal(1, clicks);
	}

	static ActiveZone Zone(string name)
	{
		return new GameObject(name).AddComponent<ActiveZone>();
	}

	static TutorialStep.TutorialActionObject Use(MouseResponder element, TutorialStep.StepAction action)
	{
		return new TutorialStep.TutorialActionObject { element = element, stepAction = action };
	}

	TutorialStep Step(int number, params TutorialStep.TutorialActionObject[] objects)
	{
		// screen is the scene current at the call, so steps made after a zoom opens belong to that
		// zoom.
		var step = new TutorialStep { number = number, text = "rule", screen = Scene.CurrentScene, availableObjects = new System.Collections.Generic.HashSet<TutorialStep.TutorialActionObject>(objects) };
		m_tutorial.RegisterTutorialStep(step);
		return step;
	}
}
