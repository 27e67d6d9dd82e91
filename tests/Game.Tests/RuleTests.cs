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
		Assert.Matches(@"tip: wrong_use_(\d)\r?\ntip: wrong_use_(?!\1)\d", log);
		Assert.Equal(Tool.State.Owned, Tools.Get("rule_wrong_tool").state);
		Assert.Contains(InventoryPanel.instance.slots, s => s.tool.name == "rule_wrong_tool");
	}

	[Fact]
	public void SequenceFinishesOnceEachWayAndLetsItsHandlerReplaceItself()
	{
		CompositionSequence anim = new GameObject("rule_anim").AddComponent<CompositionSequence>();
		string calls = "";
		anim.onFinish = first => {
			calls += "forward;";
			anim.onFinish = second => calls += "backward;";
			anim.PlayBackwards();
		};
		anim.Play();
		for (int i = 0; i < 10; i++) PlayerLoop.RunFrame(0.25f);
		Assert.Equal("forward;backward;", calls);
		anim.Play();
		PlayerLoop.RunFrame(0.5f);
		Assert.Equal("forward;backward;", calls);
		PlayerLoop.RunFrame(0.5f);
		Assert.Equal("forward;backward;backward;", calls);
	}

	[Fact]
	public void GameStateCountsFalseAsAbsent()
	{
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
