/// <summary>
/// A GameContainer subclass that declares no members of its own.
/// </summary>
public class ZonalContainer : GameContainer
{
}
