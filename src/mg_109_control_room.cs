/*
 * Runs a grid puzzle where the player places connector hooks on a 5 by 6 field so the lamps get
 * joined. Play stays locked until the fuse tool is applied, which shows the hooks and binds their
 * drag handler. Dragging lifts a hook off its cell, and dropping snaps it to a free cell or sends
 * it home. Each placement change reruns CalculateLightSwich, which links each hook's two end cells
 * to lamps and lights them. When every lamp reports its win state, Blink flashes them, sets the
 * fuse flag and completes the minigame.
 */
using UnityEngine;
using System.Collections.Generic;

public class mg_109_control_room : MinigameScene
{
    private List<string> randomMusic = new List<string>(){"track02","track101","track103","track104","track105"};
    [SerializeField] private BoxCollider m_bounds;
    [SerializeField] private mg27_lamps[] m_lamps;
    [SerializeField] private mg27_elhook[] m_elhooks;
    [SerializeField] private GameContainer m_layerCap;
    [SerializeField] private Sprite m_layerFuze;
    [SerializeField] private ActiveZone m_zoneUseFuze;


    /// <summary>
    /// m_startPos holds the last pointer position seen during a drag, so the hook is moved only
    /// when the pointer has changed.
    /// </summary>
    public Vector2 m_startPos = Vector2.zero, m_diff = Vector2.zero;

    public Field m_field = new Field();
    /// <summary>
    /// Occupancy grid: 0 is a free cell and 2 marks a cell holding a hook. DropHook refuses any
    /// cell that isn't 0, so the starting non-zero cells can never take a hook.
    /// </summary>
    public class Field : MG_Tools.Field_matrix
    {
        public Field()
            : base() { }

        public int[,] map_editable
        {
            get { return this.m_map; }
            set { this.m_map = value; }
        }

        /// <summary>
        /// Sizes and fills the map after base.Init has taken the bounds collider; HEIGHT counts
        /// rows and WIDTH counts columns.
        /// </summary>
        public override void Init(BoxCollider collider)
        {
            base.Init(collider);

            this.HEIGHT = 5;
            this.WIDTH = 6;
            this.m_map = new int[,]{
                {0,1,0,0,0,1},
                {0,0,1,0,0,0},
                {1,0,0,1,0,0},
                {0,0,0,0,1,0},
                {1,0,1,0,0,0},
            };
        }
        /// <summary>
        /// Indexed as [row, column], while Point takes x as the column and y as the row.
        /// Out-of-range reads log and return -1, which is never 0, so callers testing for a free
        /// cell see it as blocked. Out-of-range writes are ignored.
        /// </summary>
        public override int this[int heightPos, int widthPos]
        {
            get
            {
                if (this.IsInBounds(new Point(widthPos, heightPos)))
                {
                    return this.map[heightPos, widthPos];
                }
                else { Debug.Log("ERRORE INDEXING"); return -1; }
            }
            set
            {
                if (this.IsInBounds(new Point(widthPos, heightPos)))
                {
                    this.m_map[heightPos, widthPos] = value;
                }
                else { Debug.Log("ERRORE INDEXING"); }
            }
        }
    }

    /// <summary>
    /// True only if every lamp has winSwich set; an empty lamp array also gives true.
    /// </summary>
    public bool IsWin()
    {
        foreach (var lamp in m_lamps)
        {
            if (!lamp.winSwich) return false;
        }
        return true;
    }

    /// <summary>
    /// Collects, in array order, every hook whose IsCasted test passes for the given point.
    /// </summary>
    public List<mg27_elhook> CastedHooks(Vector3 mousePos)
    {
        List<mg27_elhook> result = new List<mg27_elhook>();
        for (int i = 0; i < m_elhooks.Length; i++)
        {
            if (m_elhooks[i].IsCasted(mousePos)) result.Add(m_elhooks[i]);
        }
        return result;
    }

    public override void Awake()
    {
        base.Awake();
        m_returnLocationID = "109_elevator";
        m_layerFuze.Hide();
	}

