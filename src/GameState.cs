using System.Collections.Generic;

// What the player has done, kept while the program runs, across scene loads.
public static class GameState
{
	static Dictionary<string, object> s_values = new Dictionary<string, object>();

	public static IEnumerable<KeyValuePair<string, object>> values => s_values;

	public static void Set(string key, bool value = true)
	{
		s_values[key] = value;
	}

	public static void Set(string key, float value)
	{
		s_values[key] = value;
	}

	public static void Set(string key, string value)
	{
		s_values[key] = value;
	}

	// A key set to false counts as absent.
	public static bool Has(string key)
	{
		return s_values.TryGetValue(key, out object value) && !(value is bool b && !b);
	}

	public static bool SetIfNot(string key, bool value = true)
	{
		if (Has(key)) return false;
		Set(key, value);
		return true;
	}

	public static object Get(string key, object defaultValue)
	{
		return s_values.TryGetValue(key, out object value) ? value : defaultValue;
	}

	public static void Remove(string key)
	{
		s_values.Remove(key);
	}
}
