/// <summary>
/// A clickable game element with a cursor type, which the scene's link helpers set.
/// </summary>
public class ActiveZone : GameElement
{
	public Cursor.Type cursor;
}
