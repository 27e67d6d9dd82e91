using System;
using System.Collections.Generic;
using UnityEngine;

public class Scene : MonoBehaviour
{
	// The scene on top: an open zoom, else the level.
	public static Scene CurrentScene;
	public static bool isHintOnRobot;
	public static WrongTipInfo m_wrongTipInfo = new WrongTipInfo();

	[SerializeField]
	protected ActiveZone m_inputBlocker;

	protected internal string m_returnLocationID;
	protected bool readyToPlay;
	protected Dictionary<string, Task> activeTasks = new Dictionary<string, Task>();

	List<Timer> m_timers = new List<Timer>();

	public virtual void Awake()
	{
		CurrentScene = this;
		m_inputBlocker.Hide();
	}

	public virtual void Start()
	{
		InventoryPanel.Reload(true);
	}

	public virtual void OnLeave()
	{
	}

	public virtual void ValidateLayers()
	{
	}

	public virtual void OnZoomClose(ZoomScene zoom)
	{
	}

	// A visible mini-quest zone whose flag is set, else the first open task on a visible zone
	// (an apply task only while its tool is in the inventory).
	public virtual Vector2? GlobalHintCandidate()
	{
		foreach (var quest in GlobalHint.s_miniQuests) {
			if (quest.Key.scene != name || !GameState.Has(quest.Value)) continue;
			Transform zone = GameContainer.FindChild(transform, quest.Key.zone, true);
			if (zone != null && zone.gameObject.activeSelf) return zone.GetComponent<GameElement>().globalPos;
		}
		foreach (Task task in activeTasks.Values) {
			if (task.complete || !task.trigger.visible) continue;
			Tool tool = task is ApplyToolTask apply ? Tools.Get(apply.tool) : null;
			if (task is ApplyToolTask && tool?.state != Tool.State.Owned) continue;
			return task.trigger.globalPos;
		}
		return null;
	}

	void Update()
	{
		if (CurrentScene == this) App.TrackFrame();
		DoUpdate(Time.deltaTime);
	}

	public virtual void DoUpdate(float timeDelta)
	{
		foreach (Timer timer in m_timers.ToArray()) {
			timer.left -= timeDelta;
			if (timer.left <= Timer.EPSILON) {
				m_timers.Remove(timer);
				timer.callback(timer);
			}
		}
	}

	protected void AddTimer(float time, Action<Timer> callback)
	{
		m_timers.Add(new Timer { left = time, callback = callback });
	}

	// The assistant's tip window; there is no text table here, so the key is the text.
	public static void ShowTip(string tip)
	{
		Debug.Log("tip: " + tip);
	}

	protected void ShowTipOnClick(ActiveZone zone, string tip)
	{
		zone.onMouseClick += zoneClicked => {
			if (InventoryPanel.instance.activeTool == null) ShowTip(tip);
		};
	}

	protected void CreateLevelLink(ActiveZone zone, string level, Cursor.Type cursor = Cursor.Type.Hand)
	{
		zone.cursor = cursor;
		zone.onMouseClick += clicked => App.LoadLevel(level);
	}

	protected TriggerTask AddTriggerTask(ActiveZone zone, Action<Task> callback, Cursor.Type? cursor = null)
	{
		if (cursor.HasValue) zone.cursor = cursor.Value;
		return AddTask(new TriggerTask(), zone, () => true, callback);
	}

	// keepTool leaves the tool in hand for the callback to drop; otherwise it is used up.
	protected ApplyToolTask AddApplyToolTask(string tool, ActiveZone zone, Action<Task> callback, bool keepTool = false)
	{
		var task = new ApplyToolTask { tool = tool };
		return AddTask(task, zone, () => InventoryPanel.instance.activeTool != null && InventoryPanel.instance.activeTool.name == tool, applied => {
			if (!applied.complete && !keepTool) {
				Tools.Get(tool).state = Tool.State.Used;
				InventoryPanel.instance.DropActiveTool(true, true);
				InventoryPanel.Reload(true);
			}
			callback(applied);
		});
	}

	protected Task AddFindToolTask(string tool, GameObject layer, ActiveZone zone, Action<Task> callback)
	{
		return AddTask(new Task(), zone, () => true, found => {
			zone.Hide();
			if (layer != null) layer.SetActive(false);
			if (!found.complete) {
				ToolFoundScreen.Show(Tools.Add(tool), null);
				InventoryPanel.Reload(true);
			}
			callback(found);
		});
	}

	protected Task AddFindToolTask(string tool, ActiveZone zone, Action<Task> callback)
	{
		return AddFindToolTask(tool, null, zone, callback);
	}

	T AddTask<T>(T task, ActiveZone zone, Func<bool> accepts, Action<Task> callback) where T : Task
	{
		if (Restore(task, zone, callback)) return task;
		zone.onMouseClick += clicked => {
			if (!task.complete && accepts()) Run(task, callback);
		};
		return task;
	}

	// Registers the task; one done before (its GameState key is set) runs its callback at once
	// with complete true.
	private protected bool Restore(Task task, ActiveZone zone, Action<Task> callback)
	{
		task.name = name + "_" + zone.name;
		task.trigger = zone;
		activeTasks[zone.name] = task;
		if (!GameState.Has(task.name)) return false;
		task.complete = true;
		callback(task);
		return true;
	}

	// The key is set before the callback, and the task marked complete after it, so a callback
	// that reverts its task leaves no key behind.
	private protected static void Run(Task task, Action<Task> callback)
	{
		GameState.Set(task.name);
		callback(task);
		task.complete = true;
	}
}
