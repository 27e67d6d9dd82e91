using System;

public class Timer
{
	// Game time is summed from frames; a time this close to its end counts as reached.
	internal const float EPSILON = 0.001f;

	internal float left;
	internal Action<Timer> callback;
}
