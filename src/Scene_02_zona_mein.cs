/*
 * The main room scene. Awake hides the layers that appear later and sets the return location.
 * Start plays the room's ambient loop and wires the zoom, minigame and exit links, a hover-lit
 * lamp, the cutscene trigger and two postcards. ValidateLayers derives which layers and zones are
 * visible from game-state flags and owned tools. It runs at the end of Start and again after every
 * zoom closes. Once four back-flags exist, it also builds tutorial step 9, which finishes through
 * the exit portal, the return button or OnLeave, and then clears those flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scene_02_zona_mein : QuestScene
{
	/// <summary>
	/// Set when the cutscene trigger fires. Until it is set, Start hides the in-game panel and
	/// ValidateLayers leaves the background hole layer visible.
	/// </summary>
	public const string GS_HERMENHILDA_AWAY = "02_capitansha_has_been_jump";

	[SerializeField] ActiveZone m_zonePortalBack;
	[SerializeField] ActiveZone m_zoneZoomBook;
	[SerializeField] ActiveZone m_zoneZoomFirePlace;
	[SerializeField] ActiveZone m_zoneZoomGlobe;
	[SerializeField] ActiveZone m_zoneZapiska2;
	[SerializeField] ActiveZone m_zoneClickCutscene;
	[SerializeField] ActiveZone m_zoneLightOn;
	[SerializeField] ActiveZone m_zoneBook;
	[SerializeField] ActiveZone m_zoneZoomWindow;
	[SerializeField] CompositionSequence m_LampOff3;
	[SerializeField] CompositionSequence m_LampOn2;

	[SerializeField] Sprite m_layerNoDisk;
	[SerializeField] Sprite m_layerClockOpen;
	[SerializeField] Sprite m_layerGreenKey;
	[SerializeField] Sprite m_layerStandClose;
	[SerializeField] Sprite m_layerStandOpen;
	[SerializeField] Sprite m_layerHole;
	[SerializeField] Sprite m_layerBlueKey;
	[SerializeField] Sprite m_layerNippers;
	[SerializeField] Sprite m_layerBgHole;
	[SerializeField] Sprite m_layerPowderbox;
	[SerializeField] Sprite m_layerBookNote;
	[SerializeField] Sprite m_bookOnTable;
	[SerializeField] Sprite m_layerKompas;
	
	[SerializeField] CompositionSequence m_IDLEgirl1;

	private List<string> randomMusic = new List<string>
	{
		"track01",
		"track101",
		"track103",
		"track104",
		"track105",
	};

	Tutorial tutorial;
	TutorialStep step9;
	
	public override void Awake()
	{
		base.Awake();
		// These start hidden. ValidateLayers and the cutscene's finish handler show them when the
		// flags allow.
		m_layerHole.Hide();
		m_layerBlueKey.Hide();
		m_layerNippers.Hide();
		m_layerBookNote.Hide();
		m_LampOff3.StopAndHide();
		m_LampOn2.StopAndHide();
		m_zoneBook.Hide();

		// The room that the back portal leads to.
		m_returnLocationID = "01_princess_room";
	}


	public override void Start()
	{
		base.Start();

		// Stops the music and any ambient loop before starting this room's own loop, which
		// OnZoomClose restarts the same way.
		AudioSystem.StopMusic();
		AudioSystem.StopInternoise();

		AudioSystem.PlayInternoise("02/02_main_internoise");

		CreateMGLink(m_zoneZoomGlobe, "02_zoom_globe", Cursor.Type.Zoom);
		CreateZoomLink(m_zoneZoomFirePlace, "02_zoom_fire_place");
		CreateZoomLink(m_zoneZoomWindow, "02_zoom_window");
		CreateMGLink(m_zoneZoomBook, "02_zoom_book", Cursor.Type.Zoom);
		CreateLevelLink(m_zonePortalBack, "01_princess_room", Cursor.Type.MoveDown);

		// Ties the globe zone to "mq_02_need_to_solve_globe", which ValidateLayers sets once the
		// book is open and the globe is unsolved.
		GlobalHint.RegisterMiniQuestInfo(base.name, m_zoneZoomGlobe.name, "mq_02_need_to_solve_globe", true);

		m_zonePortalBack.onMouseClick += (click) =>
		{
			// ValidateLayers checks this flag, so step 9 is not built after the player has left
			// once.
			GameState.Set("02_leaved");
		};
		m_zoneLightOn.onMouseEnter += (enter) =>
    {
      // Hiding the zone first stops further hovers from restarting the lamp animation while it
      // plays.
      m_zoneLightOn.Hide();
      m_LampOff3.StopAndHide();
      m_LampOn2.ShowAndPlay();
      // The handler is set on every hover, so the zone is re-shown once the lamp animation ends.
      m_LampOn2.onFinish = (fin) =>
      {
        m_zoneLightOn.Show();
      };
    };
		if (!GameState.Has(GS_HERMENHILDA_AWAY))
		{
			// The movie's finish handler shows the panel again.
			IngamePanel.HideDynamically();
		}

		AddTriggerTask(m_zoneClickCutscene, (task) =>
		{
			// The idle animation stops on both branches.
			m_IDLEgirl1.StopAndHide();
			if (!task.complete)
			{
				GameState.SetIfNot(GS_HERMENHILDA_AWAY);
				// The cutscene sound is stopped in onFinish. That handler then moves the room to
				// its post-jump state: the note layer and book zone are shown, the table book is
				// hidden, and the window zoom is shown.
				var movie = PlayMovie("02_cutscene_piratsha", 5.1f, () => PlaySound("02/02_cutscene", false));
				movie.onFinish += () =>
				{
					StopSound("02/02_cutscene");
					IngamePanel.ShowDynamically();
					m_zoneClickCutscene.Hide();
					ShowTip("02_after_hermenhilda_jump");
					m_layerBgHole.Hide();
					m_layerBookNote.Show();
					m_bookOnTable.Hide();
					m_zoneBook.Show();
					m_IDLEgirl1.StopAndHide();
					m_zoneZoomWindow.Show();
				};
			}
			else
			{
				// A task that is already complete gets the same end state without the movie. The
				// tip appears only if the flag was not yet set.
				m_zoneClickCutscene.Hide();
				m_layerBookNote.Show();
				m_bookOnTable.Hide();
				m_zoneBook.Show();
				m_zoneZoomWindow.Show();
				if (!GameState.Has(GS_HERMENHILDA_AWAY))
				{
					ShowTip("02_after_hermenhilda_jump");
				}
				GameState.SetIfNot(GS_HERMENHILDA_AWAY);
				m_IDLEgirl1.StopAndHide();
			}
		});
		m_zoneZapiska2.onMouseClick += (click) =>
		{
			ShowPostCard("post_02_1");
		};
		m_zoneBook.onMouseClick += (click) =>
		{
			ShowPostCard("post_02_3");
		};

		ValidateLayers();
	}

	

	public override Vector2? GlobalHintCandidate()
	{
		// Points the hint at the fireplace when the clock page has been viewed but the clock is
		// not yet set; otherwise the base candidate is used.
		if (GameState.Has("02_zoom_book_clock_page_viewed") && !GameState.Has("02_zoom_fireplace_clock_set"))
			return m_zoneZoomFirePlace.globalPos;

		return base.GlobalHintCandidate();
	}

	public override void ValidateLayers()
	{
		base.ValidateLayers();
		if (GameState.Has("map_in_panel"))
			m_layerKompas.Hide();

		if (GameState.Has("02_zoom_book_disk_imserted")) m_layerNoDisk.Hide();

		if (GameState.Has("08_mg_globe_solved"))
		{
			// Once the globe is solved, the hole is shown and the key and pliers layers stay
			// visible only while those tools are not owned.
			m_layerHole.Show();
			m_layerBlueKey.visible = !Tools.Have("02_blue_key");
			m_layerNippers.visible = !Tools.Have("02_pliers");
		}
		m_zoneZoomGlobe.visible = !GameState.Has("02_zoom_globe_complite");

		m_layerClockOpen.visible = GameState.Has("02_zoom_fire_place_open_cache");
		// Visible only while the cache is open and "02_red_key" is not owned.
		m_layerGreenKey.visible = !Tools.Have("02_red_key") && GameState.Has("02_zoom_fire_place_open_cache");

		if (GameState.Has("02_zoom_book_open_book"))
		{
			m_layerStandClose.visible = false;
			m_layerStandOpen.visible = true;
		}
		else
		{
			m_layerStandClose.visible = true;
			m_layerStandOpen.visible = false;
		}

		// The book zoom hides once all three keys are owned.
		if (Tools.Have("01_green_key") && Tools.Have("02_blue_key") && Tools.Have("02_red_key"))
			m_zoneZoomBook.Hide();

		if (GameState.Has(GS_HERMENHILDA_AWAY))
		{
			m_layerBgHole.Hide();
		}

		if (Tools.Have("02_puff_box"))
		{
			m_layerPowderbox.Hide();
		}

		// Step 9 starts only when all four back-flags are set and the player has not yet left the
		// room. ValidateLayers runs again after every zoom close, so the step is built only once.
		if (GameState.Has("tutor_back_flag_1") && GameState.Has("tutor_back_flag_2") && GameState.Has("tutor_back_flag_3") && GameState.Has("tutor_back_flag_4") && !GameState.Has("02_leaved") && step9 == null)
		{
			AddTutorial();
		}

		if (GameState.Has("02_zoom_book_open_book") && !GameState.Has("08_mg_globe_solved"))
		{
			GameState.Set("mq_02_need_to_solve_globe", true);
		}
	}

	public override void OnZoomClose(ZoomScene zoom)
	{
		base.OnZoomClose(zoom);
		// Restarting the loop and re-running ValidateLayers is what makes changes made inside a
		// zoom appear in this room.
		AudioSystem.StopInternoise();
		AudioSystem.PlayInternoise("02/02_main_internoise");
		ValidateLayers();
	}

	void AddTutorial()
	{
		Debug.Log("Tutorial step = " + Tutorial.currentStep);
		// An early return leaves step9 null, so the next ValidateLayers pass tries again.
		if (GlobalHint.NeedCollectGameInfo || Tutorial.isComplete)
			return;
		tutorial = Tutorial.instance;

		// Arrows point at the portal and at a fixed spot (1870,120 wide, 1600,110 otherwise). All
		// three action objects use StepAction.Complete, so any one of them finishes the step.
		step9 = new TutorialStep()
		{
			number = 9,
			actionText = "02_return_click",
			text = "02_return",
			position = new Vector2(1600 - UI.leftSide, 525),
			screen = this,
			arrowsPos = new List<Vector2>() { m_zonePortalBack.globalPos, UI.wide ? new Vector3(1870, 120) : new Vector3(1600, 110) },
			availableObjects = new HashSet<TutorialStep.TutorialActionObject>
			{
				new TutorialStep.TutorialActionObject
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.Complete,
					element = m_zonePortalBack
				},
				new TutorialStep.TutorialActionObject
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.Complete,
					element = IngamePanel.instance.btnReturn
				},
				new TutorialStep.TutorialActionObject
				{
					alredyUsed = false,
					displayAction = TutorialStep.DisplayAction.None,
					stepAction = TutorialStep.StepAction.Complete,
					elementName = "02_on_leave_tutorial"
				}
			}
		};

		// Forwards portal and return-button clicks to step 9 as its element actions.
		m_zonePortalBack.onMouseClick += step9.OnElementAction;
		IngamePanel.instance.btnReturn.onMouseClick += step9.OnElementAction;
		step9.onFinish += (step) =>
		{
			// Clearing the flags keeps ValidateLayers from building step 9 again on a later visit.
			GameState.Remove("tutor_back_flag_1");
			GameState.Remove("tutor_back_flag_2");
			GameState.Remove("tutor_back_flag_3");
			GameState.Remove("tutor_back_flag_4");
		};

		tutorial.RegisterTutorialStep(step9);

		tutorial.Start(this, true, () => { });
		if (!Tutorial.isComplete && tutorial != null)
		{
			// Forces the current step to 9 whatever it was before.
			Tutorial.currentStep = 9;
			tutorial.ActivateStep(9);
		}
	}

	public override void OnLeave()
	{
		base.OnLeave();
		// Leaving by any route reports the named element that matches step 9's third action
		// object.
		if (!Tutorial.isComplete && step9 != null)
		{
			step9.OnElementAction("02_on_leave_tutorial");
		}
		AudioSystem.StopInternoise();
	}
}
