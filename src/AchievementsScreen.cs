/*
 * Records each achievement part once in GameState and logs it only the first time.
 */
using UnityEngine;

public static class AchievementsScreen
{
	public static void FindNewAchievementPart(int achievement, int part = 0)
	{
		if (GameState.SetIfNot("achievement_" + achievement + "_" + part)) Debug.Log("achievement: " + achievement + " " + part);
	}
}
