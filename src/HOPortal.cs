/// <summary>
/// An ActiveZone, so Host's state lists it as visible.
/// </summary>
public class HOPortal : ActiveZone
{
}
