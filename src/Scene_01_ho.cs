/*
 * Runs one hidden-object scene in which found items are applied to zones in a fixed chain: needles
 * free the corkscrew handle; keys open box37 and the pincers zone; pincers reveal the box handle
 * zone; the handle opens the box and the scissors zone; scissors give the head; the head opens the
 * lord; the corkscrew handle plays wtopor3 and exposes the corkscrew pickup. Awake hides every
 * later-stage layer, and Start calls ValidateLayers to re-show stages whose GameState flags are
 * already set. Key and needle click counters drive tutorial steps 102 to 104 and are saved in
 * OnLeave.
 */
using System.Collections.Generic;             // necessary for Generic List
using UnityEngine;

public class Scene_01_ho : SymbolHOScene
{
	/// <summary>
	/// Awake stops each of these; a Use handler plays it on first use, and ValidateLayers rewinds
	/// it to its end state when restoring.
	/// </summary>
	[SerializeField] private CompositionSequence m_box15, m_box26, m_box37, m_animOpenLord, m_krab8, m_animCutBox, m_poduwka4, m_wtopor3; // sequences

	[SerializeField] private Sprite m_layerCleshnya1, m_layerCleshnya2, m_layerBoxHandle, m_layerBoxHandle1, m_headOnLord, m_layerCorkscrew, m_layerScrew, m_layerCork;
	[SerializeField] private GameContainer m_layerPodushka, m_chela1, m_chela2, m_keysOnMachine; // layers

	/// <summary>
	/// Only fixed indices are touched directly: [0] in most lists, [1] of pincers, and [1] and [2]
	/// of keys, so these lists must hold at least that many entries.
	/// </summary>
	[SerializeField] private List<Sprite> m_layerKeys;
	[SerializeField] private List<Sprite> m_layerNeedles;
	[SerializeField] private List<Sprite> m_layerCorkscrewHandle;
	[SerializeField] private List<Sprite> m_layerPincers;
	[SerializeField] private List<Sprite> m_layerHandleInKrab;
	[SerializeField] private List<Sprite> m_layerScissors;
	[SerializeField] private List<Sprite> m_layerHead;

	[SerializeField] private ActiveZone
		m_applyHead,                         // Apply head to lord
		m_applyHandleLord,                   // Apply corkscrew handle to lord
		m_applyHandleBox,                    // Apply box handle to box
		m_zoneOpenBox,                       // Open the box with scissors inside
		m_applyKeys,                         // Apply keys to machine
		m_applyKleshni,                      // Apply kleshni to krabik
		m_applyNeedles,                      // Apply needles to podushka
		m_applyScissors;                     // Apply scissors to box
	[SerializeField] private ActiveZone m_openbox1, m_zoneFindCorkscrew;         // Open the box with item inside
	[SerializeField] private ActiveZone m_zonePortalBack;                        // Portal back to scene 01_princess_room

	/// <summary>
	/// Counts clicks on key and needle sprites. The thresholds 3 and 5 switch the tutorial to steps
	/// 104 and 103.
	/// </summary>
	private int keysCollected = 0;
	private int needlesCollected = 0;

	/// <summary>
	/// Passed with "track02" to AudioSystem.PlayMusic in Start.
	/// </summary>
	private List<string> randomMusic = new List<string>
	{
		"track01",
		"track101",
		"track103",
		"track104",
		"track105"
	};

	private Tutorial tutorial;
	/// <summary>
	/// Assigned only when AddTutorial passes its guard. Otherwise they stay null, which is why code
	/// using them first checks that tutorial is not null.
	/// </summary>
	private TutorialStep step102, step103, step104;

