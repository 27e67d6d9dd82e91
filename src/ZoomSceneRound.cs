/// <summary>
/// A ZoomScene that adds no members of its own.
/// </summary>
public class ZoomSceneRound : ZoomScene
{
}
