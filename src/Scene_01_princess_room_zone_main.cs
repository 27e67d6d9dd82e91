/*
 * Runs the princess-room main scene of a quest game by tying clickable zones, animations, sprites
 * and a tutorial to persisted GameState flags. Awake stops or hides the dynamic elements and links
 * zones to neighbouring levels, zoom scenes and the hidden-object scene. Start attaches click,
 * hover and task handlers. ValidateLayers then works out the visible layers from the flags; it
 * runs at the end of Start, inside some task callbacks and whenever a zoom closes. Handlers mostly
 * set flags and let ValidateLayers react, so the flags are the state shared between this scene,
 * its zooms and other scenes. AddTutorial builds and registers the tutorial steps for the first
 * visit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene_01_princess_room_zone_main
/// </summary>
public class Scene_01_princess_room_zone_main : QuestScene
{
    /// <summary>
    /// Hidden by ValidateLayers once "01_zoom_panel_open_cover" is set.
    /// </summary>
    [SerializeField]
    private Sprite m_layerCoverClose;
    [SerializeField]
    private GameContainer m_layerJim;
    /// <summary>
    /// The open and closed Jim sprites are swapped by ValidateLayers: the open one shows only
    /// between "01_Zoom_Jim_Apply_Nail" and "01_Zoom_Jim_crystal_applied".
    /// </summary>
    [SerializeField]
    private Sprite m_layerJimClose;
    [SerializeField]
    private Sprite m_layerJimOpen;
    [SerializeField]
    private Sprite m_secretLock2;
    /// <summary>
    /// The small key sprites are bound one-to-one to the three "01_zoom_portret_*_key_applyed"
    /// flags in ValidateLayers.
    /// </summary>
    [SerializeField]
    private Sprite m_keyBlueSmall;
    [SerializeField]
    private Sprite m_keyGreenSmall;
    [SerializeField]
    private Sprite m_keyRedSmall;
    [SerializeField]
    private Sprite m_Layer_HOBox1;
    [SerializeField]
    private Sprite m_Layer_HOBox2;
    [SerializeField]
    private Sprite m_Layer_HO_Head;
    [SerializeField]
    private Sprite m_Layer_HO;
    /// <summary>
    /// The sun, sun2, sun3, tree and green-tree layers show the panel puzzle's progress;
    /// ValidateLayers hides the extra ones once the panel is disabled.
    /// </summary>
    [SerializeField]
    private Sprite m_sun;
    [SerializeField]
    private Sprite m_layerSun2;
    [SerializeField]
    private Sprite m_layerSun3;
    [SerializeField]
    private Sprite m_tree3;
    [SerializeField]
    private GameContainer m_layerGreenTree;
    [SerializeField]
    private Sprite m_layerZtm;
    [SerializeField]
    private Sprite m_layerZapiska3;
    [SerializeField]
    private Sprite m_layerBrush;
    [SerializeField]
    private Sprite m_layerPartDisk;
    [SerializeField]
    private Sprite m_layerPictureFallen;
    [SerializeField]
    private Sprite m_layerGoldenKey;
    /// <summary>
    /// Several of these zones are hidden in Awake and shown only by task callbacks or
    /// ValidateLayers, so their links and handlers work only after that.
    /// </summary>
    [SerializeField]
    private ActiveZone m_zoneDoorBack;
    [SerializeField]
    private ActiveZone m_zoneJim;
    [SerializeField]
    private ActiveZone m_zoneJimTask;
    [SerializeField]
    private ActiveZone m_zoneCandlestick;
    [SerializeField]
    private ActiveZone m_zoneBed;
    [SerializeField]
    private ActiveZone m_zoneMap;
    [SerializeField]
    private ActiveZone m_zoneKing;
    [SerializeField]
    private ActiveZone m_zonePortrait;
    [SerializeField]
    private ActiveZone m_zoneSecretDoor;
    [SerializeField]
    private ActiveZone m_zonePowder;
    [SerializeField]
    private ActiveZone m_zonePanel;
    [SerializeField]
    private ActiveZone m_zoneClickForPortreit;
    [SerializeField]
    private ActiveZone m_zoneTipsShild;
    [SerializeField]
    private ActiveZone m_zoneApplyAmulet;
    [SerializeField]
    private ActiveZone m_zoneLocker;
    [SerializeField]
    private HOPortal m_zoneHO;
    [SerializeField]
    private ActiveZone m_zoneZoomHoLock;
    [SerializeField]
    private ActiveZone m_zoneZapiska3;
    [SerializeField]
    private ActiveZone m_zoneSvitok;
    [SerializeField]
    private CompositionSequence m_animOpenPicture;
    [SerializeField]
    private CompositionSequence m_animSecretDoor;
    [SerializeField]
    private CompositionSequence m_animOpenPanel;
    [SerializeField]
    private CompositionSequence m_animOpenDoor;
    [SerializeField]
    private CompositionSequence m_animCloseDoor;
    /// <summary>
    /// The plain robot flight sequences are used when UI.wide is true, and the ones ending in 34
    /// are used otherwise. Start and step 16 pick between them the same way.
    /// </summary>
    [SerializeField]
    private CompositionSequence m_robotFlyBack;
    [SerializeField]
    private CompositionSequence m_robotFlyForward;
    [SerializeField]
    private CompositionSequence m_robotFlyPanel;
    [SerializeField]
    private CompositionSequence m_robotFlyBack34;
    [SerializeField]
    private CompositionSequence m_robotFlyForward34;
    [SerializeField]
    private CompositionSequence m_robotFlyPanel34;
    [SerializeField]
    private CompositionSequence m_dveri1;
    [SerializeField]
    private CompositionSequence m_kingCry4;

    [SerializeField]
    private ZonalContainer m_hoZonalEmitter;

    /// <summary>
    /// Assigned in Start from AddTriggerTask. ValidateLayers reads its complete flag so the robot
    /// layer stays hidden after the robot has moved into the panel.
    /// </summary>
    private TriggerTask m_taskJim;
    /// <summary>
    /// Kept as a field because the amulet click handler in Start forwards to it. It stays null
    /// until AddTutorial gets past its early return.
    /// </summary>
    private TutorialStep step1;
    /// <summary>
    /// Passed to AudioSystem.PlayMusic together with "track02" in Start.
    /// </summary>
    private List<string> randomMusic;
    /// <summary>
    /// Null until AddTutorial passes its early return, so several timers and handlers check it
    /// before use.
    /// </summary>
    private Tutorial tutorial;
    private TutorialStep step0;
    private TutorialStep step2;
    private TutorialStep step3;
    private TutorialStep step6;
    private TutorialStep step7;
    private TutorialStep step13;
    private TutorialStep step14;
    private TutorialStep step15;
    private TutorialStep step16;
    private TutorialStep step301;
    private TutorialStep step101;

    public Scene_01_princess_room_zone_main()
        : base()
    {
        // The music list is filled here so it exists before Start uses it.
        this.randomMusic = new List<string>() { "track01", "track101", "track103", "track104", "track105" };
    }

    #region Overridden Methods

    public override void Awake()
    {
        // The base Awake runs first, so the scene's own setup below works on an initialised base
        // scene.
        base.Awake();

        // Puts the amulet into the tools, which the apply-tool task in Start needs.
        Tools.Add("01_amulet");
        Map.UnlockChapter("chapter_01");
        // Every animation is reset to stopped here. The robot, door-close and other sequences are
        // also hidden, so only Start and ValidateLayers decide what is shown.
        m_animCloseDoor.StopAndHide();
        m_animOpenDoor.Stop();
        m_animOpenPanel.Stop();
        m_animOpenPicture.Stop();
        m_animSecretDoor.Stop();
        m_robotFlyBack.StopAndHide();
        m_robotFlyForward.StopAndHide();
        m_robotFlyPanel.StopAndHide();

        // The 3:4 robot sequences are hidden as well, because either set may be chosen later
        // depending on UI.wide.
        m_robotFlyBack34.StopAndHide();
        m_robotFlyForward34.StopAndHide();
        m_robotFlyPanel34.StopAndHide();
        
        // These zones start hidden. Task callbacks and ValidateLayers reveal them when the
        // matching flags or tasks are reached.
        m_zoneSecretDoor.Hide();
        m_zoneCandlestick.Hide();
        m_zoneJimTask.Hide();
        m_zoneDoorBack.Hide();
        m_zonePanel.Hide();
        m_zonePortrait.Hide();
        m_zoneHO.Hide();
        m_zoneZapiska3.Hide();

        // The layers hidden here are shown again only by ValidateLayers branches that check the
        // matching flags.
        m_layerZapiska3.Hide();
        m_layerJimOpen.Hide();
        m_Layer_HOBox2.Hide();
        m_Layer_HOBox1.Hide();
        m_Layer_HO_Head.Hide();
        m_Layer_HO.Hide();
        m_dveri1.Stop();
        m_layerSun2.Hide();
        m_layerSun3.Hide();
        m_layerGreenTree.Hide();
        m_layerGoldenKey.Hide();
        m_layerPictureFallen.Hide();

        // Opacity is set to zero before the fade-in so the overlay visibly appears. It is hidden
        // when the amulet task is already complete, or faded out when the king's dialog ends.
        m_layerZtm.opacity = 0f;
        m_layerZtm.FadeIn(1f, 2f);

        // Each zone becomes a navigation target: level links move to another scene with the given
        // cursor, zoom links open close-up scenes, and the portal opens the hidden-object scene.
        CreateLevelLink(m_zoneDoorBack, "02_fireplace", Cursor.Type.MoveLeft);
        CreateLevelLink(m_zoneSecretDoor, "03_catacomb", Cursor.Type.MoveUp);
        CreateFSZoomLink(m_zoneMap, "01_zoom_map", Cursor.Type.Zoom);
        CreateZoomLink(m_zonePanel, "01_zoom_panel");
        CreateZoomLink(m_zoneJim, "01_zoom_jim");
        CreateZoomLink(m_zonePowder, "01_zoom_powder");
        CreateZoomLink(m_zoneZoomHoLock, "01_zoom_lock");
        CreateZoomLink(m_zonePortrait, "01_zoom_portrait");
        CreateFSZoomLink(m_zoneBed, "01_zoom_bed", Cursor.Type.Zoom);
        CreateHOLink(m_zoneHO, "01_ho");
    }

    public override void Start()
    {
        // The base Start runs before the handlers below are attached.
        base.Start();

        // On a first visit with the tutorial enabled, the panel is hidden. The tutorial start
        // callback in AddTutorial shows it again and later sets "01_first_goal_added", which stops
        // this hiding on later visits.
        if (!GameState.Has("01_first_goal_added") && Profiles.current.options.showTutorial)
           IngamePanel.HideDynamically();

        // "track02" is played with the five-track list passed as the random alternatives.
        AudioSystem.PlayMusic("track02", randomMusic);
        AudioSystem.StopInternoise();

        // Registers hint texts for the map zone and the hidden-object portal under this scene's
        // name.
        GlobalHint.RegisterMiniQuestInfo(this.name, m_zoneMap.name, "mq_01_zoom_map_need_apply_pliers", true);
        GlobalHint.RegisterMiniQuestInfo(this.name, m_zoneHO.name, "mq_01_need_to_do_ho", true);


        // The two note zones only open their postcards; the third note zone becomes visible after
        // the captain jump branch in ValidateLayers.
        m_zoneSvitok.onMouseClick += (click) =>
        {
            ShowPostCard("post_01_2");
        };
        m_zoneZapiska3.onMouseClick += (click) =>
        {
            ShowPostCard("post_01_3");
        };

        ShowTipOnClick(m_zoneTipsShild, "01_main_click_on_the_shild");
        // The candlestick repeats the shield tip only while the robot assistant is in its Normal
        // state, not while it is deactivated in the panel.
        m_zoneCandlestick.onMouseClick += (click) =>
        {
            if (RobotAssistant.state == RobotAssistant.State.Normal)
                ShowTip("01_main_click_on_the_shild");
        };

        ShowTipOnClick(m_zoneApplyAmulet, "01_king_click");

        // Repeats the hint to click the king when the first goal exists but the king's dialog has
        // not yet run.
        if (!GameState.Has("01_first_dialog_played") && GameState.Has("01_first_goal_added"))
            ShowTip("01_king_click");

        // Feeds the amulet click to tutorial step 1 only when that step exists, the tutorial is
        // not complete and the amulet is the active tool; any other tool leaves the tutorial
        // untouched.
        m_zoneApplyAmulet.onMouseClick += (a) =>
        {
            if (!Tutorial.isComplete && step1 != null && GenericPanel<InventoryPanel>.instance.activeTool != null && GenericPanel<InventoryPanel>.instance.activeTool.name == "01_amulet")
            {
                step1.OnElementAction(m_zoneApplyAmulet);
                tutorial.HideTutorial();
            }
        };

        // When task.complete is set, the overlay is hidden at once; otherwise it stays until the
        // king's dialog finishes and fades it out. Both paths hide the amulet and locker zones,
        // open the back door and drop the active tool.
        AddApplyToolTask("01_amulet", m_zoneApplyAmulet, (task) =>
            {
                if (task.complete)
                    m_layerZtm.Hide();
                m_zoneApplyAmulet.Hide();
                m_zoneLocker.Hide();
                m_zoneDoorBack.Show();
                GenericPanel<InventoryPanel>.instance.DropActiveTool(true, true);

                // The dialog plays only once, because "01_first_dialog_played" is set when it
                // finishes.
                if (!GameState.Has("01_first_dialog_played"))
                {
                    // The king's crying loop is stopped during the movie. When the movie ends it
                    // is rewound and played again, and the king click handler below follows the
                    // same pattern.
                    m_kingCry4.Stop();
                    var father = PlayMovie("01_dialog_king", 39, "01_dialog_king.srt", () =>
                    {
                        PlayVoice("01/01_dialog_king_voice");
                    });
                    father.onFinish += () =>
                    {
                        m_kingCry4.Rewind(false);
                        m_kingCry4.Play();

                        m_layerZtm.FadeOutAndHide();
                        // The voice is stopped explicitly when the movie ends, so it does not
                        // outlast the picture.
                        StopVoice("01/01_dialog_king_voice");
                        if (IngamePanel.instance != null)
                        {
                            IngamePanel.instance.CompleteGoal(0, 0);
                            IngamePanel.instance.AddGoal(1, 0, false);
                            IngamePanel.instance.AddGoal(1, 1, false);

                        }

                        GameState.SetIfNot("01_first_dialog_played");

                        // The room's investigation zones become usable only after the dialog.
                        m_zoneMap.Show();
                        m_zoneBed.Show();
                        m_zoneClickForPortreit.Show();
                        m_zonePowder.Show();
                        m_zoneDoorBack.Show();
                        m_zoneJim.Show();

                        // Moves the tutorial to step 2 (the hint step). If the tutorial really is
                        // at step 2, the hint cooldown is cleared so the hint button can be used
                        // right away.
                        if (!Tutorial.isComplete)
                        {
                            tutorial.ActivateStep(2);
                            if (Tutorial.currentStep == 2)
                                IngamePanel.instance.hintCooldown = 0f;
                        }
                    };
                }
            }, true);
        m_zoneKing.onMouseClick += (click) =>
        {
            m_kingCry4.Stop();
            var movie = PlayMovie("01_king_talk", 12, "01_king_talk.srt", () => PlayVoice("01/01_king_talk_voice"));
            movie.onFinish += () =>
            {
                m_kingCry4.Rewind(false);
                m_kingCry4.Play();
                
                StopVoice("01/01_king_talk_voice");
            };
        };

        // Hovering the back door plays the open animation and leaving plays the close one. Each
        // side stops the other's sound first so the two door sounds never overlap.
        m_zoneDoorBack.onMouseEnter += (a) =>
            {
                m_animCloseDoor.StopAndHide();
                m_animOpenDoor.ShowAndPlay();
                AudioSystem.StopSound("01/01_left_door_open_back");
                AudioSystem.PlaySound("01/01_left_door_open_push");
            };

        m_zoneDoorBack.onMouseLeave += (a) =>
            {
                m_animCloseDoor.ShowAndPlay();
                AudioSystem.StopSound("01/01_left_door_open_push");
                AudioSystem.PlaySound("01/01_left_door_open_back");
                m_animOpenDoor.StopAndHide();
            };

        // On a fresh trigger, the portrait slides open and sets "tutor_move_flag_1", one of the
        // four flags ValidateLayers waits for before activating step 7. It then calls
        // ValidateLayers so that check runs. On restore, the animation is rewound with true, as on
        // the other restore paths here, and the portrait zone is shown directly.
        AddTriggerTask(m_zoneClickForPortreit, (task) =>
            {
                m_zoneClickForPortreit.Hide();
                if (!task.complete)
                {
                    GameState.Set("tutor_move_flag_1");
                    AudioSystem.PlaySound("01/01_picture_move");
                    m_animOpenPicture.Play();
                    m_animOpenPicture.onFinish += (finish) =>
                        {
                            m_zonePortrait.Show();
                        };
                    ValidateLayers();
                }
                else
                {
                    m_animOpenPicture.Rewind(true);
                    m_zonePortrait.Show();
                }
            }, Cursor.Type.HandAnimated);

        // Moves the robot into the panel. A fresh trigger plays a flight animation, and only when
        // it ends marks goal 1,2, sets "robot_in_panel", deactivates the assistant and shows it in
        // the panel. A restore applies the same end state without animation.
        m_taskJim = AddTriggerTask(m_zoneJimTask, (task) =>
            {
                m_zoneJimTask.Hide();

                if (!task.complete)
                {
                    AudioSystem.PlaySound("01/01_jim_to_panel");

                    m_zoneTipsShild.Hide();
                    m_zoneCandlestick.Show();
                    m_layerJim.Hide();
                    // UI.wide picks the widescreen flight, and the 34 sequence otherwise; the two
                    // finish handlers do the same work.
                    if (UI.wide)
                    {
                        m_robotFlyPanel.ShowAndPlay();
                        m_robotFlyPanel.onFinish += (finish) =>
                            {
                                if (IngamePanel.instance != null)
                                    IngamePanel.instance.CompleteGoal(1, 2);

                                m_robotFlyPanel.StopAndHide();
                                GameState.SetIfNot("robot_in_panel", true);
                                RobotAssistant.SetState(RobotAssistant.State.Deactive);
                                IngamePanel.instance.ShowRobotAssistant();
                                RobotAssistant.ShowBackLightIfNeeded(this);
                                // At this point "robot_in_panel" is already set, so AddTutorial
                                // also registers steps 13 to 16. The 0.3 s timer then activates
                                // step 13, unless the tutorial object is still null.
                                if (!Tutorial.isComplete)
                                {
                                    AddTutorial();
                                    AddTimer(0.3f, (t) =>
                                        {
                                            if (tutorial != null)
                                                tutorial.ActivateStep(13);
                                        });
                                }

                                ShowTip("01_got_jim");
                            };
                    }
                    else
                    {
                        m_robotFlyPanel34.ShowAndPlay();
                        m_robotFlyPanel34.onFinish += (finish) =>
                        {
                            if (IngamePanel.instance != null)
                                IngamePanel.instance.CompleteGoal(1, 2);

                            m_robotFlyPanel34.StopAndHide();
                            GameState.SetIfNot("robot_in_panel", true);
                            RobotAssistant.SetState(RobotAssistant.State.Deactive);
                            IngamePanel.instance.ShowRobotAssistant();
                            RobotAssistant.ShowBackLightIfNeeded(this);
                            if (!Tutorial.isComplete)
                            {
                                AddTutorial();
                                AddTimer(0.3f, (t) =>
                                {
                                    Debug.Log("activating step 13");
                                        if (tutorial != null)
                                            tutorial.ActivateStep(13);
                                });
                            }

                            ShowTip("01_got_jim");
                        };
                    }
                }
                else
                {
                    if (IngamePanel.instance != null)
                        IngamePanel.instance.CompleteGoal(1, 2);

                    m_zoneTipsShild.Hide();

                    m_zoneJimTask.Hide();
                    m_zoneCandlestick.Show();
                    m_layerJim.Hide();
                    GameState.SetIfNot("robot_in_panel", true);
                    RobotAssistant.SetState(RobotAssistant.State.Deactive);
                    IngamePanel.instance.ShowRobotAssistant();
                    RobotAssistant.ShowBackLightIfNeeded(this);
                    if (!Tutorial.isComplete)
                        AddTutorial();
                }
            }, Cursor.Type.Hand);

        // The robot flies to the candlestick, using the forward and back sequences for the current
        // layout. A fresh trigger plays the panel-opening animation and reveals the panel zone
        // when it ends; a restore rewinds the animation and shows the zone directly. Both paths
        // set "01_robot_task_complete", which ends the robot hint in GlobalHintCandidate.
        AddRobotTriggerTask(m_zoneCandlestick, (task) =>
            {
                m_zoneCandlestick.Hide();
                if (!task.complete)
                {
                    AudioSystem.PlaySound("01/01_jim_there");
                    
                    GameState.SetIfNot("01_robot_task_complete");
                    m_secretLock2.Rotate(180, 0);
                    m_animOpenPanel.ShowAndPlay();
                    m_animOpenPanel.onFinish += (finish) =>
                        {
                            m_zonePanel.Show();
                        };
                }
                else
                {
                    GameState.SetIfNot("01_robot_task_complete");
                    m_secretLock2.Rotate(180, 0);
                    m_animOpenPanel.Rewind(false);
                    m_animOpenPanel.Rewind(true);
                    m_zonePanel.Show();
                }
            }, UI.wide ? m_robotFlyForward : m_robotFlyForward34, UI.wide ? m_robotFlyBack : m_robotFlyBack34, () =>
                {
                    AddTimer(1, (timer) =>
                        {
                            m_secretLock2.Hide();
                        });
                    AudioSystem.PlaySound("01/01_jim_back");
                    m_inputBlocker.Show();
                }, () =>
                    {
                        Debug.Log("!!!!!!! tutorial currentstep = " + Tutorial.currentStep);
                        if (Tutorial.isComplete || Tutorial.currentStep != 16)
                            m_inputBlocker.Hide();
                        m_secretLock2.Show();
                    });

        // Brings the layers in line with the saved flags once all handlers are attached.
        ValidateLayers();

        // Steps 4 and 5 are not registered by AddTutorial here, so when the tutorial is at one of
        // them the powder zoom is opened to continue it.
        if (!Tutorial.isComplete)
        {
            if (Tutorial.currentStep == 4 || Tutorial.currentStep == 5)
                OpenZoom(m_zonePowder);
        }
    }

    public override void OnZoomClose(ZoomScene zoom)
    {
        // Zooms set flags that change this room, so the layers are updated every time a zoom
        // closes. The responder target is cleared after 0.3 s.
        base.OnZoomClose(zoom);

        Debug.Log("onzoomclose");
        ValidateLayers();

        AddTimer(0.3f, (timer) => App.SetTargetResponder(null));

        AddTimer(3, (timer)=>Debug.Log("currentscene from scene after zoom close = "+Scene.CurrentScene));
    }


    /// <summary>
    /// Picks the hint target in priority order. If the robot is in the panel but has not yet done
    /// its task, the candlestick is returned and isHintOnRobot is set. Otherwise, at tutorial step
    /// 2 the powder zone is returned. In any other case the base choice is used; for example, with
    /// "robot_in_panel" unset and the tutorial complete, the result comes from the base.
    /// </summary>
    public override Vector2? GlobalHintCandidate()
    {


        if (GameState.Has("robot_in_panel") && !GameState.Has("01_robot_task_complete"))
        {
            Scene.isHintOnRobot = true;
            return m_zoneCandlestick.globalPos;
        }

        if (!Tutorial.isComplete)
        {
            if (Tutorial.currentStep == 2)
                return m_zonePowder.globalPos;
        }



        return base.GlobalHintCandidate();

    }


    #endregion

    #region Methods
    /// <summary>
    /// Validates the layers.
    /// </summary>
    public override void ValidateLayers()
    {
        // The robot backlight is refreshed first, and then each block below maps flags to layers.
        // Later blocks can override earlier ones, such as the golden key being hidden after it was
        // shown.
        base.ValidateLayers();

        RobotAssistant.ShowBackLightIfNeeded(this);
        // Once the portrait key puzzle is won, the secret door opens. SetIfNot acts as a once-only
        // guard: when it reports setting "01_open_door", the scene is completed and the door
        // animates. Otherwise the door is rewound and its zone shown directly.
        if (GameState.Has("01_zoom_portrait_keys_win"))
        {
            if (GameState.SetIfNot("01_open_door", true))
            {
                Map.CompleteScene(this.name);
                AudioSystem.PlaySound("01/01_secret_door");
                
                // AddTutorial is called here so the tutorial exists when the door animation ends
                // and activates the achievements step 301.
                if (!Tutorial.isComplete)
                    AddTutorial();
                m_animSecretDoor.Play();
                m_animSecretDoor.onFinish += (finish) =>
                {
                    AchievementsScreen.FindNewAchievementPart(1);
                    if (!Tutorial.isComplete && tutorial!=null)
                    {
                        tutorial.ShowTutorial();
                        tutorial.ActivateStep(301);
                    }
                    AddTimer(1, (t) => ShowTip("01_door_opened"));
                    m_zoneSecretDoor.Show();
                };
            }
            else
            {
                m_animSecretDoor.Rewind(true);
                m_zoneSecretDoor.Show();
            }
        }
        if (GameState.Has("01_zoom_brush_powder_find"))
        {
        }
        if (GameState.Has("01_zoom_panel_open_cover"))
        {
            m_layerCoverClose.Hide();
        }
        // The open Jim layer is shown only in the window after the nail is applied and before the
        // crystal is. Outside that window, the closed layer is shown.
        if (GameState.Has("01_Zoom_Jim_Apply_Nail") && !GameState.Has("01_Zoom_Jim_crystal_applied"))
        {
            m_layerJimOpen.Show();
            m_layerJimClose.Hide();
        }
        else
        {
            m_layerJimOpen.Hide();
            m_layerJimClose.Show();
        }

        // The Jim task zone appears when the crystal is applied and the disk is found, and stays
        // hidden once the robot is in the panel.
        if (GameState.Has("01_Zoom_Jim_crystal_applied") && GameState.Has("01_Zoom_Jim_disk_found") && !GameState.Has("robot_in_panel"))
        {
            m_zoneJimTask.Show();
        }
        if (m_taskJim.complete)
            m_layerJim.Hide();
        if (GameState.Has("01_ho_scissors_used"))
        {
            m_Layer_HOBox1.Hide();
            m_Layer_HOBox2.Show();
        }
        if (GameState.Has("01_ho_head_used"))
        {
            m_Layer_HO_Head.Show();
        }


        // If layers are updated while the tutorial is at step 14 or 15, steps 15, 14 and 13 are
        // reverted. "01_action_added" is also cleared, so the next click on the panel robot can
        // start step 13 again.
        if (!Tutorial.isComplete)
        {
            if (Tutorial.currentStep == 14 || Tutorial.currentStep == 15)
            {
                tutorial.RevertStep(15);
                tutorial.RevertStep(14);
                tutorial.RevertStep(13);
                GameState.Remove("01_action_added");
            }
        }
        
        m_keyBlueSmall.visible = GameState.Has("01_zoom_portret_blue_key_applyed");
        m_keyGreenSmall.visible = GameState.Has("01_zoom_portret_green_key_applyed");
        m_keyRedSmall.visible = GameState.Has("01_zoom_portret_red_key_applyed");
        // The first update after the panel is disabled plays the panel backwards. When it ends, it
        // sets "01_zoom_panel_play_backward_done", so later updates take the next branch and only
        // rewind and hide.
        if (GameState.Has("01_zoom_panel_disabled") && !GameState.Has("01_zoom_panel_play_backward_done"))
        {
            m_layerSun3.Hide();
            m_layerGreenTree.Hide();

            m_animOpenPanel.PlayBackwards();
            AudioSystem.PlaySound("01/01_tumba_fix");
            Debug.Log("panel_move_down");
            m_animOpenPanel.onFinish += (finish) =>
            {
                m_zonePanel.Hide();
                GameState.SetIfNot("01_zoom_panel_play_backward_done");
            };
        }
        if (GameState.Has("01_zoom_panel_disabled") && GameState.Has("01_zoom_panel_play_backward_done"))
        {
            m_zonePanel.Hide();
            m_layerSun3.Hide();
            m_layerGreenTree.Hide();
            m_animOpenPanel.Rewind(false);
        }
        // Each panel stage changes the sun and tree layers, for example state 2 swaps sun for sun2
        // and hides tree3. None of these apply once "01_zoom_panel_disabled" is set.
        if (GameState.Has("01_panel_state_2") && !GameState.Has("01_zoom_panel_disabled"))
        {
            m_sun.Hide();
            m_layerSun2.Show();
            m_tree3.Hide();
        }
        if (GameState.Has("01_panel_tree_instal") && !GameState.Has("01_zoom_panel_disabled"))
        {
            m_layerGreenTree.Show();
        }
        if (GameState.Has("01_panel_state_3") && !GameState.Has("01_zoom_panel_disabled"))
        {
            m_layerSun2.Hide();
            m_layerSun3.Show();
        }
        
        // When the hidden-object lock is first opened, the door animation plays. When it ends, it
        // sets "01_HO_opened_now" and reveals the portal zone.
        if (GameState.Has("01_ho_lock_opened") && !GameState.Has("01_HO_opened_now"))
        {
            m_zoneZoomHoLock.Hide();
            m_dveri1.Play();
            AudioSystem.PlaySound("01/01_open_ho");
            m_dveri1.onFinish += (finish) =>
                {
                    GameState.SetIfNot("01_HO_opened_now");
                    m_Layer_HOBox1.Show();
                    m_zoneHO.Show();
                };
            m_Layer_HOBox1.Show();
            // The tutorial jumps to step 101 to point at the hidden-object zone, after saving the
            // current step under "01_tuturial_restore_state". For example, at step 7 with the
            // scene not visited, 7 is saved and currentStep becomes 101. From step 101 upward, or
            // after a visit, nothing changes.
            if (!Tutorial.isComplete)
            {
                if (Tutorial.currentStep < 101 && !GameState.Has("01_ho_visited"))
                {
                    Debug.Log("!!!! saving tutor state: "+Tutorial.currentStep);
                    GameState.Set("01_tuturial_restore_state", Tutorial.currentStep);
                    Tutorial.currentStep = 101;
                }
            }
        }

        // On later updates the door is rewound and the portal shown without playing the animation
        // again.
        if (GameState.Has("01_ho_lock_opened") && GameState.Has("01_HO_opened_now"))
        {
            m_dveri1.Rewind(true);
            m_zoneHO.Show();
        }
        // Owning "02_corkscrew" hides the portal. This check comes after the blocks above, so it
        // wins over them.
        if (Tools.Have("02_corkscrew"))
        {
            m_zoneHO.Hide();
        }
        if (GameState.Has("01_zoom_panel_disabled"))
        {
            m_layerSun2.Hide();
            m_layerSun3.Hide();
        }
        // Once "02_capitansha_has_been_jump" is set, the crying king and his zone are removed and
        // the third note appears. The tip is shown only once, guarded by
        // "king_disaply_after_hermenhilda".
        if (GameState.Has("02_capitansha_has_been_jump"))
        {
            m_kingCry4.StopAndHide();
            m_zoneKing.Hide();
            if(!GameState.Has("king_disaply_after_hermenhilda"))
            {
            ShowTip("01_after_hermenhilda_jump");
                GameState.SetIfNot("king_disaply_after_hermenhilda");
            }
            m_zoneZapiska3.Show();
            m_layerZapiska3.Show();
        }
        if (GameState.Has("01_brush_founded"))
            m_layerBrush.Hide();
        if (GameState.Has("01_disk2_founded"))
            m_layerPartDisk.Hide();
        // An open board shows the fallen picture and the golden key. The key is hidden again right
        // after if "01_ho_key" is already in the tools.
        if (GameState.Has("01_board_open"))
            m_layerPictureFallen.Show();
        if (GameState.Has("01_board_open"))
            m_layerGoldenKey.Show();
        if (Tools.Have("01_ho_key"))
            m_layerGoldenKey.Hide();

        
        // AddTutorial builds the steps once; a later rebuild only starts the tutorial again. It
        // returns early when the tutorial is complete or the step lies between 18 and 100.
        if (tutorial == null) AddTutorial(); else tutorial.Start(this, true);
        // After 0.5 s, if all four move flags are set, step 7 is activated. The portrait task sets
        // the first flag, and step 7's onFinish clears all four so this fires once per set.
        AddTimer(0.5f, (t)=>
            {
                if (GameState.Has("tutor_move_flag_1") && GameState.Has("tutor_move_flag_2") && GameState.Has("tutor_move_flag_3") && GameState.Has("tutor_move_flag_4"))
                {
                    Debug.Log("activating step 7");
                    if (!Tutorial.isComplete && tutorial != null)
                        tutorial.ActivateStep(7);
                }
            });
    }


    private void AddTutorial()
    {
        // Returns early while hint data is being collected, when the tutorial is complete, or when
        // the step lies between 18 and 100. For example, step 17 and step 101 both pass, while
        // step 50 returns.
        if (GlobalHint.NeedCollectGameInfo || Tutorial.isComplete || (Tutorial.currentStep > 17 && Tutorial.currentStep < 101))
            return;

        // The shared tutorial instance is kept in the field, which stops ValidateLayers from
        // calling this method again.
        tutorial = Tutorial.instance;

        // Step 0 shows the goals. Clicking the input blocker, the goals button or the goals window
        // completes it, and all three click events are routed to it below. Positions subtract
        // UI.leftSide, so for example a left side of 0 places the text at x 1200.
        step0 = new TutorialStep()
        {
            number = 0,
            actionText = "01_goals_click",
            text = "01_goals",
            position = new Vector2(1200 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { IngamePanel.instance.m_goalsWindow.globalPos + new Vector2(700, 0), UI.wide ? new Vector2(100, 30) : new Vector2(330, 30) },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.Complete,
                    element = m_inputBlocker
                },
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.Complete,
                    element = IngamePanel.instance.m_buttonGoals
                },
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.Complete,
                    element = IngamePanel.instance.m_goalsWindow
                }
            }
        };
        // When the step starts, the goals are shown only if the first goal exists. The blocker is
        // raised so that a click anywhere completes the step, and onFinish removes it.
        step0.onStart += (step) =>
            {
               
                if (GameState.Has("01_first_goal_added"))
                    IngamePanel.ShowGoals(true);
                m_inputBlocker.Show();
            };
        step0.onFinish += (a) =>
            {
                m_inputBlocker.Hide();
            };
        m_inputBlocker.onMouseClick += step0.OnElementAction;
        IngamePanel.instance.m_buttonGoals.onMouseClick += step0.OnElementAction;
        IngamePanel.instance.m_goalsWindow.onMouseClick += step0.OnElementAction;

        // Step 1 asks the player to apply the amulet to the king zone. While it runs, the
        // inventory is locked open, and onFinish unlocks and closes it.
        step1 = new TutorialStep()
        {
            number = 1,
            actionText = "01_apply_amulet_click",
            text = "01_apply_amulet",
            position = new Vector2(1600 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { m_zoneApplyAmulet.globalPos },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.Hide,
                    stepAction = TutorialStep.StepAction.AcivateAllResponders,
                    element = m_zoneApplyAmulet
                }
            }
        };
        step1.onStart += (step) =>
            {
                GenericPanel<InventoryPanel>.instance.LockInventory(null);
                InventoryPanel.DoOpen();
            };
        step1.onFinish += (a) =>
            {
                GenericPanel<InventoryPanel>.instance.UnlockInventory(null);
                InventoryPanel.DoClose();
            };

        // Scans the inventory slots for the amulet. If several slots held it, the last one found
        // would be used.
        MouseResponder amulet = null;

        foreach (InventorySlot s in GenericPanel<InventoryPanel>.instance.slots)
        {
            if (s.tool != null && s.tool.name == "01_amulet")
                amulet = s;
        }
        
        // Only before step 2, the inventory is opened, the amulet slot is made a permitted
        // responder and a second arrow is added over the slot at height 110.
        if (amulet != null && Tutorial.currentStep < 2)
        {
            InventoryPanel.DoOpen();
            tutorial.availablesResponders.Add(amulet);
            step1.arrowsPos.Add(new Vector2(amulet.transform.position.x, 110));
        }

        // Step 2 points at the hint button; the arrow x is 1750 in wide layout and 1500 otherwise.
        // When it starts, the hint cooldown is cleared after 0.5 s.
        var step2 = new TutorialStep()
        {
            number = 2,
            actionText = "01_hint_click",
            text = "01_hint",
            position = new Vector2(1300 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { UI.wide ? new Vector2(1750, 100) : new Vector2(1500 , 100) },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = IngamePanel.instance.btnHint
                }
            }
        };
        step2.onStart += (step) =>
            {
                AddTimer(0.5f, (timer) => IngamePanel.instance.hintCooldown = 0f);
            };
        // With hints switched off in the options while at step 2, RevertStep(3) is called on the
        // tutorial.
        if (!Tutorial.isComplete && Tutorial.currentStep == 2 && !Profiles.current.options.showHint)
            tutorial.RevertStep(3);
        IngamePanel.instance.btnHint.onMouseClick += step2.OnElementAction;

        // Step 3 points at the powder zone and follows clicks on it; steps 4 and 5 continue inside
        // the powder zoom, which Start reopens for them.
        var step3 = new TutorialStep()
        {
            number = 3,
            actionText = "01_zoom_click",
            text = "01_zoom",
            position = new Vector2(1600 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { m_zonePowder.globalPos },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = m_zonePowder
                }
            }
        };
        m_zonePowder.onMouseClick += step3.OnElementAction;

        // Step 6 points at the transition button and hides the tutorial when it finishes. Its x
        // shift is 650 in wide layout and 450 otherwise, so with leftSide 0 and wide layout the
        // text sits at x 950.
        var step6 = new TutorialStep()
        {
            number = 6,
            actionText = "01_eye_click",
            text = "01_eye",
            position = new Vector2(1600 - UI.leftSide - (UI.wide ? 650 : 450), 525),
            screen = this,
            arrowsPos = new List<Vector2>() { IngamePanel.instance.m_buttonTransition.globalPos },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.Hide,
                    stepAction = TutorialStep.StepAction.AcivateAllResponders,
                    element = IngamePanel.instance.m_buttonTransition
                }
            }
        };
        IngamePanel.instance.m_buttonTransition.onMouseClick += step6.OnElementAction;
        step6.onFinish += (step) =>
            {
                tutorial.HideTutorial();
            };

        // Step 7 teaches moving through the back door. If it starts before all four move flags are
        // set, it hides itself and clears the target responder. The timer in ValidateLayers
        // activates it again once the flags are complete.
        var step7 = new TutorialStep()
        {
            number = 7,
            actionText = "01_move_click",
            text = "01_move",
            position = new Vector2(1600 - UI.leftSide - (UI.wide ? 650 : 450), 525),
            screen = this,
            arrowsPos = new List<Vector2>() { m_zoneDoorBack.globalPos },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = m_zoneDoorBack
                }
            }
        };
        step7.onStart += (step) =>
            {
                if (!GameState.Has("tutor_move_flag_1") || !GameState.Has("tutor_move_flag_2") || !GameState.Has("tutor_move_flag_3") || !GameState.Has("tutor_move_flag_4"))
                {
                    tutorial.HideTutorial();
                    AddTimer(0.3f, (t) => App.SetTargetResponder(null));
                }
            };
        step7.onFinish += (step) =>
            {
                GameState.Remove("tutor_move_flag_1");
                GameState.Remove("tutor_move_flag_2");
                GameState.Remove("tutor_move_flag_3");
                GameState.Remove("tutor_move_flag_4");
            };
        m_zoneDoorBack.onMouseClick += step7.OnElementAction;

        //enable jimmy
        var robotEnable = IngamePanel.instance.m_animationRobotEnable.GetChild("jimmy", false).GetComponent<GameElement>();

        var step13 = new TutorialStep()
        {
            number = 13,
            actionText = "01_take_jim_click",
            text = "01_take_jim",
            position = new Vector2(1600 - UI.leftSide - (UI.wide ? 750 : 350), 525),
            screen = this,
            arrowsPos = new List<Vector2>() { new Vector2((UI.wide ? 218 : 418), 952) },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = robotEnable
                }
            }
        };
        // The first click on the robot button completes step 13, guarded by "01_action_added". The
        // step's screen is switched to the current scene, because the click may come from another
        // scene.
        robotEnable.onMouseClick += (click) =>
            {
                if (GameState.SetIfNot("01_action_added"))
                {
                    Debug.Log("screen = " + Scene.CurrentScene);
                    step13.visible = true;
                    step13.screen = Scene.CurrentScene;
                    step13.OnElementAction(robotEnable);
                }
            };
        // Steps 13 to 16 chain through their onFinish handlers, each one activating the next.
        step13.onFinish += (step) =>
            {
                Debug.Log("step 13 finish!!!");
                tutorial.ActivateStep(14);
            };

        //click jim
        var step14 = new TutorialStep()
        {
            number = 14,
            actionText = "01_jim_up_click",
            text = "01_jim_up",
            position = new Vector2(1600 - UI.leftSide, 525),
            screen = this,
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = m_inputBlocker
                }
            }
        };
        // Step 14 raises the blocker and finishes on the next click on it, which moves on to step
        // 15 and drops the blocker.
        m_inputBlocker.onMouseClick += step14.OnElementAction;
        step14.onStart += (s) => m_inputBlocker.Show();
        step14.onFinish += (finish) =>
            {
                tutorial.ActivateStep(15);
                m_inputBlocker.Hide();
            };

        //click shield
        var step15 = new TutorialStep()
        {
            number = 15,
            actionText = "01_jim_shield",
            text = "01_jim_shield_click",
            position = new Vector2(1600 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { m_zoneCandlestick.globalPos },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = false,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = m_zoneCandlestick
                }
            }
        };
        m_zoneCandlestick.onMouseClick += step15.OnElementAction;
        // Step 15 resets the arrows and points them at the candlestick, where the robot is sent.
        step15.onStart += (step) =>
            {
                tutorial.m_display.ResetArrows();
                tutorial.m_display.SetArrows(step15.arrowsPos);
            };
        step15.onFinish += (step) =>
            {
                tutorial.ActivateStep(16);
            };

        //click blocker
        var step16 = new TutorialStep()
        {
            number = 16,
            actionText = "01_jim_complete_click",
            text = "01_jim_complete",
            position = new Vector2(1600 - UI.leftSide - (UI.wide ? 600 : 400), 525),
            screen = this,
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = true,
                    displayAction = TutorialStep.DisplayAction.Hide,
                    stepAction = TutorialStep.StepAction.AcivateAllResponders,
                    element = m_inputBlocker
                }
            }
        };
        // The step 16 blocker click also uses the current scene, like step 13.
        m_inputBlocker.onMouseClick += (click) =>
        {
            step16.screen = Scene.CurrentScene;
            step16.OnElementAction(m_inputBlocker);
        };
        step16.onStart += (step) =>
            {
                // currentStep is set to 16 explicitly so the robot-return callback in Start keeps
                // the blocker up.
                Tutorial.currentStep = 16;
                m_inputBlocker.Show();
                tutorial.m_display.ResetArrows();
            };
        // The blocker is dropped only when neither flight sequence for the current layout is
        // visible. Then the target responder is cleared and the tutorial display is hidden.
        step16.onFinish += (finish) =>
            {
                if (UI.wide)
                {
                    if (!m_robotFlyForward.visible && !m_robotFlyBack.visible)
                        m_inputBlocker.Hide();
                }
                else
                    if (!m_robotFlyForward34.visible && !m_robotFlyBack34.visible)
                        m_inputBlocker.Hide();

                App.SetTargetResponder(null);

                tutorial.HideTutorial();
                Tutorial.instance.m_display.HideArrows();
                Tutorial.instance.m_display.HideWindow();
            };

        // Step 301 points at the strategy guide button. It is activated by ValidateLayers after
        // the secret door animation ends.
        step301 = new TutorialStep()
        {
            number = 301,
            actionText = "01_achievements_click",
            text = "01_achievements",
            position = new Vector2(1600 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { IngamePanel.instance.m_buttonStrategyGuide.globalPos + new Vector2(75, 0) },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = true,
                    displayAction = TutorialStep.DisplayAction.Hide,
                    stepAction = TutorialStep.StepAction.AcivateAllResponders,
                    element = IngamePanel.instance.m_buttonStrategyGuide
                }
            }
        };
        IngamePanel.instance.m_buttonStrategyGuide.onMouseClick += step301.OnElementAction;


        // Step 101 points at the hidden-object zone. The jump to it happens in ValidateLayers when
        // the lock first opens.
        var step101 = new TutorialStep()
        {
            number = 101,
            actionText = "01_zone_ho_click",
            text = "01_zone_ho",
            position = new Vector2(1600 - UI.leftSide, 525),
            screen = this,
            arrowsPos = new List<Vector2>() { m_zoneHO.globalPos },
            availableObjects = new HashSet<TutorialStep.TutorialActionObject>()
            {
                new TutorialStep.TutorialActionObject()
                {
                    alredyUsed = true,
                    displayAction = TutorialStep.DisplayAction.None,
                    stepAction = TutorialStep.StepAction.None,
                    element = m_zoneHO
                }
            }
        };
        m_zoneHO.onMouseClick += step101.OnElementAction;


        // Steps 13 to 16 are registered only once the robot is in the panel. That is why the Jim
        // task callback calls this method again after setting "robot_in_panel".
        tutorial.RegisterTutorialStep(step0);
        tutorial.RegisterTutorialStep(step1);
        tutorial.RegisterTutorialStep(step2);
        tutorial.RegisterTutorialStep(step3);
        tutorial.RegisterTutorialStep(step6);
        tutorial.RegisterTutorialStep(step7);
        tutorial.RegisterTutorialStep(step101);
        if (GameState.Has("robot_in_panel"))
        {
            tutorial.RegisterTutorialStep(step13);
            tutorial.RegisterTutorialStep(step14);
            tutorial.RegisterTutorialStep(step15);
            tutorial.RegisterTutorialStep(step16);
        }
        tutorial.RegisterTutorialStep(step301);
        // When the tutorial starts, the hidden panel is shown, goal 0 is added and the king tip
        // appears if the dialog has not run. After 0.5 s "01_first_goal_added" is set, and Start
        // checks it to stop hiding the panel on later visits.
        tutorial.Start(this, true, () =>
            {
                IngamePanel.ShowDynamically();

                if(IngamePanel.instance != null)
                    IngamePanel.instance.AddGoal(0, 0, true);
                if (!GameState.Has("01_first_dialog_played"))
                    ShowTip("01_king_click");

                AddTimer(0.5f, (t) => GameState.Set("01_first_goal_added"));
            });
    }
    #endregion
}
