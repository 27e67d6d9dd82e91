/// <summary>
/// A ZoomScene subclass with an empty body.
/// </summary>
public class ZoomSceneTall : ZoomScene
{
}
