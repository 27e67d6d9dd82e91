/*
 * Drives whole scenes through Player.Play, which starts the example host in its own process, types
 * the commands into it and returns everything it printed. Player.InOrder then checks that printed
 * log, and each expected fragment must be found after the end of the one before it. Each script
 * mixes give, use, click, wait, load, set and state commands. The waits must be long enough for
 * timed shots, sounds and movies to end before the next state dump. A fragment that ends in a
 * newline fixes the end of a printed list, so no further name may follow it.
 */
using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
	[Fact]
	public void OgreIsShotToSleepAndTheLadderGoesIn()
	{
		// The script runs the level in three stages. First an apple shot at the bucket and the key
		// pickup, then a powder shot at the ogre after the scene is reloaded, then the rope
		// ladder. Each state command dumps the zones and flags that the expected fragments check
		// between stages.
		string output = Player.Play("36_ogre",
			"give 36_slingshot_apple", "use 36_slingshot_apple m_zoneFireBucket", "wait 2", "state", "click m_zoneFindKey", "state",
			"give 36_slingshot_powder", "load 36_ogre", "state", "use 36_slingshot_powder m_zoneFireOgre", "wait 2.1", "state",
			"give 36_rope_ladder", "use 36_rope_ladder m_zoneUsedRopeLadder", "state");
		// The newline after the second visible list makes m_zoneTipPit the last visible zone at
		// that point, and the later list likewise has to end at m_zone_MG.
		Player.InOrder(output, "music: track03", "sound: 36/36_magic_loop (loop)", "goal added: 11,3",
			"sound: 36/36_slingshot_fire", "visible: m_zonePortalBack m_zoneZoomBarrel m_zoneFindKey m_zoneFireBucket",
			"found: 36_key", "visible: m_zonePortalBack m_zoneFireOgre m_zoneUsedRopeLadder m_zoneTipOgre m_zoneTipPit\n",
			"hide tip zone", "sound: 36/35_sleeping pill", "achievement: 9 0", "goal completed: 11,3",
			"sound: 36/35_sleeping_loop (loop)", "music: track01", "visible: m_zonePortalBack m_zoneZoomPit m_zoneUsedRopeLadder m_zone_MG\n",
			"sound: 36/35_stairs", "visible: m_zonePortal37CareerBottom", "m_layerLadder");
	}

	[Fact]
	public void MissedKeyReArmsTheBucketShot()
	{
		// The 3.9 and 0.2 second waits bracket the moment, about four seconds after the shot, when
		// an untaken key is given up. The first state still lists m_zoneFindKey, and the second
		// lists m_zoneFireBucket again.
		string output = Player.Play("36_ogre", "give 35_slingshot",
			"give 36_slingshot_apple", "use 36_slingshot_apple m_zoneFireBucket", "wait 3.9", "state", "wait 0.2", "state",
			"give 36_slingshot_apple", "use 36_slingshot_apple m_zoneFireBucket", "state", "wait 4");
		// The flags fragment ends in a newline, so mq_36_need_to_fire_ogre must print as False and
		// 36_ogre_bucket_shot must be the last flag. The final fragment only needs the zone's used
		// flag, named after scene and zone, somewhere after the second shot sound.
		Player.InOrder(output, "sound: 36/36_slingshot_fire", "visible: m_zonePortalBack m_zoneZoomBarrel m_zoneFindKey",
			"visible: m_zonePortalBack m_zoneZoomBarrel m_zoneFireBucket m_zoneFireOgre m_zoneUsedRopeLadder m_zoneTipOgre m_zoneTipKey",
			"flags: mq_36_need_to_fire_ogre=False 36_ogre_bucket_shot\n", "sound: 36/36_slingshot_fire", "36_ogre_m_zoneFireBucket");
		// Each shot re-arms once.
		Assert.Equal(2, Regex.Matches(output, "adding slingshot back").Count);
	}

	[Fact]
	public void BucketShotLeftBeforeTheKeyIsReArmedOnReturn()
	{
		// The scene is reloaded one second after the shot, before the key can be taken. The state
		// one second later must offer the bucket zone again, and a second shot then lets the key
		// be found 2.2 seconds on.
		string output = Player.Play("36_ogre", "give 36_slingshot_apple", "use 36_slingshot_apple m_zoneFireBucket", "wait 1",
			"load 36_ogre", "wait 1", "state", "give 36_slingshot_apple", "use 36_slingshot_apple m_zoneFireBucket", "wait 2.2",
			"click m_zoneFindKey");
		// startLoc36 is printed by the reload and must fall between the first shot sound and the
		// re-offered zone list.
		Player.InOrder(output, "sound: 36/36_slingshot_fire", "startLoc36", "visible: m_zonePortalBack m_zoneZoomBarrel m_zoneFireBucket",
			"flags: mq_36_need_to_fire_ogre=False 36_ogre_bucket_shot\n", "sound: 36/36_slingshot_fire", "found: 36_key");
	}

	[Fact]
	public void ReturnWithNoReturnLocationStaysInTheScene()
	{
		// 110_zoom_crush is loaded on its own, so there is nothing to return to, and the return
		// click must leave the same scene current.
		string output = Player.Play("110_zoom_crush", "click btnReturn", "state");
		Assert.Contains("scene: 110_zoom_crush", output);
	}

	[Fact]
	public void ReturnClosesTheZoomIntoTheLevelThenLeavesTheLevel()
	{
		// The hammer is used inside the barrel zoom opened over the level. The first return closes
		// that zoom and the second leaves the level itself.
		string output = Player.Play("36_ogre",
			"click m_zoneZoomBarrel", "give 34_hammer", "use 34_hammer m_zoneUseHammer", "wait 1", "state", "click btnReturn", "state", "click btnReturn");
		// Leaving the level stops its music, and the scene it leads to is only reported as outside
		// this project.
		Player.InOrder(output, "scene: 36_zoom_barrel over 36_ogre", "36_zoom_barrel_crushed", "zoom closed: 36_zoom_barrel",
			"scene: 36_ogre\n", "m_layerBarrelCrushed", "music stopped: track03", "scene 35_cage is not part of this project");
	}

	[Fact]
	public void PitDialogEndsAfterItsLengthAndGivesTheLadder()
	{
		// Setting the used flag for the ogre shot and reloading starts the level past that shot.
		// The 37.4 and 1.2 second waits carry the first dialog movie past its end. Opening the pit
		// again plays the second dialog, which the 6 second wait lets finish before the return.
		string output = Player.Play("36_ogre", "set 36_ogre_m_zoneFireOgre", "load 36_ogre", "click m_zoneZoomPit",
			"click m_zonePers", "wait 37.4", "state", "wait 1.2", "click m_zoneZoomPit", "click m_zonePers", "wait 6", "click btnReturn");
		// The end of the first movie gives the ladder and stops its voice, and the return prints
		// startLoc36 before the pit is entered a second time.
		Player.InOrder(output, "startLoc35_zoom_pit", "movie: 36_pharion_dialog_1\nvoice: 36/36_pharion_dialog_1_voice\nscene: 36_zoom_pit",
			"movie ended: 36_pharion_dialog_1", "found: 36_rope_ladder", "voice stopped: 36/36_pharion_dialog_1_voice", "startLoc36",
			"startLoc35_zoom_pit", "movie: 36_pharion_dialog_2", "movie ended: 36_pharion_dialog_2", "startLoc36");
	}

	[Fact]
	public void CaveCartCrashesForTheKeyAndRaisesTheBridge()
	{
		// The first lever run crashes the empty cart, and its key is found in the crush zoom.
		// After the hint, the tube flag is set and a loaded cart is sent, and the last state must
		// show the portal to 111_wellspring.
		string output = Player.Play("110_cave",
			"click m_zoneLeverVagonFree", "wait 1", "click m_zoneLeverVagonEmptyFirst", "wait 1", "click m_zone_zoom_oblomki", "state",
			"click m_zoneFindKey", "state", "click btnHint",
			"set 110_tube_opened", "click m_zoneLeverVagonFree", "wait 1", "click m_zoneRudaVagon", "wait 1", "click m_zoneLeverVagonFull", "wait 1", "state");
		// The visible list after the key ends in a newline, so m_zoneWayFindTip must be the last
		// zone printed once the zoom has closed.
		Player.InOrder(output, "sound: 110/110_vagonetka\n", "sound: 110/110_vagonetka_crash\n", "scene: 110_zoom_crush over 110_cave",
			"found: 110_key", "scene: 110_cave\nvisible: m_zonePortalBack m_zoneZoomTube m_zoneLeverVagonFree m_zoneWayFindTip\n",
			"hint: 0,0", "sound: 110/110_coal fray_load", "sound: 110/110_vagonetka_crash_3",
			"visible: m_zonePortal111Wellspring m_zonePortalBack m_zoneZoomTube\n", "is_transition_hinted is_portal_hinted=m_zonePortalBack");
	}

	[Fact]
	public void RunesInOrderOpenTheAmuletPlaceAndTheFinalMovie()
	{
		// The first two rune presses are out of order, which reverts the task and leaves every
		// rune zone up. The next four presses open the amulet zone, and the amulet then plays the
		// final movie, which the 31 second wait lets end.
		string output = Player.Play("111_wellspring",
			"click m_zoneRune3", "wait 2", "click m_zoneRune2", "wait 2", "state",
			"click m_zoneRune3", "wait 2", "click m_zoneRune1", "wait 2", "click m_zoneRune2", "wait 2", "click m_zoneRune4", "wait 1", "state",
			"give 101_amulet", "use 101_amulet m_zoneApplyAmulet", "wait 31", "click btnReturn");
		// A flags fragment with only a newline after it requires that no flag is printed at that
		// state dump.
		Player.InOrder(output, "sound: 111/111_push_strelka_move_stone", "task 3 revert start", "task 3 anim back finish",
			"visible: m_zonePortalBack m_zoneRune1 m_zoneRune2 m_zoneRune3 m_zoneRune4 m_zoneAmuletPlaceTip\n", "flags: \n",
			"111_push_ryba_move_stone", "111_push_R_move_stone", "111_push_F_move_stone", "visible: m_zonePortalBack m_zoneApplyAmulet\n",
			"movie: 111_final_cutscene_CE\nsound: 111/111_cutscene_final_ce_sound\nvoice: 111/111_cutscene_final_ce_voice",
			"movie ended: 111_final_cutscene_CE", "scene credits is not part of this project", "startLoc110");
	}

	[Fact]
	public void SteamLeverZoneIsHiddenWhileTheWheelMoves()
	{
		// Both flags are set before the reload so the steam lever is the one in play. The first
		// state is dumped right after the click, and the second three seconds later.
		string output = Player.Play("22_entrance_base", "set 22_zoom_lock_batten_apply", "set 21_zoom_tube_lamb_bolt_apply",
			"load 22_entrance_base", "click m_zoneLeverParBezDosok", "state", "wait 3", "state");
		// The first visible list lacks m_zoneLeverParBezDosok while the wheel moves. The zone is
		// back in the list after the second animation line.
		Player.InOrder(output, "без доски c паром старт", "visible: m_zoneApplyBinocular m_zonePortalBack m_zoomLock\n",
			"без доски c паром айдл", "visible: m_zoneApplyBinocular m_zoneLeverParBezDosok m_zonePortalBack m_zoomLock\n");
	}

	[Fact]
	public void EntranceLeverOpensTheHatchWhichStaysOpen()
	{
		// With only the batten flag set, the lever is clicked twice, moving the wheel right and
		// then left. The bolt flag and a reload follow, then the boards and the telescope are
		// used. A last reload checks what remains after the scene is entered again.
		string output = Player.Play("22_entrance_base",
			"set 22_zoom_lock_batten_apply", "load 22_entrance_base", "click m_zoneLever", "wait 2", "click m_zoneLever", "wait 2",
			"set 21_zoom_tube_lamb_bolt_apply", "load 22_entrance_base", "state", "give 20_board", "use 20_board m_zoneApplyBoards",
			"click m_zoneLeverSteramDoskiOk", "wait 2", "give 20_broken_telescope", "use 20_broken_telescope m_zoneApplyBinocular",
			"load 22_entrance_base", "state", "click btnReturn");
		// The layers fragment comes from the state dump after the final reload, so the hatch
		// layers must survive leaving and re-entering.
		Player.InOrder(output, "Lever move right", "sound: 22/22_move_wheel", "Lever move left", "sound: 22/22_move_wheel",
			"sound: 22/22_steam_idle (loop)", "visible: m_zoneApplyBoards m_zoneApplyBinocular m_zoneLeverParBezDosok m_zonePortalBack m_zoomLock\n",
			"sound: 22/22_insert_boards", "goal completed: 9,1", "sound: 22/22_hatch_opened", "sound: 22/22_binokl_insert",
			"visible: m_zoneLevelVenting m_zonePortalBack m_zoomLock m_zoneZoomBinocular\n", "m_anim_SLIdlePodParom17 m_layerNotLense m_binokl",
			"scene 21_mountain_road is not part of this project");
	}
}
