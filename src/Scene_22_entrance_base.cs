using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base entrance: the lever moves a wheel, and the hatch opens only with the lever, the steam and
/// the boards all in place. The flags choose which of the four lever zones and which wheel
/// animation are shown.
/// </summary>
public class Scene_22_entrance_base : QuestScene
{
    public const string GS_BOARD_APPLY  = "22_entrance_base_board_apply";
    public const string GS_HATCH_OPEN  = "22_entrance_base_hatch_open";
    public const string GS_LEVER_ACTIVE  = "22_entrance_base_lever_active";
    public const string GS_STEAM_IS_ACTIVE = "22_entrance_base_steam_active";

    //tall
 
    [SerializeField] CompositionSequence m_animationLever;  //вставили рычаг
    [SerializeField] CompositionSequence m_anim_smoke_IDLE8;   
    [SerializeField] CompositionSequence m_anim_door3; //Открывание переппрохода
    [SerializeField] CompositionSequence m_anim_BLEdetNazad9; // Без доски c паром назад вперед 
    [SerializeField] CompositionSequence m_anim_BLEdetNazadBezPara13; // Без доски без пара назад вперед 
    [SerializeField] CompositionSequence m_anim_BLPodParomIdle10;// без доски с паром мертвый
    [SerializeField] CompositionSequence m_anim_BLPodezd11;// без доски c паром вперед
    [SerializeField] CompositionSequence m_anim_BLPodezdBezPara12; // без доски без пара вперед
    [SerializeField] CompositionSequence m_anim_SLEdetNazadBezPara15;
    [SerializeField] CompositionSequence m_anim_SLPodezdBezPara14;
    [SerializeField] CompositionSequence m_anim_SLPodezdSParom16; 
    [SerializeField] CompositionSequence m_anim_SLIdlePodParom17;


    [SerializeField] ActiveZone m_zoneApplyBoards; // ="20_board" накинуть доски 
    [SerializeField] ActiveZone m_zoneApplyBinocular; //="20_broken_telescope" об подзорную трубу
    [SerializeField] ActiveZone m_zoneLevelVenting; //="23_venting" на вентиляцию переход
    [SerializeField] ActiveZone m_zoneLever; // "22_zoom_lock_batten_apply" общая подсказка 
    [SerializeField] ActiveZone m_zoneLeverParBezDosok; //без доски с паром
    [SerializeField] ActiveZone m_zoneDoskiBezPara;// без пара
    [SerializeField] ActiveZone m_zoneLeverSteramDoskiOk; // пар есть когда доски в порядке
    [SerializeField] ActiveZone m_zonePortalBack; // "21_mountain_road" обратно на 21 локацию

    [SerializeField] ActiveZone m_zoomAirship;// airship 
    [SerializeField] ActiveZone m_zoomLock;
    [SerializeField] ActiveZone m_zoneZoomBinocular; //="22_zoom_binocular"
    [SerializeField] ActiveZone m_zoneLeverTip;


    [SerializeField] Sprite m_layerNotLense;
    [SerializeField] Sprite m_binokl;
    [SerializeField] Sprite m_layerHandleKotel;
    [SerializeField] Sprite m_layerMagnette;
    [SerializeField] Sprite m_mg12;

    /// <summary>
    /// Lever direction shared by all lever zones: true means the next press pushes forward, false
    /// means it pulls back. Each press flips it, so zones that hand over to each other keep one
    /// shared phase.
    /// </summary>
    bool m_pointer = true;

