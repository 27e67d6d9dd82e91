/*
 * Drives a round zoom on a steam tube. Applying the lamb bolt tool plays the bolt animation, stops
 * the steam and swaps the batten tip zone for the batten find zone. The bolt and batten flags are
 * kept in game state, and ValidateLayers disables the scene once both are set. Start replaces the
 * normal steam loop with the zoomed one, and OnLeave stops the zoomed loop.
 */
using UnityEngine;

public class Scene_21_zoom_tube : ZoomSceneRound
{
    public const string GS_BATTEN_FIND  = "21_zoom_tube_batten_find";
    public const string GS_LAMB_BOLT_APPLY  = "21_zoom_tube_lamb_bolt_apply";

    //tall
    [SerializeField] CompositionSequence m_animBoltAction; //Вставили болт
    [SerializeField] CompositionSequence m_animSteam;

    [SerializeField] ActiveZone m_zoneBatten; 
    [SerializeField] ActiveZone m_zoneApplyLambBolt; //Болт с ламбой
    [SerializeField] ActiveZone m_zoneBattenTip; // подсказка 


    [SerializeField] Sprite m_layerBatten;
    public override void Awake()
    {
        base.Awake();

        m_animBoltAction.StopAndHide();
        // The batten zone stays hidden until the bolt is applied, so the batten cannot be found
        // first.
        m_zoneBatten.Hide();
        m_returnLocationID = "21_mountain_road";
    }

    public override void Start()
    {
        base.Start();
        AudioSystem.StopSound("21/21_steam_2_idle");
        AudioSystem.PlaySound("21/21_steam_2_idle_zoom", true);
        ShowTipOnClick(m_zoneBattenTip, "21_zoom_tube_batten"); // трубу шатает, так как одной из опор нет.
        ShowTipOnClick(m_zoneApplyLambBolt, "21_zoom_tube_lamb_bolt");//заменить болт с ламбой на любой

        AddFindToolTask("21_batten", m_layerBatten.gameObject, m_zoneBatten, task =>
        {
            GameState.SetIfNot(GS_BATTEN_FIND);
            ValidateLayers();
        });//ищем рейку

        AddApplyToolTask("22_lamb_bolt", m_zoneApplyLambBolt, task =>
        {
            
            if (!task.complete)
            {
                // The flag is set before the animation, so ValidateLayers in the finish handler
                // already sees it.
                GameState.SetIfNot(GS_LAMB_BOLT_APPLY);
                m_zoneApplyLambBolt.Hide();

                m_animBoltAction.ShowAndPlay();
                AudioSystem.PlaySound("21/21_lamb_bolt", false);
                m_animBoltAction.onFinish += 
                    finish =>
                    {
                        m_animSteam.FadeOutAndHide();
                        AudioSystem.StopSound("21/21_steam_2_idle_zoom");
                        m_zoneBatten.Show();
                        m_zoneBattenTip.Hide();
                        // The scene is disabled here only if the batten flag was set earlier.
                        ValidateLayers();
                    }; 
            } else {
                GameState.SetIfNot(GS_LAMB_BOLT_APPLY);
                // Болт уже был применен
                m_zoneApplyLambBolt.Hide();
                m_animBoltAction.Show();
                // An already-applied bolt skips the animation and makes the same zone, steam and
                // sound changes at once.
                m_animBoltAction.Rewind(true); // перематываем в конечное состояние
                m_animSteam.FadeOutAndHide();
                AudioSystem.StopSound( "21/21_steam_2_idle_zoom");
                m_zoneBatten.Show();
                m_zoneBattenTip.Hide();
                ValidateLayers();
            }

        }, false);

    }

    // выключение звуков при уходе со сцены
    public override void OnLeave()
    {
        base.OnLeave();
        AudioSystem.StopSound("21/21_steam_2_idle_zoom");
    }
    public override void ValidateLayers()
    {
        base.ValidateLayers();

        // Finding the batten alone, or applying the bolt alone, leaves the scene enabled.
        if (GameState.Has(GS_BATTEN_FIND) && GameState.Has(GS_LAMB_BOLT_APPLY))
        {
            Disable();
        }
    }

}
