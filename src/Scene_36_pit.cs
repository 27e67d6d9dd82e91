/*
 * Shows the pit where the character is held and changes what clicking him does by story state. The
 * first dialog gives the rope ladder and returns to the ogre scene. After that, a short reminder
 * plays until the staff is held, then another plays until the minigame is complete. Once the sun
 * minigame is unlocked, ValidateLayers hides the character and the cage layers.
 */
using UnityEngine;
using System;

public class Scene_36_pit : QuestScene 
{

	public const string GS_PHARION_DIALOG__COMPLETE = "36_Pharion_dialog_1_complete";
		
	[SerializeField]
	private ActiveZone 				m_zonePortalBack;
	
	[SerializeField]
	private ActiveZone 				m_zonePers;
	
	[SerializeField]
	private GameContainer 			m_layerGreed;

	
	
	[SerializeField]
	private CompositionSequence 	m_IDLE_Pharion2;


	[SerializeField]
	private CompositionSequence 	m_GlowRewetka2;

	
	
	[SerializeField]
	private DreamscopeRegion 		m_dreamscopeRegionPharion;
	
	
	
	
	
	
	
	public override void Awake() 
	{
		base.Awake();

		m_returnLocationID = "36_ogre";

		CreateLevelLink( m_zonePortalBack, 	"36_ogre", Cursor.Type.MoveDown);

		Debug.Log("startLoc35_zoom_pit");
		
		// Stops the sleeping loop that the ogre scene starts as a looped sound.
		AudioSystem.StopSound("36/35_sleeping_loop");

	}
	
	public override void Start()
	{
		base.Start();
		
		// Runs on every entry, so goal 11,0 is completed and goal 12,0 is added each time.
		if (IngamePanel.instance != null) {
			IngamePanel.instance.CompleteGoal(11,0);
			IngamePanel.instance.AddGoal(12, 0, false);
		}

		// The first dialog is a trigger task, added only while its flag is unset; after the movie
		// the ladder is granted, and closing the tool screen loads the ogre scene.
		if (!GameState.Has(GS_PHARION_DIALOG__COMPLETE)){

			AddTriggerTask(m_zonePers, (task) => {

				PlayMovie("36_pharion_dialog_1", 37.5f, "36_pharion_dialog_1.srt", () => {PlayVoice("36/36_pharion_dialog_1_voice");}).onFinish = () => {
					ToolFoundScreen.Show (Tools.Add("36_rope_ladder"), (scr) => {
						InventoryPanel.Reload(true);

						App.LoadLevel("36_ogre");
					});
						GameState.SetIfNot(GS_PHARION_DIALOG__COMPLETE);
						
						if (IngamePanel.instance != null) {
							IngamePanel.instance.AddGoal(12,1, false);
						}
						
						StopVoice("36/36_pharion_dialog_1_voice");
				}; 

			});		
		}

		if (GameState.Has(GS_PHARION_DIALOG__COMPLETE) && !Tools.Have("38_staff")){
			
			m_zonePers.onMouseClick = ( click ) => {
				
				PlayMovie("36_pharion_dialog_2", 5.5f, "36_pharion_dialog_2.srt", () => {PlayVoice("36/36_pharion_dialog_2_voice");}).onFinish = () => {
					StopVoice("36/36_pharion_dialog_2_voice");
				}; 
			};
		}

		// Uses the same flag string as GS_36_MG_COMPLETE in the ogre scene.
		if ( Tools.Have("38_staff") && !GameState.Has( "36_mg_complete" ) ){
			
			m_zonePers.onMouseClick = ( click ) => {				
				PlayMovie("36_pharion_dialog_3", 5.2f, "36_pharion_dialog_3.srt", () => {PlayVoice("36/36_pharion_dialog_3_voice");}).onFinish = () => {
					StopVoice("36/36_pharion_dialog_3_voice");
				}; 
			};
		}

		ValidateLayers();

	}

	public override void OnLeave()
	{
		base.OnLeave();

	}
	
	public override void ValidateLayers() 
	{
		base.ValidateLayers();
		
		if(GameState.Has("mg_22_sun_unlocked")){
			
			m_IDLE_Pharion2.Hide();
			m_layerGreed.Hide();
			
			m_GlowRewetka2.StopAndHide();
			

			
			m_dreamscopeRegionPharion.Hide();
			
		}
		
		Dreamscope.ShowChargedIfNeeded(this);
	}
	
	
}
