/// <summary>
/// Records chapter unlocks and scene completions as GameState flags.
/// </summary>
public static class Map
{
	public static void UnlockChapter(string chapter)
	{
		GameState.Set("map_unlocked_" + chapter);
	}

	public static void CompleteScene(string scene)
	{
		GameState.Set("map_completed_" + scene);
	}
}