    /// <summary>
    /// Rebuilds lamp state from scratch: every lamp is switched off and its hook list cleared. Each
    /// hook whose cell and both end cells are in bounds is added to the lamps at those ends, but
    /// only when both ends have a lamp. Offsets have y negated, so a hook at (2,1) with pointHook1
    /// of (1,1) ends at (3,0). A lamp with any joined hook is switched on.
    /// </summary>
    public void CalculateLightSwich()
    {
        foreach (var item in m_lamps) {item.swiched = false; item.m_joined_hooks.Clear();}

        foreach (var hook in m_elhooks)
        {
            if (m_field.IsInBounds(hook.posOnMap))
            {
                if (m_field.IsInBounds(hook.posOnMap + new Point(hook.pointHook1.x, -hook.pointHook1.y)))
                {
                    if (m_field.IsInBounds(hook.posOnMap + new Point(hook.pointHook2.x, -hook.pointHook2.y)))
                    {
                        mg27_lamps l1 = FindeLampByCoord(hook.posOnMap + new Point(hook.pointHook1.x, -hook.pointHook1.y)),
                            l2 = FindeLampByCoord(hook.posOnMap + new Point(hook.pointHook2.x, -hook.pointHook2.y));
                        if (l1 != null && l2 != null)
                        {
                            l1.m_joined_hooks.Add(hook);
                            l2.m_joined_hooks.Add(hook);
                        }
                    }
                }
            }
        }

        foreach (var lamp in m_lamps) {if (lamp.m_joined_hooks.Count > 0) lamp.swiched = true;}
        if (IsWin()) Blink();
    }

    /// <summary>
    /// Sets the fuse flag at once, waits 0.1 s, then flashes all lamps off and on three times in
    /// 0.1 s steps before OnComplete, about 0.7 s in total.
    /// </summary>
    public void Blink()
    {
        GameState.Set("109_lift_pult_fuze_enabled", true);
        RunAction(Actions.Sequence.Create(new Actions.SingleAction[]{
            Actions.Nop.Create(0.1f),
            Actions.Repeat.Create(
                Actions.Sequence.Create(new Actions.SingleAction[]{
                    Actions.Nop.Create(0.1f),
                    Actions.CallFunc.Create(()=>{
                        foreach (var item in m_lamps) {item.swiched = false;}
                    }),
                    Actions.Nop.Create(0.1f),
                    Actions.CallFunc.Create(()=>{
                        foreach (var item in m_lamps) {item.swiched = true;}
                    }),
                }), 3),
            Actions.CallFunc.Create(()=>{
                OnComplete();
            })
        }));
    }

    /// <summary>
    /// Returns the first lamp whose posOnMap equals the cell, or null when none matches or the cell
    /// lies outside the field.
    /// </summary>
    public mg27_lamps FindeLampByCoord(Point tCoord)
    {
        if(m_field.IsInBounds(tCoord))
        {
            foreach (var lamp in m_lamps)
            {
                if (lamp.posOnMap == tCoord) return lamp;
            }
            return null;
        }
        else return null;
    }

    /// <summary>
    /// Converts the world position to a cell. A free cell in bounds takes the hook: it snaps to the
    /// cell, the old cell is freed, the new one is marked 2, and the hook deploys. Any other drop
    /// frees the old cell, sets the off-field marker (-1,-1) and sends the hook home.
    /// OnHookMouseDrag frees the hook's cell when lifting, so dropping it back on the same cell
    /// counts as free.
    /// </summary>
    public void DropHook(mg27_elhook elhook, Vector2 vec2)
    {
        Point coord = m_field.GetCoordByCenter(vec2);

        if((m_field.IsInBounds(coord))&&(m_field[coord]==0))
        {
            AudioSystem.PlaySound("109/mg/10_detail_on_field",false);
            elhook.transform.position = m_field.GetNearestPos(coord);
            if (m_field.IsInBounds(elhook.posOnMap)) m_field[elhook.posOnMap] = 0;
            elhook.posOnMap = coord;
            m_field[coord] = 2;
            elhook.DeployAnim(m_field.cellWidth, m_field.cellHeight);
            CalculateLightSwich();
        }
        else
        {
            AudioSystem.PlaySound("109/mg/10_detail_home",false);
            if (m_field.IsInBounds(elhook.posOnMap)) m_field[elhook.posOnMap] = 0;
            elhook.posOnMap = new Point(-1, -1);
            elhook.GoBeck();
            elhook.DeployAnim(m_field.cellWidth, m_field.cellHeight, false);
            CalculateLightSwich();
        }
    }

    /// <summary>
    /// Lifting clears the hook's cell and reruns the lamp check first, so lamps it fed go dark
    /// while it is carried; any tap selection is dropped too. The tracked pointer moves the hook in
    /// x and y, keeping its z, and release drops it where it is. A flying hook ignores both the
    /// drag and the release.
    /// </summary>
    public void OnHookMouseDrag(MouseResponder mr)
    {
        AudioSystem.PlaySound("109/mg/10_get_detail",false);
        mg27_elhook elhook = mr.GetComponent<mg27_elhook>();
        if (elhook.deployed) elhook.DeployAnim(m_field.cellWidth, m_field.cellHeight, false);
        if (m_field.IsInBounds(elhook.posOnMap)) m_field[elhook.posOnMap] = 0;
        elhook.posOnMap = new Point(-1, -1);
        CalculateLightSwich();
        if (mg27_elhook.slectedHook) { mg27_elhook.slectedHook.selected = false; mg27_elhook.slectedHook = null; }
        elhook.m_isDrag = true;
        if (!elhook.isFlying)
        {
            App.TrackMouse(vec1 =>
            {
                if (!elhook.isFlying)
                {
                    if (m_startPos != vec1)
                    {
                        elhook.transform.position = new Vector3(vec1.x, vec1.y, elhook.transform.position.z);
                    }
                    m_startPos = vec1;
                }
            },
            vec2 =>
            {
                if (!elhook.isFlying)
                {
                    elhook.m_isDrag = false;
                    DropHook(elhook, elhook.transform.position);
                }
            });
        }else{
            elhook.m_isDrag = false;
        }
    }

