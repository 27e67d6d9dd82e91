using UnityEngine;
using Xunit;

// The step rules, run in this process with steps of their own numbers.
[Collection("in-process")]
public class TutorialTests
{
	Tutorial m_tutorial = Tutorial.instance;

	[Fact]
	public void NoneStepFinishesOnlyOnceEveryNoneObjectIsUsed()
	{
		Scene.CurrentScene = null;
		ActiveZone first = Zone("first"), second = Zone("second");
		TutorialStep step = Step(510, Use(first, TutorialStep.StepAction.None), Use(second, TutorialStep.StepAction.None));
		bool nextStarted = false;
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
		Scene.CurrentScene = null;
		ActiveZone zone = Zone("zone");
		TutorialStep complete = Step(520, Use(zone, TutorialStep.StepAction.Complete));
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
		App.LoadLevel("110_zoom_crush");
		PlayerLoop.RunFrame(0);
		ActiveZone zone = Zone("zone");
		TutorialStep elsewhere = Step(530, Use(zone, TutorialStep.StepAction.Complete));
		TutorialStep here = Step(531, Use(zone, TutorialStep.StepAction.Complete));
		here.screen = Scene.CurrentScene;
		m_tutorial.ActivateStep(530);
		elsewhere.OnElementAction(zone);
		here.OnElementAction(zone);
		Assert.Equal(530, Tutorial.currentStep);
		m_tutorial.ActivateStep(531);
		here.OnElementAction(zone);
		Assert.Equal(532, Tutorial.currentStep);
	}

	[Fact]
	public void RevertedStepIsCurrentAgainAndNeedsAllItsObjectsAgain()
	{
		Scene.CurrentScene = null;
		ActiveZone first = Zone("first"), second = Zone("second");
		TutorialStep step = Step(540, Use(first, TutorialStep.StepAction.None), Use(second, TutorialStep.StepAction.None));
		m_tutorial.ActivateStep(540);
		step.OnElementAction(first);
		step.OnElementAction(second);
		m_tutorial.RevertStep(540);
		Assert.Equal(540, Tutorial.currentStep);
		step.OnElementAction(second);
		Assert.Equal(540, Tutorial.currentStep);
		step.OnElementAction(first);
		Assert.Equal(541, Tutorial.currentStep);
	}

	[Fact]
	public void ClicksAreHeldToTheStepsElementsUntilTheTargetResponderIsCleared()
	{
		Scene.CurrentScene = null;
		ActiveZone named = Zone("named"), other = Zone("other");
		int clicks = 0;
		other.onMouseClick += zone => clicks++;
		Step(550, Use(named, TutorialStep.StepAction.None));
		m_tutorial.ActivateStep(550);
		other.gameObject.SendMessage("OnMouseUpAsButton");
		Assert.Equal(0, clicks);
		App.SetTargetResponder(null);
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
		var step = new TutorialStep { number = number, text = "rule", availableObjects = new System.Collections.Generic.HashSet<TutorialStep.TutorialActionObject>(objects) };
		m_tutorial.RegisterTutorialStep(step);
		return step;
	}
}
