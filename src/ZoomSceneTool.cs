/// <summary>
/// Adds no members to ZoomScene; all of its behaviour is inherited.
/// </summary>
public class ZoomSceneTool : ZoomScene
{
}