	/// <summary>
	/// Everything hidden here is re-shown later by a Use handler or by ValidateLayers, so any new
	/// stage layer must also be hidden here.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_returnLocationID = "01_princess_room";
		CreateLevelLink(m_zonePortalBack, "01_princess_room", Cursor.Type.MoveDown);
		GameState.Set("01_ho_visited");
		// Animations hide()
		m_box15.Stop();
		m_box26.Stop();
		m_layerBoxHandle.Hide();
		m_layerBoxHandle1.Hide();
		m_layerScissors[0].Hide();
		m_box37.Stop();
		m_keysOnMachine.Hide();
		m_layerPincers[1].Hide();
		m_animOpenLord.Stop();
		m_headOnLord.Hide();
		m_krab8.Stop();
		m_layerHandleInKrab[0].Hide();
		m_animCutBox.Stop();
		m_applyScissors.Hide();
		m_layerHead[0].Hide();
		m_poduwka4.StopAndHide();
		m_layerCorkscrewHandle[0].Hide();
		// The handle sprite stays unclickable until the needles are used; UseNeedles and
		// ValidateLayers set ignoreMouse back to false.
		m_layerCorkscrewHandle[0].ignoreMouse = true;
		m_wtopor3.StopAndHide();
		m_zoneOpenBox.Hide();
		m_applyHandleLord.Hide();
		m_zoneFindCorkscrew.Hide();
		m_chela1.Hide();
		m_chela2.Hide();
		m_layerKeys[2].Hide();
	}

	public override void Start()
	{
		base.Start();
		AudioSystem.PlayMusic("track02", randomMusic);
		// Runs before trigger tasks and items are registered, so restored zones and layers are
		// already in their saved state.
		ValidateLayers();
		ShowTipOnClick(m_applyNeedles, "01_ho_cushion_click");
		ShowTipOnClick(m_applyKleshni, "01_ho_crad_click");
		ShowTipOnClick(m_applyScissors, "01_ho_box_click");
		ShowTipOnClick(m_applyHandleBox, "01_ho_no_handle");
		ShowTipOnClick(m_applyHead, "01_ho_no_head");
		ShowTipOnClick(m_applyHandleLord, "01_ho_corkscrew_click");
		ShowTipOnClick(m_applyKeys, "01_ho_cripto_device");
		// The callback's task.complete is false on the first trigger, which plays the opening and
		// its sound; when true, Rewind(true) jumps straight to the opened frame.
		AddTriggerTask(m_openbox1, task =>
		{
			m_openbox1.Hide();
			// The keys zone appears only while the keys have not been applied, so reopening the
			// box after use does not bring it back.
			if (!GameState.Has("01_ho_keys_used")) { m_applyKeys.Show(); }
			if (!task.complete)
			{
				m_layerKeys[2].Show();
				// animation box15
				m_box15.ShowAndPlay();
				AudioSystem.PlaySound("01/ho/open_box");
			}
			else
			{
				m_box15.Show();
				m_box15.Rewind(true);
				m_layerKeys[2].Show();
			}
		});
		AddTriggerTask(m_zoneOpenBox, task =>
		{
			m_zoneOpenBox.Hide();
			if (!task.complete)
			{
				m_layerScissors[0].Show();
				// animation box26
				m_box26.Play();
				AudioSystem.PlaySound("01/ho/open_box");
			}
			else
			{
				m_layerScissors[0].Show();
				m_box26.Rewind(true);
			}
		});
		// Reuses the corkscrew tool if it is already in the inventory, otherwise adds it. After
		// the found-screen closes, the inventory is reloaded and the room is left 0.3 seconds
		// later.
		AddTriggerTask(m_zoneFindCorkscrew, task =>
		{
			m_zoneFindCorkscrew.Hide();
			m_wtopor3.StopAndHide();
			Tool item;
			item = Tools.Have("02_corkscrew") ? Tools.Get("02_corkscrew") : Tools.Add("02_corkscrew");
			GameState.Set("mq_01_need_to_do_ho", false);
			ToolFoundScreen.Show(item, finish =>
			{
				InventoryPanel.Reload(true);
				AddTimer(0.3f, timer =>
				{
					App.LoadLevel("01_princess_room");
				});
			});
		}, Cursor.Type.HandAnimated);

		// Each handler receives rightUse and an index. A wrong use shows the next entry of
		// Scene.m_wrongTipInfo instead of advancing the chain.
		RegisterItem("01_needle", m_layerNeedles, m_applyNeedles, UseNeedles);
		RegisterItem("01_keys", m_layerKeys, m_applyKeys, UseKeys);
		RegisterItem("01_corkscrew_handle", m_layerCorkscrewHandle, m_applyHandleLord, UseCorkscrewHandle);
		RegisterItem("01_pincers", m_layerPincers, m_applyKleshni, UsePincers);
		RegisterItem("01_box_handle", m_layerHandleInKrab, m_applyHandleBox, UseBoxHandle);
		RegisterItem("01_scissors", m_layerScissors, m_applyScissors, UseScissors);
		RegisterItem("01_head", m_layerHead, m_applyHead, UseHead);

		readyToPlay = true;

		// restore tutorial counters
		if (GameState.Has("01_ho_keys_collected"))
			int.TryParse(GameState.Get("01_ho_keys_collected", 0).ToString(), out keysCollected);
		if (GameState.Has("01_ho_needles_collected"))
			int.TryParse(GameState.Get("01_ho_needles_collected", 0).ToString(), out needlesCollected);


		// Must follow the counter restore, because AddTutorial compares keysCollected and
		// needlesCollected against their thresholds.
		AddTutorial();

		// Each click on a key sprite adds one to the counter. For example, at step 102 clicks one
		// and two do nothing, and click three reverts the tutorial to step 104.
		foreach (var key in this.m_layerKeys)
		{
			if (key != null)
				key.onMouseClick += (MouseResponder a) =>
				{
					keysCollected++;
					Debug.Log("keys collected " + keysCollected+ " current step "+Tutorial.currentStep);
					// The == test fires only on the exact third click. The step > 101 check leaves
					// steps up to 101 untouched.
					if (keysCollected == 3 && !Tutorial.isComplete && tutorial != null && Tutorial.currentStep > 101)
					{
						Debug.Log("!!!!!!!!!!!!!!!!!!! ACTION!!!!!!!!!!!!!!!!");
						Tutorial.currentStep = 104;
						tutorial.RevertStep(104);
					}
				};
		}

		// Same pattern as the keys, but five needle clicks revert the tutorial to step 103.
		foreach (var needle_item in this.m_layerNeedles)
		{
			if (needle_item != null)
				needle_item.onMouseClick += (MouseResponder a) =>
				{
					needlesCollected++;
					Debug.Log("needles collected " + needlesCollected);
					if (needlesCollected == 5 && !Tutorial.isComplete && tutorial != null && Tutorial.currentStep > 101)
					{
						Debug.Log("!!!!!!!!!!!!!!!!!!! ACTION!!!!!!!!!!!!!!!!");
						Tutorial.currentStep = 103;
						tutorial.RevertStep(103);
					}
				};
		}
	}

	private void UseNeedles(bool rightUse, int index)
	{
		if (rightUse)
		{
			// Completes step 103 through its "complete_103" element, then returns to the step
			// saved under "01_tuturial_restore_state", which reads as 0 when unset.
			if (!Tutorial.isComplete && Tutorial.currentStep==103 && tutorial != null)
			{
				Debug.Log("using needles");
				step103.OnElementAction("complete_103");
				int oldStep = 0;
				Debug.Log("old step before"+ oldStep);
				int.TryParse(GameState.Get("01_tuturial_restore_state", 0).ToString(), out oldStep);
				Debug.Log("old step" + oldStep);
				Tutorial.currentStep = oldStep;
				tutorial.RevertStep(oldStep);
				Debug.Log("action, step = " + Tutorial.currentStep);

			}
			// ValidateLayers re-applies this flag on the next visit, mirroring the changes below
			// without sound or animation playback.
			GameState.Set("01_ho_needles_used");
			m_applyNeedles.Hide();
			m_layerPodushka.Hide();
			m_layerCorkscrewHandle[0].Show();
			m_layerCorkscrewHandle[0].ignoreMouse=false;
			AudioSystem.PlaySound("01/ho/apply_needles");
			// animation poduwka
			m_poduwka4.ShowAndPlay();
		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}
	}
	/// <summary>
	/// Same tutorial hand-off as UseNeedles, but for step 104 through "complete_here". It then sets
	/// up the pincers stage.
	/// </summary>
	private void UseKeys(bool rightUse, int index)
	{
		if (rightUse)
		{
			if (!Tutorial.isComplete && Tutorial.currentStep == 104 && tutorial != null)
			{
				step104.OnElementAction("complete_here");
				int oldStep = 0;
				int.TryParse(GameState.Get("01_tuturial_restore_state", 0).ToString(), out oldStep);
				Debug.Log("old step" + oldStep);
				Tutorial.currentStep = oldStep;
				tutorial.RevertStep(oldStep);
				Debug.Log("action, step = " + Tutorial.currentStep);

			}
			GameState.Set("01_ho_keys_used");
			m_applyKeys.Hide();
			m_keysOnMachine.Show();
			m_layerPincers[1].Show();
			// animation box37
			m_box37.ShowAndPlay();
			AudioSystem.PlaySound("01/ho/apply_keys");
			// The pincers zone appears only when box37 finishes, so the player cannot apply
			// pincers mid-animation.
			m_box37.onFinish += delegate
			{
				m_applyKleshni.Show();
			};

		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}
	}
	/// <summary>
	/// Reveals both chela layers and the handle inside the crab, then opens the box-handle zone.
	/// </summary>
	private void UsePincers(bool rightUse, int index)
	{
		if (rightUse)
		{
			GameState.Set("01_ho_pincers_used");
			m_applyKleshni.Hide();
			m_applyHandleBox.Show();
			m_chela1.Show();
			m_chela2.Show();
			m_layerHandleInKrab[0].Show();
			AudioSystem.PlaySound("01/ho/apply_pincers");
			// animation krab8
			m_krab8.Play();
		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}

	}
	/// <summary>
	/// Shows both handle layers, plus the zone that opens the scissors box and the scissors zone.
	/// </summary>
	private void UseBoxHandle(bool rightUse, int index)
	{
		if (rightUse)
		{
			GameState.Set("01_ho_box_handle_used");
			AudioSystem.PlaySound("01/ho/apply_handle");
			m_applyHandleBox.Hide();
			m_layerBoxHandle.Show();
			m_layerBoxHandle1.Show();
			m_zoneOpenBox.Show();
			m_applyScissors.Show();
		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}
	}
	/// <summary>
	/// Shows the head layer and the head zone immediately, while the cut animation plays.
	/// </summary>
	private void UseScissors(bool rightUse, int index)
	{
		if (rightUse)
		{
			GameState.Set("01_ho_scissors_used");
			m_applyScissors.Hide();
			m_layerHead[0].Show();
			// animation animCutBox
			m_animCutBox.Play();
			AudioSystem.PlaySound("01/ho/apply_scissors");
			m_applyHead.Show();
		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}
	}
	private void UseHead(bool rightUse, int index)
	{
		if (rightUse)
		{
			GameState.Set("01_ho_head_used");
			m_applyHead.Hide();
			m_headOnLord.Show();
			// animation // open lord with head
			m_animOpenLord.Play();
			AudioSystem.PlaySound("01/ho/apply_head");
			// The corkscrew-handle zone appears only after the lord-opening animation ends.
			m_animOpenLord.onFinish += delegate
			{
				m_applyHandleLord.Show();
			};
		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}
	}
	/// <summary>
	/// Removes the cork and screw layers and plays wtopor3. The corkscrew pickup zone is shown when
	/// that animation finishes.
	/// </summary>
	private void UseCorkscrewHandle(bool rightUse, int index)
	{
		if (rightUse)
		{
			GameState.Set("01_ho_corkscrew_used");
			m_applyHandleLord.Hide();
			m_layerCork.Hide();
			m_layerScrew.Hide();
			m_wtopor3.ShowAndPlay();
			AudioSystem.PlaySound("01/ho/get_corkscrew");
			// animation wtopor3
			m_wtopor3.onFinish += delegate
			{
				m_zoneFindCorkscrew.Show();
			};
		}
		else
		{
			ShowTip(Scene.m_wrongTipInfo.GetNext());
		}
	}

	/// <summary>
	/// Flags are checked in chain order, so a later stage can hide a zone an earlier one showed.
	/// For example, with keys and pincers used, applyKleshni is first shown and then hidden again.
	/// </summary>
	public override void ValidateLayers()
	{
		base.ValidateLayers();
		if (GameState.Has("01_ho_needles_used"))
		{
			m_applyNeedles.Hide();
			m_layerPodushka.Hide();
			m_layerCorkscrewHandle[0].Show();
			m_layerCorkscrewHandle[0].ignoreMouse = false;
			m_poduwka4.Show();
			m_poduwka4.Rewind(true);
		}
		if (GameState.Has("01_ho_keys_used"))
		{
			m_applyKeys.Hide();
			m_keysOnMachine.Show();
			m_layerPincers[1].Show();
			m_box37.Show();
			m_box37.Rewind(true);
			// Unlike UseKeys, this shows the zone at once, since there is no animation to wait for
			// on restore.
			m_applyKleshni.Show();
		}
		if (GameState.Has("01_ho_pincers_used"))
		{
			m_applyKleshni.Hide();
			m_applyHandleBox.Show();
			m_chela1.Show();
			m_chela2.Show();
			m_layerHandleInKrab[0].Show();
			m_krab8.Rewind(false);
			m_krab8.Rewind(true);
		}
		if (GameState.Has("01_ho_box_handle_used"))
		{
			m_applyHandleBox.Hide();
			m_layerBoxHandle.Show();
			m_layerBoxHandle1.Show();
			m_zoneOpenBox.Show();
			m_applyScissors.Show();
		}
		if (GameState.Has("01_ho_scissors_used"))
		{
			m_applyScissors.Hide();
			m_layerHead[0].Show();
			m_animCutBox.Rewind(false);
			m_animCutBox.Rewind(true);
			m_applyHead.Show();
		}
		if (GameState.Has("01_ho_head_used"))
		{
			m_applyHead.Hide();
			m_headOnLord.Show();
			m_animOpenLord.Rewind(true);
			m_applyHandleLord.Show();
		}
		if (GameState.Has("01_ho_corkscrew_used"))
		{
			m_applyHandleLord.Hide();
			m_layerCork.Hide();
			m_layerScrew.Hide();
			m_wtopor3.Show();
			m_wtopor3.Rewind(true);
			m_zoneFindCorkscrew.Show();
		}
	}

	/// <summary>
	/// Saves both click counters so Start can restore them on the next visit.
	/// </summary>
	public override void OnLeave()
	{
		base.OnLeave();
		GameState.Set("01_ho_keys_collected", keysCollected);
		GameState.Set("01_ho_needles_collected", needlesCollected);
	}

	/// <summary>
	/// Builds and starts tutorial steps 102 to 104 only when the tutorial is unfinished, no game
	/// info is being collected, and the current step is between 102 and 105.
	/// </summary>
	void AddTutorial()
	{
		Debug.Log("Tutorial step = " + Tutorial.currentStep);
		if (GlobalHint.NeedCollectGameInfo || Tutorial.isComplete || Tutorial.currentStep > 105 || Tutorial.currentStep < 102)
			return;
		
		tutorial = Tutorial.instance;

		#region elements declaration
		// Arrow targets: each apply zone and its panel slot. Slot 0 is used for needles and slot 1
		// for keys.
		var keys_applyButton_prev = m_applyKeys.globalPos;
		var keys_me = GenericPanel<SymbolHOPanel>.instance.slots[1].globalPos;


		var needles_applyButton_prev = m_applyNeedles.globalPos;
		var needles_me = GenericPanel<SymbolHOPanel>.instance.slots[0].globalPos;

	#endregion
		// Step 102 shows the input blocker at start. Clicking the blocker calls OnElementAction,
		// and finishing the step hides both the blocker and the tutorial.
		step102 = new TutorialStep()
		{
			number = 102,
			actionText = "01_ho_can_collect_click",
			text = "01_ho_can_collect",
			position = new Vector2(1600 - UI.leftSide, 525),
			screen = this,
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
			{
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.Hide,
					stepAction = TutorialStep.StepAction.AcivateAllResponders,
					element = m_inputBlocker
				}
			}
		};
		step102.onStart += step =>
		{
			m_inputBlocker.Show();
		};
		step102.onFinish += finish => {

			m_inputBlocker.Hide();
			tutorial.HideTutorial();
		};
		m_inputBlocker.onMouseClick += step102.OnElementAction;


		// The last action object is named "complete_103", the element UseNeedles triggers to close
		// this step.
		step103 = new TutorialStep()
		{
			number = 103,
			actionText = "01_ho_apply_needles_click",
			text = "01_ho_apply_needles",
			position = UI.wide ? new Vector2(500 - UI.leftSide, 525) : new Vector2(800 - UI.leftSide, 525),
			screen = this,
			arrowsPos = new List<Vector2>
			{
				needles_applyButton_prev,
				needles_me
			},
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
			{
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element = m_applyNeedles
				},
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element=GenericPanel<SymbolHOPanel>.instance.slots[0]
				},
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.Hide,
					stepAction = TutorialStep.StepAction.AcivateAllResponders,
					elementName="complete_103"
				}
			}
		};
		// Finishing step 103 also completes step 104.
		step103.onFinish += finish => 
		{
			tutorial.HideTutorial();
			App.SetTargetResponder(null);
			step104.Complete();
		};

		// Step 104 ends when UseKeys fires "complete_here", whose action object is set to
		// StepAction.Complete.
		step104 = new TutorialStep()
		{
			number = 104,
			actionText = "01_ho_apply_buttons_click",
			text = "01_ho_apply_buttons",
			position = new Vector2(1600 - UI.leftSide, 525),
			screen = this,
			arrowsPos = new List<Vector2>
			{
				keys_applyButton_prev,
				keys_me
			},
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
			{
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element = m_applyKeys
				},
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.None,
					element=GenericPanel<SymbolHOPanel>.instance.slots[1]
				},
				new TutorialStep.TutorialActionObject()
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.Complete,
					elementName="complete_here"
				}
			}
		};
		// With fewer than 3 keys collected, the step hides itself and clears the target responder.
		// It waits until the key-click handler reverts to 104.
		step104.onStart += start =>
		{
			if (keysCollected<3)
			{
				tutorial.HideTutorial();
				App.SetTargetResponder(null);
			}
		};

		if (step102 != null)
			tutorial.RegisterTutorialStep(step102);	
		tutorial.RegisterTutorialStep(step103);
		tutorial.RegisterTutorialStep(step104);

		// After Start, a resumed step 103 or 104 is hidden again if its click threshold is not yet
		// reached. For example, step 103 with 4 needles stays hidden.
		tutorial.Start(this, true);

		if (Tutorial.currentStep == 103 && needlesCollected<5)
		{
			tutorial.HideTutorial();
			App.SetTargetResponder(null);
		}
		if (Tutorial.currentStep == 104 && keysCollected < 3)
		{
			tutorial.HideTutorial();
			App.SetTargetResponder(null);
		}
	}
	
	/// <summary>
	/// During tutorial step 103, points the hint at the closed box while it is visible, otherwise
	/// at key sprite [2] and then [1]. In every other case the base class chooses.
	/// </summary>
	public override Vector2? GlobalHintCandidate()
	{
		if (!Tutorial.isComplete && Tutorial.currentStep == 103)
		{
			if (m_openbox1.visible)
			{
				return m_openbox1.globalPos;
			}

			if (m_layerKeys[2] != null)
				return m_layerKeys[2].globalPos;
			if (m_layerKeys[1] != null)
				return m_layerKeys[1].globalPos;
		}
		
		return base.GlobalHintCandidate();
	}
}
