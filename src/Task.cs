// A step of a scene's puzzle; name is the GameState key that records it as done.
public class Task
{
	public string name;
	public ActiveZone trigger;
	public bool complete;
}
