/*
 * Runs the cave location: a lever-driven wagon cycle, an ore chute and a bridge that opens the way
 * onward. Start registers trigger tasks whose callbacks take a complete flag: false plays the
 * animations live with sound, true jumps straight to the finished state. ViezdEmpty and
 * OtyezdEmpty each register one half of the empty wagon cycle. When one half ends, it re-registers
 * the other through RevertTask, so the two levers can be pulled again and again. ValidateLayers
 * reads GameState and the inventory to show the ore zone, tube layer and key sprite that fit saved
 * progress, at the end of Start and whenever a zoom closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Scene_110_cave : QuestScene
{
    [SerializeField] private ActiveZone m_zonePortal111Wellspring;
    [SerializeField] private ActiveZone m_zonePortalBack;
    [SerializeField] private ActiveZone m_zoneZoomTube;
    [SerializeField] private ActiveZone m_zoneLeverVagonEmpty;
    [SerializeField] private ActiveZone m_zoneLeverVagonEmptyFirst;
    [SerializeField] private ActiveZone m_zoneLeverVagonFree;
    [SerializeField] private ActiveZone m_zoneLeverVagonFull;
    [SerializeField] private ActiveZone m_zoneRudaVagon;
    [SerializeField] private ActiveZone m_zoneRudaEmpty;
    [SerializeField] private ActiveZone m_zone_zoom_oblomki;
    [SerializeField] private ActiveZone m_zoneWayFindTip;
    [SerializeField] private GameContainer m_standWhole18;
    [SerializeField] private CompositionSequence m_wagon115;
    [SerializeField] private GameContainer m_chain121;
    [SerializeField] private GameContainer m_basketChain127;
    [SerializeField] private Sprite m_keyCrashed8;
    [SerializeField] private Sprite m_crashed19;
    [SerializeField] private Sprite m_crashed26;
    [SerializeField] private Sprite m_crashed37;
    [SerializeField] private Sprite m_layerOpenTube;
    [SerializeField] private CompositionSequence m_anim_korzina;
    [SerializeField] private CompositionSequence m_anim_LevelUp;
    [SerializeField] private CompositionSequence m_anim_LeverDown;
    [SerializeField] private CompositionSequence m_anim_NasipaemRduVagon;
    [SerializeField] private CompositionSequence m_anim_PodnimaetsyaMost;
    [SerializeField] private CompositionSequence m_anim_redLamp;
    [SerializeField] private CompositionSequence m_anim_sipetsyaRda;
    [SerializeField] private CompositionSequence m_anim_tubeLever;
    [SerializeField] private CompositionSequence m_anim_vagonetkaPustaya;
    [SerializeField] private CompositionSequence m_anim_vagonPustaya_first;
    [SerializeField] private CompositionSequence m_anim_viezdVagonetki;


    public const string GS_EMPTY_VAGON_ON_RAIL = "110_empty_vagon_on_rail";
    public const string GS_FULL_VAGON_ON_RAIL = "110_full_vagon_on_rail";
    public const string GS_VAGON_NOT_ON_RAIL = "110_vagon_not_on_rail";
    /// <summary>
    /// Set once the first departure has run, live or restored, and read in Start so the whole stand
    /// sprite only appears before that.
    /// </summary>
    public const string GS_VAGON_FIRST_PLAYED = "110_vagon_first_played";

    /// <summary>
    /// Tasks for the wagon cycle. m_viezdEmptyTask is on the free lever and m_otyezdEmtyTask on the
    /// empty-wagon lever. m_otyezdEmtyFirstTask is on the lever used only for the first departure.
    /// RevertTask calls ViezdEmpty or OtyezdEmpty, which reassign the first two fields, so after a
    /// revert they point at the new registration.
    /// </summary>
    private TriggerTask m_viezdEmptyTask;
    private TriggerTask m_otyezdEmtyFirstTask;
    private TriggerTask m_otyezdEmtyTask;

    /// <summary>
    /// Sets the resting look before Start restores progress. It hides the onward portal, the ore
    /// zones, the debris zoom and three of the four lever zones, leaving the free-wagon lever
    /// clickable. It also stops the sequences, so the tasks and ValidateLayers in Start only need
    /// to show what the saved state calls for.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Debug.Log ("startLoc110");
        #region links
        // The onward link is created here, but its zone is hidden below and is only shown once the
        // full-wagon task has finished.
        CreateLevelLink(m_zonePortal111Wellspring, "111_wellspring",Cursor.Type.MoveUp);
        CreateLevelLink(m_zonePortalBack, "109_elevator",Cursor.Type.MoveDown);
       
        m_returnLocationID = "109_elevator";
        #endregion links  
        
        #region render
        m_zoneLeverVagonEmpty.Hide();
        m_zoneLeverVagonEmptyFirst.Hide();
        m_zoneLeverVagonFull.Hide();
        m_zonePortal111Wellspring.Hide();                                    
        m_zoneRudaEmpty.Hide();
        m_zoneRudaVagon.Hide();
        m_zone_zoom_oblomki.Hide();

        // LevelUp and tubeLever are only stopped, so they stay visible at rest; the other
        // sequences stay hidden until a task shows them.
        m_anim_LevelUp.Stop();
        m_anim_LeverDown.StopAndHide();
        m_anim_NasipaemRduVagon.StopAndHide();
        m_anim_PodnimaetsyaMost.StopAndHide();
        m_anim_redLamp.StopAndHide();
        m_anim_sipetsyaRda.StopAndHide();
        m_anim_tubeLever.Stop();
        m_anim_vagonetkaPustaya.StopAndHide();
        m_anim_vagonPustaya_first.StopAndHide();
        m_anim_viezdVagonetki.StopAndHide();

        m_wagon115.Hide();
        m_chain121.Show();
        m_basketChain127.Hide();
        m_crashed19.Hide();
        m_crashed26.Hide();
        m_crashed37.Hide();

        m_layerOpenTube.Hide();
        #endregion
	}

	public override void Start()
	{
		base.Start();
        CreateZoomLink(m_zoneZoomTube, "110_zoom_tube");
        CreateZoomLink(m_zone_zoom_oblomki, "110_zoom_crush"); 

        ShowTipOnClick(m_zoneWayFindTip,"110_way_find_tip");

        AudioSystem.StopMusic();
        AudioSystem.PlayInternoise("110/110_internoise");

        // The intact stand shows only until the first departure has run; the first-departure task
        // hides it both live and when restoring.
        if (!GameState.Has(GS_VAGON_FIRST_PLAYED))
        {
            m_standWhole18.Show();
        }

        // Registered before ViezdEmpty and OtyezdEmpty because their callbacks read
        // m_otyezdEmtyFirstTask.complete to decide which departure lever to show once the wagon
        // rolls in.
        m_otyezdEmtyFirstTask =  AddTriggerTask(m_zoneLeverVagonEmptyFirst, task =>
        {
            Debug.Log ("Стартует таск отъезда пустой вагонетки");
            m_zoneLeverVagonEmptyFirst.Hide();
            // Live run: the lever bounces, and the stand is swapped for the first-departure
            // sequence. When that sequence ends, the empty wagon sprite, the free lever and the
            // debris zoom appear and the first-played flag is set.
            if(!task.complete)
            {
                m_anim_LevelUp.Play();
                Debug.Log ("Рычаг первого пустого проезда пошел");
                // Lever bounce: on reaching its end the sequence is rewound to the end and played
                // backwards, and onFinish is swapped for a handler that parks it at the start.
                // Reassigning onFinish inside the handler matters, since keeping the first handler
                // would restart the backward play each time it finished.
                m_anim_LevelUp.onFinish =  fin => 
                {
                    m_anim_LevelUp.Stop();
                    m_anim_LevelUp.Rewind(true);
                    m_anim_LevelUp.PlayBackwards();
                    m_anim_LevelUp.onFinish = fin2 =>
                    {
                        
                        m_anim_LevelUp.Rewind(false);
                        m_anim_LevelUp.Stop();
                    };
                };

                m_anim_viezdVagonetki.StopAndHide();
                m_standWhole18.Hide();
                m_anim_vagonPustaya_first.Show();
                Debug.Log ("Появился первый проезд вагонетки");
                // The double rewind ends on Rewind(false), the position the lever handler also
                // uses to park its sequence, so Play runs from that point.
                m_anim_vagonPustaya_first.Rewind(true);
                m_anim_vagonPustaya_first.Rewind(false);
                m_anim_vagonPustaya_first.Play();
                AudioSystem.PlaySound("110/110_vagonetka_crash");

                Debug.Log ("Проигрывается первый проезд вагонетки");
               m_anim_vagonPustaya_first.onFinish = fin =>
                {
                    Debug.Log ("закончился первый проезд вагонетки");
                    m_zoneLeverVagonFree.Show();
                    m_anim_vagonPustaya_first.StopAndHide();
                    m_anim_vagonetkaPustaya.Show();
                    m_zone_zoom_oblomki.Show();    
                    GameState.SetIfNot (GS_VAGON_FIRST_PLAYED);
                };
                // Reverting the free-lever task lets the free lever bring in a new empty wagon
                // after this departure. The null check covers this callback running before
                // ViezdEmpty has assigned the field, because this task is registered earlier in
                // Start.
                if (m_viezdEmptyTask != null) RevertTask(m_viezdEmptyTask, ViezdEmpty);
            }else{
                // Restore branch: puts the first departure's end state in place without animation
                // or sound: stand hidden, debris zoom and empty wagon shown, flag set.
                m_anim_vagonPustaya_first.Show();
                Debug.Log ("первый проезд вагонетки показали после обновления");
                m_anim_vagonPustaya_first.Rewind(false);
                m_anim_vagonPustaya_first.Rewind(true);
                Debug.Log ("первый проезд вагонетки смотали вперед после обновления");
                m_zone_zoom_oblomki.Show();
                m_standWhole18.Hide(); 
                GameState.SetIfNot (GS_VAGON_FIRST_PLAYED);
                m_anim_vagonPustaya_first.StopAndHide();
                m_anim_vagonetkaPustaya.Show();
            }
            
        });    
        ViezdEmpty();
        OtyezdEmpty();

        // A plain click handler rather than a trigger task, so pouring ore onto the bare track is
        // not saved and can be repeated. The zone is hidden while the pour plays and shown again
        // when it ends, so it can't be restarted mid-animation.
        m_zoneRudaEmpty.onMouseClick += click => 
        {
            m_zoneRudaEmpty.Hide(); 
            m_anim_tubeLever.Play();
            m_anim_sipetsyaRda.ShowAndPlay();
            AudioSystem.PlaySound("110/110_coal fray");

            m_anim_sipetsyaRda.onFinish = fin =>
            {     
                m_anim_sipetsyaRda.StopAndHide();
                m_zoneRudaEmpty.Show();
            };
        };               
        
        // Loading ore into a wagon on the rails. Every lever and ore zone is hidden first so
        // nothing else can move the wagon, and afterwards only the full-wagon lever is shown.
        AddTriggerTask(m_zoneRudaVagon, task =>
        {      
            m_zoneRudaVagon.Hide();  
            m_zoneRudaEmpty.Hide();  
            m_zoneLeverVagonEmpty.Hide(); 
            m_zoneLeverVagonFree.Hide();
            m_zoneLeverVagonEmptyFirst.Hide();           
            if (!task.complete)
            {
                m_anim_tubeLever.Play();
                m_anim_NasipaemRduVagon.ShowAndPlay();
                AudioSystem.PlaySound("110/110_coal fray_load");
                m_anim_NasipaemRduVagon.onFinish = fin =>
                {   
                    m_anim_NasipaemRduVagon.StopAndHide();
                    m_zoneLeverVagonFull.Show();
                 
                    m_anim_viezdVagonetki.StopAndHide();
                    m_anim_vagonPustaya_first.StopAndHide();
                    // The bridge sequence is shown parked at the Rewind(false) position; the
                    // full-wagon task later plays it from there.
                    m_anim_PodnimaetsyaMost.Show();
                    m_anim_PodnimaetsyaMost.Rewind(true);
                    m_anim_PodnimaetsyaMost.Rewind(false);
                    m_anim_NasipaemRduVagon.StopAndHide();
                    m_anim_korzina.StopAndHide();
                    // The three crashed sprites appear one 0.1 s timer after loading ends,
                    // alongside the full-wagon lever.
                    AddTimer(0.1f, timer =>
                    {
                        m_crashed19.Show();
                        m_crashed26.Show();
                        m_crashed37.Show();
                    });
                    Debug.Log ("Вагон насыпан");
                };                
            }else{
                m_anim_viezdVagonetki.StopAndHide();
                m_anim_vagonPustaya_first.StopAndHide();
                m_anim_PodnimaetsyaMost.Show();
                m_anim_PodnimaetsyaMost.Rewind(true);
                m_anim_PodnimaetsyaMost.Rewind(false);
                 
                m_anim_korzina.StopAndHide();
                m_zoneLeverVagonFull.Show();
                AddTimer(0.1f, timer =>
                {
                    m_crashed19.Show();
                    m_crashed26.Show();
                    m_crashed37.Show();
                });
                Debug.Log ("Вагон насыпан2");
            }      
        }); 
        
        // Sends the full wagon. The live run plays the bridge sequence and reveals the portal to
        // the next location when it ends. The restore branch parks the bridge at the Rewind(true)
        // position, the end the lever bounce uses before playing backwards, and reveals the portal
        // at once. Either way the way-finding tip zone is hidden when the portal appears.
        AddTriggerTask(m_zoneLeverVagonFull,  task => 
        {    
            Debug.Log ("полный вагон поехал");

            m_crashed19.Show();
            m_crashed26.Show();
            m_crashed37.Show();
            m_zoneRudaEmpty.Hide();
            m_zoneRudaVagon.Hide();
            m_zoneLeverVagonFull.Hide();                       
            if (!task.complete)
            {
                m_anim_korzina.StopAndHide();
                m_anim_NasipaemRduVagon.StopAndHide();
                m_anim_vagonetkaPustaya.StopAndHide();
                m_anim_PodnimaetsyaMost.Play();
                AudioSystem.PlaySound("110/110_vagonetka_crash_3");
                m_anim_PodnimaetsyaMost.onFinish = fin =>
                {
                    m_zonePortal111Wellspring.Show();
                    m_zoneWayFindTip.Hide();
                };                    
            }else{
                m_anim_korzina.StopAndHide();
                m_anim_PodnimaetsyaMost.Rewind(false);
                m_anim_PodnimaetsyaMost.Rewind(true);
                m_anim_vagonetkaPustaya.StopAndHide();
                m_zonePortal111Wellspring.Show();
                m_zoneWayFindTip.Hide();
            }     
        });
        ValidateLayers();
    }

    /// <summary>
    /// Registers the free-lever task that brings an empty wagon onto the rails, storing it in
    /// m_viezdEmptyTask so RevertTask can replace it. Once the wagon is in, the first-departure
    /// lever shows if the first departure hasn't happened, otherwise the regular one. Then the
    /// departure task is reverted so the wagon can leave again.
    /// </summary>
    private void ViezdEmpty()
    {
        Debug.Log ("Старт выезд эмпти");
        m_viezdEmptyTask = AddTriggerTask(m_zoneLeverVagonFree, task =>
        {     
            m_zoneRudaEmpty.Hide();                        
            if (!task.complete)
            {                 
                Debug.Log ("Дергаем рычаг. пустого вагона на рельсах нет");
                m_zoneLeverVagonFree.Hide();

                m_anim_LevelUp.Play();
                AudioSystem.PlaySound("110/110_vagonetka");

                Debug.Log ("Рычаг обычного пустого проезда пошел");
                m_anim_LevelUp.onFinish =  fin => 
                {
                    m_anim_LevelUp.Stop();
                    m_anim_LevelUp.Rewind(true);
                    m_anim_LevelUp.PlayBackwards();
                    m_anim_LevelUp.onFinish = fin2 =>
                    {
                        
                        m_anim_LevelUp.Rewind(false);
                        m_anim_LevelUp.Stop();
                    };
                };

                m_anim_viezdVagonetki.ShowAndPlay();
                m_anim_viezdVagonetki.onFinish =  fin =>
                {        
                    if(!m_otyezdEmtyFirstTask.complete){
                        m_zoneLeverVagonEmptyFirst.Show();
                        Debug.Log ("показали зону рычага дергания для первого выезда");
                    }else{
                        m_zoneLeverVagonEmpty.Show();
                        Debug.Log ("показали зону рычага дергания для не первого выезда");
                        // Loading ore into the wagon is offered only once the tube is open and the
                        // first departure is past; the ore zone switches from the bare track to
                        // the wagon.
                        if(GameState.Has("110_tube_opened"))
                        {
                            m_zoneRudaEmpty.Hide();
                            m_zoneRudaVagon.Show();
                            Debug.Log ("Можно насыпать вагон");
                        }
                    }
                    if (m_otyezdEmtyTask != null) RevertTask(m_otyezdEmtyTask, OtyezdEmpty);
                    Debug.Log ("пустой вагон въехал на рельсы");  
                };                      
            }else{
                m_zoneLeverVagonFree.Hide();
                m_anim_viezdVagonetki.Show();
                m_anim_viezdVagonetki.Rewind(false);
                m_anim_viezdVagonetki.Rewind(true);
                
                if(!m_otyezdEmtyFirstTask.complete){
                    m_zoneLeverVagonEmptyFirst.Show();
                    Debug.Log ("показали зону рычага дергания для первого выезда");
                }else{
                    m_zoneLeverVagonEmpty.Show();
                    Debug.Log ("показали зону рычага дергания для не первого выезда");
                    if(GameState.Has("110_tube_opened"))
                    {
                        m_zoneRudaEmpty.Hide();
                        m_zoneRudaVagon.Show();
                        Debug.Log ("Можно насыпать вагон");
                    }
                }
                
                if(GameState.Has("110_tube_opened"))
                {
                    m_zoneRudaEmpty.Hide();
                    m_zoneRudaVagon.Show();
                    Debug.Log ("Можно насыпать вагон");
                }
                if (m_otyezdEmtyTask != null) RevertTask(m_otyezdEmtyTask, OtyezdEmpty);
            }
        }, Cursor.Type.HandAnimated);
    }

    /// <summary>
    /// Registers the regular departure lever. The live run shows m_wagon115 and plays the empty
    /// wagon crashing away. When it ends, the free lever returns and the free-lever task is
    /// reverted, closing the cycle back to ViezdEmpty. With the tube open, the ore zone goes back
    /// to pouring onto the bare track.
    /// </summary>
    private void OtyezdEmpty()
    {
             m_otyezdEmtyTask = AddTriggerTask(m_zoneLeverVagonEmpty, task =>
        {       
            if (!task.complete)
            {
                Debug.Log ("Дергаем рычаг. пустой вагон на рельсах");
                m_zoneLeverVagonEmpty.Hide();

                m_anim_LevelUp.Play();
                m_anim_LevelUp.onFinish =  fin => 
                {
                    m_anim_LevelUp.Stop();
                    m_anim_LevelUp.Rewind(true);
                    m_anim_LevelUp.PlayBackwards();
                    m_anim_LevelUp.onFinish = fin2 =>
                    {
                        
                        m_anim_LevelUp.Rewind(false);
                        m_anim_LevelUp.Stop();
                    };
                };
                m_anim_viezdVagonetki.StopAndHide();

                m_wagon115.Show();
                m_anim_vagonetkaPustaya.ShowAndPlay();
                AudioSystem.PlaySound("110/110_vagonetka_crash_2");

                m_anim_vagonetkaPustaya.onFinish = fin =>
                {
                    if(GameState.Has("110_tube_opened"))
                    {
                        m_zoneRudaEmpty.Show();
                        m_zoneRudaVagon.Hide();
                    }
                    m_zoneLeverVagonFree.Show();
                    if (m_viezdEmptyTask != null) RevertTask(m_viezdEmptyTask,  ViezdEmpty);
                    Debug.Log ("Вагонетка вышибла ключ");
                    m_zone_zoom_oblomki.Show();
                };
            }else{
                m_zoneLeverVagonEmpty.Hide();
                m_anim_viezdVagonetki.StopAndHide();
                m_anim_vagonetkaPustaya.Show();
                m_wagon115.Show();
                m_anim_vagonetkaPustaya.Rewind(false);
                m_anim_vagonetkaPustaya.Rewind(true);

                m_zoneLeverVagonFree.Show();
                if (m_viezdEmptyTask != null) RevertTask(m_viezdEmptyTask,  ViezdEmpty);
                if(GameState.Has("110_tube_opened"))
                {
                    m_zoneRudaEmpty.Show();
                    m_zoneRudaVagon.Hide();
                }
            }   
           
        }, Cursor.Type.HandAnimated);
    }
    /// <summary>
    /// Stops the cave ambience that Start began.
    /// </summary>
    public override void OnLeave()
    {
        base.OnLeave();
        AudioSystem.StopInternoise();
    }

    /// <summary>
    /// Re-applies ValidateLayers so flags or items changed inside the zoom show in this scene
    /// without reloading.
    /// </summary>
    public override void OnZoomClose(ZoomScene zoom)
    {
        base.OnZoomClose(zoom);
        ValidateLayers();
    }

    /// <summary>
    /// Turns a task back into a fresh one. It removes the GameState entry named after the task and
    /// drops the task from activeTasks by its trigger zone name. It clears every click handler on
    /// the zone, so the old callback cannot fire alongside the new one. Then addTask registers the
    /// replacement.
    /// </summary>
    void RevertTask (TriggerTask task, Action addTask)
    {
		GameState.Remove(task.name);
		activeTasks.Remove (task.trigger.name);

		task.trigger.onMouseClick = null;
        addTask();
    }

    /// <summary>
    /// With the tube open, the ore zone follows the free-lever task: after an empty wagon has been
    /// brought in, it offers loading into the wagon, otherwise pouring onto the track. It reads
    /// m_viezdEmptyTask, so ViezdEmpty must have run first; Start calls this last.
    /// </summary>
    public override void ValidateLayers()
    {
        base.ValidateLayers();      
        if (GameState.Has("110_tube_opened"))
        {
            if(m_viezdEmptyTask.complete){
                m_zoneRudaVagon.Show();
            }else{
                m_zoneRudaEmpty.Show();
            }
        }      
        // The crashed key sprite stays until the key is in the inventory.
        if (Tools.Have("110_key"))
        { 
            m_keyCrashed8.Hide();
        }

         if(GameState.Has("110_tube_opened")){
             m_layerOpenTube.Show();
         }

    }

    /// <summary>
    /// Checked in order, and the first match wins. First comes the debris zoom, while it is visible
    /// and the key isn't held. Next, with the key but the 109 part unsolved, comes the back portal,
    /// which also writes the two transition hint flags. Then the tube zoom, if the pick is held and
    /// the tube is closed. Otherwise the base candidate is used. With the key and the pick both
    /// held and 109 unsolved, the back portal wins even though the tube is closed.
    /// </summary>
    public override Vector2? GlobalHintCandidate()
    {
        if (m_zone_zoom_oblomki.visible && !Tools.Have("110_key")) return m_zone_zoom_oblomki.globalPos;
        if (Tools.Have("110_key") && !GameState.Has("109_ho_part_solved")) 
        {
            GameState.Set("is_transition_hinted", true);
            GameState.Set("is_portal_hinted", m_zonePortalBack.name);
            return m_zonePortalBack.globalPos;
        }
        if (Tools.Have("109_mine_pick") && !GameState.Has("110_tube_opened")) return m_zoneZoomTube.globalPos;
        return base.GlobalHintCandidate();
    }
}
