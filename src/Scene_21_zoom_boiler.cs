/*
 * Drives a zoomed boiler view in three steps: the player applies the handle tool, clicks the valve
 * zone that then appears to stop the steam, and then finds the lens, which becomes reachable only
 * after the valve is turned. Progress is kept as game-state flags. Each task callback has one
 * branch for first-time completion, with animations and sounds, and one for an already-complete
 * task that puts animations straight into their end state. ValidateLayers reads the flags to swap
 * the lens zone with its tip zone and disables the scene once both the valve and lens flags are
 * set.
 */
using UnityEngine;

public class Scene_21_zoom_boiler : ZoomSceneTall
{
    public const string GS_VALVE_CLICK = "21_zoom_boiler_valve_click";
    public const string GS_LENS_FIND   = "21_zoom_boiler_lens_find";
    public const string GS_RUCHKA_INSERT = "21_zoom_boiler_ruchka_insert";
    
    //tall
    [SerializeField] CompositionSequence m_animationHandleInserting; //вставили ручку
    [SerializeField] CompositionSequence m_animationHandleRotation; //провернули кран
    [SerializeField] CompositionSequence m_animationSteam; //анимация пара

    [SerializeField] ActiveZone m_zoneApplyHandle;
    [SerializeField] ActiveZone m_zoneClickValve; //="21_zoom_boiler_valve_click"
    [SerializeField] ActiveZone m_zoneLens;
    [SerializeField] ActiveZone m_zoneLenceTip;

    //tall
    [SerializeField] Sprite m_layerLens;

    public override void Awake()
    {
        base.Awake();
        m_returnLocationID = "21_mountain_road";
        m_animationHandleInserting.Stop();
        m_animationHandleRotation.StopAndHide();
        // The valve and lens zones start hidden, so only the handle zone can be used at first.
        m_zoneClickValve.Hide();
        m_zoneLens.Hide();
    }

    public override void Start()
    {
        base.Start();

        ShowTipOnClick(m_zoneApplyHandle, "21_zoom_boiler_need_handle");//Ручку подo вах
        ShowTipOnClick(m_zoneLenceTip, "21_zoom_boiler_lence");//не дотянуась
        AudioSystem.PlaySound( "21/21_steam_1_idle_zoom", true);
         
        AddApplyToolTask("22_handle", m_zoneApplyHandle, task =>
        {
            // The insert flag is set in both branches, so it holds whether the handle goes in now
            // or went in earlier.
            GameState.SetIfNot(GS_RUCHKA_INSERT);
            if (!task.complete) {
                m_zoneApplyHandle.Hide();

                m_animationHandleInserting.Play();
                AudioSystem.PlaySound("21/21_insert_handle", false);
                // The valve zone appears only when the insert animation finishes, so the valve
                // cannot be clicked while the handle is still going in.
                m_animationHandleInserting.onFinish += 
                    finish => { m_zoneClickValve.Show(); };
            } else {
                // Ручка уже была вставлена
                m_zoneApplyHandle.Hide();
                m_animationHandleInserting.Rewind(true); // перематываем в конечное состояние
                m_zoneClickValve.Show();
            }
        }, false);//активируем ручку котла

        AddTriggerTask(m_zoneClickValve, task =>
        {
            if (!task.complete)
            {
                m_animationHandleInserting.StopAndHide();
                m_animationHandleRotation.ShowAndPlay();
                AudioSystem.PlaySound("21/21_ventil", false);
                // The steam fades at 1.1 s and its idle loop stops at 1.3 s, both timed from the
                // start of the rotation.
                AddTimer(1.1f, timer => m_animationSteam.FadeOutAndHide());
                AddTimer(1.3f, timer => AudioSystem.StopSound( "21/21_steam_1_idle_zoom"));
                m_animationHandleRotation.onFinish +=
                 finish =>
                 {
                     Debug.Log("steam_stop_1");
                     m_zoneClickValve.Hide();
                     // The flag must be set before ValidateLayers, which uses it to show the lens
                     // zone and hide the lens tip zone.
                     GameState.SetIfNot(GS_VALVE_CLICK);
                     ValidateLayers();
                 };

            }
            else
            {
                // Кран уже был повернут
                m_animationHandleInserting.StopAndHide();
                m_animationHandleRotation.Show();
                m_animationHandleRotation.Rewind(false);
                // The rotation ends at its final frame, the same as after a played turn.
                m_animationHandleRotation.Rewind(true);
                m_animationSteam.StopAndHide();
                Debug.Log("steam_stop_2");
                AudioSystem.StopSound( "21/21_steam_1_idle_zoom");
                m_zoneClickValve.Hide();
                GameState.SetIfNot(GS_VALVE_CLICK);
                ValidateLayers();
            }

        }, Cursor.Type.HandAnimated);
       
        // надо докрутить кран бойлера
        AddFindToolTask("21_lens", m_layerLens.gameObject, m_zoneLens, task =>
        {
            GameState.SetIfNot(GS_LENS_FIND);
            ValidateLayers();
        });//ищем линзу


    }
    //выключение звуков при уходе со сцены
     public override void OnLeave()
    {
        base.OnLeave();
        // The steam loop started in Start is stopped on leaving, in case the valve was never
        // turned.
        AudioSystem.StopSound("21/21_steam_1_idle_zoom");
    }

    public override void ValidateLayers ()
     {
        base.ValidateLayers();

        m_zoneLens.visible = GameState.Has(GS_VALVE_CLICK);
        m_zoneLenceTip.visible = !GameState.Has(GS_VALVE_CLICK);
        // Both flags are needed; with the valve turned but the lens not yet found, the scene stays
        // enabled.
        if(GameState.Has(GS_LENS_FIND) && GameState.Has(GS_VALVE_CLICK))
        {
            Disable();
        }


     }
}
