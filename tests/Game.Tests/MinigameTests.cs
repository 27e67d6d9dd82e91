/*
 * Checks the control-room wiring minigame from two sides. MinigameTests plays it in the separate
 * host through Player and reads the printed log. MinigameRuleTests runs in the in-process
 * collection: its Play helper marks the fuse zone used, clears the lift flag, loads the level and
 * runs one frame so the scene has its children. It then returns the scene with its three hooks and
 * five lamps, whose field, hooks and lamps the tests call directly. Cells are Points of column and
 * row, with row zero at the top.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MinigameTests
{
	[Fact]
	public void FuseOpensTheFieldWhereHooksSnapOrFlyHomeAndSkipCompletes()
	{
		// The first click on the fuse zone, with no fuse held, only gives the tip. Fitting the
		// fuse opens the field, and of the two drags only hook 0 stays where it is dropped.
		string output = Player.Play("109_control_room", "state", "click m_zoneUseFuze", "give 106_fuse", "use 106_fuse m_zoneUseFuze",
			"wait 2", "state", "drag m_elhooks[0] -0.41666 0.4", "drag m_elhooks[1] -0.25 0.4", "wait 0.6", "click btnSkip", "state");
		// The deployed position prints at float precision, so -0.41666 appears as -0.41666666. The
		// skip must leave both flags listed last set.
		Player.InOrder(output, "layers: m_lamps[0] m_lamps[1] m_lamps[2] m_lamps[3] m_lamps[4] m_elhooks[2]", "tip: 109_need_fuze",
			"sound: 109/109_instal_capsul", "MinigamePanel shown", "InventoryPanel hidden", "m_elhooks[0] m_elhooks[1]", "m_layerFuze",
			"sound: 109/mg/10_detail_on_field", "m_elhooks[0] deployed at -0.41666666,0.4", "m_lamps[0] lit",
			"sound: 109/mg/10_detail_home", "m_elhooks[1] flies back", "scene 109_elevator is not part of this project",
			"109_lift_pult_fuze_enabled 109_control_room_complete");
	}

	[Fact]
	public void FittedFuseIsThereOnReturn()
	{
		string output = Player.Play("109_control_room", "give 106_fuse", "use 106_fuse m_zoneUseFuze", "wait 2", "load 109_control_room", "state");
		// Only the last layers line is examined, from the state after the reload, running from its
		// start to the first newline.
		string layers = output.Substring(output.LastIndexOf("layers:")).Split('\n')[0];
		Assert.Contains("m_layerFuze", layers);
		Assert.DoesNotContain("m_layerCap", layers);
	}
}

// The field, the lamps and the actions, run in this process on the minigame's own scene.
[Collection("in-process")]
public class MinigameRuleTests
{
	[Fact]
	public void FieldFindsTheCellUnderAPointWithRowZeroAtTheTop()
	{
		// The box is centred at (10, 20) with size 6 by 5, so it spans x 7 to 13 and y 17.5 to
		// 22.5. That gives six columns and five rows of one unit each.
		var box = new GameObject("rule_bounds").AddComponent<BoxCollider>();
		box.transform.position = new Vector3(10, 20);
		box.size = new Vector3(6, 5, 1);
		var field = new mg_109_control_room.Field();
		field.Init(box);
		// (7.1, 22.4) lies in the top-left unit, cell (0,0), and (12.9, 17.6) lies in the
		// bottom-right one, cell (5,4), whose centre is (7 + 5.5, 22.5 - 4.5) = (12.5, 18).
		Assert.Equal(new Point(0, 0), field.GetCoordByCenter(new Vector2(7.1f, 22.4f)));
		Assert.Equal(new Point(5, 4), field.GetCoordByCenter(new Vector2(12.9f, 17.6f)));
		Assert.Equal(new Vector3(12.5f, 18f, 0), field.GetNearestPos(new Point(5, 4)));
		// x 6.9 lies left of the edge at 7, so its cell is out of bounds, as are column 6 and row
		// 5, one past each far edge.
		Assert.False(field.IsInBounds(field.GetCoordByCenter(new Vector2(6.9f, 22.4f))));
		Assert.False(field.IsInBounds(new Point(6, 0)));
		Assert.False(field.IsInBounds(new Point(0, 5)));
		// The new field already holds 1 at cells (1,0) and (2,0), read either by Point or by
		// column and row.
		Assert.Equal(1, field[new Point(1, 0)]);
		Assert.Equal(1, field[2, 0]);
	}

	[Fact]
	public void HookDroppedOnABlockedCellFliesHomeAndFreesItsCell()
	{
		var (scene, hooks, lamps) = Play();
		// The drop on (2,0) is accepted, and that cell's value rises from 1 to 2.
		scene.DropHook(hooks[0], scene.m_field.GetNearestPos(new Point(2, 0)));
		Assert.Equal(2, scene.m_field[new Point(2, 0)]);
		// The drop on (1,0) is refused. The hook leaves (2,0), which falls to 0, holds no cell,
		// shown as (-1,-1), and starts flying.
		scene.DropHook(hooks[0], scene.m_field.GetNearestPos(new Point(1, 0)));
		Assert.Equal(0, scene.m_field[new Point(2, 0)]);
		Assert.Equal(new Point(-1, -1), hooks[0].posOnMap);
		Assert.True(hooks[0].isFlying);
		// Twenty frames of 0.05 s, one second in all, bring the flight to its end at the origin.
		for (int i = 0; i < 20; i++) PlayerLoop.RunFrame(0.05f);
		Assert.False(hooks[0].isFlying);
		Assert.Equal(Vector2.zero, hooks[0].globalPos);
	}

	[Fact]
	public void HookLightsLampsOnlyWithBothEndsOnLamps()
	{
		var (scene, hooks, lamps) = Play();
		// Lamp 0 sits at (0,0) and the others are parked on (5,0). A hook dropped on (0,1) has its
		// ends at (0,2) and (0,0), so only one end meets a lamp and nothing lights.
		Place(lamps, new Point(0, 0), new Point(5, 0), new Point(5, 0), new Point(5, 0), new Point(5, 0));
		scene.DropHook(hooks[0], scene.m_field.GetNearestPos(new Point(0, 1)));
		Assert.False(lamps[0].swiched);
		lamps[1].posOnMap = new Point(0, 2);
		// Moving lamp 1 onto the other end and recomputing lights exactly the two lamps at the
		// hook's ends.
		scene.CalculateLightSwich();
		Assert.True(lamps[0].swiched && lamps[1].swiched);
		Assert.False(lamps[2].swiched);
	}

	[Fact]
	public void AllLampsLitBlinkAndCompleteTheMinigame()
	{
		var (scene, hooks, lamps) = Play();
		// Hooks dropped on (0,1), (3,1) and (3,3) reach (0,0)/(0,2), (3,0)/(3,2) and (3,2)/(3,4).
		// Every lamp is therefore under some end, with lamp 3 shared by the last two hooks.
		Place(lamps, new Point(0, 0), new Point(0, 2), new Point(3, 0), new Point(3, 2), new Point(3, 4));
		scene.DropHook(hooks[0], scene.m_field.GetNearestPos(new Point(0, 1)));
		scene.DropHook(hooks[1], scene.m_field.GetNearestPos(new Point(3, 1)));
		// The lift flag is set as soon as the last lamp lights. The complete flag waits for the
		// blink, which 16 frames of 0.05 s, 0.8 s in all, cover.
		Assert.False(GameState.Has("109_lift_pult_fuze_enabled"));
		scene.DropHook(hooks[2], scene.m_field.GetNearestPos(new Point(3, 3)));
		Assert.True(GameState.Has("109_lift_pult_fuze_enabled"));
		Assert.False(GameState.Has("109_control_room_complete"));
		for (int i = 0; i < 16; i++) PlayerLoop.RunFrame(0.05f);
		Assert.True(GameState.Has("109_control_room_complete"));
	}

	[Fact]
	public void HookInColumnZeroTappedTwiceIsDeployedAgain()
	{
		var (scene, hooks, lamps) = Play();
		// After a drop on (0,1), each tap flips whether the hook is deployed.
		scene.DropHook(hooks[0], scene.m_field.GetNearestPos(new Point(0, 1)));
		scene.OnHookTap(hooks[0]);
		Assert.False(hooks[0].deployed);
		scene.OnHookTap(hooks[0]);
		Assert.True(hooks[0].deployed);
	}

	[Fact]
	public void SequenceAndRepeatRunTheirPartsInOrderForTheirTime()
	{
		var calls = new List<string>();
		int tick = 0;
		// The tree is a 0.2 s wait, a call, a pair of a 0.1 s wait and a call repeated twice, and
		// then a last call.
		var action = Actions.Sequence.Create(new Actions.SingleAction[] {
			Actions.Nop.Create(0.2f),
			Actions.CallFunc.Create(() => calls.Add("a@" + tick)),
			Actions.Repeat.Create(Actions.Sequence.Create(new Actions.SingleAction[] {
				Actions.Nop.Create(0.1f),
				Actions.CallFunc.Create(() => calls.Add("b@" + tick)),
			}), 2),
			Actions.CallFunc.Create(() => calls.Add("c@" + tick)),
		});
		// The loop keeps stepping in 0.1 s ticks while Step returns a negative value. tick counts
		// the steps, so each recorded call carries the step it ran in.
		float left = -1;
		while (left < 0) {
			tick++;
			left = action.Step(0.1f);
		}
		// Ticks of 0.1 s: the 0.2 s wait, then a 0.1 s wait before each b; c follows the last b at once.
		Assert.Equal(new[] { "a@2", "b@3", "b@4", "c@4" }, calls);
	}

	static (mg_109_control_room, mg27_elhook[], mg27_lamps[]) Play()
	{
		GameState.Set("109_control_room_m_zoneUseFuze");
		GameState.Remove("109_lift_pult_fuze_enabled");
		App.LoadLevel("109_control_room");
		PlayerLoop.RunFrame(0);
		var scene = (mg_109_control_room)Scene.CurrentScene;
		var hooks = new mg27_elhook[3];
		for (int i = 0; i < 3; i++) {
			// Hooks and lamps are found by their indexed child names under the scene.
			hooks[i] = scene.transform.Find("m_elhooks[" + i + "]").GetComponent<mg27_elhook>();
			// Each hook's two ends sit one row below and one row above its own cell, which every
			// lamp placement in these tests relies on.
			hooks[i].pointHook1 = new Point(0, 1);
			hooks[i].pointHook2 = new Point(0, -1);
		}
		var lamps = new mg27_lamps[5];
		for (int i = 0; i < 5; i++) lamps[i] = scene.transform.Find("m_lamps[" + i + "]").GetComponent<mg27_lamps>();
		return (scene, hooks, lamps);
	}

	static void Place(mg27_lamps[] lamps, params Point[] cells)
	{
		// Each lamp takes the cell at its own index, so the cells must number at least as many as
		// the lamps.
		for (int i = 0; i < lamps.Length; i++) lamps[i].posOnMap = cells[i];
	}
}
