/*
 * Composable timed actions stepped by elapsed time. Each Step returns the time left over once the
 * action is done, or -1 while it still runs, and containers hand that leftover on to the next
 * child, so one large step can finish several actions. Sequence runs its children in order, Repeat
 * reruns one child a set number of times, Nop waits, and CallFunc calls its function at once.
 */
using System;

// Timed actions a minigame runs in its update.
public static class Actions
{
	public abstract class SingleAction
	{
		// Advances by the time given; returns the time left over once done, or -1 while running.
		internal abstract float Step(float time);

		internal abstract void Restart();
	}

	public class Sequence : SingleAction
	{
		SingleAction[] m_actions;
		int m_current;

		public static Sequence Create(SingleAction[] actions)
		{
			return new Sequence { m_actions = actions };
		}

		internal override float Step(float time)
		{
			// Leftover time carries on: a Sequence of Nop(1) then Nop(1), stepped by 1.5, finishes
			// the first, gives 0.5 to the second and returns -1.
			for (; m_current < m_actions.Length; m_current++) {
				time = m_actions[m_current].Step(time);
				if (time < 0) return -1;
			}
			return time;
		}

		internal override void Restart()
		{
			m_current = 0;
			foreach (SingleAction action in m_actions) action.Restart();
		}
	}

	public class Nop : SingleAction
	{
		float m_time;
		float m_elapsed;

		public static Nop Create(float time)
		{
			return new Nop { m_time = time };
		}

		internal override float Step(float time)
		{
			m_elapsed += time;
			// Within Timer.EPSILON of the end counts as done, and the leftover is never negative.
			return m_elapsed >= m_time - Timer.EPSILON ? Math.Max(0, m_elapsed - m_time) : -1;
		}

		internal override void Restart()
		{
			m_elapsed = 0;
		}
	}

	public class Repeat : SingleAction
	{
		SingleAction m_action;
		int m_times;
		int m_done;

		public static Repeat Create(SingleAction action, int times)
		{
			return new Repeat { m_action = action, m_times = times };
		}

		internal override float Step(float time)
		{
			for (; m_done < m_times; m_done++) {
				time = m_action.Step(time);
				if (time < 0) return -1;
				m_action.Restart();
			}
			return time;
		}

		internal override void Restart()
		{
			m_done = 0;
			m_action.Restart();
		}
	}

	public class CallFunc : SingleAction
	{
		Action m_func;

		public static CallFunc Create(Action func)
		{
			return new CallFunc { m_func = func };
		}

		internal override float Step(float time)
		{
			m_func();
			return time;
		}

		internal override void Restart()
		{
		}
	}
}
