/// <summary>
/// An inventory item known by name; Tools.Add creates each one in the Owned state.
/// </summary>
public class Tool
{
	public enum State
	{
		Owned,
		Used
	}

	public string name;
	public State state;
	public int piecesFound;
}
