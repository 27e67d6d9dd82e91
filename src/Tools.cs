using System.Collections.Generic;

public static class Tools
{
	internal static List<Tool> s_tools = new List<Tool>();

	// The tool of that name if there is one, else a new one in the inventory.
	public static Tool Add(string name)
	{
		Tool tool = Get(name);
		if (tool == null) {
			tool = new Tool { name = name, state = Tool.State.Owned };
			s_tools.Add(tool);
		}
		return tool;
	}

	public static Tool Get(string name)
	{
		return s_tools.Find(t => t.name == name);
	}

	public static bool Have(string name)
	{
		return Get(name) != null;
	}

	public static void Remove(string name)
	{
		s_tools.RemoveAll(t => t.name == name);
	}
}
