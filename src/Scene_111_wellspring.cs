/*
 * Runs a four-rune puzzle whose runes must be clicked in the order 3, 1, 2, 4. Each rune's trigger
 * callback succeeds only when the task of the rune before it is complete, and rune 3 has no such
 * check. A correct click plays the rune sequence and then moves one rock from its idle sequence
 * through its settling sequence to its resting one; rune 1 moves Rock2 and rune 2 moves Rock1. A
 * wrong click calls PutAllShitBack, which plays the other completed rocks back in reverse and
 * re-registers all four trigger tasks through RevertTask. Finishing rune 4 shows the amulet zone,
 * and applying "101_amulet" plays the final cutscene and then loads "credits".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;


public class Scene_111_wellspring : QuestScene
{
	[SerializeField]
	private ActiveZone m_zonePortalBack;

	[SerializeField]
	private ActiveZone m_zoneRune1;
	
	[SerializeField]
	private ActiveZone m_zoneRune2;
	
	[SerializeField]
	private ActiveZone m_zoneRune3;
	
	[SerializeField]
	private ActiveZone m_zoneRune4;

	[SerializeField]
	private ActiveZone m_zoneAmuletPlaceTip;

	[SerializeField]
	private ActiveZone m_zoneApplyAmulet;
	
	[SerializeField]
	private CompositionSequence m_anim_amulet_Mesto6;

	[SerializeField]
	private CompositionSequence m_anim_Rock1Plavaet11;

	[SerializeField]
	private CompositionSequence m_anim_Rock1Mesto7;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock1StaetNaMesto1;

	[SerializeField]
	private CompositionSequence m_anim_Rock2Plavaet12;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock2Mesto8;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock2StaetNaMesto2;

	[SerializeField]
	private CompositionSequence m_anim_Rock3Plavaet13;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock3Mesto9;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock3StaetNaMesto3;

	[SerializeField]
	private CompositionSequence m_anim_Rock4Plavaet14;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock4Mesto10;
	
	[SerializeField]
	private CompositionSequence m_anim_Rock4StaetNaMesto4;
	
	[SerializeField]
	private CompositionSequence m_anim_Runa1Nagatie15;

	[SerializeField]
	private CompositionSequence m_anim_Runa2Nagatie16;
	
	[SerializeField]
	private CompositionSequence m_anim_Runa3Nagatie17;
	
	[SerializeField]
	private CompositionSequence m_anim_Runa4Nagatie18;

	[SerializeField]
	private CompositionSequence m_anim_GlowFinal1;
	
	[SerializeField]
	private CompositionSequence m_anim_Luch_Final4;

	/// <summary>
	/// Single-entry track list handed to PlayMusic along with "track_main_menu".
	/// </summary>
	private List<string> randomMusic = new List<string> { "track01" };

	/// <summary>
	/// Each rune callback reads its predecessor's field here to check order, and RevertTask
	/// replaces these fields with newly added tasks.
	/// </summary>
	private TriggerTask m_runeTask1, m_runeTask2, m_runeTask3, m_runeTask4;
	
	public Scene_111_wellspring ()
	{
	}

	public override void Awake ()
	{
		base.Awake ();

		// The settling and resting rock sequences start hidden, and the rune sequences start
		// stopped. The idle rock sequences are not touched here.
		m_anim_amulet_Mesto6.StopAndHide();
		m_anim_GlowFinal1.Hide();
		m_anim_Luch_Final4.Hide();
		m_anim_Rock1Mesto7.StopAndHide();
		m_anim_Rock1StaetNaMesto1.StopAndHide();
		m_anim_Rock2Mesto8.StopAndHide();
		m_anim_Rock2StaetNaMesto2.StopAndHide();
		m_anim_Rock3Mesto9.StopAndHide();
		m_anim_Rock3StaetNaMesto3.StopAndHide();
		m_anim_Rock4Mesto10.StopAndHide();
		m_anim_Rock4StaetNaMesto4.StopAndHide();
		m_anim_Runa1Nagatie15.Stop();
		m_anim_Runa2Nagatie16.Stop();
		m_anim_Runa3Nagatie17.Stop();
		m_anim_Runa4Nagatie18.Stop();
		m_zoneApplyAmulet.Hide();

		Debug.Log ("startLoc111");

		// The portal zone leads back to "110_cave", which is also stored as the return location.
		CreateLevelLink(m_zonePortalBack, "110_cave", Cursor.Type.MoveDown);
		m_returnLocationID = "110_cave";
	}
	
	public override void Start ()
	{
		base.Start ();

		AudioSystem.PlayMusic("track_main_menu", randomMusic);

		// Added in puzzle order, so each rune's predecessor field is already assigned before that
		// rune's task is added.
		RuneTask3();
		RuneTask1();
		RuneTask2();
		RuneTask4();

		ShowTipOnClick(m_zoneAmuletPlaceTip, "111_center_tip");
		ShowTipOnClick(m_zoneApplyAmulet, "111_need_amulet");

		// There is no task.complete check, so both the first use and a restored state play the
		// final cutscene. Its start callback plays the sound and voice, and its end loads
		// "credits".
		AddApplyToolTask("101_amulet", m_zoneApplyAmulet, delegate(Task task) {
			Movie cutscene = PlayMovie("111_final_cutscene_CE", 31f, "111_final_cutscene_CE.srt", delegate {
				PlaySound("111/111_cutscene_final_ce_sound");
				PlayVoice("111/111_cutscene_final_ce_voice");
			});
			cutscene.onFinish += delegate {
				App.LoadLevel("credits");
			};

		});
	}

	private void RuneTask1() 
	{
		m_runeTask1 = AddTriggerTask(m_zoneRune1, delegate(Task task) {
			if (!task.complete  ) {
				// Rune 1 only counts after rune 3; clicking rune 1 first goes to PutAllShitBack(1)
				// instead.
				if (m_runeTask3 != null && m_runeTask3.complete) {
					m_zoneRune1.Hide();
					m_anim_Runa1Nagatie15.Play();

					AudioSystem.PlaySound("111/111_push_ryba_move_stone");
					
					// Chain: the rune sequence, then Rock2's settling sequence, then its resting
					// sequence, each started from the previous one's finish.
					m_anim_Runa1Nagatie15.onFinish = delegate(CompositionSequence fin11) {
						m_anim_Rock2Plavaet12.StopAndHide();
						m_anim_Rock2StaetNaMesto2.ShowAndPlay();
						m_anim_Rock2StaetNaMesto2.onFinish = delegate(CompositionSequence fin12) {
							m_anim_Rock2StaetNaMesto2.StopAndHide();
							m_anim_Rock2Mesto8.ShowAndPlay();
						};
					};
				}
				else{
					PutAllShitBack(1);
				}
			} else {
				// Restored state: skips the animations and shows Rock2 at rest, but still requires
				// rune 3 to be complete.
				if (m_runeTask3 != null && m_runeTask3.complete) {
					m_zoneRune1.Hide();
					m_anim_Runa1Nagatie15.Rewind(true);
					m_anim_Rock2Plavaet12.StopAndHide();
					m_anim_Rock2Mesto8.ShowAndPlay();
				} else {
					PutAllShitBack(1);
				}
			}
		});
	}
	
	private void RuneTask2() 
	{
		m_runeTask2 = AddTriggerTask(m_zoneRune2, delegate(Task task) {
			if (!task.complete) {
				// Rune 2 needs rune 1 and moves Rock1 through the same chain.
				if (m_runeTask1 != null && m_runeTask1.complete) {
					m_zoneRune2.Hide();
					m_anim_Runa2Nagatie16.Play();
					
					AudioSystem.PlaySound("111/111_push_R_move_stone");
					
					m_anim_Runa2Nagatie16.onFinish = delegate(CompositionSequence fin11) {
						m_anim_Rock1Plavaet11.StopAndHide();
						m_anim_Rock1StaetNaMesto1.ShowAndPlay();
						m_anim_Rock1StaetNaMesto1.onFinish = delegate(CompositionSequence fin12) {
							m_anim_Rock1StaetNaMesto1.StopAndHide();
							m_anim_Rock1Mesto7.ShowAndPlay();
						};
					};
				}
				else{
					PutAllShitBack(2);
				}
			} else {
				if (m_runeTask1 != null && m_runeTask1.complete) {
					m_zoneRune2.Hide();
					m_anim_Runa2Nagatie16.Rewind(true);
					m_anim_Rock1Plavaet11.StopAndHide();
					m_anim_Rock1Mesto7.ShowAndPlay();
				} else {
					PutAllShitBack(2);
				}
			}
		});
	}

	private void RuneTask3() 
	{
		// Rune 3 is first in the order, so it has no predecessor check and never calls
		// PutAllShitBack.
		m_runeTask3 = AddTriggerTask(m_zoneRune3, delegate(Task task) {
			if (!task.complete) {
				m_zoneRune3.Hide();
				m_anim_Runa3Nagatie17.Play();
				
				AudioSystem.PlaySound("111/111_push_strelka_move_stone");
				
				m_anim_Runa3Nagatie17.onFinish = delegate(CompositionSequence fin11) {
					m_anim_Rock3Plavaet13.StopAndHide();
					m_anim_Rock3StaetNaMesto3.ShowAndPlay();
					m_anim_Rock3StaetNaMesto3.onFinish = delegate(CompositionSequence fin12) {
						m_anim_Rock3StaetNaMesto3.StopAndHide();
						m_anim_Rock3Mesto9.ShowAndPlay();
					};
				};
			} else {
				
				m_zoneRune3.Hide();
				m_anim_Runa3Nagatie17.Rewind(true);
				m_anim_Rock3Plavaet13.StopAndHide();
				m_anim_Rock3Mesto9.ShowAndPlay();
			}
		});
	}
	
	private void RuneTask4() 
	{
		m_runeTask4 = AddTriggerTask(m_zoneRune4, delegate(Task task) {
			if (!task.complete) {
				// Rune 4 needs rune 2, so it comes last, and its success unlocks the amulet zone.
				if (m_runeTask2 != null && m_runeTask2.complete) {
					m_zoneRune4.Hide();
					m_anim_Runa4Nagatie18.Play();
					
					AudioSystem.PlaySound("111/111_push_F_move_stone");
					
					m_anim_Runa4Nagatie18.onFinish = delegate(CompositionSequence fin11) {
						// The amulet zone opens as soon as rune 4's sequence ends, while Rock4 is
						// still settling.
						m_zoneApplyAmulet.Show();
						m_zoneAmuletPlaceTip.Hide();
						m_anim_Rock4Plavaet14.StopAndHide();
						m_anim_Rock4StaetNaMesto4.ShowAndPlay();
						m_anim_Rock4StaetNaMesto4.onFinish = delegate(CompositionSequence fin12) {
							m_anim_Rock4StaetNaMesto4.StopAndHide();
							m_anim_Rock4Mesto10.ShowAndPlay();
						};
					};
					} 
				else {
					PutAllShitBack(4);
				}
				} else {
				if (m_runeTask2 != null && m_runeTask2.complete) {
					m_zoneRune4.Hide();
					m_anim_Runa4Nagatie18.Rewind(true);
					m_zoneApplyAmulet.Show();
					m_zoneAmuletPlaceTip.Hide();
					m_anim_Rock4Plavaet14.StopAndHide();
					m_anim_Rock4Mesto10.ShowAndPlay();
				} else {
					PutAllShitBack(4);
				}
			}
		});
	}
	
	/// <summary>
	/// Removes the task's GameState entry and its activeTasks record, then clears the zone's click
	/// handlers by assigning null. Finally it calls addTask, so the Rune method adds a fresh task
	/// and overwrites its field.
	/// </summary>
	private void RevertTask(TriggerTask task, Action addTask) 
	{
		GameState.Remove(task.name);
		
		activeTasks.Remove(task.trigger.name);
		task.trigger.onMouseClick = null;
		
		addTask.Invoke();
	}

	/// <summary>
	/// Each completed rune other than currentZone is undone. Its rune sequence is rewound, its
	/// resting rock hidden, and its settling sequence played backwards with the wrong-move sound.
	/// On finish, the idle rock is restored and the rune zone shown again. For example, after runes
	/// 3 and 1, clicking rune 4 reverses Rock3 and Rock2 and plays the sound twice.
	/// </summary>
	private void PutAllShitBack(int currentZone) 
	{
		m_zoneApplyAmulet.Hide();
		if (m_runeTask1 != null && m_runeTask1.complete && currentZone != 1) {
			Debug.Log ("task 1 revert start");
			m_anim_Runa1Nagatie15.Rewind(false);
			m_anim_Rock2Mesto8.StopAndHide();
			m_anim_Rock2StaetNaMesto2.Show();
			m_anim_Rock2StaetNaMesto2.PlayBackwards();
			AudioSystem.PlaySound("111/111_push_wrong_move_stone");
			m_anim_Rock2StaetNaMesto2.onFinish = delegate(CompositionSequence finish) {
				Debug.Log ("task 1 anim back finish");
				m_anim_Rock2StaetNaMesto2.StopAndHide();
				m_anim_Rock2Plavaet12.ShowAndPlay();
				m_zoneRune1.Show();
			};
		}
		if (m_runeTask2 != null && m_runeTask2.complete && currentZone != 2) {
			Debug.Log ("task 2 revert start");
			m_anim_Runa2Nagatie16.Rewind(false);
			m_anim_Rock1Mesto7.StopAndHide();
			m_anim_Rock1StaetNaMesto1.Show();
			m_anim_Rock1StaetNaMesto1.PlayBackwards();
			AudioSystem.PlaySound("111/111_push_wrong_move_stone");
			m_anim_Rock1StaetNaMesto1.onFinish = delegate(CompositionSequence finish) {
				Debug.Log ("task 2 anim back finish");
				m_anim_Rock1StaetNaMesto1.StopAndHide();
				m_anim_Rock1Plavaet11.ShowAndPlay();
				m_zoneRune2.Show();
			};
		}
		if (m_runeTask3 != null && m_runeTask3.complete && currentZone != 3) {
			Debug.Log ("task 3 revert start");
			m_anim_Runa3Nagatie17.Rewind(false);
			m_anim_Rock3Mesto9.StopAndHide();
			m_anim_Rock3StaetNaMesto3.Show();
			m_anim_Rock3StaetNaMesto3.PlayBackwards();
			AudioSystem.PlaySound("111/111_push_wrong_move_stone");
			m_anim_Rock3StaetNaMesto3.onFinish = delegate(CompositionSequence finish) {
				Debug.Log ("task 3 anim back finish");
				m_anim_Rock3StaetNaMesto3.StopAndHide();
				m_anim_Rock3Plavaet13.ShowAndPlay();
				m_zoneRune3.Show();
			};
		}
		if (m_runeTask4 != null && m_runeTask4.complete && currentZone != 4) {
			Debug.Log ("task 4 revert start");
			m_anim_Runa4Nagatie18.Rewind(false);
			m_anim_Rock4Mesto10.StopAndHide();
			m_anim_Rock4StaetNaMesto4.Show();
			m_anim_Rock4StaetNaMesto4.PlayBackwards();
			AudioSystem.PlaySound("111/111_push_wrong_move_stone");
			m_anim_Rock4StaetNaMesto4.onFinish = delegate(CompositionSequence finish) {
				Debug.Log ("task 4 anim back finish");
				m_anim_Rock4StaetNaMesto4.StopAndHide();
				m_anim_Rock4Plavaet14.ShowAndPlay();
				m_zoneRune4.Show();
			};
		}
		
		// All four tasks are re-added, complete or not, including the clicked rune's, so the whole
		// sequence is registered afresh.
		if (m_runeTask1 != null) {
			RevertTask(m_runeTask1, RuneTask1);
		}
		if (m_runeTask2 != null) {
			RevertTask(m_runeTask2, RuneTask2);
		}
		if (m_runeTask3 != null) {
			RevertTask(m_runeTask3, RuneTask3);
		}
		if (m_runeTask4 != null) {
			RevertTask(m_runeTask4, RuneTask4);
		}
	}
	
	/// <summary>
	/// Points the hint at the first incomplete rune in the order 3, 1, 2, 4. With only rune 3
	/// complete it returns rune 1's position, and with none incomplete it falls back to the base.
	/// </summary>
	public override Vector2? GlobalHintCandidate()
	{
		if (m_runeTask3 != null && !m_runeTask3.complete) {
			return m_zoneRune3.globalPos;
		}
		if (m_runeTask1 != null && !m_runeTask1.complete) {
			return m_zoneRune1.globalPos;
		}
		if (m_runeTask2 != null && !m_runeTask2.complete) {
			return m_zoneRune2.globalPos;
		}
		if (m_runeTask4 != null && !m_runeTask4.complete) {
			return m_zoneRune4.globalPos;
		}
		return base.GlobalHintCandidate();
	}

	public override void OnLeave ()
	{
		base.OnLeave ();
	}
	
	/// <summary>
	/// Closing a nested zoom re-runs ValidateLayers, which here only calls the base.
	/// </summary>
	public override void OnZoomClose(ZoomScene zoom) 
	{
		base.OnZoomClose(zoom);
		ValidateLayers();
	}
	
	public override void ValidateLayers()
	{
		base.ValidateLayers();
	}
}
