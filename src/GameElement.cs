/*
 * A mouse-aware element with visibility, opacity and simple tweens. Fades, moves and rotations
 * each queue a Tween, and Update advances it by game time, calling step with the fraction done and
 * then done once that fraction reaches 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameElement : MouseResponder
{
	const float FADE_TIME = 0.5f;

	float m_opacity = 1f;
	float m_rotation;
	List<Tween> m_tweens = new List<Tween>();

	class Tween
	{
		public float time;
		public float elapsed;
		public Action<float> step;
		public Action done;
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public Vector2 globalPos => transform.position;

	public float x => transform.position.x;

	public float y => transform.position.y;

	public float opacity
	{
		get { return m_opacity; }
		// Clamped to 0..1 whatever value is written.
		set { m_opacity = Math.Max(0f, Math.Min(1f, value)); }
	}

	public void Show()
	{
		visible = true;
	}

	public void Hide()
	{
		visible = false;
	}

	public void FadeOutAndHide()
	{
		float from = opacity;
		// Fades from the current opacity to zero, hides, then resets opacity to 1 so the next Show
		// is fully opaque.
		Animate(FADE_TIME, t => opacity = from * (1 - t), () => {
			Hide();
			opacity = 1f;
		});
	}

	public void FadeIn(float time, float delay)
	{
		Show();
		// The delay is an empty tween whose done starts the fade.
		Animate(delay, t => { }, () => Animate(time, t => opacity = t));
	}

	public void MoveTo(Vector2 position, float time)
	{
		Vector2 from = globalPos;
		Animate(time, t => transform.position = new Vector3(from.x + (position.x - from.x) * t, from.y + (position.y - from.y) * t));
	}

	public void Rotate(float angle, float time)
	{
		float from = m_rotation;
		Animate(time, t => m_rotation = from + angle * t);
	}

	// Runs step(0..1) over the given seconds of game time, then done.
	protected void Animate(float time, Action<float> step, Action done = null)
	{
		m_tweens.Add(new Tween { time = time, step = step, done = done });
	}

	protected virtual void Update()
	{
		// Iterates over a copy so a done callback can add tweens; a zero-length tween finishes on
		// its first Update.
		foreach (Tween tween in m_tweens.ToArray()) {
			tween.elapsed += Time.deltaTime;
			float t = tween.time > 0 ? Math.Min(1f, tween.elapsed / tween.time) : 1f;
			tween.step(t);
			if (t >= 1f) {
				m_tweens.Remove(tween);
				if (tween.done != null) tween.done();
			}
		}
	}
}
