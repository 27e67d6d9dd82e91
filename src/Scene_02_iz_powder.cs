/*
 * Opens a powder box cover and applies the "02_brush" tool to it, then grants the
 * "01_brush_powder" tool and disables the zoom. Each task callback has two branches: an animated
 * one when the task is not yet complete, and one that sets the end pose directly for an already
 * complete task. A tutorial with steps 202 and 203 is built only when the player holds "02_brush".
 * Otherwise the fields tutorial, step202 and step203 stay null, and the brush callbacks check
 * step203 before touching the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene_02_iz_powder : ZoomSceneTool 
{
	[SerializeField]
	private CompositionSequence m_animBrush;
	
	[SerializeField]
	private CompositionSequence m_animCoverOpen;
	
	[SerializeField]
	private ActiveZone m_zoneApplyBrush;
	
	[SerializeField]
	private ActiveZone m_zoneOpenCover;

	[SerializeField]
	private CompositionSequence m_brush6;

	Tutorial tutorial;
	TutorialStep step202;
	TutorialStep step203;

	public override void Awake ()
	{
		base.Awake ();
		// Starting pose: the brush sequence is hidden, the cover sequence is stopped, and the
		// brush zone stays hidden until the cover is open.
		m_animBrush.StopAndHide();
		m_animCoverOpen.Stop();
		m_zoneApplyBrush.Hide();
	}
	
	public override void Start ()
	{
		base.Start ();

		GameState.Set("mq_02_iz_powder_need_to_open_cover", false);
		
		AddTriggerTask(m_zoneOpenCover, delegate(Task task) 
		       {
			if (!task.complete) {
				// AddTutorial reads this flag to activate step 203 instead of 202.
				GameState.Set("02_iz_powder_cover_opened");
				
				m_zoneOpenCover.Hide();
				m_animCoverOpen.Play();

				AudioSystem.PlaySound("02/02_iz_pudrennica_open");

				// The brush zone only appears once the open animation ends, so the brush can't be
				// applied mid-animation.
				m_animCoverOpen.onFinish += delegate(CompositionSequence finish) {
					m_animCoverOpen.Stop();
					
					m_zoneApplyBrush.Show();
				};
				
			} else {
				m_zoneOpenCover.Hide();
				
				// These calls set the cover sequence's pose without playing it or its sound.
				m_animCoverOpen.Rewind(true);
				m_animCoverOpen.Rewind(false);
				m_animCoverOpen.Rewind(true);
				
				m_zoneApplyBrush.Show();
			}
		});

		ShowTipOnClick(m_zoneApplyBrush, "01_zoom_powder_click_open_powder");
		AddApplyToolTask("02_brush", m_zoneApplyBrush, delegate(Task task) {
			if (!task.complete) {
				m_zoneApplyBrush.Hide();
				
				m_animCoverOpen.StopAndHide();
				m_animBrush.ShowAndPlay();

				AudioSystem.PlaySound("02/02_iz_pudrennica_brush");

				m_animBrush.onFinish += delegate(CompositionSequence finish) {
					m_brush6.Hide();

					// step203 is non-null only if AddTutorial passed its guard. The saved step is
					// read through ToString and int.TryParse. A missing key gives the default 0,
					// and an unparsable value also leaves oldstep at 0. A stored 105, for example,
					// sets Tutorial.currentStep to 105.
					if (!Tutorial.isComplete && step203 != null) 
					{
						step203.OnElementAction(m_zoneApplyBrush);
						int oldstep = 0;
						Debug.Log ("old step before" + oldstep);
						int.TryParse (GameState.Get ("01_tuturial_restore_state", 0).ToString (), out oldstep);
						Debug.Log ("old step" + oldstep);
						Tutorial.currentStep = oldstep;
						if (tutorial != null)
						{ 
							tutorial.RevertStep(oldstep);
						}
						
						Debug.Log ("action, step = " + Tutorial.currentStep);
					}
					
					m_animBrush.StopAndHide();
					
					// Closing the tool screen starts a 0.3 s timer that disables this zoom.
					ToolFoundScreen.Show(Tools.Add("01_brush_powder"), delegate(ToolFoundScreen f) {
						AddTimer(0.3f, delegate(Timer timer) {
							Disable();
						});

						// The book quest flag is set only when the dial tool has all 4 pieces;
						// with 3 pieces it stays unset.
						if (Tools.Have("01_dial") && Tools.Get("01_dial").piecesFound == 4) {
							GameState.Set("mq_02_zoom_book_need_apply_powder_brush", true);
						}

                        InventoryPanel.Reload(true);
					});
				};
			} else {
				// Reaches the same end state without animation or sound, but here Disable runs
				// before the tool screen opens rather than after it closes.
				m_zoneApplyBrush.Hide();
				
				m_animCoverOpen.StopAndHide();
				m_animBrush.Show();
				m_animBrush.Rewind(true);

				m_brush6.Hide();
				if (!Tutorial.isComplete && step203 != null) 
				{
					step203.OnElementAction(m_zoneApplyBrush);
					int oldstep = 0;
					Debug.Log ("old step before" + oldstep);
					int.TryParse (GameState.Get ("01_tuturial_restore_state", 0).ToString (), out oldstep);
					Debug.Log ("old step" + oldstep);
					Tutorial.currentStep = oldstep;
					if (tutorial != null)
					{ 
						// The restore path also rolls the tutorial back to the saved step.
						tutorial.RevertStep(oldstep);
					}
					
					Debug.Log ("action, step = " + Tutorial.currentStep);
				}
				Disable();
				
				ToolFoundScreen.Show(Tools.Add("01_brush_powder"), delegate(ToolFoundScreen f) {
					if (Tools.Have("01_dial") && Tools.Get("01_dial").piecesFound == 4) {
						GameState.Set("mq_02_zoom_book_need_apply_powder_brush", true);
					}
				});
			}
		});

		if (Tools.Have ("02_brush")) {
			AddTutorial();
		}
	}

	private void AddTutorial()
	{
		// Returning here leaves step203 null, which turns off the tutorial code in both brush
		// callbacks.
		if (GlobalHint.NeedCollectGameInfo || Tutorial.isComplete || Tutorial.currentStep > 203)
			return;

		tutorial = Tutorial.instance;

		step202 = new TutorialStep() 
		{
			number = 202,
			actionText = "02_open_puff_box_click",
			text = "02_open_puff_box",
			position = new Vector2(1600 - UI.leftSide, 525),
			screen = this,
			arrowsPos = new List<Vector2>{ m_zoneOpenCover.globalPos },
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>{
				new TutorialStep.TutorialActionObject{alredyUsed = false, displayAction = TutorialStep.DisplayAction.None, stepAction = TutorialStep.StepAction.None, element = m_zoneOpenCover},
			}
		};

		m_zoneOpenCover.onMouseClick += step202.OnElementAction;

		step203 = new TutorialStep() 
		{
			number = 203,
			actionText = "02_apply_brush_click",
			text = "02_apply_brush",
			position = new Vector2(1600 - UI.leftSide, 525),
			screen = this,
			arrowsPos = new List<Vector2>{ m_zoneApplyBrush.globalPos },
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>{
				new TutorialStep.TutorialActionObject{alredyUsed = false, displayAction = TutorialStep.DisplayAction.Hide, stepAction = TutorialStep.StepAction.AcivateAllResponders, element = m_zoneApplyBrush}
			}
		};
		
		// On start, the inventory is locked and opened. The last slot whose tool is named
		// "02_brush" gets an extra arrow at its x and y 110 and becomes a responder. If no slot
		// matches, only the zone arrow stays.
		step203.onStart += delegate(TutorialStep step) 
		{
			GenericPanel<InventoryPanel>.instance.LockInventory();
			InventoryPanel.DoOpen();
			Debug.Log ("open nventory");
			MouseResponder brush = null;
			foreach (InventorySlot cur in GenericPanel<InventoryPanel>.instance.slots)
			{
				if (cur.tool != null && cur.tool.name == "02_brush")
				{
					Debug.Log ("assgning to responder");
					brush = cur;
				}
			}
			if (brush != null)
			{
				Debug.Log ("adding responder to tutorial");
				step203.arrowsPos.Add(new Vector2(brush.transform.position.x, 110));
				tutorial.availablesResponders.Add(brush);
				
				tutorial.m_display.ResetArrows();
				tutorial.m_display.SetArrows(step203.arrowsPos);
			}
		};
		
		// Undoes the inventory lock and opening done in onStart.
		step203.onFinish += delegate(TutorialStep step) 
		{
			GenericPanel<InventoryPanel>.instance.UnlockInventory();
			InventoryPanel.DoClose();
		};

		tutorial.RegisterTutorialStep(step202);
		tutorial.RegisterTutorialStep(step203);

		tutorial.Start(this, true, delegate {});

		// A step is activated only below 202. For example, currentStep 150 with the cover already
		// opened activates 203, while at 202 or 203 nothing is activated here.
		if (Tutorial.currentStep < 202 && !Tutorial.isComplete && tutorial != null)
		{
			if (!GameState.Has("02_iz_powder_cover_opened"))
			{
				tutorial.ActivateStep(202);
			}
			else 
			{
				tutorial.ActivateStep(203);
			}
		}
	}
}
