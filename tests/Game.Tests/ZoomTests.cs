/*
 * Scripts zoom scenes with commands such as click, give, use, wait, set and load through
 * Player.Play, then checks the returned text log. Each test replays one zoom and matches its log
 * against tips, sounds, visible zones, found items, inventory and state flags.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ZoomTests
{
	[Fact]
	public void BarrelIsCrushedAndItsFindsStayFoundOnReturn()
	{
		// The final load re-enters the crushed barrel after both finds; its state should show no
		// visible zones while the spike nail and fruct stay in inventory.
		string output = Player.Play("36_zoom_barrel",
			"click m_zoneUseHammer", "give 34_hammer", "use 34_hammer m_zoneUseHammer", "wait 2", "state",
			"click m_zoneFindSpike", "state", "click m_zoneFindFructs", "wait 1", "load 36_zoom_barrel", "state");
		Player.InOrder(output, "tip: 36_barrel_tip", "sound: 36/36_hit_barrel",
			"visible: m_zoneFindSpike\n", "inventory: 34_hammer\n", "36_zoom_barrel_crushed",
			"found: 36_spike_nail", "visible: m_zoneFindFructs", "found: 36_fruct",
			"startLoc36_zoom_barrel", "visible: \n", "inventory: 34_hammer 36_spike_nail 36_fruct\n");
		// Reloading must not replay the hit sound or either find, so exactly one hit and two found
		// events are expected.
		Assert.Single(Regex.Matches(output, "sound: 36/36_hit_barrel"));
		Assert.Equal(2, Regex.Matches(output, "found:").Count);
	}

	[Fact]
	public void CrushGivesTheKeyAndCloses()
	{
		string output = Player.Play("110_zoom_crush", "click m_zoneFindKey", "state");
		Player.InOrder(output, "found: 110_key", "zoom closed: 110_zoom_crush", "scene: none", "inventory: 110_key", "110_zoom_crush_disabled");
	}

	[Fact]
	public void TubeTakesThePickThenTheHammer()
	{
		// Using the hammer before the pick gives wrong_use_1; only the pick opens m_zoneUseHammer
		// for the hammer.
		string output = Player.Play("110_zoom_tube",
			"click m_zoneUseMinePick", "give 106_hammer", "give 109_mine_pick", "use 106_hammer m_zoneUseMinePick", "state",
			"use 109_mine_pick m_zoneUseMinePick", "wait 1", "state", "use 106_hammer m_zoneUseHammer", "wait 1", "state", "wait 0.5", "state");
		// The extra half-second wait lets the opened tube close, so the zoom closing and scene
		// none are expected after 110_tube_opened.
		Player.InOrder(output, "tip: 110_tube_need_pick", "tip: wrong_use_1", "inventory: 106_hammer 109_mine_pick\n",
			"sound: 110/110_tools", "visible: m_zoneUseHammer", "110_axe_installed",
			"sound: 110/110_tools_hammer", "scene: 110_zoom_tube", "110_tube_opened", "zoom closed: 110_zoom_tube", "scene: none");
	}

	[Fact]
	public void SteamPipeTakesTheBoltAndGivesTheBatten()
	{
		string output = Player.Play("21_zoom_tube",
			"give 22_lamb_bolt", "use 22_lamb_bolt m_zoneApplyLambBolt", "wait 1", "state", "click m_zoneBatten", "state");
		Player.InOrder(output, "sound: 21/21_lamb_bolt", "sound stopped: 21/21_steam_2_idle_zoom", "visible: m_zoneBatten\n",
			"found: 21_batten", "zoom closed: 21_zoom_tube", "21_zoom_tube_disabled");
	}

	[Fact]
	public void BoilerValveStopsTheSteamAndFreesTheLens()
	{
		string output = Player.Play("21_zoom_boiler",
			"click m_zoneLenceTip", "give 22_handle", "use 22_handle m_zoneApplyHandle", "wait 1", "state",
			"click m_zoneClickValve", "wait 1.5", "state", "click m_zoneLens", "state");
		Player.InOrder(output, "tip: 21_zoom_boiler_lence", "sound: 21/21_insert_handle", "visible: m_zoneClickValve m_zoneLenceTip\n",
			"sound: 21/21_ventil", "sound stopped: 21/21_steam_1_idle_zoom", "visible: m_zoneLens\n",
			"found: 21_lens", "zoom closed: 21_zoom_boiler", "21_zoom_boiler_disabled");
	}

	[Fact]
	public void TaskDoneBeforeIsRestoredWithoutAddingItsToolAgain()
	{
		// The set flag marks the key zone as done before loading, so the zoom should close at once
		// with an empty inventory and no find.
		string output = Player.Play("110_zoom_crush", "set 110_zoom_crush_m_zoneFindKey", "load 110_zoom_crush", "state");
		Player.InOrder(output, "startLoc110 zoom crush", "zoom closed: 110_zoom_crush", "inventory: \n");
		Assert.DoesNotContain("found:", output);
	}
}
