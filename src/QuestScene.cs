using System;
using System.Collections.Generic;
using UnityEngine;

// A level: links to other levels and zooms, movies, sounds.
public class QuestScene : Scene
{
	Dictionary<ActiveZone, string> m_zoomLinks = new Dictionary<ActiveZone, string>();

	internal List<Task> robotTasks = new List<Task>();

	protected void CreateZoomLink(ActiveZone zone, string zoom)
	{
		zone.cursor = Cursor.Type.Zoom;
		m_zoomLinks[zone] = zoom;
		zone.onMouseClick += clicked => App.OpenZoom(zoom);
	}

	protected void OpenZoom(ActiveZone zone)
	{
		App.OpenZoom(m_zoomLinks[zone]);
	}

	protected void CreateHOLink(HOPortal zone, string level)
	{
		CreateLevelLink(zone, level);
	}

	protected void CreateFSZoomLink(ActiveZone zone, string zoom, Cursor.Type cursor)
	{
		CreateLevelLink(zone, zoom, cursor);
	}

	protected void CreateMGLink(ActiveZone zone, string level, Cursor.Type cursor)
	{
		CreateLevelLink(zone, level, cursor);
	}

	// A zoom link stays hidden once its zoom is disabled.
	public override void ValidateLayers()
	{
		base.ValidateLayers();
		foreach (var link in m_zoomLinks) {
			if (GameState.Has(link.Value + "_disabled")) link.Key.Hide();
		}
	}

	protected void AddTrigger(ActiveZone zone, Action<Task> callback)
	{
		var task = new TriggerTask { name = name + "_" + zone.name, trigger = zone };
		zone.onMouseClick += clicked => callback(task);
	}

	// A click while the player holds the robot: it flies there, the task runs, it flies back.
	protected void AddRobotTriggerTask(ActiveZone zone, Action<Task> callback, CompositionSequence flyForward, CompositionSequence flyBack, Action onBackStart, Action onBackEnd)
	{
		var task = new TriggerTask();
		robotTasks.Add(task);
		if (Restore(task, zone, callback)) return;
		bool flying = false;
		zone.onMouseClick += clicked => {
			if (task.complete || flying || RobotAssistant.state != RobotAssistant.State.Normal) return;
			flying = true;
			flyForward.ShowAndPlay();
			flyForward.onFinish = forward => {
				flyForward.StopAndHide();
				Run(task, callback);
				flyBack.ShowAndPlay();
				onBackStart();
				flyBack.onFinish = back => {
					flyBack.StopAndHide();
					onBackEnd();
					RobotAssistant.SetState(RobotAssistant.State.Deactive);
				};
			};
		};
	}

	protected void ShowPostCard(string card)
	{
		Debug.Log("postcard: " + card);
	}

	// Logs the movie, calls onStart as it starts and the movie's onFinish after its length.
	protected Movie PlayMovie(string movie, float time, Action callback)
	{
		var playing = new Movie();
		Debug.Log("movie: " + movie);
		if (callback != null) callback();
		AddTimer(time, timer => {
			Debug.Log("movie ended: " + movie);
			if (playing.onFinish != null) playing.onFinish();
		});
		return playing;
	}

	protected Movie PlayMovie(string movie, float time, string subtitles, Action callback)
	{
		return PlayMovie(movie, time, callback);
	}

	protected void PlaySound(string sound, bool loop = false)
	{
		AudioSystem.PlaySound(sound, loop);
	}

	protected void StopSound(string sound)
	{
		AudioSystem.StopSound(sound);
	}

	protected void PlayVoice(string voice)
	{
		AudioSystem.PlayVoice(voice);
	}

	protected void StopVoice(string voice)
	{
		AudioSystem.StopVoice(voice);
	}

	// Plays the animation again and again, a random time in range (seconds) apart.
	protected void PlayRandomAnimation(CompositionSequence anim, Vector2 range)
	{
		anim.onFinish += played => AddTimer(UnityEngine.Random.Range(range.x, range.y), timer => anim.Play());
		anim.Play();
	}
}
