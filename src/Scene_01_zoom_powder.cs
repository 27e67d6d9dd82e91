/*
 * A zoom scene with two pickup zones. One gives the "02_brush" tool and the other adds a piece to
 * the "01_dial" tool. Each pickup records a game-state flag and re-runs ValidateLayers. Start
 * first builds tutorial steps 4 and 5, but only while the tutorial is at step 5 or earlier, and
 * then registers the trigger tasks whose callbacks report to step 4. Finishing step 4 opens a
 * locked inventory and aims step 5 at the dial slot. Finishing step 5 unlocks it and disables the
 * scene, which ValidateLayers also does once both flags exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene_01_zoom_powder : ZoomSceneRound
{
	/// <summary>
	/// Both flags must be present before ValidateLayers considers disabling this zoom.
	/// </summary>
	public const string GS_DISK2_FOUNDED = "01_disk2_founded";
	public const string GS_BRUSH_FOUNDED = "01_brush_founded";

	[SerializeField] Sprite m_layerBrush;
	[SerializeField] GameContainer m_disk2;

	[SerializeField] ActiveZone m_zoneFindBrush;
	[SerializeField] ActiveZone m_zoneFindDisk;

	/// <summary>
	/// These stay null when AddTutorial returns early, which is why each use below checks for null
	/// or for Tutorial.isComplete.
	/// </summary>
	Tutorial tutorial;
	TutorialStep step4;
	TutorialStep step5;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		// Runs before the trigger tasks so that tutorial and step4 are already set when the pickup
		// callbacks read them.
		AddTutorial();
		AddTriggerTask(m_zoneFindBrush, (task) =>
		{
			// A first pickup hides the tutorial window while the tool-found screen is up. The else
			// branch reaches the same visible end state without the screen when the task is
			// already complete.
			if (!task.complete)
			{
				m_layerBrush.Hide();
				GameState.SetIfNot(GS_BRUSH_FOUNDED);
				if (!Tutorial.isComplete && tutorial != null)
					tutorial.m_display.HideWindow();

                ToolFoundScreen.Show(Tools.Add("02_brush"), (tfs) =>
				{
					// The window returns only while the dial is still missing, so after both
					// pickups it stays hidden.
					if (!Tutorial.isComplete && tutorial != null && !Tools.Have("01_dial"))
						tutorial.m_display.ShowWindow();

                    InventoryPanel.Reload(true);

					if (!Tutorial.isComplete && step4 != null && !step4.skipped)
					{
                        Debug.Log("Brush action!");
						// Waits 0.3 s before reporting this zone to step 4 and hiding it. When
						// step 4 is absent or skipped, the zone is hidden at once.
						AddTimer(0.3f, (timer) =>
						{
							step4.OnElementAction(m_zoneFindBrush);
							m_zoneFindBrush.Hide();
						});
					}
					else
					{
						m_zoneFindBrush.Hide();
					}
					ValidateLayers();

					App.SetTargetResponder(null);
				});
			}
			else
			{
				m_layerBrush.Hide();
				GameState.SetIfNot(GS_BRUSH_FOUNDED);
				m_zoneFindBrush.Hide();
				ValidateLayers();
			}
		}, Cursor.Type.HandAnimated);

		AddTriggerTask(m_zoneFindDisk, (task) =>
		{
			if (!task.complete)
			{
				m_disk2.Hide();
				GameState.SetIfNot(GS_DISK2_FOUNDED);

				// Reuses an owned dial so that this pickup adds a piece to it instead of creating
				// a second tool.
				Tool tool = Tools.Have("01_dial") ? Tools.Get("01_dial") : Tools.Add("01_dial");

				if (!Tutorial.isComplete && tutorial != null)
					tutorial.m_display.HideWindow();
				
                ToolFoundScreen.Show(tool, (tfs) =>
				{
					if (!Tutorial.isComplete && tutorial != null && !Tools.Have("02_brush"))
						tutorial.m_display.ShowWindow();
					
					// The count rises only after the screen closes. With 3 pieces before, it
					// becomes 4, and if "01_brush_powder" is owned the book quest flag is set. Any
					// other count skips this.
					tool.piecesFound++;
					InventoryPanel.Reload(true);
					if (Tools.Have("01_brush_powder") && Tools.Have("01_dial") && Tools.Get("01_dial").piecesFound == 4)
					{
						GameState.Set("mq_02_zoom_book_need_apply_powder_brush", true);
					}

					if (!Tutorial.isComplete && step4 != null && !step4.skipped)
					{
                        Debug.Log("disk action!");
						AddTimer(0.3f, (timer) =>
						{
							step4.OnElementAction(m_zoneFindDisk);
							m_zoneFindDisk.Hide();
						});
					}
					else
					{
						m_zoneFindDisk.Hide();
					}
					ValidateLayers();

					App.SetTargetResponder(null);
				});
			}
			else
			{
				m_disk2.Hide();
				GameState.SetIfNot(GS_DISK2_FOUNDED);
				m_zoneFindDisk.Hide();
				ValidateLayers();
			}
		}, Cursor.Type.HandAnimated);
	}

	void AddTutorial()
	{
		// Skips all setup while hint info is being collected, when the tutorial is done, or when
		// it has moved past step 5.
		if (GlobalHint.NeedCollectGameInfo || Tutorial.isComplete || Tutorial.currentStep > 5)
			return;
		
		Debug.Log("Tutorial step = " + Tutorial.currentStep);
		tutorial = Tutorial.instance;

		// Step 4 sits at x 405 (wide) or 785, minus UI.leftSide. It aims arrows at both pickup
		// zones, and each zone is an action object.
		step4 = new TutorialStep()
		{
			number = 4,
			actionText = "01_take_disk_click",
			text = "01_take_disk",
			position = new Vector2((UI.wide ? 405 : 785) - UI.leftSide, 375),
			screen = this,
			arrowsPos = new List<Vector2>()
			{
				m_zoneFindDisk.globalPos,
				m_zoneFindBrush.globalPos,
			},
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>
			{
				new TutorialStep.TutorialActionObject
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element = m_zoneFindDisk
				},
				new TutorialStep.TutorialActionObject
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element = m_zoneFindBrush
				},
			}
		};
		step4.onFinish += (finish) =>
		{
			if (!Tools.Have("01_dial"))
			{
				tutorial.HideTutorial();
			}
			// Locks and opens the inventory, then takes the last slot holding "01_dial" as the
			// responder and adds a step 5 arrow at that slot's x with y 110.
			GenericPanel<InventoryPanel>.instance.LockInventory();
			MouseResponder responder = null;
			InventoryPanel.Reload(true);
			InventoryPanel.DoOpen();
			foreach (var slot in GenericPanel<InventoryPanel>.instance.slots)
			{
				if (slot.tool != null)
				{
					if(slot.tool.name == "01_dial")
					{
						Debug.Log("set responder to dial");
						responder = slot;
					}
				}
			}
			if (responder != null)
			{
				Debug.Log("responder not null");
				step5.arrowsPos.Add(new Vector2(responder.transform.position.x, 110));
			}
		};

		// The only action object is m_inputBlocker, and its clicks are forwarded to step 5 below,
		// so one click on the blocker ends the step.
		step5 = new TutorialStep()
		{
			number = 5,
			actionText = "01_parts_click",
			text = "01_parts",
			position = new Vector2(1600 - UI.leftSide, 525),
			screen = this,
			arrowsPos = new List<Vector2>(),
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>
			{
				new TutorialStep.TutorialActionObject
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element = m_inputBlocker
				}
			}
		};

		m_inputBlocker.onMouseClick += step5.OnElementAction;
		// While step 5 runs, the inventory is open and locked and the blocker covers the scene.
		step5.onStart += (_) => 
		{
			GenericPanel<InventoryPanel>.instance.LockInventory();
			InventoryPanel.Reload(true);
			InventoryPanel.DoOpen();
			ToolFoundScreen.invLocked = true;
			m_inputBlocker.Show();
		};
		step5.onFinish += (finish) =>
		{
			// Undoes the step 5 start state, sets "tutor_move_flag_4" and disables the zoom.
			GenericPanel<InventoryPanel>.instance.UnlockInventory();
			InventoryPanel.DoClose();
			m_inputBlocker.Hide();
			GameState.Set("tutor_move_flag_4");
			Disable();
		};

		tutorial.RegisterTutorialStep(step4);
		tutorial.RegisterTutorialStep(step5);

		// When resuming directly at step 5, step 4's finish handler never runs, so the dial-slot
		// arrow is added here instead.
		if (Tutorial.currentStep == 5)
		{
			MouseResponder responder = null;
			foreach (var slot in GenericPanel<InventoryPanel>.instance.slots)
			{
				if (slot.tool != null)
				{
					if (slot.tool.name == "01_dial")
					{
						Debug.Log("set responder to dial");
						responder = slot;
					}
				}
			}
			if (responder != null)
			{
				Debug.Log("responder not null");
				step5.arrowsPos.Add(new Vector2(responder.transform.position.x, 110));
			}
		}

		tutorial.Start(this, true, () => Debug.Log("started tutorial"));

		// Before step 4, the tutorial jumps straight to step 5.
		if (Tutorial.currentStep < 4 && !Tutorial.isComplete && tutorial != null)
		{
            Debug.Log("activating step");
            tutorial.ActivateStep(5);
		}
		// When resuming at a skipped step 4, the target responder is cleared after 0.5 s.
		if (Tutorial.currentStep == 4 && !Tutorial.isComplete && tutorial != null && step4.skipped)
		{
			AddTimer(0.5f, (t) =>
			{
				Debug.Log("freeing responders");
				App.SetTargetResponder(null);
			});
		}
	}

	public override void ValidateLayers()
	{
		base.ValidateLayers();
		// Acts only once both pickup flags exist and "01_zoom_powder_disabled" is not set.
		if (GameState.Has(GS_BRUSH_FOUNDED) && GameState.Has(GS_DISK2_FOUNDED) && !GameState.Has("01_zoom_powder_disabled"))
		{
			if (step4 != null && step4.skipped)
			{
				AddTimer(1.1f, t =>
				{
					// Unity's overloaded null check skips Disable if the object was destroyed
					// during the 1.1 s delay.
					if (this != null)
						Disable();
				});
			}
			if (Tutorial.isComplete)
			{
				GameState.Set("tutor_move_flag_4");
				Disable();
			}
		}
	}
}
