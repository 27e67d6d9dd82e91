/*
 * Plays the princess room and the fireplace in the separate host, with the tutorial running or
 * switched off by option, and checks the logs with Player.InOrder. Single-occurrence asserts cover
 * events that must not repeat. Flags are set and the room reloaded to jump to later states without
 * playing the stages before them. RoomRuleTests, in the in-process collection, loads the princess
 * room here and counts the hint button's handlers around a zoom.
 */
using UnityEngine;
using Xunit;

public class RoomTests
{
	[Fact]
	public void TutorialOpeningLeadsFromTheKingToTheEye()
	{
		// The amulet zone is clicked before and after the input blocker. The 39 second wait lets
		// the king dialog end, and the tutorial then moves through the hint, the powder zoom and
		// the two finds.
		string output = Player.Play("01_princess_room",
			"click m_zoneApplyAmulet", "click m_inputBlocker", "state", "use 01_amulet m_zoneApplyAmulet", "wait 39",
			"click btnHint", "click m_zonePowder", "state", "click m_zoneFindBrush", "wait 1.5", "click m_zoneFindDisk", "wait 1.5",
			"click m_inputBlocker", "state");
		Player.InOrder(output, "tutorial step 0: 01_goals", "tutorial step 1: 01_apply_amulet", "tutorial: step 1",
			"movie: 01_dialog_king", "movie ended: 01_dialog_king", "goal completed: 0,0", "goal added: 1,0", "goal added: 1,1",
			"tutorial step 2: 01_hint", "hint: ", "tutorial step 3: 01_zoom", "tutorial step 4: 01_take_disk",
			"scene: 01_zoom_powder over 01_princess_room", "found: 02_brush", "found: 01_dial", "tutorial step 5: 01_parts",
			"zoom closed: 01_zoom_powder", "tutorial step 6: 01_eye", "scene: 01_princess_room", "tutorial: step 6", "tutor_move_flag_4");
		// The king tip must never be printed twice in a row.
		Assert.DoesNotContain("tip: 01_king_click\ntip: 01_king_click", output);
	}

	[Fact]
	public void RoomWithoutTutorialOpensThePortraitTheRobotsPanelAndTheSecretDoor()
	{
		// With the tutorial off, the robot, portrait-keys and lock-opened stages are each reached
		// by setting their flags and reloading.
		string output = Player.Play("01_princess_room", "option showTutorial off",
			"use 01_amulet m_zoneApplyAmulet", "wait 39", "click m_zoneClickForPortreit", "wait 1", "state",
			"set 01_Zoom_Jim_crystal_applied", "set 01_Zoom_Jim_disk_found", "load 01_princess_room", "click m_zoneJimTask", "wait 1",
			"click jimmy", "click m_zoneCandlestick", "wait 2", "state",
			"set 01_zoom_portrait_keys_win", "load 01_princess_room", "wait 1.5", "load 01_princess_room", "click m_zoneSecretDoor",
			"set 01_ho_lock_opened", "load 01_princess_room", "wait 1", "hover m_zoneDoorBack", "hover m_zoneKing",
			"click m_zoneHO", "state");
		Player.InOrder(output, "movie: 01_dialog_king", "goal added: 1,1", "sound: 01/01_picture_move", "m_zonePortrait",
			"sound: 01/01_jim_to_panel", "goal completed: 1,2", "tip: 01_got_jim", "robot: Normal", "sound: 01/01_jim_there",
			"sound: 01/01_jim_back", "robot: Deactive", "m_zonePanel", "01_robot_task_complete",
			"sound: 01/01_secret_door", "achievement: 1 0", "scene 03_catacomb is not part of this project",
			"sound: 01/01_open_ho", "sound: 01/01_left_door_open_push", "sound: 01/01_left_door_open_back", "scene: 01_ho");
		// The room is loaded twice after the portrait flag, yet the secret door sound must be
		// printed only once.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "01/01_secret_door"));
	}

	[Fact]
	public void PowderZoomWithoutTutorialGivesBrushAndDialThenDisables()
	{
		// The log must show the zoom closing between the two finds. Both items must then be in the
		// inventory, with the zoom's disabled flag set.
		string output = Player.Play("01_princess_room", "option showTutorial off", "open 01_zoom_powder", "state",
			"click m_zoneFindBrush", "click m_zoneFindDisk", "wait 2", "state");
		Player.InOrder(output, "scene: 01_zoom_powder over 01_princess_room", "found: 02_brush",
			"zoom closed: 01_zoom_powder", "found: 01_dial", "inventory: 01_amulet 02_brush 01_dial", "01_zoom_powder_disabled");
	}

