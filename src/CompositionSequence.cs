/*
 * An animation playhead that Update moves at game-time speed in the set direction; at either end
 * it clamps, stops and fires onFinish.
 */
using System;
using UnityEngine;

// An animation: a playhead over a length in seconds.
public class CompositionSequence : GameElement
{
	[SerializeField]
	float m_length = 1f;

	float m_time;
	int m_direction;

	public Action<CompositionSequence> onFinish;

	public void Play()
	{
		// Playing from the end restarts at 0; otherwise the playhead resumes where it is.
		if (m_time >= m_length) m_time = 0;
		m_direction = 1;
	}

	public void PlayBackwards()
	{
		if (m_time <= 0) m_time = m_length;
		m_direction = -1;
	}

	public void Stop()
	{
		m_direction = 0;
	}

	public void Rewind(bool toEnd = false)
	{
		m_time = toEnd ? m_length : 0;
	}

	public void Rewind(float position)
	{
		m_time = position * m_length;
	}

	public void ShowAndPlay()
	{
		Show();
		Play();
	}

	public void StopAndHide()
	{
		Stop();
		Hide();
	}

	protected override void Update()
	{
		base.Update();
		if (m_direction == 0) return;
		m_time += m_direction * Time.deltaTime;
		// It keeps running until it is within Timer.EPSILON of the end it is heading for, then
		// snaps to that end exactly.
		if (m_direction > 0 ? m_time < m_length - Timer.EPSILON : m_time > Timer.EPSILON) return;
		m_time = m_direction > 0 ? m_length : 0;
		m_direction = 0;
		Action<CompositionSequence> finished = onFinish;
		if (finished != null) finished(this);
	}
}
