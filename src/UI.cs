// The screen: the stand-in's is 16:9.
public static class UI
{
	public static bool wide => true;

	public static float leftSide => 0;
}