	[Fact]
	public void FireplaceCutsceneOpensTheNoteAndTheWindow()
	{
		// The 5.2 second wait carries the cutscene past its end before the note, the book and the
		// lamp hover are tried.
		string output = Player.Play("02_fireplace", "option showTutorial off", "click m_zoneClickCutscene", "wait 5.2", "state",
			"click m_zoneZapiska2", "click m_zoneBook", "hover m_zoneLightOn", "state");
		Player.InOrder(output, "movie: 02_cutscene_piratsha\nsound: 02/02_cutscene", "movie ended: 02_cutscene_piratsha",
			"tip: 02_after_hermenhilda_jump", "m_zoneBook m_zoneZoomWindow\n", "m_layerBookNote",
			"postcard: post_02_1", "postcard: post_02_3", "layers: m_LampOn2");
	}

	[Fact]
	public void LeavingTheFireplaceEndsTheReturnStep()
	{
		// Setting all four back flags and reloading brings the tutorial to its return step.
		// Leaving by the back portal moves it to step 10 with the two flags printed.
		string output = Player.Play("02_fireplace", "set tutor_back_flag_1", "set tutor_back_flag_2", "set tutor_back_flag_3",
			"set tutor_back_flag_4", "load 02_fireplace", "click m_zoneZapiska2", "click m_zonePortalBack", "state");
		Player.InOrder(output, "tutorial step 9: 02_return", "scene: 01_princess_room", "tutorial: step 10\nflags: map_unlocked_chapter_01 02_leaved\n");
		// Unlike the run with the tutorial off, clicking the note here must print no postcard.
		Assert.DoesNotContain("postcard", output);
	}

	[Fact]
	public void ReturnStepIsBuiltOnceWhenAZoomCloses()
	{
		// The return step is set up, then a zoom is opened and closed over it, and step 9 must
		// still be built only once.
		string output = Player.Play("02_fireplace", "click m_zoneClickCutscene", "wait 5.2", "set tutor_back_flag_1", "set tutor_back_flag_2",
			"set tutor_back_flag_3", "set tutor_back_flag_4", "load 02_fireplace", "open 02_iz_powder", "click btnReturn", "state");
		Player.InOrder(output, "tutorial step 9: 02_return", "zoom closed: 02_iz_powder", "tutorial: step 10");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "tutorial step 9"));
	}

	[Fact]
	public void RobotStepsRevertedOnReturnCanBeTakenAgain()
	{
		// After the skip, the robot is taken and the room reloaded, which sends the tutorial back
		// from step 14 to 13. Clicking the robot again must finish 13 and reach 14.
		string output = Player.Play("01_princess_room", "set 01_Zoom_Jim_crystal_applied", "set 01_Zoom_Jim_disk_found",
			"load 01_princess_room", "click btnSkipTutorial", "click m_zoneJimTask", "wait 2", "click jimmy", "load 01_princess_room",
			"click jimmy", "state");
		Player.InOrder(output, "tutorial step 14: 01_jim_up", "tutorial step 13: 01_take_jim", "step 13 finish!!!", "tutorial: step 14");
	}

	[Fact]
	public void PuffBoxTutorialLeadsToTheCoverThenTheBrush()
	{
		// The 2 second wait plays the brush, and the extra 0.3 seconds let the zoom close, so the
		// last state shows the powdered brush in the inventory.
		string output = Player.Play("02_fireplace", "give 02_brush", "open 02_iz_powder", "click m_zoneOpenCover", "wait 1", "state",
			"use 02_brush m_zoneApplyBrush", "wait 2", "state", "wait 0.3", "state");
		Player.InOrder(output, "tutorial step 202: 02_open_puff_box", "sound: 02/02_iz_pudrennica_open", "tutorial step 203: 02_apply_brush",
			"visible: m_zoneApplyBrush\nlayers: m_animCoverOpen", "sound: 02/02_iz_pudrennica_brush", "found: 01_brush_powder",
			"scene: 02_iz_powder over 02_fireplace", "zoom closed: 02_iz_powder", "inventory: 01_brush_powder");
	}
}

// The room's tutorial, built in this process as the room builds it.
[Collection("in-process")]
public class RoomRuleTests
{
	[Fact]
	public void ClosingAZoomAddsNoTutorialHandlersToThePanel()
	{
		// Step 7 is set before loading so the room builds that step's tutorial. The hint button's
		// handler count, taken after one frame, must be the same after a zoom has opened and
		// closed.
		Tutorial.currentStep = 7;
		App.LoadLevel("01_princess_room");
		PlayerLoop.RunFrame(0);
		int handlers = IngamePanel.instance.btnHint.onMouseClick.GetInvocationList().Length;
		App.OpenZoom("01_zoom_powder");
		PlayerLoop.RunFrame(0);
		((ZoomScene)Scene.CurrentScene).Close();
		Assert.Equal(handlers, IngamePanel.instance.btnHint.onMouseClick.GetInvocationList().Length);
	}
}
