/*
 * Exercises single game rules directly in this process. PlayerLoop.RunFrame advances time where
 * timing matters, and printed tips are read through Capture. Capture points Console.Out at a
 * StringWriter for one action and restores it in a finally block, even when an assert inside the
 * action throws.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Rules the scenes rest on, run in this process: one collection, so they never overlap.
[Collection("in-process")]
public class RuleTests
{
	[Fact]
	public void WrongToolGivesTheNextWrongUseTipAndGoesBackToTheInventory()
	{
		Tools.Add("rule_wrong_tool");
		InventoryPanel.Reload(true);
		ActiveZone zone = new GameObject("rule_zone").AddComponent<ActiveZone>();
		InventorySlot slot = InventoryPanel.instance.slots.Find(s => s.tool.name == "rule_wrong_tool");
		string log = Capture(() => {
			for (int i = 0; i < 2; i++) {
				slot.gameObject.SendMessage("OnMouseUpAsButton");
				Assert.Equal("rule_wrong_tool", InventoryPanel.instance.activeTool.name);
				zone.gameObject.SendMessage("OnMouseUpAsButton");
				Assert.Null(InventoryPanel.instance.activeTool);
			}
		});
		// The back-reference requires the second tip to end in a different digit, so the same
		// wrong-use tip is not given twice in a row.
		Assert.Matches(@"tip: wrong_use_(\d)\r?\ntip: wrong_use_(?!\1)\d", log);
		Assert.Equal(Tool.State.Owned, Tools.Get("rule_wrong_tool").state);
		Assert.Contains(InventoryPanel.instance.slots, s => s.tool.name == "rule_wrong_tool");
	}

	[Fact]
	public void SequenceFinishesOnceEachWayAndLetsItsHandlerReplaceItself()
	{
		CompositionSequence anim = new GameObject("rule_anim").AddComponent<CompositionSequence>();
		string calls = "";
		// The forward handler replaces itself and then plays backwards, so the next finish calls
		// the new handler. Ten frames of 0.25 s cover both runs.
		anim.onFinish = first => {
			calls += "forward;";
			anim.onFinish = second => calls += "backward;";
			anim.PlayBackwards();
		};
		anim.Play();
		for (int i = 0; i < 10; i++) PlayerLoop.RunFrame(0.25f);
		Assert.Equal("forward;backward;", calls);
		// The replayed sequence has not finished after 0.5 s but has after 1 s, and only the
		// backward handler is left to be called.
		anim.Play();
		PlayerLoop.RunFrame(0.5f);
		Assert.Equal("forward;backward;", calls);
		PlayerLoop.RunFrame(0.5f);
		Assert.Equal("forward;backward;backward;", calls);
	}

	[Fact]
	public void GameStateCountsFalseAsAbsent()
	{
		// A flag set to false counts as absent, so SetIfNot sets it and returns true, while a
		// float value counts as present.
		GameState.Set("rule_flag", false);
		Assert.False(GameState.Has("rule_flag"));
		Assert.True(GameState.SetIfNot("rule_flag"));
		Assert.True(GameState.Has("rule_flag"));
		Assert.False(GameState.SetIfNot("rule_flag"));
		GameState.Set("rule_count", 2f);
		Assert.True(GameState.Has("rule_count"));
	}

	[Fact]
	public void ToolsAddGivesTheToolThatExists()
	{
		Tool tool = Tools.Add("rule_amulet");
		tool.piecesFound = 2;
		Assert.Same(tool, Tools.Add("rule_amulet"));
		Assert.Equal(2, Tools.Get("rule_amulet").piecesFound);
	}

	[Fact]
	public void HintGoesToAnOpenMiniQuestElseToTheFirstOpenTaskWhoseToolIsHeld()
	{
		App.LoadLevel("36_ogre");
		PlayerLoop.RunFrame(0);
		Scene ogre = Scene.CurrentScene;
		// The zones are placed at (5,5) and (7,7), so the returned position shows which zone was
		// chosen. With no slingshot held, there is none.
		Place(ogre, "m_zoneFireOgre", 5);
		Place(ogre, "m_zoneFireBucket", 7);
		Assert.Null(ogre.GlobalHintCandidate());
		Tools.Add("36_slingshot_apple");
		Assert.Equal(new Vector2(7, 7), ogre.GlobalHintCandidate());
		GameState.Set("mq_36_need_to_fire_ogre");
		Assert.Equal(new Vector2(5, 5), ogre.GlobalHintCandidate());
		Tools.Remove("36_slingshot_apple");
	}

	static void Place(Scene scene, string zone, float at)
	{
		scene.transform.Find(zone).position = new Vector3(at, at);
	}

	static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
