/*
 * Runs the ogre location as a chain of item tasks: an apple shot at the bucket makes the ogre turn
 * away for a while so the key can be taken, a powder shot puts him to sleep and opens the pit zoom
 * and the sun minigame, and the rope ladder opens the way down. Each task callback checks
 * task.complete, so a fresh use plays animations and sounds while an already done task jumps
 * straight to its end state. ValidateLayers rebuilds zone and layer visibility from GameState and
 * held tools, and runs from Start and after each zoom closes. When the minigame unlock flag
 * appears, it plays the release sequence once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Scene_36_ogre : QuestScene 
{

	public const string GS_36_MG_COMPLETE = "36_mg_complete";
	public const string GS_PHARION_FREE = "36_Pharion_free";
	public const string GS_ROPE_LADDER_INSTALLED = "36_rope_ladder_installed";

	[SerializeField]
	private ActiveZone 				m_zonePortal37CareerBottom;


	[SerializeField]
	private ActiveZone 				m_zonePortalBack;

	[SerializeField]
	private ActiveZone 				m_zoneZoomBarrel;

	[SerializeField]
	private ActiveZone 				m_zoneZoomPit;

	[SerializeField]
	private ActiveZone 				m_zoneFindKey;

	[SerializeField]
	private ActiveZone 				m_zoneFireBucket;

	[SerializeField]
	private ActiveZone 				m_zoneFireOgre;

	[SerializeField]
	private ActiveZone 				m_zoneUsedRopeLadder;

	[SerializeField]
	private ActiveZone 				m_zone_MG;


	[SerializeField]
	private ActiveZone 				m_zoneTipOgre;
	[SerializeField]
	private ActiveZone 				m_zoneTipKey;
	[SerializeField]
	private ActiveZone 				m_zoneTipPit;

	[SerializeField]
	private GameContainer 			m_layerKey;

	[SerializeField]
	private Sprite 					m_layerBarrelCrushed;

	[SerializeField]
	private Sprite 					m_layerPlum;

	[SerializeField]
	private Sprite 					m_layerPouch;

	[SerializeField]
	private Sprite 					m_layerLadder;


	[SerializeField]
	private Sprite 					m_plita1;


	[SerializeField]
	private CompositionSequence		m_skolopendra5;



	[SerializeField]
	private CompositionSequence 	m_animBucketIdle;

	[SerializeField]
	private CompositionSequence 	m_animSlingshotBucket;

	[SerializeField]
	private CompositionSequence 	m_animSlingshotOgre;






	[SerializeField]
	private CompositionSequence 	m_IDLE2;

	[SerializeField]
	private CompositionSequence 	m_IDLEVedro5;

	[SerializeField]
	private CompositionSequence 	m_povorotGolovi4;

	[SerializeField]
	private CompositionSequence 	m_richit3;

	[SerializeField]
	private CompositionSequence 	m_spit1;

	[SerializeField]
	private CompositionSequence 	m_Zasipaet6;



	[SerializeField]
	private CompositionSequence 	m_osipanie3;

	[SerializeField]
	private CompositionSequence 	m_GlowRewetka4;



	[SerializeField]
	private DreamscopeRegion m_dreamscopeRegionStop;

	[SerializeField]
	private DreamscopeRegion m_dreamscopeRegionSleep;


	/// <summary>
	/// Kept so RevertTask can undo the bucket shot and register it again while the key is still in
	/// place; m_fireOgreTask is assigned the same way.
	/// </summary>
	private ApplyToolTask m_fireBucketTask;
	private ApplyToolTask m_fireOgreTask;
	/// <summary>
	/// Set on the first entry into the release branch of ValidateLayers and lives only as long as
	/// this scene instance.
	/// </summary>
	private bool m_releaseStarted;
	
	/// <summary>
	/// Passed to AudioSystem.PlayMusic together with track01 once the ogre is asleep.
	/// </summary>
	private List<string> randomMusic = new List<string>(){
		"track02",
		"track01",	
		"track103",
		"track104",
		"track105"
	};

	public override void Awake() 
	{
		base.Awake();

		m_returnLocationID = "35_cage";

		CreateLevelLink( m_zonePortal37CareerBottom, 	"37_career_bottom", 	Cursor.Type.MoveDown);
		CreateLevelLink( m_zonePortalBack, 	"35_cage", 	Cursor.Type.MoveDown);
		CreateMGLink( m_zone_MG, "36_mg_sun", 	Cursor.Type.Zoom);

		// Replaces the minigame zone's click handler: with a tool held, the tool is dropped first
		// and the load waits 0.5 s; otherwise the level loads at once.
		m_zone_MG.onMouseClick = (click) => {
			if ( InventoryPanel.instance != null && InventoryPanel.instance.activeTool != null){
				InventoryPanel.instance.DropActiveTool(true, true);
				
				AddTimer(0.5f, (t) => {
					App.LoadLevel("36_mg_sun");
				});
				
			}else{
				App.LoadLevel("36_mg_sun");
			}

		};

		CreateZoomLink( m_zoneZoomBarrel,	"36_zoom_barrel" );

		CreateFSZoomLink( m_zoneZoomPit,	"36_zoom_pit" ,  Cursor.Type.Zoom);

		// Animations and zones for later story states start hidden; Start and ValidateLayers show
		// the ones that match the saved state.
		m_animSlingshotBucket.StopAndHide();
		m_animSlingshotOgre.StopAndHide();

		
		m_IDLEVedro5.StopAndHide();
		m_spit1.StopAndHide();
		m_dreamscopeRegionSleep.Hide();


		m_Zasipaet6.StopAndHide();
		m_povorotGolovi4.StopAndHide();
		m_richit3.StopAndHide();

		m_layerBarrelCrushed.Hide();
		m_layerLadder.Hide();

		m_zoneZoomPit.Hide();

		m_zonePortal37CareerBottom.Hide();

		m_zoneFindKey.Hide();

		m_zone_MG.Hide();

		Debug.Log("startLoc36");

		m_osipanie3.StopAndHide();

	}

	public override void Start()
	{
		base.Start();

		// Until the powder shot is recorded the scene plays track03; after it, the complete branch
		// of FireOgre starts track01 with the random list.
		if (!GameState.Has("36_ogre_powder_shot")){
			AudioSystem.PlayMusic("track03");
		}

		AudioSystem.PlaySound("36/36_magic_loop", true );

		PlayRandomAnimation(m_skolopendra5, new Vector2(6.2f, 22));
		
		if (IngamePanel.instance != null) {
			IngamePanel.instance.AddGoal(11, 3, false);
		}

		// The flag is reset to false on every entry, then registered with GlobalHint for the
		// fire-ogre zone.
		GameState.Set("mq_36_need_to_fire_ogre",false);
		GlobalHint.RegisterMiniQuestInfo(name, m_zoneFireOgre.name, "mq_36_need_to_fire_ogre", true);
		GlobalHint.RegisterMiniQuestInfo(name, m_zone_MG.name, "mq_36_need_to_apply_magic_staff", true);

		ShowTipOnClick( m_zoneFireOgre,		"36_ogre_tip");

		ShowTipOnClick( m_zoneFireBucket,	"36_bucket_tip");

		ShowTipOnClick( m_zoneTipKey,	"36_key_tip");

		ShowTipOnClick(			m_zoneTipPit,	"36_pit_tip");

		// Clicking the ogre hides his tip zone for the length of the scratch animation so it
		// cannot start twice, then restores the idle animation, the dreamscope region and the
		// zone; onFinish is assigned with = so repeated clicks do not stack handlers.
		m_zoneTipOgre.onMouseClick += (click) => {
			m_zoneTipOgre.Hide();

			m_IDLE2.StopAndHide();
			m_dreamscopeRegionStop.Hide();

			m_richit3.ShowAndPlay();
			AudioSystem.PlaySound("36/36_richanie");

			ShowTip("36_ogre_tip");
			Debug.Log("richit");

			m_richit3.onFinish = (fin) => {
				m_richit3.StopAndHide();

				m_IDLE2.ShowAndPlay();
				m_dreamscopeRegionStop.Show();

				m_zoneTipOgre.Show();
			};
		};


		// Both slingshot tasks are registered before ValidateLayers, which may show m_zoneFireOgre
		// once the powder slingshot is held.
		FireBucket();

		FireOgre();
		

		// Taking the key ends the bucket puzzle: the barrel zoom and the bucket target are hidden,
		// and ValidateLayers keeps the target hidden on later visits while the key is held.
		var keyTask = AddFindToolTask("36_key", m_layerKey.gameObject, m_zoneFindKey, (task) => {
			
			m_zoneZoomBarrel.Hide();

			m_zoneFireBucket.Hide();

			
		});


		// The sound plays only on a fresh use; the ladder, its portal to the lower level and the
		// flag are set in both cases.
		AddApplyToolTask("36_rope_ladder", m_zoneUsedRopeLadder, (task) => {
			if (!task.complete) {
				AudioSystem.PlaySound("36/35_stairs");
			}

			m_zoneUsedRopeLadder.Hide();
			m_layerLadder.Show();
			m_zonePortal37CareerBottom.Show();
			
			GameState.SetIfNot(GS_ROPE_LADDER_INSTALLED);
		} ,false);
		

		ValidateLayers();
	}

	/// <summary>
	/// Registers the apple-shot task. On a fresh shot the ogre turns his head 2 s later and the key
	/// zone opens; 3 s after the slingshot animation ends he turns back. If the key was not taken
	/// in that window, the zones return and RevertTask re-registers this method so the shot can be
	/// repeated. Example: if the slingshot animation lasts 4 s, the key is open from 2 s to 7 s.
	/// </summary>
	void FireBucket() {

		m_fireBucketTask = AddApplyToolTask("36_slingshot_apple", m_zoneFireBucket, (task) => {
			
			GameState.Set("36_ogre_bucket_shot");
			
			if (!task.complete){
				
				// The shot uses up both the loaded slingshot and the fruit, and the inventory is
				// reloaded to reflect it.
				Tools.Remove("36_slingshot_apple");
				Tools.Remove("36_fruct");
				
				InventoryPanel.Reload(true);
				
				m_layerPlum.Show();
				
				m_animBucketIdle.StopAndHide();
				m_animSlingshotBucket.ShowAndPlay();
				
				AudioSystem.PlaySound("36/36_slingshot_fire");
				AudioSystem.PlaySound("36/36_shut_bucket");
				
				
				AddTimer(2.0f, (t) => {
					m_IDLE2.StopAndHide();
					m_dreamscopeRegionStop.Hide();
					
					m_povorotGolovi4.ShowAndPlay();
					// This first handler only stops the head turn so it holds its last frame; the
					// return later replaces it.
					m_povorotGolovi4.onFinish = (fin) =>{
						m_povorotGolovi4.Stop();
					};
					
					m_zoneTipKey.Hide();
					m_zoneFindKey.Show();
					
				} );
				
				m_animSlingshotBucket.onFinish = (finish) => {
					AddTimer(3f, (t) => {
						m_IDLEVedro5.StopAndHide();
						
						
						// The turn is rewound and played in reverse so the head goes back, and
						// only then does the idle animation return.
						m_povorotGolovi4.Rewind(true);
						m_povorotGolovi4.PlayBackwards();
						
						m_povorotGolovi4.onFinish = (pov) =>{
							m_povorotGolovi4.StopAndHide();
							
							m_IDLE2.ShowAndPlay();
							m_dreamscopeRegionStop.Show();
						};
						
						// Restores the plain slingshot for another shot unless the powder
						// slingshot is already held.
						if (Tools.Have("35_slingshot") && !Tools.Have("36_slingshot_powder")) {
							Debug.Log("adding slingshot back");
							Tools.Get("35_slingshot").state = Tool.State.Owned;
							InventoryPanel.Reload(true);
						}
						
						if (!Tools.Have("36_key")){
							
							m_zoneFireBucket.Show();
							
							
							m_zoneFindKey.Hide();
							m_zoneTipKey.Show();
							
							m_zoneZoomBarrel.Show();
							RevertTask(m_fireBucketTask, FireBucket);
						}
							
					});
				};
				
				
			} else {
				// On an already completed task nothing animates: the slingshot, the idle animation
				// and the zones are restored directly, and the task is re-armed if the key is
				// still missing.
				if (Tools.Have("35_slingshot") && !Tools.Have("36_slingshot_powder")) {
					Debug.Log("adding slingshot back");
					Tools.Get("35_slingshot").state = Tool.State.Owned;
					InventoryPanel.Reload(true);
				}
				
				m_IDLEVedro5.StopAndHide();
				m_IDLE2.ShowAndPlay();
				m_dreamscopeRegionStop.Show();
				
				if (!Tools.Have("36_key")) {
					
					m_zoneFireBucket.Show();
					
					
					m_zoneFindKey.Hide();
					m_zoneTipKey.Show();
					
					m_zoneZoomBarrel.Show();
					// The zero timer defers the revert so AddApplyToolTask can return and assign
					// m_fireBucketTask before RevertTask reads it, in case this callback runs
					// during that call.
					AddTimer(0, (t) => RevertTask(m_fireBucketTask, FireBucket));
					
				}
				
			}
		}, false);
	}

	/// <summary>
	/// Registers the powder-shot task, which hides the target and tip zones and records the shot. A
	/// fresh shot plays the slingshot animation, then the falling-asleep animation, then the sleep
	/// loop; the complete branch goes straight to the sleep loop. Both paths complete goal 11,3,
	/// start the sleeping sound and the random music, and open the pit zoom and the minigame zone.
	/// </summary>
	void FireOgre() {

		m_fireOgreTask = AddApplyToolTask("36_slingshot_powder", m_zoneFireOgre, (task) => {

			GameState.Set("36_ogre_powder_shot");

			m_zoneFireBucket.Hide();

			m_zoneFireOgre.Hide();

			m_zoneFireOgre.Hide();

			m_zoneTipOgre.Hide();

			if (!task.complete) {
				m_layerPouch.Show();
				
				m_animSlingshotOgre.ShowAndPlay();
				AudioSystem.PlaySound("36/35_sleeping pill");
				
				// The pit zoom and the minigame zone open as soon as the slingshot animation ends,
				// without waiting for the falling-asleep animation to finish.
				m_animSlingshotOgre.onFinish += (finish) => {
					
					AchievementsScreen.FindNewAchievementPart(9, 0);
					
						m_IDLE2.StopAndHide();
						m_dreamscopeRegionStop.Hide();
						
						m_Zasipaet6.ShowAndPlay();
						m_Zasipaet6.onFinish = (zasip) =>{
							
							m_Zasipaet6.StopAndHide();
							
							m_spit1.ShowAndPlay();
							
							m_dreamscopeRegionSleep.Show();
							
							Dreamscope.ShowChargedIfNeeded(this);
							
							if(IngamePanel.instance != null){
								IngamePanel.instance.CompleteGoal(11,3);
							}
							AudioSystem.PlaySound("36/35_sleeping_loop", true);
							AudioSystem.PlayMusic("track01", randomMusic);
							
						};
					
					m_zoneTipPit.Hide();
					m_zoneZoomPit.Show();
					m_zone_MG.Show();
					
				};
			} else {
				AchievementsScreen.FindNewAchievementPart(9, 0);
				
				m_IDLE2.StopAndHide();
				m_dreamscopeRegionStop.Hide();
				
				m_spit1.ShowAndPlay();
				
				m_dreamscopeRegionSleep.Show();
				
				Dreamscope.ShowChargedIfNeeded(this);
				
				if(IngamePanel.instance != null){
					IngamePanel.instance.CompleteGoal(11,3);
				}
				AudioSystem.PlaySound("36/35_sleeping_loop", true);
				AudioSystem.PlayMusic("track01", randomMusic);
				
				m_zoneTipPit.Hide();
				m_zoneZoomPit.Show();
				m_zone_MG.Show();
			}

		}, false);
	}

	/// <summary>
	/// Undoes a task so it can be added again. It removes the task's GameState entry and the
	/// active-task entry keyed by the trigger name, then clears the trigger's click handler so the
	/// old task cannot fire. Finally addTask registers a new task.
	/// </summary>
	void RevertTask(ApplyToolTask task, Action addTask) {
		GameState.Remove(task.name);
		activeTasks.Remove(task.trigger.name);

		task.trigger.onMouseClick = null;

		addTask();
	}

	/// <summary>
	/// Same steps for a TriggerTask.
	/// </summary>
	void RevertTask(TriggerTask task, Action addTask) {
		GameState.Remove(task.name);
		activeTasks.Remove(task.trigger.name);
		
		task.trigger.onMouseClick = null;
		
		addTask();
	}
	
	/// <summary>
	/// On leaving, the plain slingshot is set back to Owned if the key or the powder slingshot is
	/// still missing and the apple slingshot is not owned. Example: with the key and the powder
	/// both held, nothing changes; with the key missing and the apple slingshot owned, nothing
	/// changes; with the key missing and no apple slingshot, the slingshot returns.
	/// </summary>
	public override void OnLeave()
	{
		base.OnLeave();

		AudioSystem.StopSound("36/35_sleeping_loop");
		AudioSystem.StopMusic();

		if (Tools.Have("35_slingshot")){
			
			if (!Tools.Have("36_key") || !Tools.Have("36_slingshot_powder")){
				Debug.Log("adding slingshot back");

				if (!Tools.Have("36_slingshot_apple") || Tools.Get("36_slingshot_apple").state != Tool.State.Owned){
					Tools.Get("35_slingshot").state = Tool.State.Owned;
				}

			}
			
		} 
		
		AudioSystem.StopSound("36/36_magic_loop");
	}

	public override void OnZoomClose(ZoomScene zoom)
	{
		base.OnZoomClose( zoom );

		ValidateLayers();
	}

	/// <summary>
	/// Called from Start and after each zoom closes, so every branch must give the same result when
	/// it runs again for the same state.
	/// </summary>
	public override void ValidateLayers() 
	{
		base.ValidateLayers();

		// The key tip and the bucket target share one rule: they are visible only while the key is
		// not held.
		m_zoneTipKey.visible = !Tools.Have("36_key");
		m_zoneFireBucket.visible = !Tools.Have("36_key");

		// The pit tip and the pit zoom swap: one shows whenever the other is hidden.
		m_zoneTipPit.visible = !m_zoneZoomPit.visible;

		if ( GameState.Has("36_zoom_barrel_crushed") ){
			m_layerBarrelCrushed.Show();
		}

		// Holding the powder slingshot before the shot swaps the ogre tip for the firing zone.
		if (Tools.Have("36_slingshot_powder") && !GameState.Has("36_ogre_powder_shot")){
			Debug.Log("hide tip zone");
			m_zoneTipOgre.Hide();
			m_zoneFireOgre.Show();
		}

		if (GameState.Has("mg_22_sun_started")) m_plita1.Hide();

		// The sun minigame is solved but the character is not yet free: plays the cage-dissolve
		// animation and the release dialog once (a rebuild on a zoom close meanwhile does not start
		// them again), then sets GS_PHARION_FREE so this branch does not repeat.
		if (GameState.Has("mg_22_sun_unlocked") && !GameState.Has(GS_PHARION_FREE) && !m_releaseStarted){
			m_releaseStarted = true;
			
			AddTimer(1.0f, (timer) => {
				m_GlowRewetka4.StopAndHide();
				
				m_osipanie3.ShowAndPlay();
				AudioSystem.PlaySound("36/36_magic_deactiv");
				AudioSystem.StopSound("36/36_magic_loop");
				m_osipanie3.onFinish += (fin) =>{
					m_osipanie3.StopAndHide();
					if (IngamePanel.instance != null){
						IngamePanel.instance.CompleteGoal(12,0);
					}

					var movie = PlayMovie("36_pharion_dialog_4", 4.3f, "36_pharion_dialog_4.srt", () => {PlayVoice("36/36_pharion_dialog_4_voice");});
					movie.onFinish += () => {
						GameState.Set("mq_37_need_to_make_magic", true);
						GameState.SetIfNot(GS_PHARION_FREE );
						if (IngamePanel.instance != null){
							IngamePanel.instance.AddGoal(13,0, false);
						}
						m_zoneZoomPit.Hide();
						StopVoice("36/36_pharion_dialog_4_voice");
					};

				};
			} );
		} 

		 // On later visits after the release, the cage glow is removed, the dissolve animation is
		 // rewound and the magic loop is stopped without replaying the movie. During the first
		 // release, these blocks take effect only on the next rebuild, because GS_PHARION_FREE is
		 // set when the movie ends.
		 if (GameState.Has("mg_22_sun_unlocked") && GameState.Has(GS_PHARION_FREE)){
			
			m_GlowRewetka4.StopAndHide();
			m_osipanie3.Rewind(true);
			AudioSystem.StopSound("36/36_magic_loop");
			m_zoneZoomPit.Hide();
		} 

		if (GameState.Has(GS_PHARION_FREE)){
			m_zoneZoomPit.Hide();
		} 
		
		// Once the minigame is unlocked, its zone stays hidden.
		if(GameState.Has("mg_22_sun_unlocked")){
			
			m_zone_MG.Hide();
		}
		
	}
}
