using System.Collections.Generic;

public static class GlobalHint
{
	// For each scene and zone, the flag that says its mini-quest is open.
	internal static Dictionary<(string scene, string zone), string> s_miniQuests = new Dictionary<(string scene, string zone), string>();

	public static bool NeedCollectGameInfo => false;

	public static void RegisterMiniQuestInfo(string scene, string zone, string flag, bool arg4)
	{
		s_miniQuests[(scene, zone)] = flag;
	}
}
