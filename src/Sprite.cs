/// <summary>
/// Adds nothing to GameElement; SymbolHOScene destroys each one the player finds.
/// </summary>
public class Sprite : GameElement
{
}
