public class GameContainer : GameElement
{
}
