/// <summary>
/// The cursor shapes that an active zone can ask for.
/// </summary>
public static class Cursor
{
	public enum Type
	{
		Hand,
		HandAnimated,
		Zoom,
		MoveUp,
		MoveDown,
		MoveLeft
	}
}