    /// <summary>
    /// One shared selection through the static slectedHook. The first tap selects a hook and folds
    /// it if deployed, and a second tap on that same hook deselects it. Tapping another hook while
    /// one is selected does nothing.
    /// </summary>
    public void OnHookTap(MouseResponder mr)
    {
       mg27_elhook mg = mr.GetComponent<mg27_elhook>(); 
       if(mg27_elhook.slectedHook == null)
       {
           mg27_elhook.slectedHook = mg;
           mg.selected = true;
           if (mg.deployed) mg.DeployAnim(m_field.cellWidth,m_field.cellHeight, false);
       }
       else
       {
           if ((mg.selected)&&(mg27_elhook.slectedHook == mg))
           {
                mg27_elhook.slectedHook = null;
                mg.selected = false; 
                // A hook on the field, column 0 included, is deployed again when its second tap
                // clears the selection.
                if (mg.posOnMap.x >= 0){
                    if (m_field.IsInBounds(mg.posOnMap))
                    {
                        m_field[mg.posOnMap] = 2;
                    }
                    mg.DeployAnim(m_field.cellWidth, m_field.cellHeight);
                    CalculateLightSwich();
            }
           }
       }
    }

    /// <summary>
    /// A press becomes a drag only if the left button is still down 0.2 s later, so short taps
    /// don't lift the hook.
    /// </summary>
    public void OnPrepareDrag(MouseResponder mr)
    {
        m_diff = (App.mousePosition2D - (Vector2)mr.transform.position);
        m_startPos = App.mousePosition;

        AddTimer (0.2f, (Timer t) =>
        {
            if (Input.GetMouseButton(0))
            {
                OnHookMouseDrag(mr);
            }
        });
    }

    /// <summary>
    /// Hides the first two hooks and keeps the inventory up, with readyToPlay false until the fuse
    /// is applied; m_elhooks needs at least two entries.
    /// </summary>
    public override void Start()
    {
        base.Start();
        m_field.Init(m_bounds);
      
        m_elhooks[0].Hide();
        m_elhooks[1].Hide();
        GenericPanel<MinigamePanel>.Hide();
        GenericPanel <InventoryPanel> .Show ();
        if (IngamePanel.instance != null) IngamePanel.instance.ShowGadgets();
        readyToPlay = false;
        ShowTipOnClick(m_zoneUseFuze,"109_need_fuze");
        // The same playable state is set live or restored. Only the live run shows the fuse
        // install: after 0.7 s it slides the cap 600 units left over 1 s, while the restore hides
        // the cap outright. The drag handler is bound to the hooks only here, so they can't be
        // picked up before the fuse is in.
        AddApplyToolTask("106_fuse",m_zoneUseFuze,task => {
            GameState.Set("mq_109_need_apply_fuze",false);
            m_zoneUseFuze.Hide();
            if(!task.complete){
                m_layerFuze.Show();
                AudioSystem.PlaySound("109/109_instal_capsul", false);
                AddTimer(0.7f,timer => {        
                    m_layerCap.MoveTo(new Vector2(m_layerCap.x-600f, m_layerCap.y), 1.0f);
                });
            }else{
                m_layerFuze.Show();
                m_layerCap.Hide();
            }
            readyToPlay = true;
          
            m_elhooks[0].Show();
            m_elhooks[1].Show();
            GenericPanel<MinigamePanel>.Show();
            GenericPanel <InventoryPanel> .Hide ();
            if (IngamePanel.instance != null) IngamePanel.instance.HideGadgets();
            foreach (mg27_elhook mgelhook in m_elhooks) mgelhook.OnHookMouseDown = OnHookMouseDrag;
        },false);
    }

    public override void DoUpdate(float timeDelta)
    {
        base.DoUpdate(timeDelta);
    }

    /// <summary>
    /// Skipping sets the same fuse flag that a win sets in Blink.
    /// </summary>
    public override void OnSkip()
    {
        GameState.Set("109_lift_pult_fuze_enabled", true);
        base.OnSkip();
    }
}
