/// <summary>
/// A game element marking a dreamscope region.
/// </summary>
public class DreamscopeRegion : GameElement
{
}
