/*
 * Each test plays a scene through Player.Play with a list of text commands and checks the returned
 * output. That output holds the lines the game writes with Debug.Log, such as Hold's "ho slot"
 * lines, ToolFoundScreen's "found:" and TutorialDisplay's "tutorial step" and "tutorial window
 * hidden". FindAndUse and Commands build the command lists. The click counts come from
 * SceneTable.listSizes, so they match the scene's placeholder lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

public class HiddenObjectTests
{
	// Clicks every sprite of a placeholder list (as many as the stand-in builds), then drops the item on its zone.
	static string[] FindAndUse(string layer, string item, string zone)
	{
		// For m_layerKeys listSizes gives 3, so this yields clicks on m_layerKeys[0] to [2] and
		// then "use 01_keys m_applyKeys"; a layer that is not listed gets 5 clicks.
		return Enumerable.Range(0, SceneTable.listSizes.GetValueOrDefault("Scene_01_ho." + layer, 5)).Select(i => "click " + layer + "[" + i + "]").Append("use " + item + " " + zone).ToArray();
	}

	static string[] Commands(params object[] parts)
	{
		// Strings pass through and string arrays are spread, so FindAndUse results can sit among
		// single commands; any other argument type throws on the cast.
		return parts.SelectMany(p => p is string s ? new[] { s } : (string[])p).ToArray();
	}

	[Fact]
	public void WholeChainEndsWithTheCorkscrewAndTheWayBack()
	{
		string output = Player.Play("01_ho", Commands("option showTutorial off",
			FindAndUse("m_layerNeedles", "01_needle", "m_applyNeedles"), "click m_openbox1",
			FindAndUse("m_layerKeys", "01_keys", "m_applyKeys"), "wait 1",
			FindAndUse("m_layerPincers", "01_pincers", "m_applyKleshni"),
			FindAndUse("m_layerHandleInKrab", "01_box_handle", "m_applyHandleBox"), "click m_zoneOpenBox",
			FindAndUse("m_layerScissors", "01_scissors", "m_applyScissors"),
			FindAndUse("m_layerHead", "01_head", "m_applyHead"), "wait 1",
			FindAndUse("m_layerCorkscrewHandle", "01_corkscrew_handle", "m_applyHandleLord"), "wait 1", "state",
			"click m_zoneFindCorkscrew", "wait 1.5", "state"));
		// The trailing newline ends the match, so at the first state m_zoneFindCorkscrew and
		// m_zonePortalBack must be the only visible zones.
		Player.InOrder(output, "sound: 01/ho/apply_needles", "sound: 01/ho/apply_keys", "sound: 01/ho/apply_pincers",
			"sound: 01/ho/apply_handle", "sound: 01/ho/apply_scissors", "sound: 01/ho/apply_head", "sound: 01/ho/get_corkscrew",
			"visible: m_zoneFindCorkscrew m_zonePortalBack\n", "found: 02_corkscrew", "scene: 01_princess_room", "mq_01_need_to_do_ho=False");
	}

	[Fact]
	public void ItemIsHeldOnlyOnceAllItsSpritesAreFound()
	{
		string output = Player.Play("01_ho", "option showTutorial off", "click m_layerKeys[0]", "click m_layerKeys[1]",
			"state", "click m_openbox1", "click m_layerKeys[2]", "state");
		// Seven slots are all empty after two of the three key sprites. Slot 1 gets 01_keys only
		// after the third sprite, which the second state confirms.
		Player.InOrder(output, "ho slots: - - - - - - -", "ho slot 1: 01_keys", "ho slots: - 01_keys - - - - -");
	}

	[Fact]
	public void HintPointsAtWhatIsLeftToFindOnceTheBoxIsOpen()
	{
		string output = Player.Play("01_ho", "option showTutorial off", "click m_openbox1", "wait 1", "click btnHint");
		// The expected text follows Vector2.ToString's "x,y" form.
		Assert.Contains("hint: 0,0", output);
	}

	[Fact]
	public void WrongItemCallsTheZonesHandlerWithFalseAndStays()
	{
		string output = Player.Play("01_ho", Commands("option showTutorial off", FindAndUse("m_layerNeedles", "01_needle", "m_applyKeys"), "state"));
		// The needle from slot 0 is dropped on the keys' zone, whose slot is 1. Because from
		// differs from the slot, items stays as it was and onUse gets false. The first wrong-use
		// tip follows, and m_applyNeedles is still visible.
		Player.InOrder(output, "ho slot 0: 01_needle", "tip: wrong_use_1", "visible: m_applyHead m_applyHandleBox m_applyKeys m_applyKleshni m_applyNeedles",
			"ho slots: 01_needle - - - - - -");
		Assert.DoesNotContain("apply_keys", output);
	}

	[Fact]
	public void ReturnKeepsFoundSpritesAndUsedItems()
	{
		string output = Player.Play("01_ho", Commands("option showTutorial off", FindAndUse("m_layerNeedles", "01_needle", "m_applyNeedles"),
			"click m_layerKeys[0]", "click m_layerKeys[1]", "click m_zonePortalBack",
			"load 01_ho", "click m_layerKeys[0]", "click m_openbox1", "click m_layerKeys[2]", "state"));
		// After the load, key sprites 0 and 1 are destroyed at registration because their keys are
		// in GameState, so the click on [0] finds nothing. Only [2] is left to find, and
		// m_applyNeedles is gone from the visible list.
		Player.InOrder(output, "sound: 01/ho/apply_needles", "keys collected 2", "music: track02", "? no visible m_layerKeys[0]",
			"ho slot 1: 01_keys", "keys collected 3", "visible: m_applyHead m_applyHandleBox m_applyKeys m_applyKleshni m_zonePortalBack\n",
			"ho slots: - 01_keys - - - - -");
		Assert.DoesNotContain("keys collected 4", output);
	}

	[Fact]
	public void NeedleStepWaitsForTheFifthNeedleAndReturnsToTheSavedStepShownInItsRoom()
	{
		string output = Player.Play("01_princess_room", Commands("set 01_ho_lock_opened", "load 01_princess_room", "wait 1", "click m_zoneHO",
			"click m_layerNeedles[0]", "click m_inputBlocker", "state", FindAndUse("m_layerNeedles", "01_needle", "m_applyNeedles"), "state",
			"click m_layerKeys[0]", "click m_zonePortalBack"));
		// Steps 101 to 103 show in turn, with 103's window appearing only after all five needles
		// are in. Once the needles are applied, the tutorial returns to step 0, whose window shows
		// only after a key is found.
		Player.InOrder(output, "!!!! saving tutor state: 0", "tutorial step 101: 01_zone_ho", "tutorial step 102: 01_ho_can_collect",
			"tutorial window hidden", "tutorial: step 103", "needles collected 5", "tutorial step 103: 01_ho_apply_needles", "using needles",
			"tutorial window hidden", "sound: 01/ho/apply_needles", "ho slots: - - - - - - -", "tutorial: step 0", "keys collected 1",
			"tutorial step 0: 01_goals");
		// (?s) lets the dot span lines: step 0's window must not appear between the needles' use
		// and the key click.
		Assert.DoesNotMatch("(?s)using needles.*tutorial step 0.*keys collected", output);
		// m_layerNeedles[0] is clicked twice, once before FindAndUse and once inside it, yet the
		// count must stop at five.
		Assert.DoesNotContain("needles collected 6", output);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "tutorial step 103"));
	}
}
