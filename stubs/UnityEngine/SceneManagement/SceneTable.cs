// Stand-in for the Unity engine's scene files: for each scene of this project, the script class
// its scene holds, found by name so that the stand-in does not reference the game.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneTable
	{
		public static Dictionary<string, string> scripts = new Dictionary<string, string> {
			{ "01_princess_room", "Scene_01_princess_room_zone_main" },
			{ "01_zoom_powder", "Scene_01_zoom_powder" },
			{ "01_ho", "Scene_01_ho" },
			{ "02_fireplace", "Scene_02_zona_mein" },
			{ "02_iz_powder", "Scene_02_iz_powder" },
			{ "21_zoom_tube", "Scene_21_zoom_tube" },
			{ "21_zoom_boiler", "Scene_21_zoom_boiler" },
			{ "22_entrance_base", "Scene_22_entrance_base" },
			{ "36_ogre", "Scene_36_ogre" },
			{ "36_zoom_pit", "Scene_36_pit" },
			{ "36_zoom_barrel", "Scene_36_zoom_barrel" },
			{ "109_control_room", "mg_109_control_room" },
			{ "110_cave", "Scene_110_cave" },
			{ "110_zoom_tube", "Scene_110_zoom_tube" },
			{ "110_zoom_crush", "Scene_110_zoom_crush" },
			{ "111_wellspring", "Scene_111_wellspring" },
		};

		// Lists of placeholders whose scene holds other than five.
		public static Dictionary<string, int> listSizes = new Dictionary<string, int> {
			{ "Scene_01_ho.m_layerKeys", 3 },
		};

		internal static Type ScriptOf(string sceneName)
		{
			if (!scripts.TryGetValue(sceneName, out string className)) return null;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = assembly.GetType(className);
				if (t != null) return t;
			}
			return null;
		}
	}
}
