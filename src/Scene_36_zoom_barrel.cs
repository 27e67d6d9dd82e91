/*
 * Drives the barrel zoom as a chain. The hammer crushes the barrel and sets GS_BARREL_CRUSHED,
 * which the ogre scene reads to show its crushed-barrel layer. Crushing reveals the spike, and
 * taking the spike reveals the fruit that the bucket shot uses later.
 */
using UnityEngine;

public class Scene_36_zoom_barrel : ZoomSceneTall 
{

	public const string GS_BARREL_CRUSHED = "36_zoom_barrel_crushed";

	[SerializeField]
	private ActiveZone 				m_zoneUseHammer;

	[SerializeField]
	private ActiveZone 				m_zoneFindSpike;

	[SerializeField]
	private ActiveZone 				m_zoneFindFructs;

	[SerializeField]
	private Sprite 					m_kostyl10;
	
	[SerializeField]
	private Sprite 					m_shadow111;


	[SerializeField]
	private CompositionSequence 	m_Hammer1;







	public override void Awake() 
	{
		base.Awake();

		Debug.Log("startLoc36_zoom_barrel");


		// The hammer animation stays stopped until the hammer is applied.
		m_Hammer1.Stop();


		m_zoneFindFructs.Hide();
		m_zoneFindSpike.Hide();
	}

	public override void Start()
	{
		base.Start();


		ShowTipOnClick(m_zoneUseHammer, 	"36_barrel_tip");

		AddApplyToolTask("34_hammer", m_zoneUseHammer, (task) =>{
			 
			m_zoneUseHammer.Hide();


			// A fresh use drops the tool and waits for the hammer animation before revealing the
			// spike; the complete branch rewinds the animation and reveals the spike at once.
			if (!task.complete) {
					
				InventoryPanel.instance.DropActiveTool(true, true);
						
				m_Hammer1.Play();
					
					AudioSystem.PlaySound("36/36_hit_barrel");
					
					m_Hammer1.onFinish += ( finishHammer ) => {
						m_zoneFindSpike.Show();
						GameState.SetIfNot( GS_BARREL_CRUSHED );
					};
		
					
			} else {
				
				m_Hammer1.Rewind(true);
				
				m_zoneFindSpike.Show();
				GameState.SetIfNot( GS_BARREL_CRUSHED );
			}

		} ,true);

		AddFindToolTask("36_spike_nail", m_kostyl10.gameObject, m_zoneFindSpike, (task) => {
						
						m_zoneFindFructs.Show();
						
						m_shadow111.Hide();
						
			
					}	 );
			
		AddFindToolTask("36_fruct", m_zoneFindFructs, (task) => {						
			
				Debug.Log("fruct picked");

			}	 );			

	}

	public override void OnLeave()
	{
		base.OnLeave();
	}

	public override void OnZoomClose(ZoomScene zoom)
	{
		base.OnZoomClose( zoom );
		
		ValidateLayers();
	}

	public override void ValidateLayers() 
	{
		base.ValidateLayers();
	}

}
