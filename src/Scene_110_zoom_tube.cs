/*
 * Two-step zoom. Applying "109_mine_pick" plays the rod animation and sets GS_AXE_INSTALLED, after
 * which ValidateLayers shows the hammer zone. Applying "106_hammer" plays the opening, sets
 * GS_TUBE_OPENED and disables the zoom. For an already complete task, each branch sets the same
 * flags without animation.
 */
using UnityEngine;

public class Scene_110_zoom_tube : ZoomSceneTall 
{	
	public const string GS_TUBE_OPENED = "110_tube_opened";
	public const string GS_AXE_INSTALLED = "110_axe_installed";
	
	[SerializeField]
	private ActiveZone m_zoneUseMinePick;

	[SerializeField]
	private ActiveZone m_zoneUseHammer;
	
	[SerializeField]
	private CompositionSequence m_animOpening2;

	[SerializeField]
	private CompositionSequence m_animRod1;
	
	public override void Awake ()
	{
		base.Awake ();
		Debug.Log("startLoc110_zoom_tube");
		// The hammer zone stays hidden until ValidateLayers finds GS_AXE_INSTALLED.
		m_zoneUseHammer.Hide();
		m_animOpening2.StopAndHide();
		m_animRod1.Stop();
	}

	public override void Start ()
	{
		base.Start ();

		ShowTipOnClick(m_zoneUseMinePick, "110_tube_need_pick");

		AddApplyToolTask("109_mine_pick", m_zoneUseMinePick, delegate(Task task) {
			m_zoneUseMinePick.Hide();
			if (!task.complete) {
				m_animRod1.Play();
				AudioSystem.PlaySound("110/110_tools");
				// Assigning with = replaces any earlier finish handler on this sequence.
				m_animRod1.onFinish = delegate(CompositionSequence fin) {
					m_animRod1.StopAndHide();
					m_animOpening2.Show();
					m_animOpening2.Stop();
					GameState.SetIfNot(GS_AXE_INSTALLED);
					ValidateLayers();
				};
			} else {
				m_animRod1.StopAndHide();
				m_animOpening2.Show();
				m_animOpening2.Stop();
				GameState.SetIfNot(GS_AXE_INSTALLED);
				ValidateLayers();
			}
		});


		ShowTipOnClick(m_zoneUseHammer, "110_tube_need_hammer");
		AddApplyToolTask("106_hammer", m_zoneUseHammer, delegate(Task task) {
			if (!task.complete) {
				m_animOpening2.Play();
				AudioSystem.PlaySound("110/110_tools_hammer");
				m_animOpening2.onFinish = delegate(CompositionSequence fin) {
					GameState.SetIfNot(GS_TUBE_OPENED);
					// The flag is set first, then a 0.5 s delay runs before disabling.
					AddTimer(0.5f, delegate(Timer timer) {
						Disable();
					});
				};
			} else {
				GameState.SetIfNot(GS_TUBE_OPENED);
				Disable();
			}
		});
	}
	
	public override void OnLeave ()
	{
		base.OnLeave ();
	}
	
	public override void ValidateLayers()
	{
		base.ValidateLayers();
		// Only shows the zone; nothing here hides it again.
		if (GameState.Has(GS_AXE_INSTALLED)) {
			m_zoneUseHammer.Show();
		}
	}
}