    /// <summary>
    /// Kept as a field; no code in this class reads it.
    /// </summary>
    List<string> randomMusic = new List<string> { "track02", "track01", "track103", "track104", "track105" };
    


 
public override void Awake()
    {
        base.Awake();

        m_returnLocationID = "21_mountain_road";

        CreateLevelLink(m_zonePortalBack, "21_mountain_road", Cursor.Type.MoveDown);
        CreateLevelLink(m_zoneLevelVenting, "23_venting");

        CreateZoomLink(m_zoomLock, "22_zoom_lock");
        CreateZoomLink(m_zoneZoomBinocular, "22_zoom_binocular");
        CreateFSZoomLink(m_zoomAirship, "22_zoom_airship", Cursor.Type.Zoom);

        m_zoomAirship.Hide();
        // The venting link is live only when the hatch has been opened, including on a return to
        // the scene.
        m_zoneLevelVenting.visible = GameState.Has(GS_HATCH_OPEN);
        
        m_zoneLever.Hide();
        m_zoneLeverParBezDosok.Hide();
        m_zoneDoskiBezPara.Hide();
        m_zoneLeverSteramDoskiOk.Hide();
        m_zoneZoomBinocular.Hide();

        m_binokl.Hide();
        m_layerNotLense.Hide();

        m_animationLever.Stop();
        m_anim_smoke_IDLE8.StopAndHide();
        m_anim_door3.Stop() ;
        m_anim_BLEdetNazad9.StopAndHide();
        m_anim_BLEdetNazadBezPara13.StopAndHide();
        m_anim_BLPodParomIdle10.StopAndHide();
        m_anim_BLPodezd11.Stop();
        // Only one of the four idle wheel poses is visible for any mix of steam and boards, and
        // none once the hatch is open. The hatch-open wheel is shown in its place.
        m_anim_BLPodezd11.visible = GameState.Has(GS_STEAM_IS_ACTIVE) && !GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_HATCH_OPEN) ;
        m_anim_BLPodezdBezPara12.Stop();
        m_anim_BLPodezdBezPara12.visible = !GameState.Has(GS_STEAM_IS_ACTIVE) && !GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_HATCH_OPEN) ;
        m_anim_SLEdetNazadBezPara15.StopAndHide();        
        m_anim_SLPodezdBezPara14.Stop();
        m_anim_SLPodezdBezPara14.visible = !GameState.Has(GS_STEAM_IS_ACTIVE)  && GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_HATCH_OPEN) ;
        m_anim_SLPodezdSParom16.Stop();
        m_anim_SLPodezdSParom16.visible = GameState.Has(GS_STEAM_IS_ACTIVE) && GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_HATCH_OPEN) ;
        m_anim_SLIdlePodParom17.visible = GameState.Has(GS_HATCH_OPEN);
    }

    
    public override void Start()
    {
        base.Start();
     
        // Reset on every entry; ValidateLayers sets it again if the lens was used and the airship
        // code is still unseen.
        GameState.Set("mq_22_need_to_see_code", false);
        GlobalHint.RegisterMiniQuestInfo(name, m_zoomAirship.name, "mq_22_need_to_see_code", true);

        AudioSystem.StopMusic();

        AudioSystem.PlayInternoise("22/22_internoise");
        GlobalHint.RegisterMiniQuestInfo(name, m_zoomLock.name, "mq_22_need_to_solve_code", true);
       // нажатие рычага 
         AddTrigger(m_zoneLever, task =>
        {
            
            // движение колеса без доски без пара
            if (m_pointer) // якорь движения
            {
                m_zoneLever.Hide(); // скрываем зону рычага  
                m_animationLever.Play(); //проигрывается анимация рычага 
                AudioSystem.PlaySound("22/22_lever", false);
                // The handler is set with "=" and not "+=", so each press replaces the handler
                // from the last one on the shared lever animation. Using += would run every
                // earlier handler as well.
                m_animationLever.onFinish = finish => // когда проигралась анимация 
                    {
                        m_anim_BLPodezdBezPara12.Play(); //проигрывается анимация колеса без пара вперед
                        AudioSystem.PlaySound("22/22_move_wheel", false);
                        // Handlers on the wheel animations are set with "=" as well, for the same
                        // reason.
                        m_anim_BLPodezdBezPara12.onFinish = endanim => //когда проиграла анимация колеса вперед
                        {   
                            m_zoneLever.Show(); // проявляем зону рычага
                            m_anim_BLPodezdBezPara12.StopAndHide();
                            m_anim_BLEdetNazadBezPara13.Show();
                            Debug.Log(m_pointer);
                        };
                    };
               
                Debug.Log("Lever move right");
                // The boards can be applied only while the wheel is back; they are hidden while it
                // is forward.
                m_zoneApplyBoards.Hide();
         
            } else { //движение колеса назад
                 Debug.Log("Lever move left");
                 m_zoneLever.Hide(); // скрываем зону рычага, чтобы нельзя было дважды тыкнуть
                 m_animationLever.PlayBackwards(); //проигрывается анимация рычага в обратную сторону
                 AudioSystem.PlaySound("22/22_lever", false);
                 m_animationLever.onFinish = finish => // когда проигралась анимация 
                     {
                         m_anim_BLEdetNazadBezPara13.Play(); //проигрывается анимация колеса без пара назад
                         AudioSystem.PlaySound("22/22_move_wheel", false);
                         Debug.Log("Анимация назад играется");
                         m_anim_BLEdetNazadBezPara13.onFinish = endanim => //когда проиграла анимация колеса назад
                         {
                           m_anim_BLEdetNazadBezPara13.StopAndHide();// анимация колеса назад
                           m_anim_BLEdetNazadBezPara13.Rewind();// перематываем анимацию в начальное состояние
                           m_anim_BLPodezdBezPara12.Rewind();// перематываем анимацию в начальное состояние
                           m_anim_BLPodezdBezPara12.Show();
                           m_zoneLever.Show(); // проявляем зону рычага, чтобы можно было снова тыкнуть
                           Debug.Log(m_pointer);
                         };
                    }; 
                if (!GameState.Has(GS_BOARD_APPLY))
                {
                    m_zoneApplyBoards.Show();   
                }      
            }  
           // Flips right after the animations start, not when they finish; the zone is hidden
           // meanwhile, so a second press cannot land mid-move.
           m_pointer = !m_pointer;
         });//активируем 
        //вторая зона нажатия рычага без доски вперед с паром 
        AddTrigger(m_zoneLeverParBezDosok, task =>
        {
           
            // Recheck runs first, with the pre-press direction, so the branch below hides the
            // lever zone for the move and a second press cannot land mid-move.
            ValidateLayers();  
            // движение колеса с паром но без доски
            if (m_pointer) // якорь движения
            {
                Debug.Log("без доски c паром старт" );

                m_zoneLeverParBezDosok.Hide(); // скрываем зону рычага  
                m_animationLever.Play(); //проигрывается анимация рычага 
                AudioSystem.PlaySound("22/22_lever", false);
                m_animationLever.onFinish = finish => // когда проигралась анимация 
                    {
                        m_anim_BLPodezd11.Play(); //проигрывается анимация колеса с паром вперед
                        AudioSystem.PlaySound("22/22_move_wheel", false);
                        Debug.Log("без доски c паром вперед" );
                        m_anim_BLPodezd11.onFinish = endanimation => //когда проиграла анимация колеса вперед
                        {
                            Debug.Log("без доски c паром вперед конец");
                            m_anim_BLPodezd11.StopAndHide();
                            m_anim_BLPodezd11.Rewind();// перематываем анимацию в начальное состояние
                            Debug.Log("без доски c паром айдл");
                            m_anim_BLPodParomIdle10.ShowAndPlay();// проигрывание анимации indle колеса
                            m_zoneLeverParBezDosok.Show(); // проявляем зону рычага, чтобы можно было снова тыкнуть
                            
                        };
                    };
                m_zoneApplyBoards.Hide();
            } else { //движение колеса с нажимом на рычаг. Без доски с паром назад.
                 Debug.Log("без доски c паром старт назад"  );
                 m_zoneLeverParBezDosok.Hide(); // скрываем зону рычага, чтобы нельзя было дважды тыкнуть
                 m_animationLever.PlayBackwards(); //проигрывается анимация рычага в обратную сторону
                 AudioSystem.PlaySound("22/22_lever", false);
                 m_animationLever.onFinish = finish => // когда проигралась анимация 
                     {
                         m_anim_BLPodParomIdle10.StopAndHide();
                         m_anim_BLPodezd11.StopAndHide();
                         Debug.Log("без доски c паром айдл прячем"  );
                         m_anim_BLEdetNazad9.Rewind(); // перематываем анимацию в начальное состояние
                         m_anim_BLEdetNazad9.ShowAndPlay(); //проигрывается анимация колеса с паром назад
                         AudioSystem.PlaySound("22/22_move_wheel", false);
                         Debug.Log("без доски c паром назад");
                         m_anim_BLEdetNazad9.onFinish = endanim => //когда проиграла анимация колеса назад
                         {
                           m_anim_BLEdetNazad9.StopAndHide();// анимация колеса назад
                           m_anim_BLEdetNazad9.Rewind();// перематываем анимацию в начальное состояние
                           m_anim_BLPodezd11.Rewind();
                           m_anim_BLPodezd11.Show();
                           m_zoneLeverParBezDosok.Show(); // проявляем зону рычага, чтобы можно было снова тыкнуть
                         };
                    };
                if (!GameState.Has(GS_BOARD_APPLY))
                {
                    m_zoneApplyBoards.Show();
                }
                
            }
           m_pointer = !m_pointer;
         });//активируем 
         
         // Третья зона нажатия рычага с досками без пара
        AddTrigger(m_zoneDoskiBezPara, task =>
        {
            
            // движение колеса с доской 

            Debug.Log("доски без пара старт"  );
            if (m_pointer) // якорь движения
            {
                m_zoneDoskiBezPara.Hide(); // скрываем зону рычага  
                m_animationLever.Play(); //проигрывается анимация рычага 
                AudioSystem.PlaySound("22/22_lever", false);
                m_animationLever.onFinish = finish => // когда проигралась анимация 
                    {
                        m_anim_SLPodezdBezPara14.Play();
                        AudioSystem.PlaySound("22/22_move_wheel", false);
                        m_anim_SLPodezdBezPara14.onFinish = endanim => //когда проиграла анимация колеса вперед
                        {
                           
                            
                            m_zoneDoskiBezPara.Show(); // проявляем зону рычага
                            m_anim_SLPodezdBezPara14.StopAndHide();
                            m_anim_SLEdetNazadBezPara15.Show();
                            Debug.Log(m_pointer);
                        };
                    };
               
                Debug.Log("Lever move right");
                m_zoneApplyBoards.Hide();
         
            } else { //движение колеса с доской назад
                 Debug.Log("Lever move left");
                 m_zoneDoskiBezPara.Hide(); // скрываем зону рычага, чтобы нельзя было дважды тыкнуть
                 m_animationLever.PlayBackwards(); //проигрывается анимация рычага в обратную сторону
                 AudioSystem.PlaySound("22/22_lever", false);
                 m_animationLever.onFinish = finish => // когда проигралась анимация 
                     {
                         
                         m_anim_SLEdetNazadBezPara15.Play(); //проигрывается анимация колеса с доской без пара назад
                         AudioSystem.PlaySound("22/22_move_wheel", false);
                         m_anim_SLEdetNazadBezPara15.onFinish = endanim => //когда проиграла анимация колеса назад
                         {
                           m_anim_SLEdetNazadBezPara15.StopAndHide();// анимация колеса назад
                           m_anim_SLEdetNazadBezPara15.Rewind();// перематываем анимацию в начальное состояние
                           m_anim_SLPodezdBezPara14.Rewind();// перематываем анимацию в начальное состояние
                           m_anim_SLPodezdBezPara14.Show();
                           
                           
                           m_zoneDoskiBezPara.Show(); // проявляем зону рычага, чтобы можно было снова тыкнуть
                           Debug.Log(m_pointer);
                         };
                    }; 
                if (!GameState.Has(GS_BOARD_APPLY))
                {
                    m_zoneApplyBoards.Show();   
                }
                
            }
            
           m_pointer = !m_pointer;
         });//активируем 
        
         // Final lever press with boards and steam: drives the wheel forward, sets the hatch-open
         // flag and opens the door. A task is used here, not a plain trigger, so that a completed
         // run can be restored.
         AddTriggerTask(m_zoneLeverSteramDoskiOk, task =>
        {
            //если доска есть условие Зона где есть доска и пар
            if(!task.complete)
            {
                Debug.Log("доски и пар старт"  );
                // A press with m_pointer false does nothing here; this zone is only shown when
                // ValidateLayers sees m_pointer true.
                if (m_pointer) // якорь движения
                {
                    //нажимаем рычаг
                    m_zoneLeverSteramDoskiOk.Hide(); // скрываем зону рычага  
                    m_animationLever.Play(); //проигрывается анимация рычага 
                    AudioSystem.PlaySound("22/22_lever", false);
                    m_animationLever.onFinish = finish => // когда проигралась анимация 
                        {
                            m_anim_SLPodezdSParom16.Play(); //проигрывается анимация колеса с паром вперед

                            AudioSystem.PlaySound("22/22_move_wheel", false);

                            Debug.Log("Анимация вперед играется");
                            m_anim_SLPodezdSParom16.onFinish += endanim => //когда проиграла анимация колеса вперед
                        
                            {
                                m_anim_SLPodezdSParom16.Hide(); //скрываем 
                                m_anim_SLIdlePodParom17.ShowAndPlay(); // покзываем колесо idle
                                AudioSystem.PlaySound("22/22_rotate_wheel", true);
                                GameState.SetIfNot(GS_HATCH_OPEN);
                                m_anim_door3.Play(); // проигрываем анимацию открывания двери
                               
                                // The goal is marked only if the panel exists, so the scene also
                                // runs without it.
                                if (IngamePanel.instance != null) {
                                    IngamePanel.instance.CompleteGoal(9, 1);
                                }
                                AudioSystem.PlaySound(  "22/22_hatch_opened", false);
                                m_zoneLevelVenting.Show();
                                
                                m_anim_door3.onFinish += // когда проигралась анимация 
                                    openprohod => {

                                        m_zoneLevelVenting.Show();
                                    };
                                    
                                Debug.Log("Колесо закрутилось");
                                Debug.Log(m_pointer);
                    };
                    };
               
                Debug.Log("Lever move right");
            

                }
                
            } else {
                 // если дверь уже открыта
                m_zoneLeverSteramDoskiOk.Hide(); // скрываем зону рычага, чтобы нельзя было дважды тыкнуть
        
                m_animationLever.Rewind();
                // Rewinds to the start, then to the 0.666 point, to show the lever held down
                // without playing it.
                m_animationLever.Rewind(0.666f); // перематываем анимацию рычага
                m_anim_SLPodezdSParom16.Hide(); //скрываем
                
                m_anim_SLIdlePodParom17.Show(); // покзываем колесо idle
                m_anim_SLIdlePodParom17.Rewind(true);
                GameState.SetIfNot(GS_HATCH_OPEN);
                m_anim_door3.Rewind(true);// перематываем анимацию открывания двери в конечное состояние
                m_zoneLevelVenting.Show();
            }
         }, null);//общая подсказка пербираем колесо

        ShowTipOnClick(m_zoneApplyBoards, "22_wheel_without_boards");//не дотягиваться
        //накинули доски 
        
        AddApplyToolTask("20_board", m_zoneApplyBoards, task =>
        {
            if (!task.complete) {
                m_zoneApplyBoards.Hide();
                
                AudioSystem.PlaySound("22/22_insert_boards", false);
            } else {
               
                m_zoneApplyBoards.Hide();
            }
          // The board flag is set on both branches, so a restored task also gives the boards-in
          // wheel poses.
          GameState.SetIfNot(GS_BOARD_APPLY);
          Debug.Log("Вставили доски");
          ValidateLayers();
        }, false);// Вставили доски
        //Подсказка рычаг
       
        ShowTipOnClick(m_zoneLeverTip, "22_lever");//поломан был рычаг
        ShowTipOnClick(m_zoneApplyBinocular, "22_binocular");

        // Both paths show the telescope and the no-lens layer, and open the binocular zoom for the
        // next step.
        AddApplyToolTask("20_broken_telescope", m_zoneApplyBinocular, task =>
        {
            if (!task.complete) {
                m_zoneApplyBinocular.Hide();
                m_binokl.Show();
                AudioSystem.PlaySound("22/22_binokl_insert", false);
            } else {
                // Телескоп уже был вставлен
                m_zoneApplyBinocular.Hide();
                m_binokl.Show();
            }
            m_layerNotLense.Show();
            m_zoneZoomBinocular.Show();
            ValidateLayers();
        }, false);// Вставили телескоп
        
        ValidateLayers();
       }
    /// <summary>
    /// Close-ups set flags that this scene reads, such as the lock batten and the lens, so the
    /// layers are rebuilt when one closes.
    /// </summary>
    public override void OnZoomClose(ZoomScene zoom)
    {
        base.OnZoomClose(zoom);

        ValidateLayers();
      
    }
   
    public override void OnLeave()
    {
        base.OnLeave();
        AudioSystem.StopSound("22/22_steam_idle");
        AudioSystem.StopSound("22/22_rotate_wheel");
        // Looping sounds started here and in ValidateLayers go on until stopped, so they are all
        // stopped on leaving.
        AudioSystem.StopInternoise();
    }
    
    /// <summary>
    /// Rebuilds zones and layers from flags. The blocks run in order and later ones win; the
    /// hatch-open block comes last and hides every lever zone.
    /// </summary>
    public override void ValidateLayers()
    {
        base.ValidateLayers();
        // The lever becomes usable once its batten is fixed in the lock close-up; that is recorded
        // here as the lever-active flag.
        if (GameState.Has("22_zoom_lock_batten_apply"))
        {
            m_zoneLever.Show();
            m_zoneLeverTip.Hide();
            GameState.SetIfNot(GS_LEVER_ACTIVE);
        }
        
        // Reads the pipe close-up's bolt flag directly. The smoke and the steam loop start again
        // on each call while the flag is set.
        if (GameState.Has("21_zoom_tube_lamb_bolt_apply"))
        {
            
            m_anim_smoke_IDLE8.ShowAndPlay();
            AudioSystem.PlaySound( "22/22_steam_idle", true);
            GameState.SetIfNot(GS_STEAM_IS_ACTIVE);
            
        }

        if (GameState.Has(GS_STEAM_IS_ACTIVE) && GameState.Has(GS_LEVER_ACTIVE) && !GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_HATCH_OPEN))
        {
            m_zoneLever.Hide();
            m_zoneDoskiBezPara.Hide();
            m_zoneLeverParBezDosok.Show();
            Debug.Log("включили зону рычага с паром при колесе без досок.");
        }

        // Needs m_pointer true, so a press that leaves the wheel forward does not reset the pose
        // to the back position.
        if (!GameState.Has(GS_BOARD_APPLY) && GameState.Has(GS_STEAM_IS_ACTIVE) && m_pointer && !GameState.Has(GS_HATCH_OPEN) && GameState.Has(GS_LEVER_ACTIVE) && GameState.Has("22_zoom_lock_batten_apply"))
        {
            m_zoneLever.Hide();
           m_zoneLeverParBezDosok.Show();
           m_zoneDoskiBezPara.Hide();
           m_anim_BLPodezdBezPara12.Hide();
           m_anim_SLPodezdBezPara14.Hide();
           m_anim_BLPodezd11.Show();
            Debug.Log("Без досок но с паром");
        } 
       
        if (GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_STEAM_IS_ACTIVE) && m_pointer && !GameState.Has(GS_HATCH_OPEN) && GameState.Has("22_zoom_lock_batten_apply") )
        {
            m_zoneLever.Hide();
            m_zoneLeverParBezDosok.Hide();
            m_zoneDoskiBezPara.Show();
            m_anim_BLPodezdBezPara12.Hide();
            m_anim_BLPodezd11.Hide();
            m_anim_SLPodezdBezPara14.Show();
            Debug.Log("Вставили доски пара нет");
        }

        // Boards are in but there is no lever yet: only the wheel pose changes, and no lever zone
        // is shown.
        if (GameState.Has(GS_BOARD_APPLY) && !GameState.Has(GS_STEAM_IS_ACTIVE) && m_pointer && !GameState.Has(GS_HATCH_OPEN) && !GameState.Has("22_zoom_lock_batten_apply"))
        {
            m_anim_BLPodezdBezPara12.Hide();
            m_anim_BLPodezd11.Hide();
            m_anim_SLPodezdBezPara14.Show();
            Debug.Log("Вставили доски пара нет рычаг недоступен");
        }
       
       // Boards, steam and lever all in place: only the final lever zone is enabled, and the
       // forward animation is rewound to its start.
       if (GameState.Has(GS_BOARD_APPLY) && GameState.Has(GS_STEAM_IS_ACTIVE) && m_pointer && !GameState.Has(GS_HATCH_OPEN) && GameState.Has("22_zoom_lock_batten_apply"))
        {
            Debug.Log("Финальный стейт");
            m_zoneLever.Hide();
            m_zoneLeverParBezDosok.Hide();
            m_zoneDoskiBezPara.Hide();
            m_zoneLeverSteramDoskiOk.Show();
            m_anim_BLPodezdBezPara12.StopAndHide();
            m_anim_SLPodezdBezPara14.StopAndHide();
            m_anim_BLPodezd11.StopAndHide();
            m_anim_SLPodezdSParom16.Rewind();
            m_anim_SLPodezdSParom16.Show();
            Debug.Log("Вставили доски пар есть");
        }

         if (GameState.Has(GS_BOARD_APPLY) && GameState.Has(GS_STEAM_IS_ACTIVE) && m_pointer && !GameState.Has(GS_HATCH_OPEN) && !GameState.Has("22_zoom_lock_batten_apply"))
        {
            Debug.Log("Финальный стейт без рычага");
            m_anim_BLPodezdBezPara12.StopAndHide();
            m_anim_SLPodezdBezPara14.StopAndHide();
            m_anim_BLPodezd11.StopAndHide();
            m_anim_SLPodezdSParom16.Rewind();
            m_anim_SLPodezdSParom16.Show();
            Debug.Log("Вставили доски пар есть, рычаг не фурычит");
        }

        // Restores the open hatch on every call. Rewinding to the start and then to the end gives
        // the final door frame whatever the playhead was.
        if (GameState.Has(GS_HATCH_OPEN))
        {
            AudioSystem.PlaySound("22/22_rotate_wheel", true);
               m_anim_door3.Rewind();// перематываем анимацию открывания двери в начало
               m_anim_door3.Rewind(true);// и сразу в конечное состояние
               m_anim_door3.Show();
               m_anim_door3.Stop();
               m_zoneLevelVenting.Show();
                m_zoneLever.Hide(); 
                m_zoneLeverParBezDosok.Hide();
                m_zoneLeverSteramDoskiOk.Hide();
                m_zoneDoskiBezPara.Hide();
            }
        if (GameState.Has("22_entrance_base_lense_used"))
        {
            m_layerNotLense.Hide();
        } //solved

        // The boiler handle and magnet sprites stay only until the player holds those items.
        m_layerHandleKotel.visible = !Tools.Have("22_handle");

        m_layerMagnette.visible = !Tools.Have("22_magnet");

        if (GameState.Has("22_entrance_base_lense_used"))
        {
            m_zoneZoomBinocular.Hide();
            m_zoomAirship.Show();
            if(!GameState.Has("22_zoom_airship_code_seen"))
            {
                GameState.Set("mq_22_need_to_see_code", true);
            }
        } //solved
            if (GameState.Has("22_zoom_lock_cover_disable"))
        {
            m_mg12.Hide();
        } //solved
        
        // The lock hint turns on once the airship code is seen and stays on until the lock is
        // solved.
        if(!GameState.Has("22_zoom_lock_solved") && GameState.Has("22_zoom_airship_code_seen"))
        {
            GameState.Set("mq_22_need_to_solve_code", true);
        }

    }

}
